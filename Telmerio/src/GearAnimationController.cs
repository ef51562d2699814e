/*
 * Spins two sets of objects around their local Z axis each frame: the first set turns by
 * RotateSpeed degrees per frame and the second by the same amount in the opposite direction.
 */
using UnityEngine;

public class GearAnimationController : MonoBehaviour 
{

	[SerializeField]
	float RotateSpeed;

	[SerializeField]
	GameObject[] RotationLeftGear;
	[SerializeField]
	GameObject[] RotationRightGear;

	// Use this for initialization
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{
		foreach(GameObject _object in RotationLeftGear)
		{
			_object.transform.localEulerAngles += new Vector3(0,0,RotateSpeed);
		}
		foreach(GameObject _object in RotationRightGear)
		{
			_object.transform.localEulerAngles += new Vector3(0,0,-RotateSpeed);
		}

	}
}
