// Stand-in for the SocialConnector share plugin: prints what would be shared.
using UnityEngine;

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        Debug.Log("[SocialConnector] Share " + text + " " + url);
    }
}
