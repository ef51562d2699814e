/*
 * Runs scene changes behind a full-screen fade panel and blocks touch input while they happen. A
 * map from each scene to the scene it was entered from lets GotoPreviousScene step back. Touch
 * blocking is counted, so DisableTouch and EnableTouch calls nest. CoFadeOut builds the panel, a
 * loading icon and a random tips image, and CoFadeIn fades the panel out and destroys it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using Telmerio.HttpConnection;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	public enum ShopType
	{
		Top,
		General,
		Hanger
	}
	
	//	タッチ入力を封じる幕。(touch.deltaTimeで入力されてくるパラメータが壊れるので無理やり切り替えページを挟むために使用する)
	private GameObject _touchOffPanelGameObject = null;
	public ShopType shop_type = ShopType.Top;

	//	次のシーンで黒幕を表示しないまま待機
	bool passFlg = false;
	/// <summary>
	/// GotoScene clears this once its fade-out ends, so KeepFadeOutOnChangeScene takes effect only
	/// if called after that point and before the fade-in check.
	/// </summary>
	bool keep_fadeout = false;

	//	フェードアウトの時間
	public const float FADEINOUT_TIME = 0.3f;
	
	private GameObject _uiRoot = null;
	private GameObject _fadeObject = null;

	//ロードテクスチャ
	private UITexture _fadeLoadingTexture = null;
	private UILabel		_fadePanelLabel = null;

	//TIPSテクスチャ
	private UITexture _tipsTexture = null;

	//	ゲームシーンの「戻る」で戻るシーン名を登録しておく。
	private Dictionary<string,string> previousLoadSceneName = new Dictionary<string, string>();
	
	private string _prevSceneName = string.Empty;
	public string PrevSceneName
	{
		get{ return _prevSceneName; }
	}

	/// <summary>
	/// リソースパス
	/// </summary>
	private string _resourcePath = "Textures/Common/tips/";

	/// <summary>
	///ファイルパターン
	/// </summary>
	private string _iconPrefix = "tips_{0:00}";

	public void GotoNextScene( string sceneName )
	{
		_prevSceneName = Application.loadedLevelName;

		// A back target is recorded only the first time a scene is entered: going A to B stores
		// B:A, and a later C to B still leaves B:A.
		if( sceneName != null && previousLoadSceneName.ContainsKey( sceneName ) == false )
		{
			previousLoadSceneName.Add( sceneName, Application.loadedLevelName );
			CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO, String.Format ("Dictionary.Add({0} : {1});", sceneName, Application.loadedLevelName) );
		}
		StartCoroutine( GotoScene( sceneName ) );
	}

	public void GotoShopScene(ShopType type = ShopType.Top)
	{
		shop_type = type;
		GotoNextScene("Shop");
	}

	public void GotoPreviousScene()
	{
		if( previousLoadSceneName.ContainsKey( Application.loadedLevelName ) )
		{
			string backSceneName = previousLoadSceneName[ Application.loadedLevelName ];
			// Removing the entry makes the map act as a back stack: leaving B for A forgets B:A,
			// while A's own entry stays for a further step back.
			previousLoadSceneName.Remove( Application.loadedLevelName );

			if( string.IsNullOrEmpty( backSceneName ) == false )
			{
				StartCoroutine( GotoScene( backSceneName ) );
			}
		}
		else
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR,"===== Not Regist BackSceneName =====");
	}

	IEnumerator GotoScene(string sceneName, bool isFadeInOut=false)
	{
		// Touch is blocked and the screen faded before loading. Loading waits until no HTTP
		// request runs, then releases cached resources. Touch returns once the new level is
		// reported, and the fade-in waits until ConnectionSupportParent is idle.
		DisableTouch();
		yield return StartCoroutine( CoFadeOut() );
		keep_fadeout = false;
		while( HTTPRequestControl.Instance.isConnection )
			yield return null;

		ResourceLoader.Instance.ClearLoadedResource();

		Resources.UnloadUnusedAssets();
		GC.Collect();

		
		Application.LoadLevel( sceneName );

		while( Application.loadedLevelName != sceneName )
			yield return null;

		EnableTouch();
		while( ConnectionSupportParent.Instance.Busy )
			yield return null;
		GatherNGUIObjects();

		if( !keep_fadeout )
		{
			FadeIn();
			yield return null;
		}
	}

	public void KeepFadeOutOnChangeScene(){
		keep_fadeout = true;
	}
	
	void GatherNGUIObjects()
	{
	}	
	
// ============================================================ 
	int	isDisableTouch = 0;
	
	public void EnableTouch()
	{
		// Each DisableTouch needs one EnableTouch: two disables and one enable leave the count at
		// 1 with input still off, and an enable at 0 returns without going negative.
		if( isDisableTouch <= 0 )
			return;
		
		--isDisableTouch;
		
		if( isDisableTouch == 0 )
		{
			if( _touchOffPanelGameObject != null )
				Destroy( _touchOffPanelGameObject );
			
			UICamera.enableInput = true;
		}
	}
		
	
	public void DisableTouch()
	{
		if( isDisableTouch == 0 )
		{
			if( _touchOffPanelGameObject != null )
				Destroy( _touchOffPanelGameObject );
			
			if (_uiRoot == null)
			{
				// GotoScene calls DisableTouch before CoFadeOut, so this also supplies the parent
				// for the fade panel.
				_uiRoot = TelmerioUtil.Instance._UIRoot;
			}
			_touchOffPanelGameObject = NGUITools.AddChild( _uiRoot, Resources.Load<GameObject>( "Prefabs/Common/FadeInOutPanel" ) );
			
			UICamera.enableInput = false;
		}
		
		++isDisableTouch;
	}
	
	// ============================================================ 
	/// <summary>
	/// フェードアウト
	/// </summary>
	public void FadeOut( float waitDuration = FADEINOUT_TIME, Action callback = null )
	{
		StartCoroutine( CoFadeOut(waitDuration, callback) );
	}
	
	IEnumerator CoFadeOut( float waitDuration = FADEINOUT_TIME, Action callback = null )
	{
        //tips
        TweenAlpha _fadePanelLabelTweenAlpha = null;

        TweenAlpha _fadePanelTweenAlpha = null;

		// ロード用テクスチャ
		if( _fadeObject == null )
		{
			_fadeObject	= NGUITools.AddChild( _uiRoot, Resources.Load<GameObject>( "Prefabs/Common/FadeInOutPanel" ) );
			// Depth 999 lifts the panel over other widgets; the tip is drawn at panel depth + 1
			// and the loading icon at + 2, above the tip.
			_fadeObject.GetComponent<UIWidget>().depth = 999;
			GameObject _labelObject = NGUITools.AddChild( _fadeObject );		
            GameObject _tipsObject = NGUITools.AddChild( _fadeObject);

			_fadePanelTweenAlpha = _fadeObject.AddComponent<TweenAlpha>();
            _fadeLoadingTexture = _labelObject.AddComponent<UITexture>();
            _fadePanelLabelTweenAlpha = _fadeLoadingTexture.gameObject.AddComponent<TweenAlpha>(); 

            _tipsTexture = _tipsObject.AddComponent<UITexture>();
            _tipsObject.name="tips";

		}
		else
		{
			// Reached only when a fade-out starts before CoFadeIn has destroyed the panel; Unity
			// treats a destroyed object as null, so after a fade-in the panel is rebuilt.
			_fadePanelTweenAlpha = _fadeObject.GetComponent<TweenAlpha>();

            _fadePanelLabelTweenAlpha = _fadeLoadingTexture.gameObject.AddComponent<TweenAlpha>(); 
 		}
		_fadePanelTweenAlpha.from = 0.0f;
		_fadePanelTweenAlpha.to = 1.0f;
		_fadePanelTweenAlpha.duration = waitDuration;
		_fadePanelTweenAlpha.ResetToBeginning();
		_fadePanelTweenAlpha.PlayForward();

		//非表示
		_fadeLoadingTexture.enabled = false;

		//ロードアイコンテクスチャ設定
		_fadeLoadingTexture.mainTexture = Resources.Load<Texture>("Textures/Info/bft_nowloading");
		_fadeLoadingTexture.MakePixelPerfect();
		_fadeLoadingTexture.depth = _fadeObject.GetComponent<UITexture>().depth+2;
		_fadeLoadingTexture.transform.localPosition = new Vector3(360,-240,0);

		//ローディングアニメーション
	    _fadePanelLabelTweenAlpha.style = UITweener.Style.PingPong;
		_fadePanelLabelTweenAlpha.from = 1.0f;
		_fadePanelLabelTweenAlpha.to = 0.0f;
		_fadePanelLabelTweenAlpha.delay = 0.2f;
		_fadePanelLabelTweenAlpha.duration = 1f;
		_fadePanelLabelTweenAlpha.ResetToBeginning();
		_fadePanelLabelTweenAlpha.PlayForward();

		//ローディングアイコン表示
		yield return new WaitForSeconds(waitDuration);
		if(_fadeLoadingTexture != null)
		{
        	_fadeLoadingTexture.enabled = true;
		}
		//tipsテクスチャ非表示
		_tipsTexture.enabled = false;
        // Random.Range on int excludes the upper bound, so with 5 tip files the index is 1 to 5,
        // as the files are numbered from tips_01.
        int tipscnt = UnityEngine.Random.Range(1, TelmerioUtil.instance.TipsFilesList.Count + 1);
		try
		{
            // The tip is shown from the loader's callback, which may run after this coroutine
            // ends; the catch covers only exceptions thrown during the LoadResource call itself.
            ResourceLoader.Instance.LoadResource(
            string.Format(_resourcePath + _iconPrefix, tipscnt),
            (bundleobj) =>
            {
                _tipsTexture.mainTexture = bundleobj as UnityEngine.Texture;
                _tipsTexture.fixedAspect = true;
                _tipsTexture.MakePixelPerfect();
                _tipsTexture.depth = _fadeObject.GetComponent<UITexture>().depth +1;
                _tipsTexture.transform.localPosition = new Vector3(0,0,0);
                _tipsTexture.enabled = true;
            });
		}
		catch
		{
			//ロード失敗
        }

		// Runs right after the wait, without waiting for the tip texture to arrive.
		if(callback != null){
			callback();
		}
	}

	
	// ============================================================ 

	/// <summary>
	/// フェードイン
	/// </summary>
	public void FadeIn()
	{
		StartCoroutine( CoFadeIn() );
	}
	
	
	IEnumerator CoFadeIn()
	{
		TweenAlpha _fadePanelTweenAlpha = null;
		
		if( _fadeObject == null )
		{
			_fadeObject	= NGUITools.AddChild( _uiRoot, Resources.Load<GameObject>( "Prefabs/Common/FadeInOutPanel" ) );
			_fadeObject.GetComponent<UIWidget>().depth = 999;
			
			_fadePanelTweenAlpha = _fadeObject.AddComponent<TweenAlpha>();
		}
		else
		{
			_fadePanelTweenAlpha = _fadeObject.GetComponent<TweenAlpha>();
		}

		_fadePanelTweenAlpha.from = 1.0f;
		_fadePanelTweenAlpha.to = 0.0f;
		_fadePanelTweenAlpha.duration = FADEINOUT_TIME;
		_fadePanelTweenAlpha.ignoreTimeScale = false;
		_fadePanelTweenAlpha.ResetToBeginning();
		_fadePanelTweenAlpha.PlayForward();
		
		yield return new WaitForSeconds(FADEINOUT_TIME);
		Destroy( _fadeObject );
	}

	
}
