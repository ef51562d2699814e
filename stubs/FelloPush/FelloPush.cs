// Stand-in for the FelloPush notification SDK: sends nothing.
using UnityEngine;

public class FelloPush : MonoBehaviour
{
    public void SetNotificationsEnabled(bool enabled)
    {
    }
}
