/*
 * Builds a display object for a character model with its weapons once the resources they need are
 * loaded. Every Create overload turns its input into a PlayerVo and ends in the PlayerVo overload.
 * That overload adds this component to a new GameObject, checks once for already loaded resources
 * and otherwise asks ResourceLoader to load them. Update then polls LoadedResourceCheck each
 * frame. When the model and every named weapon resource are present, it instantiates the model,
 * collects the WeaponMount points, attaches each weapon, fires the load delegate once and then
 * adds MeshMaterialOptimizer to the model.
 */
using System;
using System.Collections.Generic;
using Telmerio.Network.DataType;
using UnityEngine;

/// <summary>
/// ゾイド表示用
/// </summary>
public class DisplayCharacter : MonoBehaviour
{
	/// <summary>
	/// Set only at the end of LoadedResourceCheck; it keeps the model from being built twice and
	/// gates the optimizer step in Update.
	/// </summary>
	private bool isLoadFinish = false;
	private bool isMaterialOptimized = false;
	private PlayerVo CharacterData = null;
	/// <summary>
	/// Called with this component when loading completes, then cleared; null means no notification.
	/// </summary>
	private Action<DisplayCharacter> LoadFinishDelegate = null;

	/// <summary>
	/// Stays null until loading completes, then holds the instantiated model that Update adds the
	/// optimizer to.
	/// </summary>
	public GameObject TelmerioModelObject = null;
	//ゾイドとWeaponのコネクトポイント(WeaponMountPointは0ベースな名前で作る事)
	protected List<GameObject> WeaponMountPointObjects = new List<GameObject>();

	private DisplayCharacter()
	{
	}
	public static DisplayCharacter Create(playerInfo _info, Action<DisplayCharacter> _loadFinishDelegate = null)
	{
		PlayerVo edata = new PlayerVo();
		edata.parseplayerInfo (_info);

		return DisplayCharacter.Create (edata, _loadFinishDelegate);
	}
	/// <summary>
	/// WeaponData is added only when it is non-null.
	/// </summary>
	public static DisplayCharacter Create(EnemyMasterData _data, Action<DisplayCharacter> _loadFinishDelegate = null)
	{
		PlayerVo pvo = new PlayerVo ();
		pvo.model_name = _data.ModelName;

		if(_data.WeaponData != null)
		{
			pvo.weaponList.Add(_data.WeaponData);
		}

		return DisplayCharacter.Create (pvo, _loadFinishDelegate);
	}
	public static DisplayCharacter Create(BossMasterData _data, Action<DisplayCharacter> _loadFinishDelegate = null)
	{
		PlayerVo pvo = new PlayerVo ();
		pvo.model_name = _data.ModelName;
		pvo.weaponList = _data.Weapons;

		return DisplayCharacter.Create (pvo, _loadFinishDelegate);
	}

	public static DisplayCharacter Create(PlayerVo _vo, Action<DisplayCharacter> _loadFinishDelegate = null)
	{
		CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ DisplayCharacter ] Create:" + _vo.model_name + " ID:" + _vo.userId);

		GameObject newObject = new GameObject ();
		newObject.name = "DisplayCharacter_" + _vo.userId;

		DisplayCharacter resultObject = newObject.AddComponent<DisplayCharacter> ();
		resultObject.CharacterData = _vo;
		resultObject.LoadFinishDelegate = _loadFinishDelegate;
		// If everything is already loaded, this builds the model and runs the delegate before
		// Create returns; otherwise loading is requested and Update finishes the job later.
		resultObject.LoadedResourceCheck ();

		if (!resultObject.isLoadFinish) 
		{
			SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromPlayerVo(_vo, true);
		}

		return resultObject;
	}

	public static GameObject CreateAndSettingNGUI(GameObject _parent,playerInfo _info)
	{
		PlayerVo pvo = new PlayerVo ();
		pvo.parseplayerInfo (_info);

		return DisplayCharacter.CreateAndSettingNGUI (_parent, pvo);
	}

	public static GameObject CreateAndSettingNGUI(GameObject _parent,PlayerVo _vo)
	{
		GameObject newObject = new GameObject ();
		newObject.name = "DisplayCharacter_" + _vo.userId;

		//NGUI化
		GameObject resultObject = NGUITools.AddChild (_parent, newObject);
		// NGUITools.AddChild instantiates a copy of newObject under _parent, so the temporary
		// original is destroyed and only the copy is kept.
		UnityEngine.Component.Destroy (newObject);

		DisplayCharacter character = resultObject.AddComponent<DisplayCharacter> ();
		character.CharacterData = _vo;
		character.LoadFinishDelegate = null;
		character.LoadedResourceCheck ();

		if (!character.isLoadFinish) 
		{
			SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromPlayerVo(_vo, true);
		}

		return resultObject;
	}

	/// <summary>
	/// 子供の詮索
	/// </summary>
	private void Initialize()
	{
		List<Transform> children = new List<Transform>();
		CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(gameObject, ref children);

		// Keeps every descendant whose name contains WeaponMount, then orders them by the number
		// from the thirteenth character on: WeaponMount_2 sorts by Substring(12) = 2, so list
		// position becomes the mount index.
		foreach (Transform child in children)
		{
			if(child.gameObject.name.IndexOf("WeaponMount") == -1)
			{
				continue;
			}
			
			WeaponMountPointObjects.Add(child.gameObject);
		}

		//デフォルトソート(0からの数字でなんとかする)
		WeaponMountPointObjects.Sort(delegate (GameObject a, GameObject b) { return int.Parse(a.name.Substring(12)) - int.Parse(b.name.Substring(12)); }); 
	}

	public void LoadedResourceCheck()
	{
		if (isLoadFinish) 
		{
			return;
		}

		// Returns early while the model or any named weapon resource is not loaded yet; Update
		// calls this again next frame.
		if (SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource (CharacterData.model_name, true) == null) 
		{
			return;
		}
		foreach (WeaponVo item in CharacterData.weaponList) 
		{
			// Weapons with no resource name are skipped here and in the build loop below.
			if(string.IsNullOrEmpty(item.WeaponResource))
			{
				continue;
			}
			if(SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(item.WeaponResource, true) != null)
			{
				continue;
			}

			return;
		}

		//ロード完了！
		CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ DisplayCharacter ] LoadFinish Target:" + CharacterData.model_name);
		GameObject tempGameObject = Instantiate (SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(CharacterData.model_name, true) as GameObject) as GameObject;
		tempGameObject.name = "DisplayCharacter";
		// With the local transform zeroed, the model sits exactly at this object's origin.
		tempGameObject.transform.parent = this.gameObject.transform;
		tempGameObject.transform.localPosition = Vector3.zero;
		tempGameObject.transform.localScale = Vector3.one;
		tempGameObject.transform.localEulerAngles = Vector3.zero;
		//ゾイド側にアタッチされているWeaponPointを使って、その子に武器を乗せる
		Initialize ();
		TelmerioModelObject = tempGameObject;

		foreach (WeaponVo item in CharacterData.weaponList) 
		{
			if(string.IsNullOrEmpty(item.WeaponResource))
			{
				continue;
			}
			CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "TargetWeaponResource:" + item.WeaponResource);
			GameObject weaponObject = Instantiate(SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(item.WeaponResource, true) as GameObject) as GameObject;
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "CreateWeaponFromResource:" + item.WeaponResource + " TargetMount:" + item.MountPositionIndex);
			//Weaponを乗せる台座位置を決定する
			GameObject mountPoint = getWeaponMountPositionObject (item.MountPositionIndex);
			// A weapon whose MountPositionIndex has no matching mount is destroyed instead of
			// attached.
			if (mountPoint == null)
			{
				Destroy (weaponObject);
				continue;
			}
			//Zoidsのしたについて初期化
			weaponObject.transform.parent = mountPoint.transform;
			weaponObject.transform.localPosition = Vector3.zero;
			weaponObject.transform.localEulerAngles = Vector3.zero;
			weaponObject.transform.localScale = Vector3.one;
		}

		if (LoadFinishDelegate != null) 
		{
			// The delegate runs before isLoadFinish is set, then is cleared so it fires only once.
			LoadFinishDelegate(this);
		}
		isLoadFinish = true;

		LoadFinishDelegate = null;
	}
	
	/// <summary>
	/// Returns null for an index at or beyond the mount count, for example index 2 when only two
	/// mounts exist.
	/// </summary>
	public GameObject getWeaponMountPositionObject(int _index)
	{
		//ゼロ値バグ対策
		if (WeaponMountPointObjects.Count <= _index) 
		{
			return null;
		}

		return WeaponMountPointObjects [_index];
	}

	#region Unity function

	// Update is called once per frame
	private void Update()
	{
		LoadedResourceCheck ();

		// Runs on the first Update that sees loading finished; isMaterialOptimized keeps the
		// optimizer from being added again.
		if(isLoadFinish && !isMaterialOptimized)
		{
			TelmerioModelObject.AddComponent<MeshMaterialOptimizer>();
			isMaterialOptimized = true;
		}
	}

	#endregion
}
