// Stand-in for unity-webview's WebViewObject: keeps the page state, renders nothing, prints the URL it loads.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public string url;
    public bool visibility;
    public int left, top, right, bottom;
    private Action<string> callback;

    public void Init(Action<string> cb)
    {
        callback = cb;
    }

    public void LoadURL(string url)
    {
        this.url = url;
        Debug.Log("[WebView] LoadURL " + url);
    }

    public void EvaluateJS(string js)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public void SetVisibility(bool v)
    {
        visibility = v;
    }
}
