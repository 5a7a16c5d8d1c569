using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An embedded web page. The device's web view isn't here, so a page is only checked and its
/// address shown: a well-formed http(s) address loads, and an address in the page-message scheme
/// ("uniwebview://path?key=value&...") is passed on as a message. Scripts can't run without the
/// device view, so their result is empty.
/// </summary>
public class DlgWebView : DlgChild
{
    public const string MESSAGE_SCHEME = "uniwebview";

    public UILabel UrlLabel;

    public delegate void LoadCompleteDelegate(bool success, string errorMessage);
    public delegate void ReceiveMessageDelegate(WebViewMessage msg);
    public delegate void EvaluatingJSFinishDelegate(string result);

    private LoadCompleteDelegate mOnLoadComplete;
    private ReceiveMessageDelegate mOnReceiveMessage;
    private EvaluatingJSFinishDelegate mOnEvaluatingJSFinish;
    private string mUrl = string.Empty;

    public void RegLoadComplete(LoadCompleteDelegate callback)
    {
        mOnLoadComplete = callback;
    }

    public void RegReceiveMessage(ReceiveMessageDelegate callback)
    {
        mOnReceiveMessage = callback;
    }

    public void RegEvaluatingJSFinish(EvaluatingJSFinishDelegate callback)
    {
        mOnEvaluatingJSFinish = callback;
    }

    public void OpenURL(string url)
    {
        OpenURL(url, false);
    }

    // transparent: the page shows over what is behind it (no effect without the device view).
    public void OpenURL(string url, bool transparent)
    {
        Uri uri;
        if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            if (mOnLoadComplete != null)
            {
                mOnLoadComplete(false, "bad url: " + url);
            }
            return;
        }
        if (uri.Scheme == MESSAGE_SCHEME)
        {
            if (mOnReceiveMessage != null)
            {
                mOnReceiveMessage(ParseMessage(uri));
            }
            return;
        }
        mUrl = url;
        if (UrlLabel != null)
        {
            UrlLabel.text = mUrl;
        }
        if (!IsShow())
        {
            Show();
        }
        if (mOnLoadComplete != null)
        {
            bool web = uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            mOnLoadComplete(web, web ? string.Empty : "unsupported scheme: " + uri.Scheme);
        }
    }

    static WebViewMessage ParseMessage(Uri uri)
    {
        WebViewMessage msg = new WebViewMessage();
        msg.scheme = uri.Scheme;
        msg.path = (uri.Host + uri.AbsolutePath).Trim('/');
        msg.args = new Dictionary<string, string>();
        string query = uri.Query.TrimStart('?');
        string[] pairs = query.Split('&');
        for (int i = 0; i < pairs.Length; i++)
        {
            if (pairs[i].Length == 0)
            {
                continue;
            }
            int eq = pairs[i].IndexOf('=');
            string key = Uri.UnescapeDataString(eq >= 0 ? pairs[i].Substring(0, eq) : pairs[i]);
            msg.args[key] = eq >= 0 ? Uri.UnescapeDataString(pairs[i].Substring(eq + 1)) : string.Empty;
        }
        return msg;
    }

    public void EvaluatingJavaScript(string js)
    {
        if (mOnEvaluatingJSFinish != null)
        {
            mOnEvaluatingJSFinish(string.Empty);
        }
    }
}
