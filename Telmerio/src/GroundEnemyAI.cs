/*
 * Defines AI variants for ground enemies on a shared base that only sets the ground type. Each
 * variant returns from virtualAIUpdate a vector whose z is the forward speed, or zero to stand
 * still. Some variants turn weapons off through virtualAIWeaponUseCheck. Behaviour parts such as
 * homing, jump, distance change and escape are created in constructors or lazily on first need and
 * stored in inherited fields, so their state persists across updates.
 */
using UnityEngine;

/// <summary>
/// 地上エネミー以下すべてのクラスの基本クラス
/// ※move関数をオーバーライド前提としたクラスです。
/// </summary>
public abstract class GroundEnemyAIBase : EnemyAIBase
{
	public GroundEnemyAIBase(EnemyCharactor _c) : base(_c)
	{
		Chara.TelmerioType = TELMERIO_TYPE.GROUND_POWER;
	}
}

/// <summary>
/// 停止状態で武器を発射しない移動しないタイプエネミー
/// </summary>
public class EnemyAINonAction : GroundEnemyAIBase
{
	public EnemyAINonAction(EnemyCharactor _chara) : base(_chara){}
	/// <summary>
	/// Never uses weapons.
	/// </summary>
	protected override bool virtualAIWeaponUseCheck(Charactor _target){
		//武器のアップデート
		return false;
	}
}

/// <summary>
/// フィールドオブジェクト用AI(攻撃しない)
/// </summary>
public class EnemyAINonActionFieldObject: GroundEnemyAIBase
{
	public EnemyAINonActionFieldObject(EnemyCharactor _chara) : base(_chara){}
	
	protected override bool virtualAIWeaponUseCheck(Charactor _target){
		//武器のアップデート
		return false;
	}
}

/// <summary>
/// 前方に直進するだけの移動タイプエネミー
/// </summary>
public class EnemyAIMoveLine : GroundEnemyAIBase
{
	public EnemyAIMoveLine(EnemyCharactor _chara) : base(_chara){}
	protected override Vector3 virtualAIUpdate() 
	{
        return new Vector3(0,0, Chara.GetStatus().NowSpeed);
	}
}
/// <summary>
/// プレイヤー追従型の移動タイプエネミー
/// </summary>
public class EnemyAIMovePlayerHoming : GroundEnemyAIBase
{
	public EnemyAIMovePlayerHoming(EnemyCharactor _chara) : base(_chara)
	{
		// The homing part is created once here; the update only supplies the forward speed.
		Parts_Homing = new EnemyAIParts_Homing(Chara);
	}

	protected override Vector3 virtualAIUpdate() 
	{
		return new Vector3(0, 0,Chara.GetStatus().NowSpeed);
	}
}
public class EnemyAIMovePlayerHomingBossScene : GroundEnemyAIBase
{
	private System.Collections.Generic.List<Charactor> TargetsList;
	public EnemyAIMovePlayerHomingBossScene(EnemyCharactor _chara) : base(_chara)
	{
		Parts_Homing = new EnemyAIParts_Homing(Chara);
	}

	/// <summary>
	/// Must be called before the first update, because the target search walks this list.
	/// </summary>
	public void SetHomingTargetCharacterList(System.Collections.Generic.List<Charactor> _targets){
		TargetsList = _targets;
	}
	protected override Vector3 virtualAIUpdate() 
	{
		// With no living homing target, picks the nearest living character by squared distance;
		// distances 3 and 5 compare as 9 and 25, so 3 wins. That update returns zero. If no one is
		// alive the target becomes null and the search repeats next update.
		if (Parts_Homing.HomingTarget == null || Parts_Homing.HomingTarget.GetStatus ().LifePoint <= 0) {
			Charactor _minTarget = null;
			Vector3 _minVec = Vector3.zero;
			foreach (Charactor _c in TargetsList) {
				if (_c.GetStatus ().LifePoint <= 0) {
					continue;
				}
				if (_minTarget == null) {
					_minTarget = _c;
					_minVec = _c.CharacterTransform.position - Chara.CharacterTransform.position;
					continue;
				}else if (_minVec.sqrMagnitude > (_c.CharacterTransform.position - Chara.CharacterTransform.position).sqrMagnitude) {
					_minTarget = _c;
					_minVec = _c.CharacterTransform.position - Chara.CharacterTransform.position;
				}
			}
			Parts_Homing.setHomingTarget (_minTarget);
			return Vector3.zero;
		}
		
		return new Vector3(0, 0,Chara.GetStatus().NowSpeed);
	}
}

/// <summary>
/// 移動しないが、攻撃はするタイプ
/// </summary>
public class EnemyAINonMoveCanAttack : GroundEnemyAIBase
{
	public EnemyAINonMoveCanAttack(EnemyCharactor _chara) : base(_chara){}
}

/// <summary>
/// プレイヤーとの距離によって行動を変更するタイプ移動基本クラス
/// </summary>
public class EnemyAIActionChangeMove_Distance : GroundEnemyAIBase
{
	public EnemyAIActionChangeMove_Distance(EnemyCharactor _chara) : base(_chara)
	{
		// The distance part compares this character with the player to decide when behaviour
		// switches.
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, Player);
	}
	
	protected override Vector3 virtualAIUpdate()
	{
		//移動しない
		if (!Parts_DistanceChange.isActionChange) {
			return Vector3.zero;
		}
		if (Parts_Homing == null) {
			Parts_Homing = new EnemyAIParts_Homing(Chara);
		}
		return new Vector3(0, 0, Chara.GetStatus().NowSpeed);
	}

}
/// <summary>
/// プレイヤーとの距離によって行動を変更するタイプ移動基本クラス：ジャンプできます
/// </summary>
public class EnemyAIActionChangeJump_Distance : GroundEnemyAIBase
{
	public EnemyAIActionChangeJump_Distance(EnemyCharactor _chara) : base(_chara)
	{
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, Player);
		// The jump part is created up front, unlike the lazily created homing part.
		Parts_Jump = new EnemyAIParts_Jump(Chara);
	}
	
	protected override Vector3 virtualAIUpdate()
	{
		//移動しない
		if (!Parts_DistanceChange.isActionChange) {
			return Vector3.zero;
		}
		if (Parts_Homing == null) {
			Parts_Homing = new EnemyAIParts_Homing(Chara);
		}
		// Jump is called on every update after the change, alongside forward movement.
		Parts_Jump.Jump();
		return new Vector3(0, 0, Chara.GetStatus().NowSpeed);
	}
	protected override bool virtualAIWeaponUseCheck(Charactor _target){
		// Weapons are used only before the distance change; after it the enemy moves and jumps
		// instead.
		return  !Parts_DistanceChange.isActionChange;
	}
}

/// <summary>
/// プレイヤーとの距離によって行動を変更するタイプ移動基本クラス：別ラインに退避し続ける
/// </summary>
public class EnemyAIActionChangeLineEscape_Distance : GroundEnemyAIBase
{
	public EnemyAIActionChangeLineEscape_Distance(EnemyCharactor _chara) : base(_chara)
	{
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, Player);
	}
	protected override Vector3 virtualAIUpdate()
	{
		//移動しない
		if (!Parts_DistanceChange.isActionChange) {
			return Vector3.zero;
		}
		// The escape part is created on the first change, using the player's speed at that moment.
		if (this.Parts_LineEscape == null) {
			this.Parts_LineEscape = new EnemyAIParts_LineEscape(Chara, Player.NowSpeed);
		}
		return Parts_LineEscape.EscapeUpdate();
	}
}

/// <summary>
/// プレイヤーが遠ざかるまで逃げ続ける
/// </summary>
public class EnemyAIActionChangePlayerEscape_Distance : GroundEnemyAIBase
{
	public EnemyAIActionChangePlayerEscape_Distance(EnemyCharactor _chara) : base(_chara)
	{
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, Player);
	}
	
	protected override Vector3 virtualAIUpdate()
	{
		//移動しない
		if (!Parts_DistanceChange.isActionChange) {
			return Vector3.zero;
		}
		// Created once on the first change with the player's speed; each update then takes the
		// player's position into account.
		if (Parts_PlayerEscape == null) {
			Parts_PlayerEscape = new EnemyAIParts_PlayerEscape(Chara, Player.NowSpeed);
		}
		return Parts_PlayerEscape.EscapeUpdate(Player);
	}
}


public class EnemyAIBackInMoveLine : GroundEnemyAIBase
{
	public EnemyAIBackInMoveLine(EnemyCharactor _chara) : base(_chara){
		// Starts facing forward at zero rotation and is removed only when out of far range, not
		// near range.
		Chara.CharacterTransform.localEulerAngles = new Vector3(0, 0, 0);
		_isNearRengeOutDelete = false;
		_isFarRangeOutDelete = true;
	}
	bool FinishSettingSpeedVector = false;
	Vector3 ReturnSpeedVector = Vector3.zero;
	protected override Vector3 virtualAIUpdate() 
	{
		if (Parts_BackIN == null) {
			Parts_BackIN = new EnemyAIParts_BackInEnemy(Chara, Player);
		}
		// Returns zero until the back-in part first reports its motion. The speed is then fixed
		// once as player speed plus the enemy's addition speed, e.g. 10 + 2 = 12, and reused from
		// then on.
		if (Parts_BackIN.InMoveMotion () && !FinishSettingSpeedVector) {
			FinishSettingSpeedVector = true;
			ReturnSpeedVector = new Vector3(0,0, (Player.GetStatus().NowSpeed + getEnemyAdditionSpeed(Chara)));
		}
		return ReturnSpeedVector ;
	}
}
