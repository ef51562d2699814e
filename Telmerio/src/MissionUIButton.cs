/*
 * Shows ButtonON for a true state and ButtonOFF for false; either one may be left unassigned.
 */
using UnityEngine;

public class MissionUIButton : MonoBehaviour
{

    [SerializeField]GameObject ButtonON;
    [SerializeField]GameObject ButtonOFF;

    public void SettingButtonState(bool _state)
    {
        if( ButtonON != null )
        {
            ButtonON.SetActive( _state );
        }
        if( ButtonOFF != null )
        {
            ButtonOFF.SetActive( !_state );
        }
    }
}
