/*
 * Forwards Unity's collision and trigger messages on this GameObject to callbacks added at
 * runtime, so objects without a script of their own can react to contacts. Each of the six
 * messages has its own multicast delegate. The set and unset methods add or remove handlers,
 * skipping null arguments, and the Clear methods drop a whole group at once. A message that
 * arrives with no handler registered does nothing.
 */
using UnityEngine;

public class CollisionEventListener : MonoBehaviour
{
  private	System.Action<Collision>	CollisionEnterDelegate;
  private	System.Action<Collision>	CollisionExitDelegate;
  private	System.Action<Collision>	CollisionStayDelegate;
  private	System.Action<Collider>		TriggerEnterDelegate;
  private	System.Action<Collider>		TriggerExitDelegate;
  private	System.Action<Collider>		TriggerStayDelegate;

  /// <summary>
  /// Pass null for any event you don't need. Each non-null handler is appended, so registering the
  /// same handler twice makes it fire twice.
  /// </summary>
  public	void	setCollisionDelegate(	System.Action<Collision> _enter, System.Action<Collision> _exit, System.Action<Collision> _stay	){
    if( _enter != null ){	CollisionEnterDelegate	+=	_enter;	}
    if( _exit != null ){	CollisionExitDelegate	+=	_exit;	}
    if( _stay != null ){	CollisionStayDelegate	+=	_stay;	}
  }
  /// <summary>
  /// Removal needs the same delegate instances that were added. A new lambda with the same body
  /// will not match.
  /// </summary>
  public	void	unsetCollisionDelegate(	System.Action<Collision> _enter, System.Action<Collision> _exit, System.Action<Collision> _stay 	){
    if( _enter != null ){	CollisionEnterDelegate	-=	_enter;	}
    if( _exit != null ){	CollisionExitDelegate	-=	_exit;	}
    if( _stay != null ){	CollisionStayDelegate	-=	_stay;	}
  }
  /// <summary>
  /// Drops every collision handler, including ones added by other callers. Trigger handlers are
  /// left alone.
  /// </summary>
  public	void	ClearCollisionEventDelegate(){
    CollisionEnterDelegate	=	null;
    CollisionStayDelegate	=	null;
    CollisionExitDelegate	=	null;
  }

  public	void	setTriggerDelegate(	System.Action<Collider> _enter, System.Action<Collider> _exit, System.Action<Collider> _stay	){
    if( _enter != null ){	TriggerEnterDelegate	+=	_enter;	}
    if( _exit != null ){	TriggerExitDelegate	+=	_exit;	}
    if( _stay != null ){	TriggerStayDelegate	+=	_stay;	}
  }
  public	void	unsetTriggerDelegate(	System.Action<Collider> _enter, System.Action<Collider> _exit, System.Action<Collider> _stay 	){
    if( _enter != null ){	TriggerEnterDelegate	-=	_enter;	}
    if( _exit != null ){	TriggerExitDelegate	-=	_exit;	}
    if( _stay != null ){	TriggerStayDelegate	-=	_stay;	}
  }
  /// <summary>
  /// Clears only the trigger group, mirroring ClearCollisionEventDelegate.
  /// </summary>
  public	void	ClearTriggerDelegate(){
    TriggerEnterDelegate	=	null;
    TriggerStayDelegate	=	null;
    TriggerExitDelegate	=	null;
  }

  /// <summary>
  /// Unity calls these by name during physics contacts. The null checks make an unregistered event
  /// a no-op.
  /// </summary>
  public	void	OnCollisionEnter(Collision _collision)		{	if( CollisionEnterDelegate != null )	{	CollisionEnterDelegate( _collision );	}	}
  public	void	OnCollisionExit(Collision _collision)		{	if( CollisionExitDelegate != null )	{	CollisionExitDelegate( _collision );	}	}
  public	void	OnCollisionStay(Collision _collision)		{	if( CollisionStayDelegate != null )	{	CollisionStayDelegate( _collision );	}	}
  /// <summary>
  /// The trigger messages are private, but Unity still calls them by name. They fire only for
  /// trigger colliders.
  /// </summary>
  private	void	OnTriggerEnter(Collider _collider)			{	if( TriggerEnterDelegate != null )	{	TriggerEnterDelegate( _collider );	}	}
  private	void	OnTriggerExit( Collider _collider)			{	if( TriggerExitDelegate != null )	{	TriggerExitDelegate( _collider );	}	}
  private	void	OnTriggerStay( Collider _collider)			{	if( TriggerStayDelegate != null )	{	TriggerStayDelegate( _collider );	}	}
}
