/*
 * Shows one roulette result entry as an icon. Initialize hides the object and fills the name. It
 * sets the plain or big-win look, then loads a model icon texture named by the player id before
 * showing the object again. The rouletteResultData overload runs the rouletteData one to
 * completion, then enlarges the icon and opens the detail window. OnClick opens the detail window,
 * and OnRelease closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
* ルーレット結果画面用アイコンクラス
*/
public class RouletteIcon : MonoBehaviour
{
	/** ゾイドリーゼのアイコン用spriteクラス. */
	[SerializeField]
	public	UITexture		_telmerioIcon;

	/** 素材ゾイドのアイコン用spriteクラス.*/
	[SerializeField]
	public	UISprite		_materialSprite;
	[SerializeField]
	public	UISprite		_detailWindow;

	/** ゾイドリーゼの下に出る大当たりの横文字. */
	[SerializeField]
	public	UILabel		_ooatariText;
	[SerializeField]
	public	UILabel		_detailText;
	/** ゾイドリーゼの上に出る大当たりの「りーぜ」の文字. */
	[SerializeField]
	public	UISprite		_ooatariFontSprite;
	/** ゾイドリーゼの上の右側に出る大当たりのハートマーク. */
	[SerializeField]
	public	UISprite		_ooatariMarkSprite;

	/// <summary>
	/// OnRelease clears this and CoRelease sets it again only after a fixed-update wait, so a click
	/// in that gap cannot reopen the window.
	/// </summary>
	bool		EnableClick = true;

	// 初期化処理
	public IEnumerator Initialize(Telmerio.Network.DataType.rouletteResultData _initData, bool isOoatari = false)
	{
		Telmerio.Network.DataType.rouletteData _tmp = new Telmerio.Network.DataType.rouletteData();
		_tmp = _initData;
		// The other overload reads player_info, so player is copied there first.
		_tmp.player_info = _initData.player;
		// Waits for the whole load, so the full-size scale below overrides the 0.4 set there.
		yield return StartCoroutine(Initialize(_tmp, isOoatari));

		// 当たり用表示
		_telmerioIcon.transform.localScale = new Vector3(1.0f, 1.0f, 0.0f);
		// Reopens the detail window that the other overload closed.
		NGUITools.SetActive(_detailWindow.gameObject, true);
	}

	public IEnumerator Initialize(Telmerio.Network.DataType.rouletteData _initData, bool isOoatari = false)
	{
		// NGUIアイコンのテクスチャが読めない場合があるので、非表示で開始するようにしました.
		// これをやらないと、ダウンロード完了時にバーーンと全部が表示されてしまいます.
		base.gameObject.SetActive(false);

		// 名前
		_detailText.text = string.Empty;

		// Appended to the empty string, so only the player name remains.
		_detailText.text += _initData.player_info.name;

		// 素材ゾイドは非表示
		_materialSprite.gameObject.SetActive(false);

		// ルーレット結果
		_ooatariText.enabled = true;
		// An id other than 1, or isOoatari true, gives the plain look: no big-win text or heart,
		// and the "roulette_font_atari_b" font sprite. Only id 1 with isOoatari false keeps the
		// text and shows the heart.
		if(_initData.id != 1 || isOoatari)
		{
			_ooatariText.enabled = false;
			if(_ooatariMarkSprite != null)
			{
				_ooatariMarkSprite.gameObject.SetActive(false);
			}
			if(_ooatariFontSprite != null)
			{
				_ooatariFontSprite.spriteName = "roulette_font_atari_b";
				_ooatariFontSprite.MakePixelPerfect();
			}
		}
		else
		{
			if(_ooatariMarkSprite != null)
			{
				// ハートマークは表示
				_ooatariMarkSprite.gameObject.SetActive(true);
			}
		}
		NGUITools.SetActive(_detailWindow.gameObject, false);

		// ゾイドモデル
		_telmerioIcon.enabled = true;

		//ダウンロード
		bool isDone = false;
		// The id is zero-padded to six digits, e.g. 42 gives modelicon_000042.
		SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource
			(
			string.Format( "Textures/Common/ModelIcon/modelicon_{0:D6}", _initData.player_info.id),
			delegate(Object bundleObj) {
				_telmerioIcon.mainTexture = bundleObj as Texture;
				_telmerioIcon.gameObject.SetActive(true);

				isDone = true;
			},
			true
			);
	
		//ダウンロードが終わっていなければ、1フレーム待つ
		if (!isDone)
		{
			// Only a single frame is waited; the code continues whether or not the callback has
			// run.
			yield return null;
		}

		_telmerioIcon.transform.localScale = new Vector3(0.4f, 0.4f, 0.0f);
		// The object is shown only after a fixed update, so the icon appears at its 0.4 scale.
		yield return new WaitForFixedUpdate();
		base.gameObject.SetActive(true);

		UIButton _button = base.gameObject.GetComponent<UIButton>();
		if (_button != null)
		{
			_button.tweenTarget = null ;
		}
	}

	public IEnumerator CoRelease()
	{
		// 当たり用を非表示
		NGUITools.SetActive(_detailWindow.gameObject, false);
		// EnableClick is restored only after this wait.
		yield return new WaitForFixedUpdate();
		EnableClick = true;
	}
	public void OnRelease()
	{
		EnableClick = false;
		StartCoroutine(CoRelease());
	}
	public void OnClick()
	{
		if (EnableClick)
		{
			NGUITools.SetActive(_detailWindow.gameObject, true);
		}
	}

	void Update()
	{
	}
}
