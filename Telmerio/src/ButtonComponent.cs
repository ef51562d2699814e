/*
 * Plays the configured sound effect on click unless it is NonSound, then calls whatever handler is
 * in sendDelegate with this button. Each button also carries a string-keyed store that callers
 * fill and read back in the handler. The store accessors run Init themselves, so they work even
 * before Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonComponent : MonoBehaviour
{
	public SoundController.SOUND _sound = SoundController.SOUND.NonSound;
	
	GotoScene gotoSceneScript;
	UILabel textLabel;

	// 登録された文字列を取得するための辞書
	Dictionary<string, System.Object> dataDictionary;

	public delegate void SendDelegate(ButtonComponent buttonComponent);
	/// <summary>
	/// Defaults to a no-op so OnClick can call it without a null check.
	/// </summary>
	public SendDelegate sendDelegate = (ButtonComponent buttonComponent) => { return; };

	public string text {
		set	{
			if ( textLabel != null ) {
				textLabel.text = value;
			}
		}		
	}

	void Awake()
	{
		if(dataDictionary == null) {
			Init();
		}
	}

	void Init()
	{
		textLabel		= gameObject.GetComponentInChildren<UILabel>();
		dataDictionary	= new Dictionary<string, object>();
	}

	void Destroy()
	{
		sendDelegate = null;
	}
	void OnClick()
	{
		if ( _sound != SoundController.SOUND.NonSound ) {
			SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, _sound );
		}
		sendDelegate( this );
	}

	public void SetDataDictionary( string key, System.Object value )
	{
		if(dataDictionary == null) {
			Init();
		}
		// Only the first value stored for a key is kept; later values for that key are ignored.
		if( !dataDictionary.ContainsKey( key ) ) {
			dataDictionary.Add( key, value );
		}
	}
	
	public System.Object GetDataDictionary( string key )
	{
		if(dataDictionary == null) {
			Init();
		}
		if( dataDictionary.ContainsKey( key ) ) {
			return dataDictionary[key];
		} else {
		   return null;
		}
	}
}
