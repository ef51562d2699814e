/*
 * Popup that takes a pairing code typed into two labels and returns it either as the joined string
 * or as an integer. It can also clear both labels and show an error text.
 */
using UnityEngine;

public class TorraViaPairingCodePopupViewController : PopupViewController
{
	 #region serialize member
	[SerializeField] protected UILabel _pairingCodeA;
	[SerializeField] protected UILabel _pairingCodeB;
	
	[SerializeField] protected UILabel _errorStr;
    #endregion

    public void SetErrorStr(string _errorStr)
    {
    	this._errorStr.text = _errorStr;
    }
	    
    public void ClearPairingCode()
    {
    	_pairingCodeA.text = string.Empty;
    	_pairingCodeB.text = string.Empty;
    }

    public string GetPairingCodeString()
    {
    	return 	_pairingCodeA.text + _pairingCodeB.text;  
    }

     
    /// <summary>
    /// Joins both halves and converts them, so "123" and "456" give 123456. If the conversion
    /// throws, the error is logged and 0 is returned, which callers cannot tell apart from a code
    /// of 0.
    /// </summary>
    public int GetPairingCode()
    {
    	int retCode = 0;
    	
    	try{ 
	    	retCode = (_pairingCodeA.text + _pairingCodeB.text).ToInt();
    	}catch(System.Exception e){
		     CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR,"pairingCode input error!!:" + e.Message);
		}
    	return 	retCode;
    }
    

}
