// Stand-in for unity-webview's WebViewObject: renders nothing, prints the URL it loads.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> cb)
    {
    }

    public void LoadURL(string url)
    {
        Debug.Log("[WebView] LoadURL " + url);
    }

    public void EvaluateJS(string js)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
    }
}
