/*
 * A bullet that waits a set number of updates, then turns toward a fixed point by a capped angle
 * on each update instead of snapping to it, and ends once it sinks low. setHomingTarget supplies
 * the point, the turn cap and the delay; until it is called the field defaults apply.
 */
using UnityEngine;


public class Bullet_Homing : BulletBase {
	
	/// <summary>
	/// Point the bullet turns toward, set only by setHomingTarget.
	/// </summary>
	private Vector3 HomingTarget;
	
	/// <summary>
	/// Updates to wait before turning begins, counted down by BulletUpdate.
	/// </summary>
	private int HomingStartInterval = 30;
	
	/// <summary>
	/// Divided by 30 to give the most degrees each axis may turn in one update.
	/// </summary>
	private float AngleUpdateLimit = 60;
	
	public void setHomingTarget( Vector3 _targetposition , float _angleUpdateLimit , int _homingStartInterval, int _randomHomingPosition ){
		HomingTarget = new Vector3( _targetposition.x , 0.0f , _targetposition.z );
		// Shifts x and z by a random whole number from -n to n-1, because the int overload of
		// Random.Range excludes its maximum. The y value comes from the given position, and with n
		// equal to 0 there is no shift.
		HomingTarget = _targetposition + new Vector3( Random.Range(-_randomHomingPosition , _randomHomingPosition ) , 0.0f , Random.Range(-_randomHomingPosition , _randomHomingPosition ) ); 
		HomingStartInterval = _homingStartInterval;
		AngleUpdateLimit = _angleUpdateLimit;
	
	}

    protected override void BulletInitialize(){
		
	}

	//Update System
	protected override void BulletUpdate()
	{
		
		// Pre-decrement: with 30, the first 29 calls return, and turning starts on the 30th. After
		// that the counter keeps falling below zero and never blocks again.
		if (--HomingStartInterval > 0 ) { return; }
	
		// The angles before and after LookAt give the turn that a full snap to the target would
		// make; that snap is replaced further down.
		float _currentx = transform.localEulerAngles.x;
		float _currenty = transform.localEulerAngles.y;
		float _currentz = transform.localEulerAngles.z;
	
		BulletTransform.LookAt( HomingTarget );
	
		float _nextangelx = transform.localEulerAngles.x;
		float _nextangely = transform.localEulerAngles.y;
		float _nextangelz = transform.localEulerAngles.z;
	
		float _rotatex = _nextangelx - _currentx;
		float _rotatey = _nextangely - _currenty;
		float _rotatez = _nextangelz - _currentz;
	
		// Each step is wrapped into -180..180 so the turn goes the short way: a y change from 350
		// to 10 gives -340, which becomes +20. Start angles over 180 are shifted by -360, so 350
		// becomes -10.
		_currentx = (_currentx > 180 ) ? _currentx - 360 : _currentx;
		_nextangelx = (_nextangelx > 180 ) ? _nextangelx - 360 : _nextangelx;
		
		_rotatex = (_rotatex > 180 ) ? _rotatex - 360 : ((_rotatex < -180 ) ? _rotatex + 360 : _rotatex);
		
		_currenty = (_currenty > 180 ) ? _currenty - 360 : _currenty;
		_nextangely = (_nextangely > 180 ) ? _nextangely - 360 : _nextangely;
		_rotatey = (_rotatey > 180 ) ? _rotatey - 360 : ((_rotatey < -180 ) ? _rotatey + 360 : _rotatey);
			
		_currentz = (_currentz > 180 ) ? _currentz - 360 : _currentz;
		_nextangelz = (_nextangelz > 180 ) ? _nextangelz - 360 : _nextangelz;
		_rotatez = (_rotatez > 180 ) ? _rotatez - 360 : ((_rotatez < -180 ) ? _rotatez + 360 : _rotatez);
	
	
		// Clamps each axis step to AngleUpdateLimit/30 and keeps its sign. A limit of 60 allows 2
		// degrees per update, so a 20-degree turn takes 10 updates.
		_rotatex = (Mathf.Abs( _rotatex ) > (AngleUpdateLimit/30.0f )) ? (( _rotatex) < 0 ? -(AngleUpdateLimit/30.0f) : (AngleUpdateLimit/30.0f) ) : _rotatex;
		_rotatey = (Mathf.Abs( _rotatey ) > (AngleUpdateLimit/30.0f )) ? (( _rotatey) < 0 ? -(AngleUpdateLimit/30.0f) : (AngleUpdateLimit/30.0f) ) : _rotatey;
		_rotatez = (Mathf.Abs( _rotatez ) > (AngleUpdateLimit/30.0f )) ? (( _rotatez) < 0 ? -(AngleUpdateLimit/30.0f) : (AngleUpdateLimit/30.0f) ) : _rotatez;
	
		// Overwrites the LookAt result with the start angles plus the clamped steps.
		BulletTransform.localEulerAngles = new Vector3( _currentx +_rotatex, _currenty +_rotatey, _currentz + _rotatez );

		// Below height 10 the bullet drops 0.1 per update. Once it is at or under 0.5 (0.55 goes
		// to 0.45) it is deactivated and a hit effect is created at its position. This only runs
		// after the delay, since the countdown returns before it.
		if( BulletTransform.position.y < 10 ){
			BulletTransform.position += new Vector3( 0.0f , -( 0.1f ) , 0.0f); 
			if( BulletTransform.position.y > 0.5f ) return;			
			Active = false;
			ParentBulletController.CreateHitEffect( BulletTransform.position , true );
		}
	}
	
	//Collision System 
	protected override void abstractCollisionEvent_Enter(Collision _collision)
	{
	
	}
	
	protected override void abstractCollisionEvent_Exit(Collision _collision)
	{
	
	}
	
	protected override void abstractCollisionEvent_Stay(Collision _collision)
	{
	
	}
	
	
	//Trigger System
	protected override void abstractTriggerEvent_Enter(Collider _collider)
	{
		
	}
	protected override void abstractTriggerEvent_Exit(Collider _collider)
	{
	
	}
	protected override void abstractTriggerEvent_Stay(Collider _collider)
	{
	
	}

}
