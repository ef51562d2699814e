/*
 * Forwards a click on this object to the linked ExecuteResult, passing the configured isSubmit
 * flag.
 */
using UnityEngine;

public class GotoWindowType : MonoBehaviour
{
    [SerializeField]
    ExecuteResult target;

    [SerializeField]
    bool isSubmit;


    void OnClick()
    {
        target.PushButtonNextWindow(isSubmit);
    }
}
