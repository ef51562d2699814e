/*
 * Drives one enemy character through an abstract AI whose concrete subclass CreateAI chooses from
 * the numeric value of the character's AIType, while static helpers read tuning values from the
 * text of that same AIType. After construction, InitializeAI hands the player and player-side list
 * to the optional helper parts; until then, the homing and distance parts return early because
 * their targets are null. Each AIUpdate call updates weapons, runs the distance and homing parts,
 * asks the subclass for a movement vector and moves the character. The helper part classes at the
 * end hold per-enemy state for distance triggers, periodic turning, a single jump, sideways
 * escapes and a timed entry slide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region BaseAI

public abstract class EnemyAIBase
{
	/// <summary>
	/// The character this AI controls; every per-tick method dereferences it, so the constructor
	/// argument has to be non-null.
	/// </summary>
	protected EnemyCharactor Chara = null;
	protected bool _isBoss = false;
	protected bool _isHuntingBoss = false;
	/// <summary>
	/// Backing values for the read-only properties below; subclasses set them, and the base only
	/// sets _isHuntingBoss itself, in InitializeAI.
	/// </summary>
	protected bool _isNearRengeOutDelete = true;
	protected bool _isFlying = false;
	protected float _FlyingLevel = 0;
	protected bool _isFarRangeOutDelete = false;
	protected PlayerCharacterBase Player = null;
	protected List<Charactor> PlayerSideCharacters = null;
	/// <summary>
	/// Optional behaviour parts, null unless a subclass creates them; InitializeAI and AIUpdate
	/// skip any that are null.
	/// </summary>
	protected EnemyAIParts_ActionChangeDistance Parts_DistanceChange = null;
	protected EnemyAIParts_Homing Parts_Homing = null;
	protected EnemyAIParts_Jump Parts_Jump = null;
	protected EnemyAIParts_LineEscape Parts_LineEscape = null;
	protected EnemyAIParts_PlayerEscape Parts_PlayerEscape = null;
	protected EnemyAIParts_BackInEnemy Parts_BackIN = null;

	// 初期化
	public EnemyAIBase(EnemyCharactor _chara)
	{
		Chara = _chara;
	}

	/// <summary>
	/// Ranges returned by getHomingDistanceRange; EnemyAIParts_ActionChangeDistance squares them,
	/// so 100 becomes a squared threshold of 10000.
	/// </summary>
	public static readonly int		DistanceRangeShort		= 100;
	public static readonly int		DistanceRangeMiddle		= 200;
	public static readonly int		DistanceRangeLong		= 300;
	/// <summary>
	/// Heights are offsets below Charactor.FlyingcharacterPosition: the low one sits 40 units under
	/// it, the middle one 20 under, and the high one equals it.
	/// </summary>
	public static readonly float	FlyingPositionY_Low		= Charactor.FlyingcharacterPosition - 40.0f;
	public static readonly float	FlyingPositionY_Middle	= Charactor.FlyingcharacterPosition - 20.0f;
	public static readonly float	FlyingPositionY_High	= Charactor.FlyingcharacterPosition;
	public static readonly float	AdditionSpeedLevel0		= 0;
	public static readonly float	AdditionSpeedLevel1		= 1.0f;
	public static readonly float	AdditionSpeedLevel2		= 2.0f;
	

	//EnemらしAIの固有値を拾う
	/// <returns>DistanceRangeShort</returns>
	/// <returns>DistanceRangeMiddle</returns>
	/// <returns>DistanceRangeLong</returns>
	/// <returns>指定AI以外の場合は 0を返します</returns>
	public static float getHomingDistanceRange(EnemyCharactor _enemy)
	{
		// Matches by substring of the AIType text, so the first tag found wins; a type carrying
		// none of the three tags gets 0.
		if (_enemy.AIType.ToString().IndexOf("DISTANCE_SHORT") != -1)
		{
			return DistanceRangeShort;
		}
		if (_enemy.AIType.ToString().IndexOf("DISTANCE_MIDDLE") != -1)
		{
			return DistanceRangeMiddle;
		}
		if (_enemy.AIType.ToString().IndexOf("DISTANCE_LONG") != -1)
		{
			return DistanceRangeLong;
		}
		return 0;
	}


	public static float getEnemyFlyingPositionY(EnemyCharactor _enemy)
	{
		// Same substring matching as above; a type without a FLY tag gets 0.
		if (_enemy.AIType.ToString().IndexOf("FLY_LOW") != -1)
		{
			return FlyingPositionY_Low;
		}
		if (_enemy.AIType.ToString().IndexOf("FLY_MIDDLE") != -1)
		{
			return FlyingPositionY_Middle;
		}
		if (_enemy.AIType.ToString().IndexOf("FLY_HIGH") != -1)
		{
			return FlyingPositionY_High;
		}
		return 0;
	}

	public static float getEnemyAdditionSpeed(EnemyCharactor _enemy)
	{
		// LEVEL0 and the no-tag case both return 0.
		if (_enemy.AIType.ToString().IndexOf("ADDSPEED_LEVEL0") != -1)
		{
			return AdditionSpeedLevel0;
		}
		if (_enemy.AIType.ToString().IndexOf("ADDSPEED_LEVEL1") != -1)
		{
			return AdditionSpeedLevel1;
		}
		if (_enemy.AIType.ToString().IndexOf("ADDSPEED_LEVEL2") != -1)
		{
			return AdditionSpeedLevel2;
		}
		return 0;
	}

	/// <returns>float[]</returns>
	public static float[] getSpecialUseLifeRate(EnemyCharactor _enemy)
	{

		
		// Only types whose text contains BOSSAI get thresholds. The checks run longest-first
		// because shorter tags are substrings of longer ones: SPECIAL50_30 contains SPECIAL50, and
		// SPECIAL100 contains SPECIAL10, so reordering would return the wrong array.
		if (_enemy.AIType.ToString().IndexOf("BOSSAI") != -1)
		{
			if (_enemy.AIType.ToString().IndexOf("SPECIAL50_30") != -1)
			{
				return new float[] {50.0f, 30.0f};
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL70_50_30") != -1)
			{
				return new float[] {70.0f,50.0f, 30.0f};
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL100") != -1)
			{
				return new float[] { 100.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL90") != -1)
			{
				return new float[] { 90.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL80") != -1)
			{
				return new float[] { 80.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL70") != -1)
			{
				return new float[] { 70.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL60") != -1)
			{
				return new float[] { 60.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL50") != -1)
			{
				return new float[] { 50.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL40") != -1)
			{
				return new float[] { 40.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL30") != -1)
			{
				return new float[] { 30.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL20") != -1)
			{
				return new float[] { 20.0f };
			}
			else if (_enemy.AIType.ToString().IndexOf("SPECIAL10") != -1)
			{
				return new float[] { 10.0f };
			}
		}

		// Non-boss or untagged types get a one-element array holding 0, never an empty array.
		return new float[1];
	}


	/// <summary>
	/// 特殊攻撃の使用間隔の変化
	/// </summary>
	/// <param name="_enemy"></param>
	/// <returns>int</returns>
	public static int getSpecialUseTimeRate(EnemyCharactor _enemy)
	{


		// Unity's integer Random.Range excludes the upper bound, so TIME_15_25 yields a value from
		// 450 to 749.
		if (_enemy.AIType.ToString().IndexOf("BOSSAI") != -1)
		{
			if (_enemy.AIType.ToString().IndexOf("TIME_15_25") != -1)
			{
				return UnityEngine.Random.Range(15 * 30, 25 * 30);
			}
			else if (_enemy.AIType.ToString().IndexOf("TIME_5_30") != -1)
			{
				return UnityEngine.Random.Range(5 * 30, 30 * 30);
			}
			else if (_enemy.AIType.ToString().IndexOf("TIME_10_15") != -1)
			{
				return UnityEngine.Random.Range(10 * 30, 15 * 30);
			}
		}

		//通常時の初期値
		return 999 * 30;
	}





	// AIを作成
	public static EnemyAIBase CreateAI(EnemyCharactor _chara)
	{
		// Switches on the numeric value of AIType. Values grouped under one case get the same
		// class. Values 101–120, 201–220 and 301–320 repeat one flying layout in three blocks,
		// while 1000–1015 and 2000–2015 select the two boss classes. Any value not listed falls to
		// EnemyAINonAction, as 9000 does explicitly.
		switch ((int)_chara.AIType)
		{
			case 0: return new EnemyAINonAction(_chara);
			case 1: return new EnemyAINonActionFieldObject(_chara);


			case 2: return new EnemyAIMoveLine(_chara);
			case 3: return new EnemyAIMovePlayerHoming(_chara);
			case 4: return new EnemyAINonMoveCanAttack(_chara);
			case 5:
			case 6:
			case 7: return new EnemyAIActionChangeMove_Distance(_chara);
			case 8: return new EnemyAIMovePlayerHomingBossScene(_chara);
			case 9:
			case 10:
			case 11: return new EnemyAIActionChangeJump_Distance(_chara);

			case 12: return new EnemyAINonActionFieldObject(_chara);

			case 13:
			case 14:
			case 15: return new EnemyAIActionChangeLineEscape_Distance(_chara);
			case 16:
			case 17:
			case 18: return new EnemyAIActionChangePlayerEscape_Distance(_chara);
			case 19:
			case 20:
			case 21: return new EnemyAIBackInMoveLine(_chara);
			case 22: 
			case 23: return new EnemyAINonActionFieldObject(_chara);

			case 101: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 102: return new FlyingEnemyAIMoveLine(_chara);
			case 103: return new FlyingEnemyAIMovePlayerHoming(_chara);
			case 104: return new FlyingEnemyAINonMoveCanAttack(_chara);
			case 105:
			case 106:
			case 107: return new FlyingEnemyAIActionChangeMove_Distance(_chara);
			case 108: return new FlyingEnemyAIMovePlayerHomingBossScene(_chara);
			case 109: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 110:
			case 111:
			case 112: return new FlyingEnemyAIActionChangeLineEscape_Distance(_chara);
			case 113:
			case 114:
			case 115: return new FlyingEnemyAIActionChangePlayerEscape_Distance(_chara);
			case 116:
			case 117:
			case 118: return new FlyingEnemyAIBackInMoveLine(_chara);
			case 119:
			case 120: return new FlyingEnemyAINonActionFieldObject(_chara);


			case 201: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 202: return new FlyingEnemyAIMoveLine(_chara);
			case 203: return new FlyingEnemyAIMovePlayerHoming(_chara);
			case 204: return new FlyingEnemyAINonMoveCanAttack(_chara);
			case 205:
			case 206:
			case 207: return new FlyingEnemyAIActionChangeMove_Distance(_chara);
			case 208: return new FlyingEnemyAIMovePlayerHomingBossScene(_chara);
			case 209: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 210:
			case 211:
			case 212: return new FlyingEnemyAIActionChangeLineEscape_Distance(_chara);
			case 213:
			case 214:
			case 215: return new FlyingEnemyAIActionChangePlayerEscape_Distance(_chara);
			case 216:
			case 217:
			case 218: return new FlyingEnemyAIBackInMoveLine(_chara);
			case 219:
			case 220: return new FlyingEnemyAINonActionFieldObject(_chara);


			case 301: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 302: return new FlyingEnemyAIMoveLine(_chara);
			case 303: return new FlyingEnemyAIMovePlayerHoming(_chara);
			case 304: return new FlyingEnemyAINonMoveCanAttack(_chara);
			case 305:
			case 306:
			case 307: return new FlyingEnemyAIActionChangeMove_Distance(_chara);
			case 308: return new FlyingEnemyAIMovePlayerHomingBossScene(_chara);
			case 309: return new FlyingEnemyAINonActionFieldObject(_chara);
			case 310:
			case 311:
			case 312: return new FlyingEnemyAIActionChangeLineEscape_Distance(_chara);
			case 313:
			case 314:
			case 315: return new FlyingEnemyAIActionChangePlayerEscape_Distance(_chara);
			case 316:
			case 317:
			case 318: return new FlyingEnemyAIBackInMoveLine(_chara);
			case 319:
			case 320: return new FlyingEnemyAINonActionFieldObject(_chara);



			case 1000:
			case 1001:
			case 1002:
			case 1003:
			case 1004:
			case 1005:
			case 1006:
			case 1007:
			case 1008:
			case 1009:
			case 1010:
			case 1011:
			case 1012:
			case 1013:
			case 1014:
			case 1015: return new EnemyAIBoss_Ground_AINonChange(_chara);


			case 2000:
			case 2001:
			case 2002:
			case 2003:
			case 2004:
			case 2005:
			case 2006:
			case 2007:
			case 2008:
			case 2009:
			case 2010:
			case 2011:
			case 2012:
			case 2013:
			case 2014:
			case 2015: return new EnemyAIBoss_Flying_AINonChange(_chara);

			case 9000: return new EnemyAINonAction(_chara);
			default: return new EnemyAINonAction(_chara);
		}
	}


	// ボスかどうか
	public bool isBoss
	{
		get { return _isBoss; }
	}

	//特殊なボスかどうか
	public bool isHuntingBoss
	{
		get { return _isHuntingBoss; }
	}

	public bool isFlying
	{
		get { return _isFlying; }
	}

	public float FlyingPosition
	{
		get { return _FlyingLevel; }
	}

	// 遠くにいったら消すかどうか
	public bool isNearReangeOutDelete
	{
		get { return _isNearRengeOutDelete; }
	}
// 近くにいたら消すかどうか
	public bool isFarRangeOutDelete
	{
		get { return _isFarRangeOutDelete; }
	}

	// 各種初期化
	public void InitializeAI(PlayerCharacterBase _player, List<Charactor> _playerSideCharacters)
	{
		// Stored before the type checks below, so the boss hook and list setters already see
		// Player and PlayerSideCharacters assigned.
		Player = _player;
		PlayerSideCharacters = _playerSideCharacters;
		
		//プレイヤーの特殊の場合の追加
		if(Chara.CharaId == 999999999)
		{
			//特殊なボスのフラグを立てる
			_isHuntingBoss = true;
		}

		// Boss subclasses get their weapon effects added here, once per InitializeAI call.
		if ( this is EnemyAI_BossBase)
		{
			((EnemyAI_BossBase)this).AdditionSpecialWeaponEffects();
		}

		// The ground boss-scene homing type returns here, so its Parts_Homing and
		// Parts_DistanceChange (if any) receive no target from this method. The flying variant
		// below does not return and falls through to the part setup.
		if ( this is EnemyAIMovePlayerHomingBossScene)
		{
			((EnemyAIMovePlayerHomingBossScene)this).SetHomingTargetCharacterList(_playerSideCharacters);
			return;
		}
		if (this is FlyingEnemyAIMovePlayerHomingBossScene)
		{
			((FlyingEnemyAIMovePlayerHomingBossScene)this).SetHomingTargetCharacterList(_playerSideCharacters);
		}

		// Targets the single player, not the player-side list.
		if (Parts_Homing != null)
		{
			Parts_Homing.setHomingTarget(_player);
		}

		if (Parts_DistanceChange != null)
		{
			Parts_DistanceChange.setDistanceChangeCheckCharacter(Player);
		}
	}

	// 各種初期化
	public void InitializeAI(PlayerCharacterBase _player, List<Charactor> _playerSideCharacters, BossMap _mapData)
	{
		// Runs the full two-argument setup first, then stores the map only on boss AIs; other AIs
		// ignore _mapData.
		InitializeAI(_player, _playerSideCharacters);

		// マップデータがあったら
		if (this is EnemyAI_BossBase)
		{
			((EnemyAI_BossBase)this).MapData = _mapData;
		}
	}

	// AI更新
	public void AIUpdate()
	{
		// 武器アップデート
		var _weaponTable = Chara.getWeaponList();
		// Weapons are updated every tick before any movement decision, whether or not the AI fires
		// this tick.
		for (int i = 0, max = _weaponTable.Count; i < max; ++i)
		{
			_weaponTable[i].WeaponUpdate();
		}

		// AI固有の距離による動作の変更が必要な場合はここで行う
		if (Parts_DistanceChange != null)
		{
			// Runs before homing and before virtualAIUpdate, so a subclass can read
			// Parts_DistanceChange.isActionChange and see this tick's switch.
			Parts_DistanceChange.ActionChangeCheck();
		}

		// ホーミング機能が必要な場合はここで回転を行う
		if (Parts_Homing != null)
		{
			Parts_Homing.HomingUpdate();
		}

		// The subclass supplies the movement vector; the default returns Vector3.zero, which
		// leaves the character where it is.
		var _vec = virtualAIUpdate();
		Chara.MoveChara(_vec);

		if (_isFlying)
		{
			// Called after MoveChara, with the difference between the current height and
			// _FlyingLevel as the y component of the vector passed.
			Chara.setAdditionCharacterPosition(new Vector3(0, Chara.CharacterTransform.position.y - _FlyingLevel, 0), false);

		}
	}

	// AI武器使用チェック
	public void AIWeaponUseCheck(Charactor _target)
	{
		// AIの追加チェックを行う場合はここで行う
		if (!virtualAIWeaponUseCheck(_target))
		{
			// A subclass can veto all firing for this call by returning false.
			return;
		}

		var _weaponTable = Chara.getWeaponList();
		for (int i = 0, max = _weaponTable.Count; i < max; ++i)
		{
			var _w = _weaponTable[i];
			if (_w.Type == WEAPONTYPE.SPECIALATTACK)
			{
			}
			else if (_w.Type == WEAPONTYPE.SHOOTINGATTACK)
			{
				var _sw = _w as ShootingWeapon;
				// Stops at the first shooting weapon whose ShootBullet returns true, so at most
				// one shot per call; weapons later in the list are only tried when earlier ones
				// decline.
				if (_sw.ShootBullet(_target))
				{
					return;
				}
			}
			else if (_w.Type == WEAPONTYPE.DIRECTATTACK)
			{

			}
		}
	}


	//死亡時のアクション（爆発してから消える場合などにつかう、１フレームだけよばれたり、フレーム更新されるので注意）
	public void AIDeadAction()
	{
		// Per the note above, this may run once or on every frame, so subclass overrides of
		// virtualAIDeadAction have to tolerate repeated calls.
		virtualAIDeadAction();
	}

	// AI固有処理
	protected virtual Vector3 virtualAIUpdate()
	{
		// 何もしない 
		return Vector3.zero;
	}

	// AI固有処理
	protected virtual bool virtualAIWeaponUseCheck(Charactor _target)
	{
		// 常時使用可能	
		return true;
	}

	/// <summary>
	/// Default dead action does nothing.
	/// </summary>
	protected virtual void virtualAIDeadAction()
	{
		
	}


}

#endregion /* BaseAI */

#region 追加AIの処理

//AI固有の距離による変化（Move->Attackに変化するなど）
public class EnemyAIParts_ActionChangeDistance
{
	private EnemyCharactor ParentEnemy = null;
	/// <summary>
	/// Taken from getHomingDistanceRange; a type without a DISTANCE tag gets 0, and since a squared
	/// distance is never below 0, the switch never happens.
	/// </summary>
	private float ActionChangeDistance = 0;
	/// <summary>
	/// Latching flag: once set it is never cleared in this class.
	/// </summary>
	private bool ActionChange = false;
	private Charactor DistanceCheckCharacter = null;

	public bool isActionChange
	{
		get{return ActionChange;}
	}

	public EnemyAIParts_ActionChangeDistance(EnemyCharactor _c, Charactor _distanceChangeCheckCharacter = null)
	{
		ParentEnemy = _c;
		DistanceCheckCharacter = _distanceChangeCheckCharacter;
		ActionChangeDistance = EnemyAIBase.getHomingDistanceRange(_c);
	}
	// プレイヤーの座標(仮)を設定
	public void setDistanceChangeCheckCharacter(Charactor _c)
	{
		DistanceCheckCharacter = _c;
	}

	// 距離を見てAIを変更
	public bool ActionChangeCheck()
	{
		// After the switch, every later call returns true without measuring again.
		if (ActionChange)
		{
			return true;
		}

		if (DistanceCheckCharacter == null)
		{
			return false;
		}

		// 一定範囲になったら攻撃モードに変更
		if (!ActionChange)
		{
			// Compares squared distances to avoid a square root. Example: with the short range
			// (100), an enemy 90 units from the target gives 8100 < 10000 and switches. The method
			// returns true whenever a target exists, switched or not; callers should read
			// isActionChange for the state.
			if (Mathf.Abs((DistanceCheckCharacter.CharacterTransform.position - ParentEnemy.CharacterTransform.position).sqrMagnitude) < (ActionChangeDistance * ActionChangeDistance))
			{
				ActionChange = true;
			}
			return true;
		}
		return false;
	}
}

// 自機への追尾機能
public class EnemyAIParts_Homing
{
	private EnemyCharactor ParentEnemy = null;
	private Charactor _HomingTarget = null;
	/// <summary>
	/// Turns once every this many calls; setLookAtFrame(0) would make the modulo below throw
	/// DivideByZeroException.
	/// </summary>
	private int _HomingTargetLookAtFrame = 15;
	private int UpdateCount = 0;
	private bool _isHomingActive = true;
	private bool _VerticalLookAt = false;

	public bool isHomingActive
	{
		get { return _isHomingActive; }
		set { _isHomingActive = value; }
	}

	public bool VerticalLookAt
	{
		get { return _VerticalLookAt;}
		set { _VerticalLookAt = value; }
	}

	public Charactor HomingTarget
	{
		get { return _HomingTarget;}
	}

	public EnemyAIParts_Homing(EnemyCharactor _c)
	{
		ParentEnemy = _c;
	}

	public void setHomingTarget(Charactor _target)
	{
		_HomingTarget = _target;
	}
	public void setLookAtFrame(int _frame)
	{
		_HomingTargetLookAtFrame = _frame;
	}

	public void HomingUpdate()
	{
		if (_HomingTarget == null)
		{
			return;
		}

		if (!_isHomingActive)
		{
			return;
		}

		// フレーム更新(Updateでの回転処理は重すぎるので一定フレームに一回)
		if ((++UpdateCount % _HomingTargetLookAtFrame) == 0)
		{
			var _t = _HomingTarget.CharacterTransform.position;
			if (!_VerticalLookAt)
			{
				// Flattens the target height to the enemy's own, so LookAt only yaws unless
				// VerticalLookAt is set.
				_t.y = ParentEnemy.CharacterTransform.position.y;
			}
			ParentEnemy.CharacterTransform.LookAt(_t);
		}
	}
}

// ジャンプを実施するかどうか
public class EnemyAIParts_Jump
{
	private EnemyCharactor ParentEnemy = null;

	private bool isJump = false;

	public EnemyAIParts_Jump(EnemyCharactor _c)
	{
		ParentEnemy = _c;
	}

	public void Jump()
	{
		// The upward push is applied once per instance; isJump is never reset here.
		if (!isJump)
		{
			ParentEnemy.AddMoveAdditionVector(new Vector3(0, 1.2f, 0));
			isJump = true;
		}
	}
}


// 回避アクションを行うかどうか
public class EnemyAIParts_LineEscape
{
	private EnemyCharactor ParentEnemy = null;

	private Vector3 MoveVector;

	public EnemyAIParts_LineEscape(EnemyCharactor _c, float _moveSpeed)
	{
		MoveVector = new Vector3(0, 0, _moveSpeed);
		ParentEnemy = _c;
		// Resets rotation so the fixed vector (0, 0, speed) is taken with zero local rotation.
		ParentEnemy.CharacterTransform.localEulerAngles = new Vector3(0, 0, 0);
	}

	public Vector3 EscapeUpdate()
	{
		// Returns the same vector on every call; this part keeps no other state.
		return MoveVector;
	}
}

public class EnemyAIParts_PlayerEscape
{
	private EnemyCharactor ParentEnemy = null;

	private float MoveSpeed;
	private Vector3 EscapeMoveVector;

	private bool isEscape = false;
	private int EscapeLeftorRight;

	private float EscapeMoveRemin;
	/// <summary>
	/// Trigger is on horizontal (x) distance only; height and z are ignored.
	/// </summary>
	private static float EscapeThreshold = 20.0f;		// この範囲に入ったら逃げる
	private static float EscapeMoveNum = 40f;			// この範囲分横に移動する

	public EnemyAIParts_PlayerEscape(EnemyCharactor _c, float _moveSpeed)
	{
		MoveSpeed = _moveSpeed;
		ParentEnemy = _c;
		ParentEnemy.CharacterTransform.localEulerAngles = new Vector3(0, 0, 0);
		EscapeMoveVector = new Vector3(0, 0, MoveSpeed);
	}

	/// <summary>
	/// A null player gives only the base forward vector, with no sideways move.
	/// </summary>
	public Vector3 EscapeUpdate(Charactor _player)
	{
		if (_player == null)
		{
			return EscapeMoveVector;
		}

		var _toTarget = ParentEnemy.CharacterTransform.position - _player.CharacterTransform.position;
		var _escapeMoveVector = Vector3.zero;
		var _distance = Mathf.Abs(_toTarget.x);
		if (!isEscape && _distance < EscapeThreshold)
		{
			isEscape = true;
			EscapeMoveRemin = EscapeMoveNum;	// 移動する距離を設定
			// Moves away from the player along x: enemy minus player being negative means the
			// enemy is on the left, so it goes left (-1). Closer than 1 unit, the side is a 50/50
			// random choice.
			EscapeLeftorRight = _distance < 1f ? (UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1) : (_toTarget.x < 0 ? -1 : 1);

			// その方向に動くと画面端に行く
			if (Mathf.Abs(ParentEnemy.CharacterTransform.position.x + EscapeMoveNum * EscapeLeftorRight) > (MissionMapController.MaxLine * MissionMapController.LineSpaceX))
			{
				// 逆方向に動かす
				EscapeLeftorRight = (EscapeLeftorRight == -1) ? 1 : -1;
			}
		}

		if (isEscape)
		{
			// 移動する
			_escapeMoveVector += new Vector3((EscapeMoveRemin * EscapeLeftorRight) / 30f, 0, 0);
			EscapeMoveRemin -= Mathf.Abs(_escapeMoveVector.x);

			if (EscapeMoveRemin <= 5f)
			{
				EscapeMoveRemin = 0;
				isEscape = false;
			}
		}

		// The sideways step is added on top of the constant forward vector, never replacing it.
		return EscapeMoveVector + _escapeMoveVector;
	}
}


// 画面外からのIN時に滑らかに座標移動するかどうか
public class EnemyAIParts_BackInEnemy
{
	private EnemyCharactor ParentEnemy = null;
	private Charactor InPositionTargetCharacter = null;

	private bool isInMotionFinish = false;
	/// <summary>
	/// Upper bound on calls for the entry slide; the motion ends after 60 calls even if the
	/// position is not reached.
	/// </summary>
	private int inMotionFlame = 60;

	public EnemyAIParts_BackInEnemy(EnemyCharactor _c, Charactor _target)
	{
		ParentEnemy = _c;
		InPositionTargetCharacter = _target;
	}

	// 移動演出を行う
	// falseを返したら移動演出中 trueになったら終了を示す
	public bool InMoveMotion()
	{
		if (!isInMotionFinish)
		{
			if(inMotionFlame > 0)
			{
				inMotionFlame--;
				//滑らかな移動
				//プレイヤー座標へ
				var _calcPosition = InPositionTargetCharacter.CharacterTransform.position + new Vector3(0, 0, 100);
				var _dis = _calcPosition - ParentEnemy.CharacterTransform.position;
				
				// Moves a fifteenth of the remaining gap per call, an ease-out: a 300 gap becomes
				// 280, then about 261.
				ParentEnemy.CharacterTransform.position += new Vector3(0, 0, (_dis.z / 15));
				// Finishes once within 20 units of the goal or when the call budget runs out;
				// after that every call returns true and nothing moves.
				if (Mathf.Abs(_calcPosition.z - ParentEnemy.CharacterTransform.position.z) < 20 || inMotionFlame <= 0 )
				{
					isInMotionFinish = true;
				}
			}
		}

		return isInMotionFinish;
	}
}
#endregion
