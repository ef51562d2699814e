/*
 * Gives each component type T one shared instance: Instance returns the registered one, else finds
 * one in the loaded scenes, else creates it on a new GameObject kept across scene loads.
 */
using UnityEngine;


public class SingletonMonoBehaviour<T> : BaseBehaviour where T : SingletonMonoBehaviour<T>
{
	protected static T instance;
	public static  T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				// Create GameObject
				GameObject obj = new GameObject("_" + typeof(T).Name);
				DontDestroyOnLoad(obj);

				instance = obj.AddComponent<T>();

				if (instance == null) 
				{
					CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_WARNING, typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
	
	protected override  void Awake()
	{
		base.Awake();
		this.CheckInstance();
	}
	
	protected bool CheckInstance()
	{
		if (instance == null)
		{
			instance = (T)this;
			return true;
		}
		else if (Instance == this)
		{
			return true;
		}
		// Only the duplicate component is removed; its GameObject stays.
		Destroy(this);
		return false;
	}
}
