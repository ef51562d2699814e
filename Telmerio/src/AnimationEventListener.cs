/*
 * Passes named animation events on to callbacks that other code registers at runtime.
 * AnimationStart, AnimationEnd and AnimationAction each call every handler in their own multicast
 * delegate with the event's string.
 */
using UnityEngine;

public class AnimationEventListener : MonoBehaviour {

	private	System.Action<string>	AnimationStartDelegate;
	private	System.Action<string>	AnimationEndDelegate;
	private	System.Action<string>	AnimationActionDelegate;
	/// <summary>
	/// A null argument is skipped, so a start or end handler can be added alone. Adding the same
	/// delegate twice makes it run twice per event.
	/// </summary>
	public	void	setAnimationDelegate(	System.Action<string> _start, System.Action<string> _end	){
		if( _start != null )	{	AnimationStartDelegate	+=	_start;	}
		if( _end != null )		{	AnimationEndDelegate	+=	_end;	}
	}
	public	void	unsetAnimationDelegate(	System.Action<string> _start, System.Action<string> _end	){
		if( _start != null )	{	AnimationStartDelegate	-=	_start;	}
		if( _end != null ) 		{	AnimationEndDelegate	-=	_end;	}
	}

	/// <summary>
	/// There is no null check here, but adding null to a delegate leaves it unchanged.
	/// </summary>
	public	void	addAnimationActionDelegate(System.Action<string> _action){
		AnimationActionDelegate	+=	_action;	
	}

	/// <summary>
	/// If no handler is registered, the event is silently ignored.
	/// </summary>
	public	void	AnimationStart(string _animationname){	if( AnimationStartDelegate != null ){	AnimationStartDelegate(_animationname); }	}
	public	void	AnimationEnd(string _animationname)	{	if( AnimationEndDelegate != null )	{	AnimationEndDelegate(_animationname);	}	}
	public	void	AnimationAction(string _actionString){	if( AnimationActionDelegate != null ){	AnimationActionDelegate(_actionString); }	}
}
