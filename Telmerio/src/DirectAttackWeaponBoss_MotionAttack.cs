using UnityEngine;

/// <summary>
/// Defines the <see cref="DirectAttackWeaponBoss_MotionAttack" />
/// </summary>
public class DirectAttackWeaponBoss_MotionAttack : DirectAttackWeaponBase {

	/// <summary>
	/// Defines the AnimationTrigger
	/// </summary>
	string AnimationTrigger;

	/// <summary>
	/// Defines the _ForcedRemovalPower
	/// </summary>
	float _ForcedRemovalPower = 0;

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeaponBoss_MotionAttack"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="Charactor"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	public DirectAttackWeaponBoss_MotionAttack(Charactor _parent, WeaponVo _vo) 
     : this(_parent, _vo.Range, _vo.AngelLimit, _vo.ShootingVector, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.ForcedRemovalPower,
            _vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet,((_parent as EnemyCharactor).AI as EnemyAI_BossBase).MotionAttackActionFrameFinishDelegate,0,null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeaponBoss_MotionAttack"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="Charactor"/></param>
	/// <param name="_vo">The _vo<see cref="WeaponVo"/></param>
	/// <param name="_direction">The _direction<see cref="Vector3"/></param>
	public DirectAttackWeaponBoss_MotionAttack(Charactor _parent, WeaponVo _vo,Vector3 _direction)
     : this(_parent, _vo.Range, _vo.AngelLimit, _direction, _vo.Power, _vo.Interval, _vo.AnimationTrigger, _vo.ForcedRemovalPower,
            _vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet, ((_parent as EnemyCharactor).AI as EnemyAI_BossBase).MotionAttackActionFrameFinishDelegate,0,null)
	{
	}

	// 方向があとでかわる場合はコンストラクタを手動でだす

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeaponBoss_MotionAttack"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="Charactor"/></param>
	/// <param name="_range">The _range<see cref="float"/></param>
	/// <param name="_angleLimit">The _angleLimit<see cref="float"/></param>
	/// <param name="_attackDirection">The _attackDirection<see cref="Vector3"/></param>
	/// <param name="_power">The _power<see cref="int"/></param>
	/// <param name="_interval">The _interval<see cref="int"/></param>
	/// <param name="_trigger">The _trigger<see cref="string"/></param>
	/// <param name="_forcedRemovalPower">The _forcedRemovalPower<see cref="float"/></param>
	/// <param name="_motionTime">The _motionTime<see cref="float"/></param>
	/// <param name="_nonDamageFrame">The _nonDamageFrame<see cref="int"/></param>
	/// <param name="_actionStopFrame">The _actionStopFrame<see cref="int"/></param>
	/// <param name="_actionFrameFinishDelegate">The _actionFrameFinishDelegate<see cref="System.Action"/></param>
	/// <param name="_hitFrame">The _hitFrame<see cref="int"/></param>
	/// <param name="_delegate">The _delegate<see cref="System.Action{Charactor, Weapon}"/></param>
	/// <param name="_nonUseNonDamageFrame">The _nonUseNonDamageFrame<see cref="bool"/></param>
	/// <param name="_nonUseActionStopFrame">The _nonUseActionStopFrame<see cref="bool"/></param>
	public DirectAttackWeaponBoss_MotionAttack(Charactor _parent, float _range, float _angleLimit, Vector3 _attackDirection, int _power, int _interval, string _trigger,
	                                  float _forcedRemovalPower, float _motionTime, int _nonDamageFrame, int _actionStopFrame,
	                                  System.Action _actionFrameFinishDelegate = null,
	                                  int _hitFrame = -1, System.Action<Charactor,Weapon> _delegate = null,bool _nonUseNonDamageFrame = false, bool _nonUseActionStopFrame = false) 
      : base(_parent, _range,_angleLimit, _attackDirection, _power, _interval, _actionFrameFinishDelegate, _motionTime,
             _nonDamageFrame, _actionStopFrame, _hitFrame, _delegate, _nonUseNonDamageFrame, _nonUseActionStopFrame)
	{
		// The motion time comes from BulletSpeed, invulnerability from HitFrame and the
		// action-stop frames from MaxBullet. The hit frame is 0 and there is no hit delegate.
		AnimationTrigger	= _trigger;
		// Kept in its own field, so the hiding property below returns this value instead of the
		// base aai.
		_ForcedRemovalPower = _forcedRemovalPower;
	}

	/// <summary>
	/// Gets the ForcedRemovalPower
	/// </summary>
	public new float ForcedRemovalPower
	{
	    get {   return _ForcedRemovalPower;   }
	}

	/// <summary>
	/// The DirectAttack
	/// </summary>
	/// <param name="_target">The _target<see cref="Charactor"/></param>
	/// <param name="PlayerFlg">The PlayerFlg<see cref="bool"/></param>
	/// <returns>The <see cref="bool"/></returns>
    public override bool DirectAttack(Charactor _target, bool PlayerFlg = false)
	{
		if(CanUse == false)
		{
			return false;
		}

		// The range check uses 3D distance to the target's model object with a floored square, so
		// height still counts here.
		if(Mathf.Floor((_target.getModelObject().transform.position - ParentObject.CharacterTransform.position).sqrMagnitude) > Range * Range) 
		{
		    return false;
		}
		Vector3 _mydir      = ParentObject.CharacterTransform.TransformDirection(AttackDirection);
		Vector3 _targetdir  = (_target.getModelObject().transform.position - ParentObject.CharacterTransform.position).normalized;

        // 横のベクトルのみ使用
        _mydir.y     = 0;
        _targetdir.y = 0;

        // The cone test ignores height because y is zeroed on both directions. A boss whose
        // AttackDirection points straight up or down would have a zero vector here.
        if (Vector3.Angle(_mydir, _targetdir) > AngleLimit)
		{
			return false;
		}
		// The animator must be non-null here; the speed is reset to 1 so the motion plays at
		// normal speed.
		ParentObject.CharacterAnimator.speed = 1.0f;
		ParentObject.CharacterAnimator.SetTrigger(AnimationTrigger);

		if(NonUseNonDamageFrame == false)
		{
	    	ParentObject.SetNonDamageFrame(NonDamageSettingFrame, true);
		}
		if(NonUseActionStopFrame == false)
		{
			ParentObject.SetActionStopFrame(Mathf.CeilToInt(MotionTime * 30) + ActionStopSettingFrame, true);
		}
		// Multiplying before rounding up gives, for example, 1.2 seconds times 30 = 36 frames
		// before the finish delegate runs.
		ActionFrame = Mathf.CeilToInt(MotionTime * 30);
		HitFrame = HitFrameDefault;

		CanUse = false;
		setInterval();

		return true;
	}





	/// <summary>
	/// The ReturnCancelAttack
	/// </summary>
	public void ReturnCancelAttack()
	{
		// Hands the cooldown back to the base class after a cancelled attack.
		ResetInterval();
	}
}
