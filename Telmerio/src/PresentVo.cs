/*
 * Calls the three present-box service methods through ConnectionSupport. Each response is parsed
 * onto this same object, so the present array, box max, succeeded/failed counters and errcode
 * always reflect the latest call. CommonConnectionExecute logs the request and starts the
 * connection for all three.
 */
using System;

public class PresentVo : NetworkVoBase<AchievementVo>
{
    private const string GET_PRESENT_BOX_LIST_API = "ItemService.getPresentBoxList";
    private const string RECEIVE_USER_PRESENT_BOX_API = "ItemService.receiveUserPresentBox";
    private const string RECEIVE_USER_PRESENT_BOX_ALL_API = "ItemService.receiveUserPresentBoxAll";

    /// <summary>
    /// プレゼント件数とmaxを取ってきます
    /// </summary>
    public string present_box_max ;
     
    /// <summary>
    /// Until the first response replaces it, this array holds one default element, not zero.
    /// </summary>
    public Telmerio.Network.DataType.present[] present = new Telmerio.Network.DataType.present[] {new Telmerio.Network.DataType.present()};

    //一括受け取り用
    public int succeeded;
    /// <summary>
    /// succeeded and failed are filled by the receive-all response, and the screen reports a
    /// failure when failed is 1 or more.
    /// </summary>
    public int failed;

    /// <summary>
    /// Set by the single-receive response and checked right after parsing.
    /// </summary>
    public int errcode;
 
    void CommonConnectionExecute(string requestApiName, System.Collections.Generic.List<object> paramList, Action<System.Collections.DictionaryEntry> valueControlCallback, Action<string, ConnectionSupport> finishCallback)
    {
        // The log lists each non-null parameter with its index and masks string values as "***".
        // For example, [session, 42] logs "\n[0 : ***]\n[1 : 42]". A null parameter is skipped,
        // but its index is still counted.
        var paramLogText = requestApiName;
        var i = 0;
        foreach (var param in paramList)
        {
            if (param != null)
            {
                paramLogText += string.Format("\n[{0} : {1}]", i, param is string ? "***" : param.ToString());
            }
            i++;
        }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, paramLogText);
        var conn = new ConnectionSupport(requestApiName, paramList, valueControlCallback, finishCallback); 
        conn.Run();
    }

    //未受領のプレゼントを取得する
    public void GetPresentBoxListExecute(
        Action successCallback,string userId)
    {
        var paramList = new System.Collections.Generic.List<object>();
        paramList.Add(userId);
        Action<System.Collections.DictionaryEntry> valueControlCallback = (data) =>
        {
            this.parseAMFCallbackObjects(data, this);
        };
        Action<string, ConnectionSupport> finishCallback = (s, cs) =>
        {
            // A failed fetch opens the retry window for this connection. Only a Success status
            // runs successCallback, and any other status does nothing.
            if (s.Equals(ConnectionSupport.Failure))
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs , null);
            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };

        CommonConnectionExecute(GET_PRESENT_BOX_LIST_API, paramList, valueControlCallback, finishCallback);

    }
    public void ReceiveUserPresentBoxExecute( Action successCallback , Action errorCallback ,string userId , long userPresentBoxId)
    {
        var paramList = new System.Collections.Generic.List<object>();
        paramList.Add(userId);
        paramList.Add(userPresentBoxId);
        Action<System.Collections.DictionaryEntry> valueControlCallback = (data) =>
        {
            this.parseAMFCallbackObjects(data, this);
//Errcode  : int  0:正常 1:メンテナンス中 2:購入ロック3:アカウント引継ぎロック
            if (errcode == 0 )
            {
                successCallback();
            }else{
                errorCallback();
            }
            
        };
        CommonConnectionExecute( RECEIVE_USER_PRESENT_BOX_API, paramList, valueControlCallback, null);
    }
    public void ReceiveUserPresentBoxAllExecute(Action successCallback, string userId)
    { 
        
        var paramList = new System.Collections.Generic.List<object>();
        paramList.Add(userId); 
        Action<System.Collections.DictionaryEntry> valueControlCallback = (data) =>
        {
            this.parseAMFCallbackObjects(data, this); 
            // successCallback runs after every parsed response. The caller reads succeeded and
            // failed to tell the outcome.
            successCallback(); 
        }; 
        CommonConnectionExecute(RECEIVE_USER_PRESENT_BOX_ALL_API, paramList, valueControlCallback, null);
    }
}
