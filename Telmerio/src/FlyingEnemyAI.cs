/*
 * Defines AI variants for flying enemies. FlyingAIBase sets the sky type, marks the AI as flying
 * and raises the character to its flying level. Each variant overrides virtualAIUpdate to return a
 * vector whose z is the forward speed, or zero to stand still, and some turn weapons off by
 * returning false from virtualAIWeaponUseCheck. Behaviour parts such as homing or escape are
 * created in constructors or on first need and kept in inherited fields.
 */
using UnityEngine;

/// <summary>
/// 飛行エネミー以下すべてのクラスの基本クラス
/// ※move関数をオーバーライド前提としたクラスです。
/// </summary>
public class FlyingAIBase : EnemyAIBase
{
	public FlyingAIBase(EnemyCharactor _c) : base(_c)
	{
		Chara.TelmerioType = TELMERIO_TYPE.SKY_POWER;
		_isFlying = true;
		// The height comes from getEnemyFlyingPositionY for this character and is applied as a
		// position offset.
		_FlyingLevel = getEnemyFlyingPositionY(Chara);
		Chara.setAdditionCharacterPosition(new Vector3(0, _FlyingLevel, 0), true);
	}
}
/// <summary>
/// 停止状態で武器を発射しない飛行タイプエネミー
/// </summary>
public class FlyingEnemyAINonAction : FlyingAIBase
{
	public FlyingEnemyAINonAction(EnemyCharactor _chara) : base(_chara){}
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
public class FlyingEnemyAINonActionFieldObject: FlyingAIBase
{
	public FlyingEnemyAINonActionFieldObject(EnemyCharactor _chara) : base(_chara){}
	
	protected override bool virtualAIWeaponUseCheck(Charactor _target){
		//武器のアップデート
		return false;
	}
}

/// <summary>
/// 前方に直進するだけの移動タイプエネミー
/// </summary>
public class FlyingEnemyAIMoveLine : FlyingAIBase
{
	public FlyingEnemyAIMoveLine(EnemyCharactor _chara) : base(_chara){}
	protected override Vector3 virtualAIUpdate() 
	{
        return new Vector3(0,0, Chara.GetStatus().NowSpeed);
	}
}
/// <summary>
/// プレイヤー追従型の移動タイプエネミー
/// </summary>
public class FlyingEnemyAIMovePlayerHoming : FlyingAIBase
{
	public FlyingEnemyAIMovePlayerHoming(EnemyCharactor _chara) : base(_chara)
	{
		// The homing part is created once here; the update only supplies the forward speed.
		Parts_Homing = new EnemyAIParts_Homing(Chara);
	}

	protected override Vector3 virtualAIUpdate() 
	{
		return new Vector3(0, 0,Chara.GetStatus().NowSpeed);
	}
}
public class FlyingEnemyAIMovePlayerHomingBossScene : FlyingAIBase
{
	private System.Collections.Generic.List<Charactor> TargetsList;
	public FlyingEnemyAIMovePlayerHomingBossScene(EnemyCharactor _chara) : base(_chara)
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
public class FlyingEnemyAINonMoveCanAttack : FlyingAIBase
{
	public FlyingEnemyAINonMoveCanAttack(EnemyCharactor _chara) : base(_chara){}
}

/// <summary>
/// プレイヤーとの距離によって行動を変更するタイプ移動基本クラス
/// </summary>
public class FlyingEnemyAIActionChangeMove_Distance : FlyingAIBase
{
	public FlyingEnemyAIActionChangeMove_Distance(EnemyCharactor _chara) : base(_chara)
	{
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, null);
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
/// プレイヤーとの距離によって行動を変更するタイプ移動基本クラス：別ラインに退避し続ける
/// </summary>
public class FlyingEnemyAIActionChangeLineEscape_Distance : FlyingAIBase
{
	public FlyingEnemyAIActionChangeLineEscape_Distance(EnemyCharactor _chara) : base(_chara)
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
public class FlyingEnemyAIActionChangePlayerEscape_Distance : FlyingAIBase
{
	public FlyingEnemyAIActionChangePlayerEscape_Distance(EnemyCharactor _chara) : base(_chara)
	{
		Parts_DistanceChange = new EnemyAIParts_ActionChangeDistance(Chara, Player);
	}
	
	protected override Vector3 virtualAIUpdate()
	{
		//移動しない
		if (!Parts_DistanceChange.isActionChange) {
			return Vector3.zero;
		}
		if (Parts_PlayerEscape == null) {
			Parts_PlayerEscape = new EnemyAIParts_PlayerEscape(Chara, Player.NowSpeed);
		}
		return Parts_PlayerEscape.EscapeUpdate(Player);
	}
}


public class FlyingEnemyAIBackInMoveLine : FlyingAIBase
{
	public FlyingEnemyAIBackInMoveLine(EnemyCharactor _chara) : base(_chara){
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
