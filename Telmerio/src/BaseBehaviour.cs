/*
 * Handles incoming connection messages (Android callbacks on mobile, GCConnectorReceiver
 * otherwise) once per frame in a coroutine. It checks and strips each message's session suffix and
 * puts the result in the static recvMessage, which subclasses read in UpdateMain before Update
 * clears it. Only the instance whose type matches the BaseBehaviour on the object named "Execute"
 * does this work, so the static queues, ping counter and connection flag act as one state per
 * scene. A frame countdown sends echo requests; when no reply arrives, it shows a disconnect popup
 * on mobile or returns to Title otherwise. The rest sets fonts, backgrounds, frame rate and a
 * full-screen view with its fade and slide show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.HttpConnection;

//===========================
// MonoBehaviour派生クラス基底
//===========================
public class BaseBehaviour : MonoBehaviour
{
	// 最適化実行のリクエスト回数
	private const int execRequestCount = 630;
	
	// 実行の結果の受信回数
	private const int execReplyCount = 1*60*3;

	// プリセットのスライドショーの間隔フレーム数
	private const int SlideShowChangeCounter = 450;

	// プリセットのスライドショーの最大コマ数
	private const int SlideShowMaxIndex = 8;

	// WindowsPC実機の場合にはtrueにする
	protected bool isWinDebug = false;

	/// <summary>
	/// Overwritten in Awake from Debug.isDebugBuild, so the inspector value does not carry into
	/// play.
	/// </summary>
	[SerializeField]
	protected bool isRelease;

	// 実行遷移状態を保持するオブジェクト
	private GameObject execObj = null;

	// フォント再設定フラグ
	private bool FontSettinged = false;

	/// <summary>
	/// Holds the disconnect popup while it is shown. CheckKeepAlive does nothing while it is
	/// non-null, and Unity's null comparison reports it as null again once its object is destroyed.
	/// </summary>
	private NomalPopupViewContloller01 GCDisconnectDialog;

	// Androidのコールバックメッセージの受信フラグ
	private static bool isNullGCCReceiver = true;		// 初回の呼び出し用 初期値はtrue
	/// <summary>
	/// Shared by all instances. It is written by CheckKeepAlive of the Execute-matching instance
	/// and emptied by that instance's Update, so a message is visible for one pass of UpdateMain.
	/// </summary>
	protected static string recvMessage = string.Empty;

	// PINGの送信回数
	private static int pingCount = execRequestCount + execReplyCount;

	// GC接続状態かどうかのフラグ
	private static bool checkConnected = false;

	// コールバック受信リストをクリア・分割した分だけ作成しておく
	private static Queue<string> SendMessageQueue = new Queue<string>();
	/// <summary>
	/// Ordinary messages from CallBackFromAndroid. They are read only after the keep-alive queue is
	/// empty and are held back while ConnectionSupportParent reports Busy.
	/// </summary>
	private static Queue<string> GCCallbackMessageQueue = new Queue<string>();
	/// <summary>
	/// Echo request, echo reply and LoginSuccess messages. GetGCCallbackMessage serves these first,
	/// and ClearGCCallbackMessage leaves them in place.
	/// </summary>
	private static Queue<string> GCCallbackMessageQueue4KeepAlive = new Queue<string>();
	/// <summary>
	/// Per instance, unlike the static queues, so only the instance that received a callback or
	/// read a message sees it set.
	/// </summary>
	private bool isCallbackReceived = false;		// Androidからのコールバックが呼ばれているかどうか

	// プリセットスライドショーのリストと添字とフレーム
	private static List<Sprite> SlideShowFileList = null;
	private static int SlideShowIndex = 0;
	private static int SlideShowFrameCounter = 0;
	private static GameObject TorraViaView = null;
	private static GameObject TorraViaViewTemp = null;
	private static GameObject TorraViaViewTemp2 = null;
	private static GameObject TorraViaViewFlavorTextBG = null;
	private static GameObject TorraViaViewFlavorText01 = null;
	private static GameObject TorraViaViewFlavorText02 = null;
	private static GameObject TorraViaViewFlavorText03 = null;

	/// <summary>
	/// Defaults to true. The PC-only branches (screen view, fade, quit notice, title return) run
	/// only when it is false.
	/// </summary>
	protected bool isMobile = true;

	public CmnSystem cmnSystem = new CmnSystem();


	/// <summary>
	/// Empties the shared recvMessage only from the instance whose runtime type matches the
	/// BaseBehaviour on the Execute object, so other behaviours in the scene do not wipe it.
	/// </summary>
	private void ClearRecvMessage() {
		if (execObj != null && ((BaseBehaviour)execObj.GetComponent(typeof(BaseBehaviour))).GetType().FullName == this.GetType().FullName) {
			recvMessage = string.Empty;
		}
	}

	/// <summary>
	/// Sets up per-scene state: frame rate, the full-screen view for PC types outside the listed
	/// exclusions, the Execute lookup, and two endless coroutines that run until this behaviour is
	/// disabled or destroyed.
	/// </summary>
	protected virtual void Awake()
	{
		if(UnityEngine.Debug.isDebugBuild) {
			isRelease = false;
		}
		else{
			isRelease = true;
		}

		// フレームレート設定
		if (isMobile || isWinDebug) {
			// Keep-alive timing is counted in frames, so its length in seconds follows this rate;
			// the worked times below assume 30 fps.
			Application.targetFrameRate = 30;
		}

		// PC版の場合はGC接続画面を表示する
		if (!isMobile && !isWinDebug &&
				!(this is ExecuteTitle) &&
				!(this is GamePlayUIController) && !(this is ExecuteMission) &&
				!(this is ExecuteJointScene) && !(this is ExecuteBoss) &&
				!(this is ExecuteMultiPlay) &&
				!(this is ExecuteReturnTelmerio) && !(this is executeResultTelmerio) &&
				!(this is ExecuteResult) && !(this is NextMissionWindowController) &&
				!(this is RouletteUtils) && !(this is TelmerioUtil) &&
				!(this is PopupViewController) && !(this is TutorialTools) &&
				!(this is UserDatas) && !(this is ConnectionSupportParent) &&
				!(this is HTTPRequestControl) && !(this is GameManager) && !(this is GCConnector) &&
				!(this is LabVo) && !(this is Result01LeftWindowController) &&
				!(this is ConfigData) && !(this is FPSSupporter)) {
			// Every type not listed above builds the view; CreateTorraViaScreenView does nothing
			// if the background already exists.
			CreateTorraViaScreenView();
		}


		// クラス共通のobjインスタンス
		if (execObj == null) {
			// Looked up once per instance. If no object is named Execute, execObj stays null, and
			// keep-alive and message clearing are skipped for this instance.
			execObj = GameObject.Find("Execute");
		}

		StartCoroutine(CheckKeepAlive());

		StartCoroutine(SendApplicatioinMessageToSmartphone());

		if (isMobile) {
			// BGイメージの設定
			SetBGImage();
		}
	}

	/// <summary>
	/// Raises the panel on TelmerioUtil's UI root to depth 2000, so it draws above panels with
	/// lower depth.
	/// </summary>
	void Start()
	{
		if (TelmerioUtil.Instance._UIRoot != null) {
			UIPanel up = TelmerioUtil.Instance._UIRoot.GetComponent<UIPanel>();
			if (up != null) {
				up.depth = 2000;
			}
		}
	}

	/// <summary>
	/// On resume, sets the counter to 181. One frame later it has dropped to 180, and the following
	/// frame sends an echo request, so the link is checked at once instead of after the full cycle.
	/// </summary>
	protected virtual void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			return;
		}
		if (isMobile) {
			if (UserDatas.Instance.GConnect) {
				if (execObj != null) {
					if (((BaseBehaviour)execObj.GetComponent(typeof(BaseBehaviour))).GetType().FullName == this.GetType().FullName) {
						CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "Resume!");
						pingCount = execReplyCount+1;
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Fonts are replaced once per instance, on its first Update, and only for the listed scene
		// types.
		if (FontSettinged == false) {
			if (this is ExecuteBoss || this is ExecuteConfig || this is ExecuteDebugRoot ||
					this is ExecuteIsland || this is ExecuteJointScene ||
					this is ExecuteLab002 || this is ExecuteLab003 || this is ExecuteMechabonica ||
					this is ExecuteMission || this is ExecuteReturnTelmerio || this is ExecuteTitle){
				FontSetting();
			}
			FontSettinged = true;
		}

		// UpdateMain runs before ClearRecvMessage. Coroutines resume after Update in Unity, so the
		// message set in the previous frame's coroutine is what subclasses see here.
		UpdateMain();

		ClearRecvMessage();
	}

	/// <summary>
	/// Each frame it reads at most one message, handles echo traffic and counts pingCount down. The
	/// count starts at 630 + 180 = 810. Echo requests go out at 180, 120 and 60. At zero without a
	/// reply, the disconnect handling runs, and either way the count restarts at 810. At 30 fps
	/// this means 21 s idle, then three requests 2 s apart, then a timeout 6 s after the first.
	/// </summary>
	private IEnumerator CheckKeepAlive()
	{
		while (true) {
			if (execObj != null && ((BaseBehaviour)execObj.GetComponent(typeof(BaseBehaviour))).GetType().FullName == this.GetType().FullName && GCDisconnectDialog == null) {
				// The first pass after start only clears this flag, and reading begins on the next
				// frame. The flag is static, so this happens once per run rather than once per
				// scene.
				if (isNullGCCReceiver) {
					// 初回の呼び出し
					if (isMobile) {
						isNullGCCReceiver = false;
					}
					else{
						isNullGCCReceiver = false;
					}
				}
				else{
					// ここでAndroidからの送信されてきたメッセージを読み取る
					if (isMobile) {
						if (IsGCCallbackMessageReceived()) {
							// Messages end in ';' plus the session id. For "Play;abc" with session
							// "abc", the suffix is cut at the last ';', leaving "Play".
							// LoginSuccess keeps its whole text.
							recvMessage = GetGCCallbackMessage();

							// LoginSuccessの場合は、セッションキーの比較はスキップ
							if (recvMessage.Split(';')[0] != "LoginSuccess") {
								// 末尾にセッションキーを含んでいるもののみ有効とする
								string[] recv = recvMessage.Split(';');
								bool disconnectflag = false;
								// CloudFinish, or a message without the current session suffix,
								// counts as a disconnect. The ordinary queue is dropped, and
								// pingCount is set to 0 with checkConnected false, so the zero
								// check later in this same pass raises the disconnect handling
								// when GConnect is set.
								if (recv[0] == "CloudFinish") {
									disconnectflag = true;
								}
								if (recv[recv.Length-1] == UserDatas.Instance.sessionId) {
									recvMessage = recvMessage.Substring(0, recvMessage.LastIndexOf(';'));
								}
								else{
									disconnectflag = true;
								}
								if (disconnectflag) {
									ClearGCCallbackMessage();
									pingCount = 0;
									checkConnected = false;
								}
							}
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "recvMessage : " + recvMessage);
						}
					}
					else{
						// On PC, the Title scene takes messages as they are. Elsewhere, a wrong
						// session suffix empties the message, so it is ignored.
						if (GCConnectorReceiver.IsMessageReceived()) {
							recvMessage = GCConnectorReceiver.GetMessage();
							// 自分自身で送った判定を行う
							if (!(this is ExecuteTitle)) {
								string[] recv = recvMessage.Split(';');
								if (recv[recv.Length-1] == UserDatas.Instance.sessionId) {
									recvMessage = recvMessage.Substring(0, recvMessage.LastIndexOf(';'));
								}
								else{
									recvMessage = string.Empty;
								}
							}
							// DisConnect works like the mobile disconnect: the zero check below
							// fires in this same pass.
							if (recvMessage == "DisConnect") {
								ClearGCCallbackMessage();
								pingCount = 0;
								checkConnected = false;
							}
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "recvMessage : " + recvMessage);
						}
					}

					// GC接続中はPingPongを実行
					if (UserDatas.Instance.GConnect && !isWinDebug) {
						if (isMobile) {
							// タイムアウト前にEcho Requestを送信
							if (pingCount == execReplyCount || pingCount == execReplyCount*2/3 || pingCount == execReplyCount/3) {
								GCConnector.Instance.GCSendMessageQueue("GC Echo Request");
								checkConnected = false;
							}
							// A reply sets pingCount to 1, which the decrement below turns to 0.
							// The next frame then logs Check OK and restarts the count.
							if (recvMessage == "GC Echo Reply") {
								ClearRecvMessage();
								checkConnected = true;
								pingCount = 1;
							}
							// Incoming requests are answered through the same channel and cleared,
							// so UpdateMain does not also see them.
							if (recvMessage == "GC Echo Request") {
								ClearRecvMessage();
								GCConnector.Instance.GCSendMessageQueue("GC Echo Reply");
							}
						}
						else{
							// タイムアウト前にEcho Requestを送信
							if (pingCount == execReplyCount || pingCount == execReplyCount*2/3 || pingCount == execReplyCount/3) {
								// On PC, echo messages go through the outgoing queue with the
								// session suffix added.
								SendApplicationMessageToSmartphoneQueue("GC Echo Request");
								checkConnected = false;
							}
							if (recvMessage == "GC Echo Reply") {
								ClearRecvMessage();
								checkConnected = true;
								pingCount = 1;
							}
							if (recvMessage == "GC Echo Request") {
								ClearRecvMessage();
								SendApplicationMessageToSmartphoneQueue("GC Echo Reply");
							}
						}
						if (pingCount == 0) {
							if (!checkConnected) {
								// 自動戻りの場合には接続エラー表示を行う
								GameObject parent = null;
								// The popup is placed under the root named "UI Root"; if none
								// exists, parent stays null.
								foreach(var root in UIRoot.list)
								{
									if(root.gameObject.name == "UI Root")
									{
										parent = root.gameObject;
										break;
									}
								}

								if (!isMobile) {
									StartCoroutine(BackToTitleScene());
								}
								else{
									TelmerioUtil.Instance.CloseGCLoginStatusDialog();
									string DisconnectPopupPath = "Prefabs/Popup/NomalPopup_01";
									GCDisconnectDialog = NGUITools.AddChild(parent, Resources.Load<GameObject>(DisconnectPopupPath)).GetComponent<NomalPopupViewContloller01>();
									GCDisconnectDialog.gameObject.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
									// Closing the popup sends ExecuteController,
									// ExecuteMissionDetail and ExecuteHanger scenes to Island. In
									// every scene it destroys the popup, which lets keep-alive
									// resume, and marks the connection off.
									GCDisconnectDialog.ShowPopupView((bool isSubmit) => {
										// 最新UIに対応させたのでisSubmitは不要 2015/8/3
										if (this is ExecuteController || this is ExecuteMissionDetail || this is ExecuteHanger) {
											// 戻り先がISLAND/サムルのコントローラ選択/訓練所の機体選択の場合
											GameManager.Instance.GotoNextScene("Island");
										}
										GameObject.Destroy(GCDisconnectDialog.gameObject);
										TelmerioUtil.Instance.setConnectToTorraVia(false);
									}, Localization.Get("TORRAVIA_DISCONNECT_TO_CLOUD_TEXT"));
								}
							}
							else{
								CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "Check OK");
							}
							// The count restarts at 810 after both outcomes; while a popup is
							// open, the guard at the top still pauses the loop.
							pingCount = execRequestCount + execReplyCount;
						}
						else{
							pingCount--;
						}
					}
					else{
						// While not connected, the counter is held at 810 and the flag cleared, so
						// a new connection starts with a full cycle.
						if (pingCount != execRequestCount + execReplyCount) {
							pingCount = execRequestCount + execReplyCount;
						}
						if (checkConnected) {
							checkConnected = false;
						}
					}

					// GC接続状態を表示ラベルを変更させる
					TelmerioUtil.Instance.updateTorraViaStatus(recvMessage);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// On PC, the Execute object of any scene except Title queues CloudFinish with the session
	/// suffix when the application quits.
	/// </summary>
	private void OnApplicationQuit() {
		// PC版からスマートフォン端末への終了通知
		if (!isMobile) {
			if (base.name == "Execute") {
				if (!(this is ExecuteTitle)) {
					SendApplicationMessageToSmartphoneQueue("CloudFinish");
				}
			}
		}
	}

	public IEnumerator BackToTitleScene() {
		// Marks the connection off first. It then shows a notice under TorraViaViewRoot, creating
		// that root under 2D/GUI, or with its own orthographic camera when 2D/GUI is missing, and
		// loads Title two seconds later.
		UserDatas.Instance.GConnect = false;

		// 接続切断時にTitle画面に表示する
		GameObject GCDisconnectMessageObj = Instantiate(Resources.Load<GameObject>("Prefabs/Common/GCConnectionStatusMessage")) as GameObject;
		GameObject rootobj = GameObject.Find("TorraViaViewRoot");
		if (rootobj == null) {
			rootobj = new GameObject("TorraViaViewRoot");
			GameObject guiRoot = GameObject.Find("2D/GUI");
			if (guiRoot != null) {
				rootobj.transform.parent = guiRoot.transform;
				rootobj.transform.localPosition = new Vector3(0, 0, 2);
			}
			else{
				Camera newCamera = rootobj.AddComponent<Camera>();
				newCamera.clearFlags = CameraClearFlags.SolidColor;
				newCamera.orthographic = true;
				newCamera.orthographicSize = 36.0f;
				newCamera.nearClipPlane = -20;
				newCamera.farClipPlane = 20;
				newCamera.depth = 3;
				rootobj.transform.localPosition = new Vector3(0, 1000, 0);
			}
		}
		GCDisconnectMessageObj.transform.parent = rootobj.transform;
		GCDisconnectMessageObj.transform.localPosition = new Vector3(0, 0, -1);
		// The notice prefab needs a child named MessageText that has a TextMesh.
		TextMesh tm = GCDisconnectMessageObj.transform.FindChild("MessageText").GetComponent<TextMesh>();
		tm.text = Localization.Get("TORRAVIA_DISCONNECT_TO_SMARTPHONE_TEXT");

		yield return new WaitForSeconds(2);

		GameManager.Instance.GotoNextScene("Title");
	}

	// シーン内の全TextMeshのフォントを再設定する
	public static void FontSetting()
	{
		// Each TextMesh found gets this font, and its renderer gets the font's material, since a
		// TextMesh draws with its font's material.
		Font font = Resources.Load("Font/mplus-2m-medium") as Font;
		TextMesh[] textMeshes = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
		foreach (TextMesh textMesh in textMeshes) {
			textMesh.font = font;
			textMesh.GetComponent<Renderer>().material = font.material;
		}
	}

	// 処理を開始してUI更新前に呼ばれる
	public virtual void UpdateMain()
	{
	}

	/// <summary>
	/// The first matching type in the chain wins. Each entry names a scene path to a UITexture and
	/// an image that TelmerioUtil loads from imagename plus ".bin". Unlisted types, and
	/// NextMissionWindowController, leave both strings empty and keep their current background.
	/// </summary>
	private void SetBGImage() {
		// 機能ごとの背景イメージを適用させる
		string pathname = string.Empty;
		string imagename = string.Empty;
		if (isMobile) {
			if (this is ExecuteAchievement) {
				pathname = "Camera/UI/BG";
				imagename = "mechabonica_bg_001";
			} else if (this is ExecuteConfig) {
				pathname = "UI Root/BG";
				imagename = "mechabonica_bg_001";
			} else if (this is ExecuteEventRanking) {
				pathname = "Camera/BG";
				imagename = "ranking_bg_001";
			} else if (this is executeGachaTelmerio) {
				pathname = "UI/BG";
				imagename = "result_bg_001";
			} else if (this is ExecuteHanger) {
				pathname = "Camera/UI/BG";
				imagename = "rabo_bg_002";
			} else if (this is ExecuteHunting) {
				pathname = "HuntingUI/BG";
				imagename = "mission_bg_001";
			} else if (this is ExecuteHuntingLog) {
				pathname = "Camera/UI/BG";
				imagename = "conceptart_bg_011";
			} else if (this is ExecuteHuntingResult) {
				pathname = "UI/BG";
				imagename = "result_bg_001";
			} else if (this is ExecuteLab002) {
				pathname = "Camera/UI/BG";
				imagename = "rabo_bg_001";
			} else if (this is ExecuteLab003) {
				pathname = "Camera/UI/BG";
				imagename = "rabo_bg_002";
			} else if (this is ExecuteMechabonica) {
				pathname = "Camera/Background";
				imagename = "mechabonica_bg_001";
			} else if (this is ExecuteMissionDetail) {
				pathname = "Camera/BG";
				imagename = "mission_bg_001";
			} else if (this is ExecutePresent) {
				pathname = "Camera/UI/BG";
				imagename = "mechabonica_bg_001";
			} else if (this is ExecuteRanking) {
				pathname = "Camera/RankingUI/BG";
				imagename = "ranking_bg_001";
			} else if (this is ExecuteRankingDetail) {
				pathname = "Camera/BG";
				imagename = "ranking_bg_001";
			} else if (this is ExecuteResult) {
				pathname = "GUIRoot/Frame/BG(Sprite)";
				imagename = "result_bg_001";
			} else if (this is executeResultTelmerio) {
				pathname = "UI/BG";
				imagename = "result_bg_001";
			} else if (this is NextMissionWindowController) {
			} else if (this is ExecuteShop) {
				pathname = "TopWindowGroup/BG Group/BG(Sprite)";
				imagename = "shop_bg_001";
			} else if (this is ExecuteShieldTelmerioSetting) {
				pathname = "NGUIRoot/BackGrounds/BG";
				imagename = "mission_bg_001";
			}
		}
		if (pathname != string.Empty && imagename != string.Empty) {
			// GameObject.Find returns only active objects, so the path must exist and be active.
			UITexture uitexture = GameObject.Find(pathname).GetComponent<UITexture>();
			uitexture.mainTexture = TelmerioUtil.Instance.LoadBGImage(imagename + ".bin");
		}
	}

	// 決定音SEの再生
	public void PlayOKSE()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
	}


	// キャンセル音SEの再生
	public void PlayCancelSE()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel);
	}

	/// <summary>
	/// Adds ';' and the session id unless addsessionid is false. For example, "CloudFinish" with
	/// session "abc" is queued as "CloudFinish;abc", the form the receivers check.
	/// </summary>
	public void SendApplicationMessageToSmartphoneQueue(string message, bool addsessionid = true)
	{
		SendMessageQueue.Enqueue(message + (addsessionid ? ";" + UserDatas.Instance.sessionId : string.Empty));
	}

	/// <summary>
	/// Takes one message off the queue per pass and, if more remain, waits two frames. Three queued
	/// messages are dequeued on frames 1, 4 and 7.
	/// </summary>
	private IEnumerator SendApplicatioinMessageToSmartphone()
	{
		int waitCount = 0;

		while (true) {
			if (waitCount > 0) {
				waitCount--;
			}
			else{
				if (SendMessageQueue.Count > 0) {
					string msg = SendMessageQueue.Dequeue();

					if (SendMessageQueue.Count > 0) {
						waitCount = 2;
					}
				}
			}
			yield return null;
		}
	}


	/// <summary>
	/// Routes by the first ';' field: echo request, echo reply and LoginSuccess go to the
	/// keep-alive queue, and everything else to the ordinary one. Either way, this instance's flag
	/// is set.
	/// </summary>
	public void CallBackFromAndroid(string msg) {
		// Keep-Alive用のメッセージと通常メッセージでそれぞれのキューに格納しておく
		if (msg.Split(';')[0] == "GC Echo Request" || msg.Split(';')[0] == "GC Echo Reply" || msg.Split(';')[0] == "LoginSuccess") {
			GCCallbackMessageQueue4KeepAlive.Enqueue(msg);
		}
		else{
			GCCallbackMessageQueue.Enqueue(msg);
		}
		isCallbackReceived = true;
	}

	// 受信したコールバックメッセージの取得
	protected string GetGCCallbackMessage(bool clearMessage = true) {

		// Keep-AliveキューからあるものはKeep-Alive側を先に実行する
		string msg = string.Empty;

		// Takes at most one message per call, keep-alive first, and returns an empty string when
		// both queues are empty. The flag is set again only if either queue still holds a message.
		isCallbackReceived = false;
		if (GCCallbackMessageQueue4KeepAlive.Count > 0) {
			msg = GCCallbackMessageQueue4KeepAlive.Dequeue();
		}
		else if (GCCallbackMessageQueue.Count > 0) {
			// While a request is in progress, it returns only ';' and the session id and leaves
			// the message queued. The reader strips the suffix, so recvMessage becomes empty and
			// the message is read on a later frame.
			if (ConnectionSupportParent.Instance.Busy) {
				// 通信中は受信しない 2016/10/25
				msg = ";" + UserDatas.Instance.sessionId;
			}
			else{
				msg = GCCallbackMessageQueue.Dequeue();
			}
		}
		if (GCCallbackMessageQueue4KeepAlive.Count > 0 || GCCallbackMessageQueue.Count > 0) {
			isCallbackReceived = true;
		}
		return msg;
	}

	/// <summary>
	/// Drops only the ordinary queue; pending keep-alive messages stay and are still read.
	/// </summary>
	private void ClearGCCallbackMessage() {
		isCallbackReceived = false;
		GCCallbackMessageQueue.Clear();
	}

	protected bool IsGCCallbackMessageReceived()
	{
		return isCallbackReceived;
	}

	public void CreateTorraViaScreenView()
	{
		// Built once. If the background already exists under TorraViaViewRoot, nothing is created
		// again.
		TorraViaView = GameObject.Find("TorraViaViewRoot/Background");
		if (TorraViaView == null) {
			TorraViaView = new GameObject("Background");
			TorraViaViewTemp = new GameObject("Gamelogo");
			TorraViaViewTemp2 = new GameObject("Copyright");

			// GCを直下に配置した際にはその上から接続表示を行う
			GameObject parentobj = GameObject.Find("2D_Front");
			if (parentobj == null) {
				parentobj = GameObject.Find("2D");
				if (parentobj == null) {
					if (GameObject.Find("3D") != null) {
						GameObject.Find("3D").SetActive(false);
					}
					// 2DUI Root も非表示にする 2016/10/25
					if (GameObject.Find("2DUI Root") != null) {
						GameObject.Find("2DUI Root").SetActive(false);
					}
					parentobj = new GameObject("GC");
					parentobj.transform.localPosition = new Vector3(-100f, 0f, 0f);
				}
			}

			GameObject GCSScreenView = new GameObject("TorraViaViewRoot");
			GCSScreenView.transform.parent = parentobj.transform;
			GCSScreenView.transform.localPosition = new Vector3(0, 0, -10f);

			Camera newCamera = GCSScreenView.AddComponent<Camera>();
			newCamera.clearFlags = CameraClearFlags.SolidColor;
			newCamera.orthographic = true;
			newCamera.orthographicSize = 36.0f;
			newCamera.nearClipPlane = -20;
			newCamera.farClipPlane = 20;
			newCamera.depth = 3;

			TorraViaView.transform.parent = GCSScreenView.transform;
			TorraViaViewTemp.transform.parent = GCSScreenView.transform;
			TorraViaViewTemp2.transform.parent = GCSScreenView.transform;

			TorraViaView.transform.localPosition = new Vector3(0, 0);
			TorraViaViewTemp.transform.localPosition = new Vector3(0, 21.0f, -0.1f);
			TorraViaViewTemp2.transform.localPosition = new Vector3(0, -34.5f);
			TorraViaView.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/TitleBG");
			TorraViaViewTemp.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/GameLogo");
			TorraViaViewTemp2.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Graphics/copyright");
		}
	}

	/// <summary>
	/// On PC, raises a black overlay's alpha by 0.1 per frame from 0 and stops after about ten
	/// frames, once alpha reaches 1. On mobile or with isWinDebug, the callback runs at once.
	/// TorraViaViewRoot must exist.
	/// </summary>
	public IEnumerator GCScreenFade(Action _Callback)
	{
		// PC版の場合はフェードを行う
		if (!isMobile && !isWinDebug) {
			GameObject GCScreenFadeObj = Instantiate(Resources.Load<GameObject>("Prefabs/FadeTest")) as GameObject;
			GCScreenFadeObj.transform.parent = GameObject.Find("TorraViaViewRoot").transform;
			GCScreenFadeObj.transform.localPosition = new Vector3(0, -36, -10);
			GCScreenFadeObj.GetComponent<Renderer>().material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

			while (true) {
				GCScreenFadeObj.GetComponent<Renderer>().material.color += new Color(0.0f, 0.0f, 0.0f, 0.1f);
				if (GCScreenFadeObj.GetComponent<Renderer>().material.color.a >= 1.0f) {
					break;
				}
				yield return null;
			}
		}

		_Callback();
	}

	/// <summary>
	/// Starting from x 0, scrolls left with steps of 1, 2, 4 and 8 for four frames each, then 16,
	/// stopping at x -156. It then moves right with steps 8, 8, 4, 4, 2, 2 to x -128, where the
	/// second sprite sits at 0. Positions then reset to 0, 128 and 256 with the sprites shifted by
	/// one index, so the swap shows no jump.
	/// </summary>
	public IEnumerator ChangeSlideShow()
	{
		int i = 0;
		float ofs = 1;
		TorraViaViewFlavorTextBG.SetActive(false);
		TorraViaViewFlavorText01.GetComponent<TextMesh>().text = string.Empty;
		TorraViaViewFlavorText02.GetComponent<TextMesh>().text = string.Empty;
		TorraViaViewFlavorText03.GetComponent<TextMesh>().text = string.Empty;
		while (true) {
			Vector3 vec = TorraViaView.transform.localPosition;
			vec.x -= ofs;
			if (i == 3) {
				ofs *= 2.0f;
				i = 0;
			}
			else if (ofs < 16.0f) {
				i++;
			}
			TorraViaView.transform.localPosition = vec;
			TorraViaViewTemp.transform.localPosition = vec + new Vector3(128f, 0);
			TorraViaViewTemp2.transform.localPosition = vec + new Vector3(256f, 0);

			if (TorraViaView.transform.localPosition.x <= -144f) {
				break;
			}
			yield return null;
		}


		// 逆側に移動
		i = 0;
		ofs = 8.0f;
		while (true) {
			Vector3 vec = TorraViaView.transform.localPosition;
			vec.x += ofs;
			if (i == 1) {
				ofs *= 0.5f;
				i = 0;
			}
			else if (ofs > 0.5f) {
				i++;
			}
			TorraViaView.transform.localPosition = vec;
			TorraViaViewTemp.transform.localPosition = vec + new Vector3(128f, 0);
			TorraViaViewTemp2.transform.localPosition = vec + new Vector3(256f, 0);

			if (TorraViaView.transform.localPosition.x >= -128f) {
				break;
			}
			yield return null;
		}
		// The index wraps modulo 8: after 7 the slide is 0, followed by 1 and 2. SlideShowFileList
		// must hold at least eight sprites.
		SlideShowIndex = (SlideShowIndex + 1) % SlideShowMaxIndex;
		TorraViaView.GetComponent<SpriteRenderer>().sprite = SlideShowFileList[SlideShowIndex];
		TorraViaView.transform.localPosition = new Vector3(0, 0, 0);

		TorraViaViewTemp.GetComponent<SpriteRenderer>().sprite = SlideShowFileList[(SlideShowIndex + 1) % SlideShowMaxIndex];
		TorraViaViewTemp.transform.localPosition = new Vector3(128f, 0);
		TorraViaViewTemp2.GetComponent<SpriteRenderer>().sprite = SlideShowFileList[(SlideShowIndex + 2) % SlideShowMaxIndex];
		TorraViaViewTemp2.transform.localPosition = new Vector3(256f, 0);

		// テロップ表示
		if (SlideShowIndex != 7) {
			TorraViaViewFlavorTextBG.SetActive(true);
			StartCoroutine(TextMessage(Localization.Get("SLIDESHOW_FLAVOR_TEXT_" + (SlideShowIndex + 1).ToString("D2") + "_01"), Localization.Get("SLIDESHOW_FLAVOR_TEXT_" + (SlideShowIndex + 1).ToString("D2") + "_02"), Localization.Get("SLIDESHOW_FLAVOR_TEXT_" + (SlideShowIndex + 1).ToString("D2") + "_03")));
		}
	}

	/// <summary>
	/// Types the three lines one after another, two characters per frame. A 5-character line shows
	/// 0, 2, 4 and then 5 characters over four frames; an empty line finishes without waiting a
	/// frame.
	/// </summary>
	IEnumerator TextMessage(string msg1, string msg2, string msg3) {
		int j = 0;
		while (j < 3) {
			int strCnt = 0;
			while (true) {
				int totallength = 0;
				if (j == 0) {
					TorraViaViewFlavorText01.GetComponent<TextMesh>().text = msg1.Substring(0, strCnt);
					totallength = msg1.Length;
				}
				else if (j == 1) {
					TorraViaViewFlavorText02.GetComponent<TextMesh>().text = msg2.Substring(0, strCnt);
					totallength = msg2.Length;
				}
				else if (j == 2) {
					TorraViaViewFlavorText03.GetComponent<TextMesh>().text = msg3.Substring(0, strCnt);
					totallength = msg3.Length;
				}

				if (strCnt >= totallength) {
					break;
				}
				else{
					strCnt += 2;
					if (strCnt >= totallength) {
						strCnt = totallength;
					}
				}
				yield return null;
			}
			j++;
		}
	}
}
