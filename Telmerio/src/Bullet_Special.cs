/*
 * A bullet that faces a target point on each update. The point is either a fixed position or is
 * derived from a character and recomputed each update while that character's ModelCenterObject
 * exists.
 */
using UnityEngine;


public class Bullet_Special : BulletBase {
	
	private Charactor Target;
	
	private Vector3 TargetPosition;
	
	private float BulletSphereColliderRadius;
	
	/// <summary>
	/// The point is the anchor position with z raised by the anchor's y plus the collider radius,
	/// and with y lowered by the anchor's y, so y becomes 0. An anchor at (2,3,5) with radius 0.5
	/// gives (2,0,8.5). With no SphereCollider the radius keeps its previous value, which is 0 on a
	/// fresh bullet.
	/// </summary>
	public void setTarget( Charactor _c ){
		this.Target = _c;
		
		SphereCollider _s = GetComponent<SphereCollider>();
		if( _s != null ){
			BulletSphereColliderRadius = _s.radius;
		}
		
		TargetPosition = Target.NonMovedPositionCenterObject.transform.position;
		TargetPosition.z += ( Target.NonMovedPositionCenterObject.transform.position.y + BulletSphereColliderRadius );
		TargetPosition.y-=( Target.NonMovedPositionCenterObject.transform.position.y );
		
		
	}
	
	/// <summary>
	/// Target is left as it is, so a character set earlier still overrides this point on each
	/// update.
	/// </summary>
	public void setTarget( Vector3 _pos ){
			TargetPosition = _pos;
	}

    protected override void BulletInitialize(){
		
	}

	//Update System
	protected override void BulletUpdate()
	{	
		
		// The check is made on ModelCenterObject, while the point is taken from
		// NonMovedPositionCenterObject using the same formula as setTarget.
		if( Target != null && Target.ModelCenterObject != null ){
			TargetPosition = Target.NonMovedPositionCenterObject.transform.position;
			TargetPosition.z += ( Target.NonMovedPositionCenterObject.transform.position.y + BulletSphereColliderRadius );
			TargetPosition.y-=( Target.NonMovedPositionCenterObject.transform.position.y );
		}
		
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
