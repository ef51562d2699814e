/*
 * Popup that shows centered text and reports the user's choice through the callback stored by
 * ShowPopupView: OK passes true and cancel passes false, each after its sound. ShowPopupView must
 * be called before either button is pressed.
 */
using System;
using UnityEngine;

public class NomalPopupViewContloller01 : MonoBehaviour {


	[SerializeField] UILabel maintext;

	Action<bool> callback;



	public void ShowPopupView(Action<bool> endCallback , string text ) {

		maintext.text = text;
		maintext.alignment = NGUIText.Alignment.Center;
		//表示
		callback = endCallback; 
	}

	public void PushOK()
	{ 

		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE,SoundController.SOUND.SE01_SE_OK,1f,false); 
		// callback is only assigned in ShowPopupView.
		callback(true);
	}

	public void PushCancel()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE,SoundController.SOUND.SE02_SE_Cancel,1f,false);
		callback(false);

	}

 
}
