/*
 * A bullet that turns each update to face a chosen character's model centre while that character's
 * game object is active. When the object is inactive, the bullet keeps its last facing.
 * SetHomingTarget must be called before the first update, because BulletUpdate reads the stored
 * target.
 */
using UnityEngine;


public class Bullet_PlayerSideHoming : BulletBase {

    private Charactor HomingTargetCharacter;
	private Transform HomingTargetTransform;
	
	/// <summary>
	/// Caches the model-centre transform once, so later updates follow that transform's live
	/// position.
	/// </summary>
	public void SetHomingTarget( Charactor _target ){
		HomingTargetCharacter = _target;
		HomingTargetTransform = _target.ModelCenterObjectTransform;
	}

    protected override void BulletInitialize(){
		
	}

	//Update System
	protected override void BulletUpdate()
	{
		// While the target is inactive the bullet is not turned.
		if(!HomingTargetCharacter.GetGameObject().activeSelf){ return; }
		
			BulletTransform.LookAt(HomingTargetTransform.position);
	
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
