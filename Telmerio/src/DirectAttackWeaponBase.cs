using UnityEngine;

/// <summary>
/// Defines the <see cref="DirectAttackWeaponBase" />
/// </summary>
public abstract class DirectAttackWeaponBase : Weapon
{
	/// <summary>
	/// Defines the AngleLimit
	/// </summary>
	protected float             AngleLimit          = 0;

	/// <summary>
	/// Defines the AttackDirection
	/// </summary>
	protected Vector3           AttackDirection     = new Vector3(0, 0, 1);

	/// <summary>
	/// Defines the MotionTime
	/// </summary>
	protected float             MotionTime          = 0;

	/// <summary>
	/// Defines the NonDamageSettingFrame
	/// </summary>
	protected int               NonDamageSettingFrame = 0;

	/// <summary>
	/// Defines the ActionStopSettingFrame
	/// </summary>
	protected int               ActionStopSettingFrame = 0;

	/// <summary>
	/// Defines the NonUseNonDamageFrame
	/// </summary>
	protected bool              NonUseNonDamageFrame = false;

	/// <summary>
	/// Defines the NonUseActionStopFrame
	/// </summary>
	protected bool              NonUseActionStopFrame = false;



	/// <summary>
	/// Defines the CallActionFramedelegate
	/// </summary>
	protected bool              CallActionFramedelegate = false;

	/// <summary>
	/// Defines the ActionFrame
	/// </summary>
	protected int               ActionFrame = 0;

	/// <summary>
	/// Defines the ActionFrameFinishDelegate
	/// </summary>
	protected System.Action     ActionFrameFinishDelegate = null;


	/// <summary>
	/// Defines the CallHitFrameDelegate
	/// </summary>
	protected bool              CallHitFrameDelegate  = false;

	/// <summary>
	/// Defines the HitFrameDefault
	/// </summary>
	protected int               HitFrameDefault       = 0;

	/// <summary>
	/// Defines the HitFrame
	/// </summary>
	protected int               HitFrame              = -1;

	/// <summary>
	/// Defines the HitFrameDelegate
	/// </summary>
	protected System.Action<Charactor, Weapon>   HitFrameDelegate = null;



	/// <summary>
	/// Defines the aai
	/// </summary>
	protected float             aai = 0f;

	/// <summary>
	/// The DirectAttack
	/// </summary>
	/// <param name="_target">The _target<see cref="Charactor"/></param>
	/// <param name="CharaFlg">The CharaFlg<see cref="bool"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public abstract bool DirectAttack(Charactor _target, bool CharaFlg = false);

	/// <summary>
	/// Initializes a new instance of the <see cref="DirectAttackWeaponBase"/> class.
	/// </summary>
	/// <param name="_parent">The _parent<see cref="Charactor"/></param>
	/// <param name="_range">The _range<see cref="float"/></param>
	/// <param name="_angleLimit">The _angleLimit<see cref="float"/></param>
	/// <param name="_attackDirection">The _attackDirection<see cref="Vector3"/></param>
	/// <param name="_power">The _power<see cref="int"/></param>
	/// <param name="_interval">The _interval<see cref="int"/></param>
	/// <param name="_actionframeFinishDelegate">The _actionframeFinishDelegate<see cref="System.Action"/></param>
	/// <param name="_motionTime">The _motionTime<see cref="float"/></param>
	/// <param name="_nonDamageFrame">The _nonDamageFrame<see cref="int"/></param>
	/// <param name="_actionStopFrame">The _actionStopFrame<see cref="int"/></param>
	/// <param name="_hitFrame">The _hitFrame<see cref="int"/></param>
	/// <param name="_hitFrameDelegate">The _hitFrameDelegate<see cref="System.Action{Charactor, Weapon}"/></param>
	/// <param name="_nonUseNonDamageFrame">The _nonUseNonDamageFrame<see cref="bool"/></param>
	/// <param name="_nonUseActionStopFrame">The _nonUseActionStopFrame<see cref="bool"/></param>
	public DirectAttackWeaponBase(Charactor _parent, float _range, float _angleLimit, Vector3 _attackDirection, int _power, int _interval, System.Action _actionframeFinishDelegate, float _motionTime, int _nonDamageFrame, int _actionStopFrame, int _hitFrame, System.Action<Charactor,Weapon> _hitFrameDelegate, bool _nonUseNonDamageFrame, bool _nonUseActionStopFrame) 
    : base(_parent, _range,_power, _interval)
  {
		// Marks this weapon as a close-range attack; the remaining fields keep the raw settings,
		// and each attack copies them into the live counters.
		_type                   = WEAPONTYPE.DIRECTATTACK;
		AngleLimit              = _angleLimit;
		AttackDirection         = _attackDirection;
		NonUseNonDamageFrame    = _nonUseNonDamageFrame;
		NonUseActionStopFrame   = _nonUseActionStopFrame; 

		HitFrameDefault         = _hitFrame;
		MotionTime              = _motionTime;
		NonDamageSettingFrame   = _nonDamageFrame;
		ActionStopSettingFrame  = _actionStopFrame;
		// Starts at -1 so that the countdown in VirtualWeaponUpdate moves away from zero and never
		// fires the hit delegate before an attack has set HitFrame.
		HitFrame                = -1;
		// May be null; the update loop checks for null before calling it.
		HitFrameDelegate        = _hitFrameDelegate;
		ActionFrameFinishDelegate = _actionframeFinishDelegate;

	}

	/// <summary>
	/// Gets the ForcedRemovalPower
	/// </summary>
	public float ForcedRemovalPower
	{
	    // Holds whatever a subclass constructor writes to aai; it stays 0 unless that happens. The
	    // boss subclasses hide this property with their own field, so the value read depends on
	    // the static type of the reference.
	    get{ return aai; }
	}

	/// <summary>
	/// 当たり判定チェックのみ
	/// </summary>
	/// <returns>エリアにいるかどうか</returns>
	/// <param name="_target">Target.</param>
	public bool CheckTargetAttackHit(Charactor _target)
	{
		// Compares squared distances, which avoids a square root. Flooring first lets a target
		// slightly past the edge still count, for example with range 3, a squared distance of 9.8
		// floors to 9 and hits.
		if(Mathf.Floor((_target.CharacterTransform.position - ParentObject.CharacterTransform.position).sqrMagnitude) > Range * Range) 
		{
		    return false;
		}
		// Turns the local attack direction into world space, so the facing cone follows the
		// parent's rotation.
		Vector3 _mydir = ParentObject.CharacterTransform.TransformDirection(AttackDirection);
		Vector3 _targetdir = (_target.CharacterTransform.position - ParentObject.CharacterTransform.position).normalized;

		// AngleLimit is the half-angle of the cone in degrees, measured from the facing direction;
		// an angle exactly equal to it still hits.
		if(Vector3.Angle(_mydir, _targetdir) > AngleLimit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The VirtualWeaponUpdate
	/// </summary>
	protected override void VirtualWeaponUpdate()
    {
		// ダメージ処理をここで呼ぶ
		if(ParentObject is EnemyCharactor)
		{
			// Only enemy parents fire the hit delegate on a frame count. The pre-decrement means
			// the delegate fires on the frame where HitFrame reaches 0, and only once, because the
			// counter keeps falling below zero afterwards.
			if((HitFrame -= 1) == 0)
			{	
				// プレイヤーに攻撃が当たった
				if(HitFrameDelegate != null)
				{
					HitFrameDelegate(ParentObject, this);
				}
			}
		}

		// Counts down every update, even when the unit is idle. The finish delegate fires only
		// when the counter moves from 1 to 0, so a counter at 0 or below never fires again until
		// an attack resets it.
		if((ActionFrame -= 1) == 0)
		{
			if(ActionFrameFinishDelegate != null)
			{
				ActionFrameFinishDelegate();
			}
		}
    }
}
