using UnityEngine;

/// <summary>
/// Defines the <see cref="DirectAttackWeapon" />
/// </summary>
public class DirectAttackWeapon : DirectAttackWeaponBase {

	/// <summary>
	/// Defines the AnimationTrigger
	/// </summary>
	string AnimationTrigger;

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeapon"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="PlayerCharacterBase"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	public DirectAttackWeapon(PlayerCharacterBase _parent, WeaponVo _vo)
       : this(_parent, _vo.Range, _vo.AngelLimit, Vector3.forward, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.VerticalAngleLimit, 
			    _parent.DirectAttacActionFrameFinish,_vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet)
	{
		// Only the player constructor sets the base aai, so ForcedRemovalPower reads 0 for the
		// partner and guardian versions.
		aai = _vo.ForcedRemovalPower;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeapon"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="SupportPartner"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	public DirectAttackWeapon(SupportPartner _parent, WeaponVo _vo)
        : this(_parent, _vo.Range, _vo.AngelLimit, Vector3.forward, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.VerticalAngleLimit, 
			_parent.DirectAttacActionFrameFinish,_vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet)
		{
		}

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeapon"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="GuardianEnemy"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	public DirectAttackWeapon(GuardianEnemy _parent, WeaponVo _vo)
	  : this(_parent, _vo.Range, _vo.AngelLimit, Vector3.forward, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.VerticalAngleLimit,
			_parent.DirectAttacActionFrameFinish,_vo.BulletSpeed, _vo.HitFrame,_vo.MaxBullet)
	{
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeapon"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="MultiPlayPartner"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	public DirectAttackWeapon(MultiPlayPartner _parent, WeaponVo _vo) : 
	  this(_parent, _vo.Range, _vo.AngelLimit, Vector3.forward, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.VerticalAngleLimit,
			_parent.DirectAttacActionFrameFinish, _vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet)
      {
      }

	/// <summary>
	/// Defines the AttackHeightRange
	/// </summary>
	float AttackHeightRange = 5.0f;

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeapon"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="Charactor"/></param>
	/// <param name="_range">The _range<see cref="float"/></param>
	/// <param name="_angleLimit">The _angleLimit<see cref="float"/></param>
	/// <param name="_attackDirection">The _attackDirection<see cref="Vector3"/></param>
	/// <param name="_power">The _power<see cref="int"/></param>
	/// <param name="_interval">The _interval<see cref="int"/></param>
	/// <param name="_trigger">The _trigger<see cref="string"/></param>
	/// <param name="_attackHeightRange">The _attackHeightRange<see cref="float"/></param>
	/// <param name="_actionFrameFinishDelegate">The _actionFrameFinishDelegate<see cref="System.Action"/></param>
	/// <param name="_motionTime">The _motionTime<see cref="float"/></param>
	/// <param name="_nonDamageFrame">The _nonDamageFrame<see cref="int"/></param>
	/// <param name="_actionStopFrame">The _actionStopFrame<see cref="int"/></param>
	/// <param name="_hitFrame">The _hitFrame<see cref="int"/></param>
	/// <param name="_delegate">The _delegate<see cref="System.Action{Charactor, Weapon}"/></param>
	/// <param name="_nonUseNonDamageFrame">The _nonUseNonDamageFrame<see cref="bool"/></param>
	/// <param name="_nonUseActionStopFrame">The _nonUseActionStopFrame<see cref="bool"/></param>
	public DirectAttackWeapon(Charactor _parent, float _range, float _angleLimit, Vector3 _attackDirection, int _power, int _interval, string _trigger, 
	                          float _attackHeightRange, System.Action _actionFrameFinishDelegate, float _motionTime, 
	                          int _nonDamageFrame, int _actionStopFrame,
	                          int _hitFrame = -1, System.Action<Charactor,Weapon> _delegate = null, bool _nonUseNonDamageFrame = false, bool _nonUseActionStopFrame = false) 
    : base(_parent, _range, _angleLimit, _attackDirection, _power, _interval, _actionFrameFinishDelegate, _motionTime,
             _nonDamageFrame, _actionStopFrame, _hitFrame, _delegate, _nonUseNonDamageFrame, _nonUseActionStopFrame)
	{
		// The trigger name goes straight to Animator.SetTrigger, so it must match a parameter in
		// the parent's animator.
		AnimationTrigger = _trigger;
		// Overrides the 5.0 field default; every caller passes a height range in.
		AttackHeightRange = _attackHeightRange;
	}

	/// <summary>
	/// The DirectAttack
	/// </summary>
	/// <param name="_target">The _target<see cref="Charactor"/></param>
	/// <param name="PlayerTarget">The PlayerTarget<see cref="bool"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public override bool DirectAttack(Charactor _target, bool PlayerTarget = false)
	{
		if(CanUse == false)
		{
			return false;
		}

		// Unless the attack is aimed at the player, only enemy targets can be hit. This also lets
		// the cast below assume a non-null enemy.
		if(PlayerTarget == false && (_target is EnemyCharactor) == false)
		{
			return false;
		}

        // ターゲットがでかすぎる場合は 高さ判定をしない
        if (PlayerTarget == false)
        {
            EnemyCharactor _enemy = _target as EnemyCharactor;

            // Ground types can only hit enemies that are not flying, and all other types can only
            // hit flying ones, so each unit reaches just one layer.
            if (ParentObject.TelmerioType == TELMERIO_TYPE.GROUND_POWER ||
                ParentObject.TelmerioType == TELMERIO_TYPE.GROUND_DEFENCE ||
                ParentObject.TelmerioType == TELMERIO_TYPE.GROUND_SPEED)
            {
                if(_enemy.AI.isFlying)
                {
                    return false;
                }
            }

            if(ParentObject.TelmerioType != TELMERIO_TYPE.GROUND_POWER &&
                ParentObject.TelmerioType != TELMERIO_TYPE.GROUND_DEFENCE &&
                ParentObject.TelmerioType != TELMERIO_TYPE.GROUND_SPEED)
            {
                if(_enemy.AI.isFlying == false)
                {
                    return false;
                }
            }
            // Bosses skip the height check, so a tall boss can still be hit from ground level.
            if (_enemy.AI.isBoss == false)
            {
                //高さ判定(味方のみ)
                if (Mathf.Abs(ParentObject.ModelCenterObjectTransform.position.y - _target.ModelCenterObjectTransform.position.y) > AttackHeightRange)
                {
                    return false;
                }
            }
        }else
        {
            //高さ判定(味方のみ)
            if (Mathf.Abs(ParentObject.ModelCenterObjectTransform.position.y - _target.ModelCenterObjectTransform.position.y) > AttackHeightRange)
            {
                return false;
            }
        }

		// The target is measured from its model centre and the parent from its root transform.
		// Both have y set to zero, so only horizontal distance counts.
		Vector3 TargetPosition = _target.ModelCenterObjectTransform.position;
		Vector3 MyPosition = ParentObject.CharacterTransform.position;
		TargetPosition.y = 0;
		MyPosition.y = 0;
		// yを無効化
		if(Mathf.Floor((TargetPosition - MyPosition).sqrMagnitude) > Range * Range) 
		{
		    return false;
		}
		Vector3 _mydir      = ParentObject.CharacterTransform.TransformDirection(AttackDirection);
		Vector3 _targetdir  = (TargetPosition - MyPosition).normalized;

         // The facing direction also loses its y part, so the parent's pitch does not change the
         // cone test.
         _mydir.y = 0;
         _targetdir.y = 0;

 		if (Vector3.Angle(_mydir, _targetdir) > AngleLimit)
		{
			return false;
		}

		if(ParentObject.CharacterAnimator != null)
		{
			ParentObject.CharacterAnimator.SetTrigger(AnimationTrigger);
		}
		if(NonUseNonDamageFrame == false)
		{
	    	// The second argument passed as true is the same in every call here; its meaning lives
	    	// in Charactor.
	    	ParentObject.SetNonDamageFrame(NonDamageSettingFrame, true);
		}
		if(NonUseActionStopFrame == false)
		{
			// Converts seconds to frames at 30 per second and rounds up, then adds the extra stop
			// frames. For example, a MotionTime of 0.5 with 4 extra frames gives 15 + 4 = 19.
			ParentObject.SetActionStopFrame(Mathf.CeilToInt(MotionTime * 30) + ActionStopSettingFrame, true);
		}
		// Here the rounding happens after the multiply, so 0.5 seconds gives 15 frames,
		// the same as the boss classes get.
		ActionFrame = Mathf.CeilToInt(MotionTime * 30);
		HitFrame = HitFrameDefault;

		// Clears CanUse before setInterval, which is expected to turn it back on once the cooldown
		// ends.
		CanUse = false;
		setInterval();
		return true;

	}

	/// <summary>
	/// The ReturnCancelAttack
	/// </summary>
	public void ReturnCancelAttack()
	{
		// Hands the cooldown back to the base class, so a cancelled attack does not leave the full
		// interval running.
		ResetInterval();
	}

	/// <summary>
	/// The NonTargetDirectAttack
	/// </summary>
	/// <returns>The <see cref="bool"/></returns>
  public bool NonTargetDirectAttack()
	{
		// Skips every range, angle, height and flying test and fires straight away, but it still
		// respects the cooldown.
		if(CanUse == false)
		{
			return false;
		}

		if(ParentObject.CharacterAnimator != null)
		{
			ParentObject.CharacterAnimator.SetTrigger(AnimationTrigger);
		}

		if(NonUseNonDamageFrame == false)
		{
	    	ParentObject.SetNonDamageFrame(NonDamageSettingFrame, true);
		}
		if(NonUseActionStopFrame == false)
		{
			ParentObject.SetActionStopFrame(Mathf.CeilToInt(MotionTime * 30) + ActionStopSettingFrame, true);
		}
		ActionFrame = Mathf.CeilToInt(MotionTime * 30);
		HitFrame = HitFrameDefault;

		CanUse = false;
		// Changes the interval rate to 0.25 of the default before setInterval, so the cooldown
		// that starts here already uses the new rate.
		setIntervalChangeRate(DefaultInterval, 0.25f);	// 強制的に攻撃レートアップにする
		setInterval();
		return true;
		
	}
}
