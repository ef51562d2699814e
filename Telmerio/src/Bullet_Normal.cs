/*
 * A bullet type that adds no behaviour of its own on top of BulletBase.
 */
using UnityEngine;


public class Bullet_Normal : BulletBase {
    /// <summary>
    /// Setup, per-update steering, and collision and trigger handling are all left empty here.
    /// </summary>
    protected override void BulletInitialize(){
		
	}

	//Update System
	protected override void BulletUpdate()
	{
	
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
