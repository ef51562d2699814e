/*
 * Drives boss enemies through one sealed per-update routine. Each update it runs weapon updates
 * and applies any pending range-attack hit. It then arms and fires a special weapon, either at
 * life thresholds or on a repeating update count, and turns the boss toward nowTarget at a capped
 * rate before handing off to AIUpdateBoss. Weapon choice is also sealed: starting a direct attack
 * locks rotation until a finish delegate is called, and a hit-frame delegate flags damage for the
 * next update. StartAnimation plays the appearance camera sequence, and SetTargetCharacters must
 * supply targets before the update does anything.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

/// <summary>
/// Base for every boss AI; because the update and weapon-check overrides are sealed, derived
/// classes shape behaviour only through AIUpdateBoss and the two ...AI hook methods.
/// </summary>
public abstract class EnemyAI_BossBase : EnemyAIBase
{ 
    /// <summary>
    /// Character the boss turns toward each update; while null the boss does not turn, and
    /// AIUpdateBoss overrides are where it gets set.
    /// </summary>
    protected Charactor nowTarget;
    protected List<Charactor> Characters;
    protected Animator Anim;
	protected bool _isDirectAttack;
	/// <summary>
	/// Raised by RangeDirectAttackHitFrameDelegate and consumed by the next virtualAIUpdate, so
	/// range damage is dealt once per hit frame.
	/// </summary>
	protected bool _DirectAttackHitFlag;
	protected bool _DirectAttackCheckFinish;
	/// <summary>
	/// Degrees per second; virtualAIUpdate divides it by 30 per update, so the default 30 turns the
	/// boss 1 degree per update.
	/// </summary>
	protected float OneSecRotateSpeed = 30f;
	protected DirectAttackWeaponBase _DirectAttackWeapon;
	/// <summary>
	/// False while a direct attack runs; this blocks both turning and AIUpdateBoss.
	/// </summary>
	protected bool _RotationFlag = true;
	protected bool _WeaponCanUse = true;
	
	private GameObject StartEffectCameraParent;
	private Animator StartEffectCameraAnimator;
	private string NowPlayingAnimationName = "Start";
	private bool StartEffectPlayStartFlag = false;
	private float NowPlayingAnimationTime = 0;
	private float NowAnimationStartTiming = 0;
	private bool StartEffectFinish = false;
	/// <summary>
	/// Clip length in frames at 30 per call, and the count of StartAnimation calls since that clip
	/// began; their difference schedules the fade-in.
	/// </summary>
	private int StartAnimationFrame = 0;
	private int StartAnimationUpdateFrame = 0;
	/// <summary>
	/// Length of each fade in calls: alpha moves by 1/15 per call.
	/// </summary>
	private int StartEffectFadeAnimationFrameDefalut = 15;
	private int StartEffectFadeAnimationFrame = 0;
	private bool StartEffectFadeInTrigger = false;
	private bool StartEffectFadeOutTrigger = false;
	
	//Boss連司令
	private int SpecialChargeTimeDefault = 30;
	/// <summary>
	/// Updates left before the armed special weapon fires; it reaches 0 once per arming, then goes
	/// negative and has no further effect until armed again.
	/// </summary>
	private int SpecialChargeTime = 0;//一時間あけてから特殊発動
	/// <summary>
	/// Life-percentage thresholds, used only in life mode; each has a matching flag in
	/// _usedSpecialWeapon so that it fires once.
	/// </summary>
	private float[] _useSpecialLifeRate = null;// 特殊行動を取るライフパーセント
	private bool[] _usedSpecialWeapon = null;
	private bool useSpecialWeapon_Time = false;
	/// <summary>
	/// Update count between special uses in time mode; it is refreshed from getSpecialUseTimeRate
	/// after each arming.
	/// </summary>
	private int useSpecialTimeRate = 5000;
	private int useSpecialTime_Count = 0;
	private BossSpecialWeaponBase BossSPWeapon = null;
	private BossMap _MapData;
	
	private EffectObject SpecialChargeEffect = null;
	private EffectObject SpecialUseEffectModelCenter = null;
	private EffectObject SpecialUseEffectGround = null;

	public EnemyAI_BossBase(EnemyCharactor _chara):base(_chara){
		_isBoss = true;
		AnimationEventListener _aEvent = Chara.AnimationEvent;
		_aEvent.addAnimationActionDelegate (new Action<string> (StompAnimationEvent));

		//Default Weapon Setting
		if (_chara.AIType.ToString ().IndexOf ("TIME") == -1) {
			// AI types whose name contains TIME use the repeating timer; all others use life
			// thresholds.
			_useSpecialLifeRate = EnemyAIBase.getSpecialUseLifeRate (_chara);
			_usedSpecialWeapon = new bool[ _useSpecialLifeRate.Length];
			for (int i = 0; i < _usedSpecialWeapon.Length; i++) {
				_usedSpecialWeapon [i] = false;
			}
		} else {
			useSpecialTimeRate = EnemyAIBase.getSpecialUseTimeRate (_chara);
			useSpecialWeapon_Time = true;
		}
		//start effect
		StartEffectCameraParent = Chara.GetGameObject ().transform.FindChild ("CameraMount_BossAppear").gameObject;
		if (StartEffectCameraParent == null) {
			CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_ERROR, "[ EnemyAI_BossBase ] >>> StartEffectCameraParent ParseMiss Error!!");
			return;
		}
		StartEffectCameraAnimator = StartEffectCameraParent.GetComponent<Animator> ();
		if (StartEffectCameraAnimator == null) {
			CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_ERROR, "[ EnemyAI_BossBase ] >>> StartEffectCameraAnimator ParseMiss Error!!");
			return;
		}
	}
	/// <summary>
	/// ターゲットキャラクターをセットしてね
	/// </summary>
	/// <param name="_characters">Characters.</param>
	public void SetTargetCharacters(List<Charactor>_characters){
		Characters = _characters;
		PlayerSideCharacters = _characters; 
	}

	public void setOneSecRotateSpeed (float _rotateSpeed){
		OneSecRotateSpeed = _rotateSpeed;
	}
	/// <summary>
	/// ボスのステータスがいろいろなパターンにわたるので、それぞれワンパターンに対応するよう
	/// </summary>
	/// <returns><c>true</c>, if animation was started, <c>false</c> otherwise.</returns>
	public bool StartAnimation(GameObject _sceneFadePlate){
		if (StartEffectFinish) {
			return StartEffectFinish;
		}
		if (!StartEffectPlayStartFlag) {
			CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ EnemyAI_BossBase ] StartAnimation!!!");
			this.StartEffectPlayStartFlag = true;
			StartEffectCameraAnimator.SetTrigger ("Play");
			return StartEffectFinish;
		}
		
		//フェードアウト.
		if (StartEffectFadeOutTrigger) {
			StartEffectFadeAnimationFrame--;
			// Fade-out: alpha falls from 1 by 1/15 per call, e.g. frame 15 gives 1.0 and frame 14
			// gives 0.93, until it reaches 0.
			float _alpha = StartEffectFadeAnimationFrame * 1f / (StartEffectFadeAnimationFrameDefalut * 1f);
			_sceneFadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, _alpha);
			if (_alpha <=0) {
				StartEffectFadeOutTrigger = false;
			}
		}
		//フェードイン
		if (StartEffectFadeInTrigger) {
			StartEffectFadeAnimationFrame++;
			float _alpha = StartEffectFadeAnimationFrame * 1f / (StartEffectFadeAnimationFrameDefalut * 1f);
			_sceneFadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, _alpha);
			if (_alpha >=1) {
				StartEffectFadeInTrigger = false;
			}
		}
		
		//アニメーション再生終了の監視
		if (NowAnimationStartTiming +NowPlayingAnimationTime <Time.time) {
			CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ EnemyAI_Boss ] FinishAnimation:"+NowPlayingAnimationName);
			foreach (AnimationInfo _aInfo in StartEffectCameraAnimator.GetCurrentAnimationClipState(0)) {
				if (NowPlayingAnimationName != _aInfo.clip.name) {
					NowPlayingAnimationName = _aInfo.clip.name;
					NowPlayingAnimationTime = _aInfo.clip.length;
					NowAnimationStartTiming = Time.time;
					StartEffectFadeOutTrigger = true;
					StartAnimationUpdateFrame = 0;
					// Clip length as a frame count at 30 per call; a 2-second clip gives 60.
					StartAnimationFrame = Mathf.FloorToInt(_aInfo.clip.length * 30f);
					StartEffectFadeAnimationFrame = StartEffectFadeAnimationFrameDefalut;
					break;
				}else {
					CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ EnemyAI_Boss ] StartEffect Finish!!");
					StartEffectFinish = true;
					break;
				}
			}
		}
		//フェードイン
		StartAnimationUpdateFrame++;
		// The fade-in starts 15 calls before the clip's frame count; with 60 frames it begins at
		// call 45 and reaches alpha 1 at call 60.
		if ((StartAnimationFrame - StartEffectFadeAnimationFrameDefalut) == StartAnimationUpdateFrame) {
			StartEffectFadeInTrigger = true;
			StartEffectFadeAnimationFrame = 0;
		}
		return StartEffectFinish;
	}

	public bool RotationFlag{
		get{return _RotationFlag;}
	}
	public bool isDirectAttack{
		get{return _isDirectAttack;}
	}
	public DirectAttackWeaponBase DirectAttackWeapon{
		get{return _DirectAttackWeapon;}
	}
	public GameObject StartEffectCamera{
		get{return StartEffectCameraParent;}
	}
	public void SetSPWeapon(BossSpecialWeaponBase _weapon){
		BossSPWeapon = _weapon;
	}
	
	public BossMap MapData{
		get{return _MapData;}
		set{_MapData = value;}
	}
	
	/// <summary>
	/// Creates the charge and use effects under the model centre's parent, all hidden until needed.
	/// Hunting bosses get no ground effect, so SpecialUseEffectGround stays null for them.
	/// </summary>
	public void AdditionSpecialWeaponEffects(){
		GameObject o = Chara.ModelCenterObjectTransform.parent.gameObject; 
		Vector3 pos = Chara.ModelCenterObjectTransform.position;
		Vector3 posGround = pos;
		// Copy of the model centre position at y 0, used to place the ground effect.
		posGround.y = 0;
		
		if (isHuntingBoss) {
			SpecialChargeEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_SPECIAL_CHARGE,o,pos);
			SpecialUseEffectModelCenter = new EffectObject (EffectObject.EFFECT_TYPE.N_SPECIAL_ACTION, o, pos);
			SpecialChargeEffect.Effect.SetActive (false);
			SpecialUseEffectModelCenter.Effect.SetActive (false);			
		}else {
			SpecialChargeEffect = new EffectObject (EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_CHARGE, o, pos);
			SpecialUseEffectModelCenter = new EffectObject (EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_ACTION_01, o, pos);
			SpecialUseEffectGround = new EffectObject (EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_ACTION_02, o, posGround);
			SpecialChargeEffect.Effect.SetActive (false);
			SpecialUseEffectModelCenter.Effect.SetActive (false);
			SpecialUseEffectGround.Effect.SetActive (false);
		}
	}

	/// <summary>
	/// Always returns zero; the boss moves only by rotating its transform here. The special-time
	/// counter ticks before the early exits, so it keeps counting while the boss is stopped or has
	/// no targets.
	/// </summary>
	protected sealed override Vector3  virtualAIUpdate()
	{
		useSpecialTime_Count++;
		if (Chara.isActionStop) {
			return Vector3.zero;
		}
		if (Characters == null || Characters.Count <=0) {
			return Vector3.zero;
		}
		List<Weapon>_wepList = Chara.getWeaponList();
		foreach (Weapon _w in _wepList) {
			_w.WeaponUpdate();
		}
		
		//ダイレクトアタックの範囲攻撃判定、中でQuuestWeaponControllerを使わせて
		if (_DirectAttackHitFlag) {
			_DirectAttackCheckFinish = true;
			_DirectAttackHitFlag = false;
		    foreach( Charactor _chara in Characters ){
				//対象である
				if( DirectAttackWeapon is DirectAttackWeaponBoss_RangeAttack && 
				    DirectAttackWeapon.CheckTargetAttackHit(_chara)){
					_chara.Damage(Charactor.CalcDamage((Charactor)Chara,_chara), true, true, true, false);
					_chara.setForcedRemoval((_chara.CharacterTransform.position - Chara.CharacterTransform.position).normalized,
                        ((DirectAttackWeapon as DirectAttackWeaponBoss_RangeAttack).ForcedRemovalPower));
					
				}
			}
		}
		// Both flags are cleared in the same update the hit was applied.
		if (_DirectAttackCheckFinish) {
			_DirectAttackCheckFinish = false;
			_DirectAttackHitFlag = false;
		}
		//Bossだけの、特殊連司令
		if (BossSPWeapon != null ) {
			if (!useSpecialWeapon_Time) {
				// Every unused threshold at or above the current life percentage arms the weapon.
				// For example, 400 of 1000 life is 40, which meets a 50 threshold but not a 30
				// one.
				for (int i = 0; i < _useSpecialLifeRate.Length; i++) {
					//HP条件を超えていて、まだ使われてない
					if (_usedSpecialWeapon [i] == false && (((Chara.GetStatus ().LifePoint * 1f) / (Chara.GetDefaultStatus ().LifePoint * 1f)) * 100f <= _useSpecialLifeRate [i])) {
						_usedSpecialWeapon [i] = true;
						BossSPWeapon.WeaponSetting (PlayerSideCharacters, null);
						SpecialChargeTime = SpecialChargeTimeDefault;
						//エフェクトセット
						if (SpecialChargeEffect != null) {
							SpecialChargeEffect.Effect.SetActive (false);
							// Deactivating first restarts the effect if it was already showing.
							SpecialChargeEffect.Effect.SetActive (true);
						}
					}
				}
			}else {
				// Arms the weapon 30 updates early, so with a rate of 5000 arming happens at count
				// 4970 and the counter then restarts from 0.
				if (useSpecialTime_Count >= (useSpecialTimeRate - SpecialChargeTimeDefault )){
					useSpecialTimeRate = EnemyAIBase.getSpecialUseTimeRate (Chara);
					useSpecialTime_Count = 0;
					BossSPWeapon.WeaponSetting (PlayerSideCharacters, null);
					SpecialChargeTime = SpecialChargeTimeDefault;
					//エフェクトセット
					if (SpecialChargeEffect != null) {
						SpecialChargeEffect.Effect.SetActive (false);
						SpecialChargeEffect.Effect.SetActive (true);
					}
				}
			}
		}
		
		// Set to 30 on arming and decremented in that same update, so it reaches 0 and fires the
		// weapon 29 updates later. While it is positive the boss neither turns nor runs
		// AIUpdateBoss.
		SpecialChargeTime -=1;
		if (SpecialChargeTime == 0) {
			BossSPWeapon.UseSPWeapon (PlayerSideCharacters, null);
			//エフェクトセット
			if (SpecialChargeEffect != null) {
				SpecialChargeEffect.Effect.SetActive (false);
			}
			if (SpecialUseEffectModelCenter != null) {
				SpecialUseEffectModelCenter.Effect.SetActive (false);
				SpecialUseEffectModelCenter.Effect.SetActive (true);
			}
			if (SpecialUseEffectGround != null) {
				SpecialUseEffectGround.Effect.SetActive (false);
				SpecialUseEffectGround.Effect.SetActive (true);
			}
		}
		if (SpecialChargeTime > 0) {
			return Vector3.zero;
		}
		
		
		//行動制御
		if (!_RotationFlag) {
			return Vector3.zero;
		}
		
		// 回転はこちらでやろう
		if (nowTarget != null) {
			// A temporary LookAt finds the target heading, then the old angles are restored and
			// the boss turns about the vertical axis by at most _rotateSpeed the shorter way. For
			// example, turning from 10 to 350 gives DeltaAngle -20, so the boss turns -1 per
			// update at the default speed.
			float _rotateSpeed = OneSecRotateSpeed / 30f;
			Vector3 _angle = Chara.CharacterTransform.eulerAngles;
			Chara.CharacterTransform.LookAt(nowTarget.CharacterTransform.position);
			Vector3 _target	= Chara.CharacterTransform.eulerAngles;
			Chara.CharacterTransform.eulerAngles = _angle;
			float _DeltaAngle = Mathf.DeltaAngle(_angle.y, _target.y);
			// Differences under 0.1 degree count as already aligned.
			if (Mathf.Abs(_DeltaAngle) < 0.1f) {
				_DeltaAngle = 0f;
			}
			float _addRotat = (Mathf.Abs(_DeltaAngle) > _rotateSpeed  )? _rotateSpeed: Mathf.Abs(_DeltaAngle);
			if (_DeltaAngle < 0) {
				_addRotat *= -1f;
			}
			Chara.CharacterTransform.RotateAround (Chara.CharacterTransform.position, Vector3.up, _addRotat);
		}
		
		AIUpdateBoss();
		return Vector3.zero;
	}

	/// <summary>
	/// Always returns false; it fires any usable shooting weapons itself and may start one direct
	/// attack. Special-attack weapons are skipped here because they go through BossSPWeapon.
	/// </summary>
	protected sealed override bool virtualAIWeaponUseCheck(Charactor _target){
		//ダイレクトアタック中は、武器攻撃はしない
		if (isDirectAttack) {
			return false;
		}
		//武器のアップデート
		List<Weapon>_wepList = Chara.getWeaponList();
		foreach (Weapon _w in _wepList) {
			if (_w.Type == WEAPONTYPE.SPECIALATTACK) {
				continue;
			}
			if (_w.Type == WEAPONTYPE.SHOOTINGATTACK) {
				if (!_w.CanUseFlag) {
					continue;
				}
				ShootingWeapon _shootingWeapon = _w as ShootingWeapon;
				//射撃弾が発射された
				if (_shootingWeapon.ShootBullet(_target)) {
					continue;
				}
			}
			//ダイレクトアタック方式
			if (_w.Type == WEAPONTYPE.DIRECTATTACK) {
				// Only one direct attack runs at a time. A successful start locks rotation and
				// records the weapon so that the hit and finish delegates can match it.
				if (!_isDirectAttack) {
					DirectAttackWeaponBase _DirectAttackWeapon = _w as DirectAttackWeaponBase;
					if (!_DirectAttackWeapon.DirectAttack (_target, false)) {
						continue;
					}
					////ダイレクトアタック発動
					_RotationFlag = false;
					_isDirectAttack = true;
					this._DirectAttackWeapon = _DirectAttackWeapon;
					//ダイレクトアタック時のSEを再生する
					SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE28_Boss_Attack_Physical, 1.0f, false);
				}
				continue;
			}
			
		}
		return false; 
	}

	/// <summary>
	/// ボスのみ
	/// </summary>
	protected virtual void AIUpdateBoss(){}
	
	/// <summary>
	/// Called when a range direct attack's action ends; it frees turning and weapon use, then runs
	/// the subclass hook.
	/// </summary>
	public void RangeDirectAttackActionFrameFinishDelegate(){
		_RotationFlag = true;
		_isDirectAttack = false;
		RangeDirectAttackActionFrameFinishDelegateAI();
	}
	
	/// <summary>
	/// Hit frames from any weapon other than the active direct-attack weapon are ignored; a match
	/// sets the flag the next virtualAIUpdate acts on.
	/// </summary>
	public void RangeDirectAttackHitFrameDelegate(Charactor _weaponCharactor, Weapon _weapon){
		if (DirectAttackWeapon !=  _weapon) {
			return;
		}
		_DirectAttackHitFlag = true;
		RangeDirectAttackHitFrameDelegateAI(_weaponCharactor,_weapon);
	}
	protected virtual void RangeDirectAttackActionFrameFinishDelegateAI(){}
	protected virtual void RangeDirectAttackHitFrameDelegateAI(Charactor _weaponCharactor, Weapon _weapon){}
	
	/// <summary>
	///　範囲攻撃用モーション終了デリゲート.
	/// </summary>
	public void MotionAttackActionFrameFinishDelegate(){
		// Same release as the range finish delegate, without the subclass hook.
		_RotationFlag = true;
		_isDirectAttack = false;
	}
	/// <summary>
	/// ダイレクトアタックのヒット判定の命令(飛んでいった敵を回収できるほうがよいかな)
	/// </summary>
	public void MotionAttackHitDelegate(Charactor _c ){
		// Pushes the given character along the line from the boss to it, using the power of the
		// active motion-attack weapon.
		Vector3 _force = (_c.CharacterTransform.position-Chara.CharacterTransform.position).normalized;
		_c.setForcedRemoval(_force,  (DirectAttackWeapon as DirectAttackWeaponBoss_MotionAttack).ForcedRemovalPower);
	}
	
	/// <summary>
	/// Handles animation events: a name containing Stomp is split on underscores and its second
	/// part is the repeat count, so Stomp_3 plays the stomp sound three times.
	/// </summary>
	private void StompAnimationEvent(string _actionName){
		if (_actionName.IndexOf ("Stomp") == -1) {
			return;
		}
		string [] _array = _actionName.Split ("_" [0]);
		int _num = int.Parse(_array [1]);
		for (int i = 0; i < _num; i++) {
			SoundController.getInstance ().SoundPlay (SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE29_Boss_Stomp_1, 1.0f, false);
		}
	}
}


public abstract class EnemyAIGroundBossBase : EnemyAI_BossBase
{
	public EnemyAIGroundBossBase(EnemyCharactor _c)
		: base(_c)
	{

	}
}
public abstract class EnemyAIFlyingBossBase : EnemyAI_BossBase
{
	public EnemyAIFlyingBossBase(EnemyCharactor _c)
		: base(_c)
	{
		// Flying bosses differ from the base only by marking the AI as flying.
		_isFlying = true;
	}
	
}



/// <summary>
/// Boss that always targets the first character in the list; AIUpdateBoss runs only after
/// virtualAIUpdate has checked the list is non-empty.
/// </summary>
public class EnemyAIBoss_Ground_AINonChange :EnemyAIGroundBossBase
{
	public EnemyAIBoss_Ground_AINonChange(EnemyCharactor _chara) : base(_chara){}
	
	protected override void AIUpdateBoss(){
		nowTarget = Characters[0];
	}
	
}

public class EnemyAIBoss_Flying_AINonChange :EnemyAIFlyingBossBase
{
	public EnemyAIBoss_Flying_AINonChange(EnemyCharactor _chara) : base(_chara){}	
	/// <summary>
	/// Same fixed first-character targeting as the ground variant.
	/// </summary>
	protected override void AIUpdateBoss(){
		nowTarget = Characters[0];
	}	
}
