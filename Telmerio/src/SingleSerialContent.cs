/*
 * Shows one campaign entry in a list. Create instantiates the plate prefab under a parent through
 * NGUI, fills the title and expiry labels from localized format strings, and stores the campaign
 * and click handler. Update spins the gear every frame, and OnClick plays a sound and passes the
 * stored campaign to the handler.
 */
using System;
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// キャンペーン一つのUI表示。
/// </summary>
public class SingleSerialContent : MonoBehaviour
{
	[SerializeField] private UISprite BasePlate;
	[SerializeField] private GameObject Gear;
	[SerializeField] private UILabel Title;
	[SerializeField] private UILabel ExpirationTime;

	private Campain _CampainData;
	public Campain CampainData { get { return _CampainData; } }

	//クリック時に呼ばれるActionが設定される
	private Action<Campain> ClickDelegate;

	/// <summary>
	/// キャンペーン一覧のUIオブジェクトを生成するのと、タイトル関係の設定
	/// </summary>
	public static SingleSerialContent Create(GameObject _addTarget, Campain _data, Action<Campain> _clickDelegate)
	{
		GameObject target = NGUITools.AddChild(_addTarget, Resources.Load("Prefabs/Mechabonica/SingleSerialContentPlate") as GameObject);

		SingleSerialContent resultObject = target.GetComponent<SingleSerialContent> ();
		resultObject._CampainData = _data;

		resultObject.Title.text   			= string.Format(Localization.Get("SERIAL_BANNER_TEXT_TITLE"), _data.comment);
		resultObject.ExpirationTime.text 	= string.Format(Localization.Get("SERIAL_BANNER_TEXT_TIME"), _data.expiration_time);

		resultObject.ClickDelegate = _clickDelegate;

		return resultObject;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Turns a fixed amount per frame rather than per second, so at 60 frames per second the
		// gear turns 9.6 degrees a second.
		Gear.transform.localEulerAngles += new Vector3 (0f, 0f, 0.16f);
	}

	//キャンペーン一覧のひと要素がクリックされた時に呼ばれる
	public void OnClick()
	{
		CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, "[ SingleSerialContent ] OnClick : " + name);
		SoundController.getInstance ().SoundPlay (SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, true);

		// With a null handler only the sound plays.
		if(ClickDelegate != null)
			ClickDelegate(CampainData);
	}
}
