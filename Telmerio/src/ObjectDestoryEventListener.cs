/*
 * Runs registered callbacks when Unity destroys this GameObject. The set and unset methods add or
 * remove them from one multicast delegate.
 */
using UnityEngine;

public class ObjectDestoryEventListener : MonoBehaviour {
	
  private	System.Action	DestroyDelegate;

  public	void	setDestroyDelegate(	System.Action _a )	{	DestroyDelegate	+=	_a;	}
  public	void	unsetDestroyDelegate(	System.Action _a ){	DestroyDelegate	-=	_a;	}

  public	void	OnDestroy(){	if( DestroyDelegate != null ){	DestroyDelegate();	}	}
}
