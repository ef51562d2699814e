/*
 * Shows the user's unclaimed presents as a scrolling list and lets them claim one or all,
 * reloading the list from the server after each claim. Awake sets the first-load flag and calls
 * ConnectionAPI, which fetches the list through the shared PresentVo. PresentDataCallback then
 * clears the old rows and builds one PresentRecord row per present, wiring each row's button to a
 * single-claim request. When the list comes back empty, a popup leads to the Island scene, and the
 * message depends on whether this was the first load. The scene-in animation starts only once the
 * first fetch has finished.
 */
using System;
using UnityEngine;

public class ExecutePresent : MenuBehaviour
{
    private const string PRESENT_RECORD_PATH = "Prefabs/Present/PresentParts";

    [SerializeField]
    private UILabel _itemCountNowAndMaxPoolLabel;

    [SerializeField]
    private UIScrollView _itemPartsPeaentScrollView;

    [SerializeField]
    private UIGrid _itemPartsPeaentScrollViewGrid;

    [SerializeField]
    private PopupViewController _completedMessageDisplayPopupViewController;


    [SerializeField]
    private  UIButton backButton;
    [SerializeField]
    private  UIButton allPresentGetButton;
    [SerializeField]
    GameObject presentParentGameObject ;

    public enum PresentKind
    {
        gold = 0 ,
        material = 1,
        telmerio = 2,
        zoidsnium = 3,
    }
    /// <summary>
    /// Holds the latest server response, so the list, box max, counters and errcode are overwritten
    /// by each fetch or claim.
    /// </summary>
    PresentVo _presentVo = new PresentVo();
    /// <summary>
    /// Stays true until the first PresentDataCallback runs. It decides which message an empty list
    /// shows.
    /// </summary>
    bool _firstCheckConnectionAPI;
    protected override void Awake()
    {
        _firstCheckConnectionAPI = true;
        base.Awake();
     
        // The scene-in animation is deferred until the first list has been fetched and its rows
        // built.
        ConnectionAPI(() =>
        {
            StartSceneInAnimation();
        });

    }
    private void ConnectionAPI(Action callback = null)
    {
        // Disabled for the duration of the request. Only the non-empty branch of
        // PresentDataCallback re-enables it, so it stays off when the box is empty.
        allPresentGetButton.isEnabled = false;
        _presentVo.GetPresentBoxListExecute( () =>
        {
            PresentDataCallback();
            // Reloads triggered by claims pass no callback, so only the initial load reaches this
            // with one.
            if(null!=callback)callback();

        } , UserSaveData.GetSessionId()); 
    }


    private void PresentDataCallback()
    {

        // Removes rows from the previous load so a reload does not duplicate entries.
        foreach (Transform child in presentParentGameObject.transform)
        {
            Destroy(child.gameObject);
        }


        if (_presentVo.present.Length == 0)
        {
            // With no presents, both the count and the max are shown as "--".
            _itemCountNowAndMaxPoolLabel.text = string.Format(Localization.Get("ENERGY_CONSUMPTION"), "--", "--");

            // Both the OK and close actions of the popup leave for the Island scene.
            Action goNextView =()=>
            {
                SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Island.ToString());
                
            };
             
            // An empty list on the first load means the box was empty from the start. An empty
            // list on a later reload, after claims, gets the all-received message instead.
            if(_firstCheckConnectionAPI)
            { 
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PRESENT_EMPTY_MESSAGE"), goNextView,
					goNextView, null, PopupViewController.ButtonType.OK, true);
                _firstCheckConnectionAPI = false;
            }else{
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PRESENT_ALL_RECIEVED"), goNextView,
					goNextView, null, PopupViewController.ButtonType.OK, true);
            }
            return;
        } 
        // For example, 3 presents with present_box_max "100" pass 3 and "100" to the localized
        // format.
        _itemCountNowAndMaxPoolLabel.text = string.Format(Localization.Get("ENERGY_CONSUMPTION"), _presentVo.present.Length,_presentVo.present_box_max);

        foreach (var value in _presentVo.present)
        {
            // Each present gets a new row instantiated from the prefab at PRESENT_RECORD_PATH
            // under the grid.
            GameObject go = NGUITools.AddChild(_itemPartsPeaentScrollViewGrid.gameObject, Resources.Load<GameObject>(PRESENT_RECORD_PATH));

            PresentRecord mPresentButton = go.GetComponent<PresentRecord>();

            // The id and kind are copied into locals so this row's click closure keeps its own
            // values.
            long presentId = value.id;
            string presentKind =  value.present_kind ;
            mPresentButton.SetData(() =>
            {
                // On errcode 0 the whole list is fetched again. Any other errcode shows a message
                // chosen by this present's kind, and the list is not reloaded.
                _presentVo.ReceiveUserPresentBoxExecute(() => {

                    ConnectionAPI();
                }, ()=>{
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(ReturnPopupString(presentKind), null,
						null, null, PopupViewController.ButtonType.OK, true);
                } , UserSaveData.GetSessionId() ,presentId);
            } , value);
 
        }
        // The grid is enabled only after all rows are added, and the scroll view is then moved
        // back to its start.
        _itemPartsPeaentScrollViewGrid.enabled = true;
        _itemPartsPeaentScrollView.ResetPosition();
        allPresentGetButton.isEnabled = true;
        _firstCheckConnectionAPI = false;
    }

    /// <summary>
    /// Claims every present in one request. The popup reports the succeeded count, plus the failed
    /// count when at least one failed. Either popup action reloads the list, and a now-empty list
    /// then leads to the Island scene.
    /// </summary>
    public void PushRequestAllPresent()
    {

        Action successCallback = () =>
        {
            if(_presentVo.failed >= 1)
            { 
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(
					string.Format(Localization.Get("PRESENT_ALLGET_FAILED_FORMAT"), _presentVo.succeeded, _presentVo.failed),
					() => { ConnectionAPI(); }, () => { ConnectionAPI(); }, null, PopupViewController.ButtonType.OK, true);
            }else{
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(
					string.Format(Localization.Get("PRESENT_ALLGET_SUCCEEDED_FORMAT"), _presentVo.succeeded),
					() => { ConnectionAPI(); }, () => { ConnectionAPI(); }, null, PopupViewController.ButtonType.OK, true);
            }
             
        };
        _presentVo.ReceiveUserPresentBoxAllExecute(successCallback, UserSaveData.GetSessionId()); 
    }
    /// <summary>
    /// Maps a present kind string to an error message. gold, material and zoidsnium share the
    /// unit-max text, telmerio uses the hangar-max text, and any other kind returns an empty
    /// string.
    /// </summary>
    private string ReturnPopupString(string presentType)
    {
        if(PresentKind.gold.ToString() == presentType)
        {
            return Localization.Get("ERROR_UNIT_MAX_MESSAGE");
        }
        if(PresentKind.material.ToString() == presentType)
        {
            return Localization.Get("ERROR_UNIT_MAX_MESSAGE");
        }
        if(PresentKind.telmerio.ToString() == presentType)
        {            
            return Localization.Get("ERROR_HANGAR_MAX_MESSAGE"); //hangar_max
        }
        if(PresentKind.zoidsnium.ToString() == presentType)
        {
            return Localization.Get("ERROR_UNIT_MAX_MESSAGE");
        }
        return string.Empty;
    }
}
