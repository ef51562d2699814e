// Stand-in for the FelloPush notification SDK: keeps the setting, sends nothing.
using UnityEngine;

public class FelloPush : MonoBehaviour
{
    public bool notificationsEnabled;

    public void SetNotificationsEnabled(bool enabled)
    {
        notificationsEnabled = enabled;
    }
}
