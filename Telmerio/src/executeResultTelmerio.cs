/*
 * Drives the result screen. Start hides the popups and roulette UI. If the result has a name, it
 * refreshes user information and calls InitializeScreen from the callback. Otherwise it leaves at
 * once for the hook scene, or "Title" when the hook is null. The roulette path goes from
 * OnConfirmRoulettePopup through a gold check to either the shop popup or OnRouletteOpen.
 * UpdateMain then waits for RouletteUtils.isRotEnd and ends the scene once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the creature just won (stats, 3D model, stars), then offers the paid roulette or a return
/// to the scene stored in TelmerioUtil._resultHookNextScene.
/// </summary>
public class executeResultTelmerio : BaseBehaviour {

	public	 	GameObject _UIRoot;

	public		GameObject	_TelmerioModelEntryRoot;		//!< 3D モデル表示位置のワールド座標(絶対座標)

	public		UILabel		_TelmerioName;
	public		UILabel		_TelmerioModel;
	public		UILabel		_TelmerioHP;
	public		UILabel		_TelmerioAtk;
	public		UILabel		_TelmerioShootAtk;
	public		UILabel		_TelmerioDef;
	public		UILabel		_TelmerioSpd;
	public		UILabel		_TelmerioDescription;

	public		RouletteUtils	_rouletteUI;

	public		PopupViewController _popup;
	public		PopupViewController _popupShop;

	public		GameObject	_StarEffectBase;
	public		GameObject	_StarEffect;

	/// <summary>
	/// Keeps UpdateMain from starting CoSceneEnd twice after the roulette stops.
	/// </summary>
	bool		_rouletteEnd;

	/// <summary>
	/// Only cost is filled, in InitializeScreen; the confirm popups read cost.require.gold.
	/// </summary>
	Telmerio.Network.DataType.RouletteInitialData _rouletteInitialData = new Telmerio.Network.DataType.RouletteInitialData();

	void Destroy()
	{
		SoundController.getInstance().unLoadResource(SoundController.SOUND.SE37_Get_Telmerio);
	}
	
	IEnumerator CoSceneEnd()
	{
		// The scene change waits one frame.
		yield return null;
		SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene ) ;
	}

	void InitializeScreen()
	{
		SoundController.getInstance().LoadResource(SoundController.SOUND.SE37_Get_Telmerio);
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE37_Get_Telmerio, 1.0f, true);

		_UIRoot.gameObject.SetActive( true );
		// The roulette's cost is the one the result reply brought.
		_rouletteInitialData.cost = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost;

		// The name must hold at least one ';'; part 0 is shown as the name and part 1 as the
		// model, and a name without ';' throws on index 1.
		_TelmerioName.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Split(';')[0];
		_TelmerioModel.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Split(';')[1];

		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.life, _TelmerioHP.gameObject, new Vector3( 0.0f, 15.0f, 0.0f ) , 24, 1, -14 ) ;
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.atk, _TelmerioAtk.gameObject, new Vector3( 0.0f, 15.0f, 0.0f ) , 24, 1, -14 ) ;
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.shot_atk, _TelmerioShootAtk.gameObject, new Vector3( 0.0f, 15.0f, 0.0f ) , 24, 1, -14 ) ;
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.def, _TelmerioDef.gameObject, new Vector3( 0.0f, 15.0f, 0.0f ) , 24, 1, -14 ) ;
		// Speed is top_speed*30*3600/1000, floored, halved, then rounded up. top_speed 2.0 gives
		// 216, then 108. top_speed 1.01 gives 109.08, floored to 109, halved to 54.5, rounded up
		// to 55.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber( Mathf.CeilToInt(Mathf.Floor(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.top_speed  * 30.0f * 60.0f * 60.0f / 1000.0f ) * 0.5f ), _TelmerioSpd.gameObject, new Vector3( 0.0f, 15.0f, 0.0f ) , 24, 1, -14 ) ;

		_TelmerioDescription.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.description;

		// GetComponentsInChildren includes the root itself, so the name test keeps it. Any child
		// sharing the root's name is kept too.
		Transform[] allChildren = _TelmerioModelEntryRoot.GetComponentsInChildren<Transform>();
		foreach (Transform _child in allChildren)
		{
			if( _child.name != _TelmerioModelEntryRoot.name )
			Destroy(_child.gameObject);
		}
		_TelmerioModelEntryRoot.gameObject.SetActive(true);

		DisplayCharacter.CreateAndSettingNGUI( _TelmerioModelEntryRoot.gameObject, ( Telmerio.Network.DataType.playerInfo )SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data ) ;

		// Two star rows are drawn from the same star count, at y offsets -48 and -24 on different
		// parents.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.star , _StarEffectBase , new Vector3( 0.0f, -48.0f , 0.0f ), 66, 0, 0 ) ;
		SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.star , _StarEffect , new Vector3( 0.0f, -24.0f , 0.0f ), 66, 2, 0 ) ;

	}

	void Start()
	{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Island, 1.0f, false);

		SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.SetActive(false);
		_rouletteUI.gameObject.SetActive(false);
		_popupShop.gameObject.SetActive(false);
		_popup.gameObject.SetActive(false);
		// The same non-empty-name test decides the ToRoulette message in ExecuteReturnTelmerio.
		if( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Length > 0 )
		{
				// The screen is filled only from this callback, after the user information update
				// finishes.
				SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation( () => {
						InitializeScreen() ;
				});
		}
		else
		{
			// A null hook falls back to "Title".
			if( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene != null )
			{
				SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene );
			}
			else
			{
				SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( "Title" ) ;
			}
		}
	}

	/**
	* 毎フレーム呼ばれます。
	*/
	public override void UpdateMain()
	{
		if (_rouletteUI.gameObject.activeSelf)
		{
			RouletteUtils _rouletteScene = _rouletteUI.GetComponent<RouletteUtils>();
			// isRotEnd is polled each frame while the roulette UI is active.
			if (_rouletteScene.isRotEnd && (_rouletteEnd != true))
			{
				_rouletteEnd = true;		// 2重処理防止
				StartCoroutine(CoSceneEnd());
			}
		}
	}

	public void OnConfirmRoulettePopup()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, false);
		_TelmerioModelEntryRoot.SetActive(false);
		// The model is hidden while the popup shows. The second callback brings it back. The first
		// runs the gold check, whose shop-popup callbacks also bring it back.
		_popup.DisplayText(string.Empty, string.Format(Localization.Get("ROULETTE_CONFIRM_TEXT"), _rouletteInitialData.cost.require.gold, SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold), () =>
		{
			// user_info.gold is a string parsed on each check; gold equal to the cost is enough to
			// open the roulette.
			if (_rouletteInitialData.cost.require.gold > int.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold))
			{
				// BP不足（ショップ交換画面へ遷移確認）
				_popupShop.buttonType = PopupViewController.ButtonType.SHOP;
				_popupShop.DisplayText(string.Empty, string.Format(Localization.Get("TEXT_30801"), _rouletteInitialData.cost.require.gold, SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold), () =>
				{
					_TelmerioModelEntryRoot.SetActive(true);
					// ショップ交換画面
					SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
				}, () =>
				{
					_TelmerioModelEntryRoot.SetActive(true);
				});
				_popupShop.gameObject.SetActive(true);
			}
			else
			{
				OnRouletteOpen();
			}
		}, () =>
		{
			_TelmerioModelEntryRoot.SetActive(true);
		});
		_popup.gameObject.SetActive(true);
	}

	public void OnRouletteOpen()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, false);
		_TelmerioModelEntryRoot.SetActive(false);
		_rouletteUI.gameObject.SetActive(true);
		RouletteUtils _rouletteScene = _rouletteUI.GetComponent<RouletteUtils>();
		// From here the scene ends through UpdateMain when the roulette reports isRotEnd.
		_rouletteScene.initRoulette(true);
	}

	private void TransitEndScene()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, false);
		StartCoroutine(CoSceneEnd());
	}

	public void OnBackButton()
	{
		// A no of zero or below shows a popup first; both of its callbacks lead to the same scene
		// end.
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.no <= 0)
		{
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, false);
			SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("TEXT_190001"), new object[0]), () =>
			{
				TransitEndScene();
			}, () =>
			{
				TransitEndScene();
			});
		}
		else
		{
			TransitEndScene();
		}
	}
}
