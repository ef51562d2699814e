/*
 * Pairs the app with a remote game-streaming client over HTTP and then drives that client through
 * an Android plugin. InputPairingCode decodes the pairing code with PairingCode to pick a base URL
 * from accessUrlDomainList, then requests an access token. On success it saves the selector and
 * token to PlayerPrefs and chains into GetSessionInfo, which lists the sessions and keeps those
 * whose configured game name is allowed. One match connects at once; more leave the choice of
 * nickname to the caller of Connect. Once connected, text messages pass through a static queue
 * drained by a coroutine started in Start, while button presses go straight to the plugin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using UnityEngine;

using Telmerio.HttpConnection;

/// <summary>
/// g-clusterへの接続を管理するクラス
/// </summary>
public class GCConnector : SingletonMonoBehaviour<GCConnector>
{
    /// <summary>
    /// 取得状態を現す状態変数です。
    /// </summary>
    public enum GETSESSIONINFOSTATUS : int
    {
        /// <summary>
        /// The BEGIN values are set when a request is issued and the FINISH values when its
        /// response is handled; SINGLE and MULTI are not set by this class.
        /// </summary>
        NO_CONNECT = 0,				// 未接続
        GETPAIRINGCODEBEGIN,		// ペアリングコード認証開始
        GETPAIRINGCODEFINISH,		// ペアリングコード認証終了
        GETSESSIONINFOBEGIN,		// セッション情報取得開始
        GETSESSIONINFOFINISH,		// セッション情報取得終了
        GETSESSIONINFOSINGLE,		// セッション情報 1件
        GETSESSIONINFOMULTI,		// セッション情報 複数件
    };

    /// <summary>
    /// USキー配列で書かれたキーマッピングです。
    /// </summary>
    public const int KEYCODE_A            = 1;
    public const int KEYCODE_B            = 2;
    public const int KEYCODE_X            = 3;
    public const int KEYCODE_Y            = 4;
    /// <summary>
    /// Codes at or above KEYCODE_UP are directions, sent as button KEYCODE_UP with the offset from
    /// it: UP gives 0, RIGHT 9000, DOWN 18000 and LEFT 27000. Lower codes are face buttons, sent
    /// under their own code.
    /// </summary>
    public const int KEYCODE_UP           = 10000;
    public const int KEYCODE_RIGHT        = 19000;
    public const int KEYCODE_DOWN         = 28000;
    public const int KEYCODE_LEFT         = 37000;
    /// <summary>
    /// Android client object, created on the UI thread in Connect and released by DisConnect; every
    /// send method calls into it.
    /// </summary>
    private AndroidJavaObject m_plugin = null;

    /// <summary>
    /// Set true only after startClient succeeds in Connect. It gates every send method through
    /// GCConnectStatus and turns further Connect calls into no-ops.
    /// </summary>
    public bool isEnableGCConnect = false; //torraviaと接続できているか
    /// <summary>
    /// Cleared by DisConnect; this class never sets it true.
    /// </summary>
    public bool isGCLogin = false; //ブルーストリークイン完了しているか

    /// <summary>
    /// Created in Start, so InputPairingCode, GetSessionInfo, Connect and DeleteAccessToken need
    /// Start to have run first.
    /// </summary>
    private List<GCSessionInfo> GCSessionInfos;
    /// <summary>
    /// A parsed session is kept only if its configuredGameName equals one of these strings exactly.
    /// </summary>
    private List<string> GCSessionGameName = new List<string>//torravia接続対応ゲーム
    {
        "EvtavikTelmerioMH",//本番
        "EvtavikTelmerioDebug",//デバッグ
        "EvtavikTelmerioDev",//開発
        "EvtavikTelmerioMHStaging",//インハース用ステージング(ALL)
        // インハース開発用
        "EvtavikTelmerioDebugService",
        "EvtavikTelmerioDebugStaging"
    };
    /// <summary>
    /// Progress of the pairing and session requests, written by InputPairingCode and GetSessionInfo
    /// and readable by callers polling for completion.
    /// </summary>
    public GETSESSIONINFOSTATUS GetSessionInfoStatus = GETSESSIONINFOSTATUS.NO_CONNECT;
    /// <summary>
    /// Keys are the two-digit URL selector decoded from a pairing code. A selector missing here,
    /// including the -1 returned when the checksum fails, makes InputPairingCode show the auth
    /// error.
    /// </summary>
    private Dictionary<int, string> accessUrlDomainList = new Dictionary<int, string>//ペアリングコード2桁と認証APIのベースURLの取得リスト
    {
        { 0, "https://garrelix-cpdev.g-cluster.jp" },
        { 1, "http://god.stb.neuf.fr" },
        { 2, "http://paris.g-cluster.com" },
        { 3, "https://www.torravia.jp" },
        { 4, "https://www.torravia.jp" },
        { 5, "https://game.hikaritv.net" },
        // 開発用ペアリングコード (96-99)
        { 96, "http://cpdev1.torravia.jp" }, // スマホSDK開発 USサーバー
        { 97, "http://demo1.torravia.jp" }, // Debug G-Cluster Client (Demo offsite G-Server sv6) 
        { 98, "https://jptest.torravia.jp" }, // Debug G-Cluster Client (in Japan offsite G-Server)
        { 99, "https://test.torravia.jp" }, // Debug G-Cluster Client (in California Office)
    };
    /// <summary>
    /// The pairing code is appended as a plain decimal number after this path.
    /// </summary>
    private string[] accessTokenRequestUrl = new string[]
    {
        // パラメータは"pairingCode"のみ
        "/launchportal/virtualGamepad/CheckPairingCode.php?pairingCode=",
    };
    /// <summary>
    /// The stored access token is appended after this path.
    /// </summary>
    private string[] sessionInfoRequestUrl = new string[]
    {
        // パラメータは"accessToken"のみ
        "/launchportal/virtualGamepad/VirtualGamepadConnect.php?accessToken=",
    };

    /// <summary>
    /// ペアリングコード、アクセストークン
    /// </summary>
    private int _pairingCode = -1;
    /// <summary>
    /// "NoItem" is the sentinel for "no token", used both here and as the PlayerPrefs value.
    /// </summary>
    private string _accessToken = "NoItem";

    /// <summary>
    /// ゲームクライアントへのメッセージスレッド。
    /// </summary>
    private static Queue<string> SendMessageQueue = new Queue<string>();

    /// <summary>
    /// セッション情報リストを初期化し、メッセージ送信処理を開始する。
    /// </summary>
    void Start()
    {
        // Must exist before any request callback or Connect touches it.
        GCSessionInfos = new List<GCSessionInfo>();
        // Runs for the component's whole life, sending one queued message at most every third
        // frame.
        StartCoroutine(GCSendMessage());        
    }

    // 認証API導入に伴いペアリングコードに紐づくURLを切り替える機能を復活させる
    /// <summary>
    /// ペアリングコード入力
    /// </summary>
    public void InputPairingCode(int pairingcode)
    {
        //URL切り替えわけ機能のパーリングコードから取得できるURLをPrefsに保存
        int accessUrlType = GetAccessURLType(pairingcode);
        
        // An unknown selector skips the request and goes straight to the error dialog below.
        if (accessUrlDomainList.ContainsKey(accessUrlType))
        {
            string domain;
            // Cannot fail here because ContainsKey was just checked.
            accessUrlDomainList.TryGetValue(accessUrlType, out domain);
            // 認証リクエストバリエーションを有効にしていたAPI切り替え機能を復活させる
            HTTPRequest request = new HTTPRequest(
                domain + accessTokenRequestUrl[0] + pairingcode,
                (request_) =>
                {
                    // On a network error the dialog invites a retry, and the status stays at
                    // GETPAIRINGCODEBEGIN.
                    if (request_.Status == HTTPRequest.STATUS.ERRPR)
                    {
                        GCErrorDialog(Localization.Get("NETWORK_RETRY_DETAIL"));
                        return;
                    }

                    // Stays 0 if the response has no returncode element, which counts as success;
                    // only -2 is rejected.
                    int resultCode = 0;

                    // 結果XMLを解析
                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, the parser fetches no external DTDs or entities named in
                    // the response.
                    xmldoc.XmlResolver = null;
                    // Trim removes leading whitespace or a BOM so Load sees the XML declaration
                    // first.
                    xmldoc.Load(new System.IO.StringReader(request_.Connection.text.Trim()));
                    foreach (XmlNode node in xmldoc.ChildNodes)
                    {
                        if (node.Name == "portalusers")
                        {
                            foreach (XmlNode ca_node in node.ChildNodes)
                            {
                                if (ca_node.Name == "accessToken")
                                {
                                    // The token is saved as soon as its element is read, before
                                    // returncode is checked, so a rejected response can still
                                    // overwrite the stored token.
                                    SetAccessToken(ca_node.InnerText);
                                    CmnSystem.DebugLog(0, "AccessToken received");
                                }
                                else if (ca_node.Name == "returncode")
                                {
                                    resultCode = int.Parse(ca_node.InnerText);
                                    CmnSystem.DebugLog(0, "returncode = " + ca_node.InnerText);
                                }
                                else if (ca_node.Name == "returnstring")
                                {
                                    CmnSystem.DebugLog(0, "returnstring = " + ca_node.InnerText);
                                }
                            }
                        }
                    }

                    // -2 is the only code treated as a rejected pairing code.
                    if (resultCode == -2)
                    {
                        GCErrorDialog(Localization.Get("TORRAVIA_PAIRINGCODE_AUTH_ERRTEXT"));
                    }
                    else
                    {
                        // Success path: the selector is persisted and the session request follows
                        // immediately.
                        GetSessionInfoStatus = GETSESSIONINFOSTATUS.GETPAIRINGCODEFINISH;
                        // Saved so GetSessionInfo, even in a later launch, can find the same base
                        // URL without the pairing code.
                        PlayerPrefs.SetInt("AccessUrlCode", GetAccessURLType(pairingcode));
                        GetSessionInfo();
                    }

                }, false);

            // The callback above runs when this request completes and moves the status on.
            SingletonMonoBehaviour<HTTPRequestControl>.Instance.StartRequest(request);
            GetSessionInfoStatus = GETSESSIONINFOSTATUS.GETPAIRINGCODEBEGIN;
        }
        else
        {
            // Same message as a server rejection, so the user cannot tell a bad checksum from an
            // unknown selector.
            GCErrorDialog(Localization.Get("TORRAVIA_PAIRINGCODE_AUTH_ERRTEXT"));
        }
    }

    /// <summary>
    /// 認証APIの導入により共通の認証リクエストURLになったのでパラメータも調整
    /// セッション情報取得。
    /// 先に、ペアリングコードのチェック必要。
    /// </summary>
    public void GetSessionInfo()
    {
        string domain;
        // PlayerPrefs.GetInt returns 0 when the key is absent, so an unpaired device falls back to
        // the entry under key 0.
        accessUrlDomainList.TryGetValue(PlayerPrefs.GetInt("AccessUrlCode"), out domain);

        // The token comes from PlayerPrefs through GetAccessToken, so it is the one saved by the
        // last pairing.
        HTTPRequest request = new HTTPRequest(
                domain + sessionInfoRequestUrl[0] + GetAccessToken(),
                (request_) =>
                {
                    // On a network error the previous session list is left untouched.
                    if (request_.Status == HTTPRequest.STATUS.ERRPR)
                    {
                        GCErrorDialog(Localization.Get("NETWORK_RETRY_DETAIL"));
                        return;
                    }

                    // 結果XMLを解析
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(new System.IO.StringReader(request_.Connection.text.Trim()));//BOM付きXMLはTrimする

                    // Cleared only once a response arrived, then rebuilt from it.
                    GCSessionInfos.Clear();

                    // 結果XMLを解析
                    foreach (XmlNode node in xmldoc.ChildNodes)
                    {
                        if (node.Name == "portalusers")
                        {
                            foreach (XmlNode ca_node in node.ChildNodes)
                            {
                                if (ca_node.Name == "sessions")
                                {
                                    foreach (XmlNode s_node in ca_node.ChildNodes)
                                    {
                                        if (s_node.Name == "session")
                                        {
                                            // One record per session element; fields absent from
                                            // the XML keep their defaults.
                                            GCSessionInfo gcSessionInfo = new GCSessionInfo();

                                            // session を解析
                                            foreach (XmlNode session_node in s_node.ChildNodes)
                                            {
                                                if (session_node.Name == "slotId")
                                                {
                                                    // int.Parse throws on non-numeric text, aborting the
                                                    // rest of the callback.
                                                    gcSessionInfo.SlotId = int.Parse(session_node.InnerText);
                                                }
                                                else if (session_node.Name == "ip")
                                                {
                                                    gcSessionInfo.IpAddress = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "port")
                                                {
                                                    gcSessionInfo.Port = int.Parse(session_node.InnerText);
                                                }
                                                else if (session_node.Name == "securityToken")
                                                {
                                                    gcSessionInfo.SecurityToken = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "clientProfile")
                                                {
                                                    gcSessionInfo.ClientProfile = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "nickName")
                                                {
                                                    gcSessionInfo.NickName = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "macAddress")
                                                {
                                                    gcSessionInfo.MacAddress = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "gameName")
                                                {
                                                    gcSessionInfo.GameName = session_node.InnerText;
                                                }
                                                else if (session_node.Name == "configuredGameName")
                                                {
                                                    gcSessionInfo.ConfiguredGameName = session_node.InnerText;
                                                }
                                            }

                                            // The filter matches on configuredGameName, not
                                            // gameName.
                                            if (GCSessionGameName.Contains(gcSessionInfo.ConfiguredGameName))
                                            {
                                                GCSessionInfos.Add(gcSessionInfo);
                                            }

                                            // Printed for every parsed session, including those
                                            // the filter dropped.
                                            gcSessionInfo.SessionInfoDebugPrint();
                                        }
                                    }
                                }
                                else if (ca_node.Name == "returncode")
                                {
                                    CmnSystem.DebugLog(0, "returncode = " + ca_node.InnerText);
                                }
                                else if (ca_node.Name == "returnstring")
                                {
                                    CmnSystem.DebugLog(0, "returnstring = " + ca_node.InnerText);
                                }
                            }
                        }
                    }

                    // Set even when no session survived the filter.
                    GetSessionInfoStatus = GETSESSIONINFOSTATUS.GETSESSIONINFOFINISH;
                    CmnSystem.DebugLog(0, "GCSessionInfos.Count = " + GCSessionInfos.Count);

                    // Exactly one session connects automatically by its nickname. None shows an
                    // error. Two or more do nothing here, leaving the caller to pick one and call
                    // Connect.
                    if (GCSessionInfos.Count == 1)
                    {
                        Connect(GCSessionInfos[0].NickName);
                    }
                    else if (GCSessionInfos.Count == 0)
                    {
                        GCErrorDialog(Localization.Get("TORRAVIA_CONNECT_ERRTEXT"));
                    }

                }, false);

        SingletonMonoBehaviour<HTTPRequestControl>.Instance.StartRequest(request);
        GetSessionInfoStatus = GETSESSIONINFOSTATUS.GETSESSIONINFOBEGIN;
    }

    /// <summary>
    /// ペアリングコードからAPIへの接続URL取得
    /// </summary>
    /// <returns>接続URL</returns>
    public int GetAccessURLType(int pairingcode)
    {
        // A fresh decoder each call, so no state carries over between pairing codes.
        PairingCode _parimgingCode = new PairingCode();
        _parimgingCode.decipherPairingCode(pairingcode, true);
        // Returns the two-digit selector, or -1 if the checksum failed.
        return _parimgingCode.getDecipheredUrlSelector();
    }
    /// <summary>
    /// アクセスURL取得
    /// </summary>
    /// <returns>アクセスURLコード</returns>
    public int GetAccessUrlCode()
    {
        // -1 means no pairing has been saved yet.
        int accessCode = -1;
        if(PlayerPrefs.HasKey("AccessUrlCode"))
        {
            accessCode = PlayerPrefs.GetInt("AccessUrlCode");            
        }
        return accessCode;
    }

    /// <summary>
    /// アクセストークン存在確認
    /// </summary>
    /// <returns>true : 存在, false : 非存在</returns>
    public bool ExistAccessToken()
    {
        // Reloads from PlayerPrefs on every call, overwriting the in-memory token.
        _accessToken = PlayerPrefs.GetString("AccessToken", "NoItem");
        if (_accessToken == "NoItem")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// アクセストークン取得
    /// ※先にExistAccessTokenを実行すること。
    /// </summary>
    /// <returns>アクセストークン</returns>
    public string GetAccessToken()
    {
        // Reading through ExistAccessToken keeps the returned value in step with what is stored.
        ExistAccessToken();
        return _accessToken;
    }

    /// <summary>
    /// アクセストークン設定、保存
    /// </summary>
    /// <param name="token">トークン</param>
    public void SetAccessToken(string token)
    {
        // Storing "NoItem" is how DeleteAccessToken marks the token as absent.
        _accessToken = token;
        PlayerPrefs.SetString("AccessToken", token);
    }

    /// <summary>
    /// アクセストークン削除
    /// </summary>
    public void DeleteAccessToken()
    {
        // Writes the sentinel to PlayerPrefs, so ExistAccessToken returns false from now on.
        SetAccessToken("NoItem");
        GCSessionInfos.Clear();
        SingletonMonoBehaviour<TelmerioUtil>.Instance.setConnectToTorraVia(false, false);
    }

    /// <summary>
    /// TorraViaリモートサーバへ接続。
    /// </summary>
    /// <param name="_nickname">接続先セッションのニックネーム</param>
    public void Connect(string _nickname)
    {
        //接続済みの場合は何もしない
        if (isEnableGCConnect == true)
        {
            // The session list and nickname are ignored while a client is running.
            return;
        }

        // Nothing to connect to until GetSessionInfo has filled the list.
        if (GCSessionInfos.Count <= 0)
        {
            CmnSystem.DebugLog(0, "Return GCSessionInfos is Null");
            return;
        }

        //ニックネームが一致するSessionInfoを探す
        var x = GCSessionInfos.Find(si => si.NickName == _nickname);
		// Copied into locals so the UI-thread runnable below captures plain values.
		string _IPAddress = x.IpAddress;
		int _Port = x.Port;
		string _SecurityToken = x.SecurityToken;

		// Closes any earlier client once pending messages are sent, and resets both flags.
		StartCoroutine (DisConnect());

        // The plugin must be built on the Android activity's UI thread, reached through
        // UnityPlayer.currentActivity.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            m_plugin = new AndroidJavaObject("com.torravia.gcclient.GCClientActivity");
            if (m_plugin != null)
            {
                // The connected flag is set only after startClient is called.
                m_plugin.Call("startClient", _IPAddress, _Port, _SecurityToken);
                isEnableGCConnect = true;
                CmnSystem.DebugLog(0, "GCConnected! : nickname = " + _nickname + " : ip = " + _IPAddress + " : port = " + _Port);
            } else {
                CmnSystem.DebugLog(0, "Initialize failed");
            }
        }));
    }

    /// <summary>
    /// TorraViaリモートサーバへ接続していれば、切断する。
    /// </summary>
    public IEnumerator DisConnect()
    {
        // Polls every half second so queued messages reach the old client before it is closed.
        while (SendMessageQueue.Count != 0)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (m_plugin != null)
        {
            m_plugin.Call("closeClient");
            m_plugin = null;
        }

        // Cleared even when no plugin existed.
        isEnableGCConnect = false;
        isGCLogin = false;
    }

    private void GCErrorDialog(string errorMsg)
    {
        GameObject uiRootObj = null;
        // Looks for the UIRoot whose GameObject is named "UI Root"; if none matches, uiRootObj
        // stays null for AddChild.
        foreach (UIRoot uiRoot in UIRoot.list)
        {
            if (uiRoot.gameObject.name == "UI Root")
            {
                uiRootObj = uiRoot.gameObject;
                break;
            }
        }

        // Loads the popup prefab from Resources on each call and parents it under the UI root.
        NomalPopupViewContloller01 GCLoginErrorDialog = NGUITools.AddChild(uiRootObj, Resources.Load<GameObject>("Prefabs/Popup/NomalPopup_01")).
                                                                         GetComponent<NomalPopupViewContloller01>();

        GCLoginErrorDialog.ShowPopupView((isSubmit) =>
        {
            // Closing the popup destroys it and re-enables the connect button so the user can try
            // again.
            Destroy(GCLoginErrorDialog.gameObject);
            //エラーメッセージを表示した場合はもう一度接続してよい
            SingletonMonoBehaviour<TelmerioUtil>.Instance.enableClickTorraVia = true;
            return;
        }, errorMsg);
    }

    /// <summary>
    /// Logs the result on every call; each send method calls it.
    /// </summary>
    public bool GCConnectStatus()
    {
        if (isEnableGCConnect == false)
        {
            CmnSystem.DebugLog(0, "GCConnect Not Initialize");
            return false;
        }
        else
        {
            CmnSystem.DebugLog(0, "GCConnect Initialized");
            return true;
        }
    }

    /// <summary>
    /// TorraViaクライアントへメッセージ送信要求をキューに追加。
    /// </summary>
    /// <param name="msg">メッセージ文字列</param>
    /// <param name="addsessionid">セッションIDを付加するか</param>
    public void GCSendMessageQueue(string msg, bool addsessionid = true)
    {
        // Messages are dropped while no client is connected.
        if (GCConnectStatus() == false) return;

        // With addsessionid true, "X" becomes "X;" plus the user's session id; with false it is
        // queued unchanged.
        SendMessageQueue.Enqueue(msg + (addsessionid == true ? ";" + SingletonMonoBehaviour<UserDatas>.Instance.sessionId : string.Empty));
    }
    
    /// <summary>
    /// TorraViaクライアントへのメッセージ送信キューを送信完了するまで繰り返し処理する。
    /// </summary>
    /// <returns>繰り返し判定</returns>
    IEnumerator GCSendMessage()
    {
        // Counts frames still to wait before the next send.
        int delay = 0;
        while (true)
        {
            // With three messages queued, the first is sent on frame 1 with delay 2, frames 2 and
            // 3 count down, the second goes on frame 4, and the third on frame 7.
            if (delay != 0)
            {
                delay--;
            }
            else if (SendMessageQueue.Count != 0)
            {
                string msg = SendMessageQueue.Dequeue();

                if (SendMessageQueue.Count != 0)
                {
                    // The delay is set only when more messages remain, so a lone message is not
                    // followed by a wait.
                    delay = 2;
                }

                CmnSystem.DebugLog(0, "SendMessage = " + msg);
                m_plugin.Call("ToGCSendApplicationMessage", msg);
            }

            yield return null;
        }
    }

    // ゲームからそのままボタンを送る場合
    public void PushButton(int _keycode)
    {
        if (GCConnectStatus() == false) return;

        CmnSystem.DebugLog(0, "PushButton = " + _keycode);

        // Run as a coroutine so the release can follow the press after a wait.
        StartCoroutine(CallPushButton(_keycode));
    }

    public IEnumerator CallPushButton(int keycode)
    {
        if (GCConnectStatus() == true)
        {
            // Face buttons are pressed with 1 and released with 0. Directions send their offset,
            // then -1 to release.
            if (keycode < KEYCODE_UP)
            {
                m_plugin.Call("sendButton", keycode, 1);
                yield return new WaitForSeconds(0.05f); // バカ正直に時間待ちいれる
                m_plugin.Call("sendButton", keycode, 0);
            }
            else
            {
                // LEFT (37000) sends button 10000 with value 27000, then 10000 with -1.
                m_plugin.Call("sendButton", KEYCODE_UP, keycode - KEYCODE_UP);
                yield return new WaitForSeconds(0.05f); // バカ正直に時間待ちいれる
                m_plugin.Call("sendButton", KEYCODE_UP, -1);
            }
        }
    }

    /// <summary>
    /// Sends the press only; the release comes from CallPushButtonUp.
    /// </summary>
    public IEnumerator CallPushButtonDown(int keycode)
    {
        if (GCConnectStatus() == true)
        {
            if (keycode < KEYCODE_UP)
            {
                m_plugin.Call("sendButton", keycode, 1);
            }
            else
            {
                m_plugin.Call("sendButton", KEYCODE_UP, keycode - KEYCODE_UP);
                // The short wait applies only after a direction press.
                yield return new WaitForSeconds(0.01f); // バカ正直に時間待ちいれる
            }
        }
    }

    /// <summary>
    /// Release counterpart of CallPushButtonDown, using the same split between face buttons and
    /// directions.
    /// </summary>
    public void CallPushButtonUp(int keycode)
    {
        if (GCConnectStatus() == true)
        {
            if (keycode < KEYCODE_UP)
            {
                m_plugin.Call("sendButton", keycode, 0);
            }
            else
            {
                m_plugin.Call("sendButton", KEYCODE_UP, -1);
            }
        }
    }
}
