/*
 * A bullet that turns on every update to face a fixed world point given through setTarget.
 */
using UnityEngine;


public class EnemyBullet_Special : BulletBase {
	
	/// <summary>
	/// Holds the origin until setTarget is called.
	/// </summary>
	private Vector3 TargetPosition;
	
	public void setTarget( Vector3 _c ){
		TargetPosition = _c;
	}

    protected override void BulletInitialize(){
		
	}

	//Update System
	protected override void BulletUpdate()
	{	
		// LookAt runs on every update with no stop condition, so a bullet that passes the point
		// turns back toward it.
		BulletTransform.LookAt(TargetPosition );
	}
	
	//Collision System 
	protected override void abstractCollisionEvent_Enter(Collision _collision)
	{
	
	}
	
	protected override void abstractCollisionEvent_Stay(Collision _collision)
	{
	
	}
	
	protected override void abstractCollisionEvent_Exit(Collision _collision)
	{
	
	}
	
	
	//Trigger System
	protected override void abstractTriggerEvent_Enter(Collider _collider)
	{
	
	}
	protected override void abstractTriggerEvent_Stay(Collider _collider)
	{
	
	}
	
	protected override void abstractTriggerEvent_Exit(Collider _collider)
	{
	
	}

}
