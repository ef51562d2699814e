// Stand-in for the Partytrack analytics SDK: prints what it is given, sends nothing.
using UnityEngine;

public static class Partytrack
{
    public static void start(int appId, string appKey)
    {
        Debug.Log("[Partytrack] start " + appId);
    }

    public static void sendEvent(int eventId)
    {
        Debug.Log("[Partytrack] event " + eventId);
    }

    public static void sendPayment(string itemName, int itemNum, string currency, double price)
    {
        Debug.Log("[Partytrack] payment " + itemName + " " + itemNum + " " + price + " " + currency);
    }
}
