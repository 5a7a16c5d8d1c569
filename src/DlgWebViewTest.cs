/*
 * Test panel for a web view. A URL typed into an input is opened when the load button is pressed,
 * and the other button evaluates a JavaScript call. Load results, messages from the page and
 * script results are written to the error log.
 */
using UnityEngine;
using BelraVex;

public class DlgWebViewTest : DlgPanel {
    public UIInput UrlInput;
    public DlgButton LoadBtn;
    public DlgButton CallJSBbtn;
    public DlgWebView WebView;

    public override void OnPostInit() {
        base.OnPostInit();
        // The input is prefilled with a demo page address so the load button works without typing.
        if (UrlInput != null) {
            UrlInput.value = "http://uniwebview.example/demo/index1-1.html";
        }

        if (LoadBtn != null) {
            LoadBtn.SetOnClickCallback(OnLoadBtnClickHandler);
        }

        if (CallJSBbtn != null) {
            CallJSBbtn.SetOnClickCallback(OnCallJSBtnClickHandler);
        }

        if (WebView != null) {
            WebView.RegLoadComplete(OnLoadComplete);
            WebView.RegReceiveMessage(OnReceiveMessage);
            WebView.RegEvaluatingJSFinish(OnEvaluatingJSFinish);
        }
    }

    private void OnLoadBtnClickHandler() {
        string url = string.Empty;
        if (UrlInput != null) {
            url = UrlInput.value;
        }

        // An empty or missing URL is ignored and nothing is opened.
        if (WebView != null && !string.IsNullOrEmpty(url)) {
            WebView.OpenURL(url);
        }
    }

    private void OnCallJSBtnClickHandler() {
        if (WebView != null) {
            // Builds the expression text "sample(x)", where x is the current frame's
            // Time.deltaTime, for example sample(0.016).
            WebView.EvaluatingJavaScript("sample(" + Time.deltaTime + ")");
        }
    }

    private void OnLoadComplete(bool success, string errorMessage) {
        UELogMan.LogError("loadResult =" + success + "  erromessage=" + errorMessage, LoggerFile.LF_DEFAULT);
    }

    /// <summary>
    /// Logs path and scheme, then joins every argument pair as "[key:]k[value:]v" into one line; a
    /// message with no args logs an empty args value.
    /// </summary>
    private void OnReceiveMessage(WebViewMessage msg) {
        UELogMan.LogError("receiveMessage path=" + msg.path, LoggerFile.LF_DEFAULT);
        UELogMan.LogError("receiveMessage scheme=" + msg.scheme, LoggerFile.LF_DEFAULT);
        string argValue = string.Empty;
        var e = msg.args.GetEnumerator();
        while (e.MoveNext()) {
            argValue += "[key:]";
            argValue += e.Current.Key;
            argValue += "[value:]";
            argValue += e.Current.Value;
        }

        UELogMan.LogError("receiveMessage args=" + argValue, LoggerFile.LF_DEFAULT);
    }

    private void OnEvaluatingJSFinish(string result) {
        UELogMan.LogError("OnEvaluationgJSFinish ==" + result, LoggerFile.LF_DEFAULT);
    }
}
