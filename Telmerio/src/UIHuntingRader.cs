/*
 * Draws enemy markers on a radar. SetEnemy and SetMapSize must be called before the other methods.
 * Markers are the children "Enemy/Enemy1", "Enemy/Enemy2" and so on, matched to the list by order.
 * UpdateMain turns the marker container by the player's heading and places each active enemy's
 * marker at its world x and z scaled by MapMax.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHuntingRader:MonoBehaviour
{
	private List<EnemyCharactor> Enemy;			//敵キャラ
	private float MapMax;
	private float MapMin;
	
	public static UIHuntingRader Create()
	{
		//instance生成
		UIHuntingRader _Instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/HuntingRader"))).GetComponent<UIHuntingRader>();
		return _Instance;
	}
	
	public void SetEnemy(List<EnemyCharactor> _ene)
	{
		Enemy = _ene;
	}
	
	public void SetMapSize( float _max , float _min)
	{
		MapMax = _max;
		MapMin = _min;
	}
	
	public void ActiveTrue()
	{
		int _cnt = 1;
		
		//敵
		foreach( var _ene in Enemy)
		{
			GameObject _object = transform.FindChild("Enemy/Enemy"+_cnt).gameObject;
			_object.SetActive(true);
			_cnt++;
		}
	}
	
	public void ActiveFalse()
	{
		int _cnt = 1;
		
		//敵
		foreach( var _ene in Enemy)
		{
			GameObject _object = transform.FindChild("Enemy/Enemy"+_cnt).gameObject;
			_object.SetActive(false);
			_cnt++;
		}
	}
	
	public void UpdateMain(Charactor _myPlayer)
	{
		int _cnt = 1;
		Vector3 _rot;
		float _setZ = MapMax;
		
		// A rotation only about world y, with components (0, sin θ/2, 0, cos θ/2), becomes the
		// same angle θ about z, the radar's plane.
		Quaternion _ChRot = _myPlayer.CharacterTransform.rotation;
		_ChRot.x = 0;
		_ChRot.z = _ChRot.y;
		_ChRot.y = 0;
		
		transform.FindChild("Enemy").gameObject.transform.localRotation = _ChRot;
		// The inverse rotation applied to each marker cancels the container's turn, so the icons
		// stay upright.
		_ChRot.z = -_ChRot.z;
		
		
		//敵
		foreach( var _ene in Enemy)
		{
			GameObject _object = transform.FindChild("Enemy/Enemy"+_cnt).gameObject;
			
			if (_ene.Active == false)
			{
				// The counter still advances, so later markers stay matched to their enemies.
				_cnt++;
				_object.SetActive(false);
				continue;
			}
			
			_rot = Vector3.zero;
			
			
			Vector3 _setVec3 = Vector3.zero;
			float _z , _x;
			
			
			
			_z = _ene.CharacterTransform.position.z;
			// With MapMax 100, an enemy at x 50, z -20 gets a marker at (0.5, -0.2).
			_z /= _setZ;
			
			_x = _ene.CharacterTransform.position.x;
			_x /= _setZ;
			
			_setVec3.x     = _x;
			_setVec3.y     = _z;
			_object.transform.localPosition = _setVec3;
			
			_object.transform.localRotation = _ChRot;
			
			_cnt++;
		}
	}
}
