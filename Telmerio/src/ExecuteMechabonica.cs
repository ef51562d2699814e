/*
 * Drives a menu screen whose tab buttons either load a web page into a native web view or, for the
 * serial tab, build a scrollable list of campaign plates fetched from the server. Start runs an
 * asynchronous chain that sets the new-item badges and the serial button's visibility, marks
 * information as read, then opens the INFO page. Each PushButton_ handler plays a sound,
 * highlights its button through ChangeButtonSprite and calls ChangePage with a MechabonicaType,
 * whose ordinal indexes MechabonicaJumpPage. The web view pair webViewRoot/webViewObject is
 * rebuilt on every web page change and destroyed on exit, and isOpenInpurSerialPop blocks page
 * changes while a serial code popup is open.
 */
using System;
using System.Collections;
using Telmerio.Network.DataType;
using UnityEngine;
using System.Collections.Generic;

public class ExecuteMechabonica : MenuBehaviour {

  /// <summary>
  /// Creates the serial data holder, an initial MechabonicaVo (replaced in
  /// InitMechabonicaCondition) and the empty plate list, so ChangePage can clear the list before
  /// any fetch has happened.
  /// </summary>
  public ExecuteMechabonica()
  {
    this.Serial = new SerialDataVo();
    this._mechabonicaVo = new MechabonicaVo();
    this.SerialSelectPlates = new List<GameObject>();
  }

  [SerializeField]
  private UISprite _newinfoSprite;
  [SerializeField]
  private UISprite _neweventSprite;
  [SerializeField]
  private UISprite _infoButton;
  [SerializeField]
  private UISprite _eventButton;
  [SerializeField]
  private UISprite _howToPlayButton;
  [SerializeField]
  private UISprite _inquiryButton;
  [SerializeField]
  private UISprite _termsOfUseButton;
  [SerializeField]
  private UISprite _fundsSettlementMethodButton;
  [SerializeField]
  private UISprite _rankingButton;
  [SerializeField]
  private UISprite _serialButton;
  [SerializeField]
  private UISprite _snsCooperationButton;
  [SerializeField]
  private GameObject _tapEffectAnimGameObject;
  [SerializeField]
  private GameObject SerialViewRoot;
  [SerializeField]
  private UIScrollView SerialContentView;
  /// <summary>
  /// Indexed by the MechabonicaType ordinal through ChangePage(type): INFO is 0, EVENT 1,
  /// HOW_TO_PLAY 3, TERMS_OF_USE 5. Index 4 is a format string whose {0} PushButton_INQUIRY fills
  /// with the Base64 user id. The SERIAL slot (7) is never loaded, because ChangePage builds the
  /// plate list for that type instead. The array has ten entries against nine enum values.
  /// </summary>
  public static string[] MechabonicaJumpPage = new string[]
  {
    "http://portal.example/sp/app/telmerio/news.html",
    "http://portal.example/sp/app/telmerio/event.html",
    string.Empty,
    "http://portal.example/sp/app/telmerio/help.html",
    "https://reg31.smp.ne.jp/regist/is?SMPFORM=FORM_ID_PLACEHOLDER&f004100638={0}",
    "http://portal.example/sp/app/telmerio/terms.html",
    string.Empty,
    string.Empty,
    string.Empty,
    string.Empty
  };
  private SerialDataVo Serial;
  /// <summary>
  /// Last page chosen through ChangePage(type), INFO by default; PushButton_INQUIRY leaves it
  /// unchanged so it can return to this page after its popup.
  /// </summary>
  private ExecuteMechabonica.MechabonicaType _selectType;
  private MechabonicaVo _mechabonicaVo;
  /// <summary>
  /// Host object for the web view component; null until the first non-serial page, and replaced on
  /// each later one.
  /// </summary>
  private GameObject webViewRoot;
  /// <summary>
  /// Plates of the current serial list, destroyed and cleared before each rebuild and whenever a
  /// non-serial page is shown.
  /// </summary>
  private List<GameObject> SerialSelectPlates;
  private WebViewObject webViewObject;
  /// <summary>
  /// True while a serial code input popup or its result popup is open; cleared by the input popup's
  /// close callback or by either button of the result popup.
  /// </summary>
  private bool isOpenInpurSerialPop;

  /// <summary>
  /// Destroys the web view only when its host exists; OnDestroy repeats the same cleanup when Unity
  /// destroys this object.
  /// </summary>
  public void OnExit() {
    if (this.webViewRoot != null) {
      UnityEngine.Object.Destroy(this.webViewObject);
      UnityEngine.Object.Destroy(this.webViewRoot);
    }
  }

  private void OnDestroy()
  {
    if (this.webViewRoot != null)
    {
      UnityEngine.Object.Destroy(this.webViewObject);
      UnityEngine.Object.Destroy(this.webViewRoot);
    }
  }

  /// <summary>
  /// The init chain is only started here and its callbacks finish later. The SNS and funds buttons
  /// are hidden; the serial button takes the funds button's old position, and the funds button then
  /// moves to the terms button's position.
  /// </summary>
  private void Start()
  {
    this.InitMechabonicaCondition();
    
    this._snsCooperationButton.gameObject.SetActive(false);
    this._fundsSettlementMethodButton.gameObject.SetActive(false);
    this._serialButton.transform.localPosition = this._fundsSettlementMethodButton.transform.localPosition;
    this._fundsSettlementMethodButton.transform.localPosition = this._termsOfUseButton.transform.localPosition;
  }

  /// <summary>
  /// Resets the badges and highlights INFO at once, then makes two server calls in sequence. Only
  /// when the first answers with new-information counts does the second mark information read,
  /// after which the scene animation plays and the INFO page opens. Badges show for counts of 1 or
  /// more; the serial button shows only when serial equals 1.
  /// </summary>
  private void InitMechabonicaCondition()
  {
    this._newinfoSprite.gameObject.SetActive(false);
    this._neweventSprite.gameObject.SetActive(false);
    this.ChangeButtonSprite(this._infoButton);
    this._mechabonicaVo = new MechabonicaVo();
    this._mechabonicaVo.ExistsNewInformationExecute(() =>
    {
      this._newinfoSprite.gameObject.SetActive(this._mechabonicaVo.info.newinfo >= 1);
      this._neweventSprite.gameObject.SetActive(this._mechabonicaVo.info.newevent >= 1);
      this._serialButton.gameObject.SetActive(this._mechabonicaVo.info.serial == 1);
      this._mechabonicaVo.AlreadyReadInformationExecute(() =>
      {
        this.StartSceneInAnimation();
        this.ChangePage(ExecuteMechabonica.MechabonicaType.INFO);
      }, UserSaveData.GetSessionId());
    }, UserSaveData.GetSessionId());
  }

  /// <summary>
  /// The type is stored before loading so that the serial branch in ChangePage(string) and the
  /// INQUIRY popup see it; its ordinal selects the URL.
  /// </summary>
  private void ChangePage(
      ExecuteMechabonica.MechabonicaType type = ExecuteMechabonica.MechabonicaType.INFO) {
    _selectType = type;
    ChangePage(MechabonicaJumpPage[(int) type]);
  }

  /// <summary>
  /// Turns the listed buttons off, then turns the given one on and moves the tap effect onto it, so
  /// exactly one of them looks selected.
  /// </summary>
  private void ChangeButtonSprite(UISprite sprite)
  {
    
    string str = "mechabonica_button_off";
    this._infoButton.spriteName = str;
    this._eventButton.spriteName = str;
    this._howToPlayButton.spriteName = str;
    this._inquiryButton.spriteName = str;
    this._termsOfUseButton.spriteName = str;
    this._fundsSettlementMethodButton.spriteName = str;
    this._serialButton.spriteName = str;
    this._snsCooperationButton.spriteName = str;
    this._tapEffectAnimGameObject.transform.position = sprite.gameObject.transform.position;
    sprite.spriteName = "mechabonica_button_on";
  }

  /// <summary>
  /// Ignored while a serial popup is open. For SERIAL it removes any web view, shows the serial
  /// root and requests campaign data; for any other type it hides the serial list and rebuilds the
  /// web view for url.
  /// </summary>
  private void ChangePage(string url) {
    if (this.isOpenInpurSerialPop)
      return;
    string js = string.Empty;
    if (this._selectType == ExecuteMechabonica.MechabonicaType.SERIAL) {
      UnityEngine.Object.Destroy(this.webViewRoot);
      UnityEngine.Object.Destroy(this.webViewObject);
      // Running y offset of the next plate, captured by the callback below; starts at the top of
      // the list.
      float PositionY = 0.0f;
      this.SerialViewRoot.SetActive(true);
      this.Serial.GetCampainDatas(() =>
      {
        // Old plates are cleared inside the callback, so the previous list stays on screen until
        // the new data arrives.
        for (int index = 0; index < this.SerialSelectPlates.Count; ++index)
          UnityEngine.Object.Destroy(this.SerialSelectPlates[index]);
        this.SerialSelectPlates.Clear();
        foreach (Campain Data in this.Serial.campains)
        {
          // Tapping a plate opens the code input popup only when none is open; the flag is set
          // first, so a second tap is ignored.
          SingleSerialContent singleSerialContent = SingleSerialContent.Create(this.SerialContentView.gameObject, Data, Data01 =>
          {
            if (this.isOpenInpurSerialPop)
              return;
            this.isOpenInpurSerialPop = true;
            SingletonMonoBehaviour<AlertManager>.Instance.DisplaySieralCodeInput(Data01, () =>
            {
              CmnSystem.DebugLog(0, "[ ExecuteMechabonica ] ClosePopCallBack");
              this.isOpenInpurSerialPop = false;
            }, (campainData, serialCode) =>
            {
              CmnSystem.DebugLog(0, "[ ExecuteMechabonica ] SubmitCallBack  InputSerialCode:" + this.Serial);
              // The result code selects a localized message, and both buttons of the result popup
              // clear the flag. Codes other than 0 to 4 show no popup, so the flag stays set.
              this.Serial.InputSerialData(campainData, serialCode, errorCode =>
              {
                CmnSystem.DebugLog(0, "[ ExecuteMechabonica ] SerialInputCheckFinish");
                System.Action buttonCB = () => this.isOpenInpurSerialPop = false;
                switch (errorCode)
                {
                  case 0:
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("INPUT_SEREALCODE_SUCCESS"), buttonCB, buttonCB, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);
                    break;
                  case 1:
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("INPUT_SEREALCODE_ERROR_1"), buttonCB, buttonCB, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);
                    break;
                  case 2:
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("INPUT_SEREALCODE_ERROR_2"), buttonCB, buttonCB, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);
                    break;
                  case 3:
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("INPUT_SEREALCODE_ERROR_3"), buttonCB, buttonCB, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);
                    break;
                  case 4:
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("INPUT_SEREALCODE_ERROR_4"), buttonCB, buttonCB, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);
                    break;
                }
              });
            });
          });
          // Lets drags that start on a plate scroll the list.
          UIDragScrollView dragScrollView = singleSerialContent.gameObject.AddComponent<UIDragScrollView>();
          dragScrollView.scrollView = this.SerialContentView;
          singleSerialContent.gameObject.transform.localPosition = new Vector3(0.0f, PositionY, 0.0f);
          // Stacks plates downward with a 10 unit gap: plates 100 high land at 0, -110 and -220.
          PositionY -= singleSerialContent.GetComponent<UIWidget>().height + 10f;
          singleSerialContent.gameObject.name = "SingleSerialContent_" + Data.campainId;
          this.SerialSelectPlates.Add(singleSerialContent.gameObject);
        }
        // Called after every plate is placed, so the scroll view is reset against the full list.
        this.SerialContentView.ResetPosition();
        CmnSystem.DebugLog(0, "[ ExecuteMechabonica ] GetSerialDataFinish!");
      });
    } else {
      // Leaving the serial tab hides and destroys its plates before the web view is built.
      this.SerialViewRoot.SetActive(false);
      for (int index = 0; index < this.SerialSelectPlates.Count; ++index)
        UnityEngine.Object.Destroy(this.SerialSelectPlates[index]);
      this.SerialSelectPlates.Clear();
      // The previous web view is always destroyed and a fresh one created, so nothing from the
      // last page carries over.
      UnityEngine.Object.Destroy(this.webViewRoot);
      UnityEngine.Object.Destroy(this.webViewObject);
      this.webViewRoot = new GameObject();
      this.webViewObject = this.webViewRoot.AddComponent<WebViewObject>();
      // The web view is made visible when the page script injected below sends 'clicked'.
      this.webViewObject.Init(msg =>
      {
        if (!(msg == "clicked"))
          return;
        this.webViewObject.SetVisibility(true);
      });
      this.webViewObject.LoadURL(url);
      // Margins assume a 1280x720 layout scaled to the screen width and centred vertically. For a
      // 1920x1080 screen the scale is 1.5, the scaled height 1080 and the offset 0, giving left
      // 51, top 194, right 576 and bottom 54 pixels. On a 2048x1536 screen the offset is 192, so
      // top becomes 399 and bottom 249.
      float width = 1280f;
      float height = 720f;
      float screenHeightRate = Screen.height / height;
      float leftMarginRate = 0.027f;
      float rightMarginRate = 0.3f;
      float topMarginRate = 0.18f;
      float bottomMarginRate = 0.05f;
      float leftMargin = Screen.width * leftMarginRate;
      float rightMargin = Screen.width * rightMarginRate;
      float scale = Screen.width / width;
      float scaledHeight = height * scale;
      float verticalOffset = (Screen.height - scaledHeight) / 2f;
      float topMargin = scaledHeight * topMarginRate + verticalOffset;
      float bottomMargin = scaledHeight * bottomMarginRate + verticalOffset;
      CmnSystem.DebugLog(0, "[ ExecuteMechabonica ] Calc Webview Margin >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>\nScreenSize W:" + Screen.width + " H:" + Screen.height + "\nCaledMargin Left   :" + Mathf.FloorToInt(leftMargin) + "\nCaledMargin Right  :" + Mathf.FloorToInt(rightMargin) + "\nCaledMargin Top    :" + Mathf.FloorToInt(topMargin) + "\nCaledMargin Bottom :" + Mathf.FloorToInt(bottomMargin) + "\n");
      this.webViewObject.SetMargins(Mathf.FloorToInt(leftMargin), Mathf.FloorToInt(topMargin), Mathf.FloorToInt(rightMargin), Mathf.FloorToInt(bottomMargin));
      this.webViewObject.SetVisibility(true);
      if (!string.IsNullOrEmpty(js))
        this.webViewObject.EvaluateJS(js);
      // Injects a script that, once the page has loaded, sends 'clicked' to the Init callback on
      // any click.
      this.webViewObject.EvaluateJS("window.addEventListener('load', function() {   window.addEventListener('click', function() {       Unity.call('clicked');   }, false);}, false);");
    }
  }

  /// <summary>
  /// The page loads at once, while the info badge is hidden only when the server call marking
  /// information read answers.
  /// </summary>
  public void PushButton_INFO()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._infoButton);
    this._mechabonicaVo.AlreadyReadInformationExecute(() => this._newinfoSprite.gameObject.SetActive(false), UserSaveData.GetSessionId());
    this.ChangePage(ExecuteMechabonica.MechabonicaType.INFO);
  }

  /// <summary>
  /// The event badge is hidden only after the server confirms that events are marked read.
  /// </summary>
  public void PushButton_EVENT()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._eventButton);
    this._mechabonicaVo.AlreadyReadEventInformationExecute(() => this._neweventSprite.gameObject.SetActive(false), UserSaveData.GetSessionId());
    this.ChangePage(ExecuteMechabonica.MechabonicaType.EVENT);
  }

  public void PushButton_HOW_TO_PLAY()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._howToPlayButton);
    this.ChangePage(ExecuteMechabonica.MechabonicaType.HOW_TO_PLAY);
  }

  /// <summary>
  /// Removes the web view component (its host stays), then shows a confirmation popup. Both popup
  /// buttons reload the page stored in _selectType and re-highlight its button, because _selectType
  /// still holds the page shown before INQUIRY. OK also opens the inquiry form in the external
  /// browser, with the user id encoded as UTF-8 Base64.
  /// </summary>
  public void PushButton_INQUIRY()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._inquiryButton);
    UnityEngine.Object.Destroy(this.webViewObject);
    System.Action ButtonActiveChange = () =>
    {
      switch (this._selectType)
      {
        case ExecuteMechabonica.MechabonicaType.INFO:
          this.ChangeButtonSprite(this._infoButton);
          break;
        case ExecuteMechabonica.MechabonicaType.EVENT:
          this.ChangeButtonSprite(this._eventButton);
          break;
        case ExecuteMechabonica.MechabonicaType.HOW_TO_PLAY:
          this.ChangeButtonSprite(this._howToPlayButton);
          break;
        case ExecuteMechabonica.MechabonicaType.FUNDS_SETTLEMENT_METHOD:
          this.ChangeButtonSprite(this._fundsSettlementMethodButton);
          break;
        case ExecuteMechabonica.MechabonicaType.INQUIRY:
          this.ChangeButtonSprite(this._inquiryButton);
          break;
        case ExecuteMechabonica.MechabonicaType.RANKING:
          this.ChangeButtonSprite(this._rankingButton);
          break;
        case ExecuteMechabonica.MechabonicaType.SERIAL:
          this.ChangeButtonSprite(this._serialButton);
          break;
        case ExecuteMechabonica.MechabonicaType.SNS_COOPERATION:
          this.ChangeButtonSprite(this._snsCooperationButton);
          break;
        case ExecuteMechabonica.MechabonicaType.TERMS_OF_USE:
          this.ChangeButtonSprite(this._termsOfUseButton);
          break;
      }
    };
    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("MECHABOINCA_POP_INQUIRY"), () =>
    {
      Application.OpenURL(string.Format(ExecuteMechabonica.MechabonicaJumpPage[4], Convert.ToBase64String(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(SingletonMonoBehaviour<UserDatas>.Instance.userId))));
      this.ChangePage(this._selectType);
      ButtonActiveChange();
    }, () =>
    {
      this.ChangePage(this._selectType);
      ButtonActiveChange();
    }, "NormalPopupView_A", PopupViewController.ButtonType.OK, true);
  }

  public void PushButton_TERMS_OF_USE()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite((UISprite) this._termsOfUseButton);
    this.ChangePage(ExecuteMechabonica.MechabonicaType.TERMS_OF_USE);
  }

  public void PushButton_FUNDS_SETTLEMENT_METHOD() {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._fundsSettlementMethodButton);
    this.ChangePage(ExecuteMechabonica.MechabonicaType.FUNDS_SETTLEMENT_METHOD);
  }

  public void PushButton_SERIAL()
  {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._serialButton);
    this.ChangePage(ExecuteMechabonica.MechabonicaType.SERIAL);
  }

  /// <summary>
  /// Shares localized text and a fixed link through SocialConnector; it neither changes the page
  /// nor sets _selectType.
  /// </summary>
  public void PushButton_SNS_COOPERATION() {
    this.PlayOKSE();
    this.ChangeButtonSprite(this._snsCooperationButton);
    SocialConnector.Share(Localization.Get("SNS_SHERE_TEXT"), "http://portal.example/games/telmerio/", (string) null);
  }

  /// <summary>
  /// Ordinals are indexes into MechabonicaJumpPage, so reordering or inserting values changes which
  /// URL each button loads.
  /// </summary>
  public enum MechabonicaType
  {
    INFO,
    EVENT,
    RANKING,
    HOW_TO_PLAY,
    INQUIRY,
    TERMS_OF_USE,
    FUNDS_SETTLEMENT_METHOD,
    SERIAL,
    SNS_COOPERATION,
  }
}
