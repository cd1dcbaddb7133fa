// Stand-in for Mono.Android's Android.Webkit: a WebView that prints what it loads and evaluates, with
// the host's part: the page calling a JavaScript interface, a tapped link, the page's file input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Webkit
{
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;

        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

        public class FileChooserParams : Java.Lang.Object
        {
            public Intent CreateIntent() => new Intent("android.intent.action.GET_CONTENT", null);

            public static Android.Net.Uri[] ParseResult(int resultCode, Intent data) => resultCode == (int)Result.Ok && data?.Data != null ? new[] { data.Data } : null;
        }
    }

    public class WebView : Android.Widget.AbsoluteLayout
    {
        private readonly Dictionary<string, Java.Lang.Object> javascriptInterfaces = new Dictionary<string, Java.Lang.Object>();
        private readonly Stack<string> history = new Stack<string>();
        private WebViewClient webViewClient = new WebViewClient();
        private WebChromeClient webChromeClient = new WebChromeClient();

        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// Empty here; Android's turns on remote debugging of WebView contents.
        /// </summary>
        public static void SetWebContentsDebuggingEnabled(bool enabled)
        {
        }

        public void SetWebViewClient(WebViewClient client) => webViewClient = client;

        public void SetWebChromeClient(WebChromeClient client) => webChromeClient = client;

        /// <summary>
        /// Takes effect at once here, while Android exposes the object to JavaScript only from the
        /// next page load.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => javascriptInterfaces[interfaceName] = obj;

        public void LoadUrl(string url)
        {
            history.Push(url);
            Console.WriteLine($"WebView loads {url}");
            webViewClient.OnPageStarted(this, url, null);
        }

        /// <summary>
        /// Never calls resultCallback, while Android's passes the script's result to it.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Console.WriteLine($"page evaluates {script}");

        public bool CanGoBack() => history.Count > 1;

        /// <summary>
        /// With one page or none in history this stub throws, while Android's does nothing.
        /// </summary>
        public void GoBack()
        {
            history.Pop();
            Console.WriteLine($"WebView goes back to {history.Peek()}");
            webViewClient.OnPageStarted(this, history.Peek(), null);
        }

        // Without JavaScript the page runs no script.
        public void CallJavascriptInterface(string interfaceName, string methodName, params object[] args)
        {
            if (Settings.JavaScriptEnabled)
            {
                var obj = javascriptInterfaces[interfaceName];
                obj.GetType().GetMethods().Single(method => method.IsDefined(typeof(JavascriptInterfaceAttribute)) && method.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == methodName).Invoke(obj, args);
            }
        }

        public void ClickLink(string url)
        {
            if (!webViewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest { Url = Android.Net.Uri.Parse(url) }))
            {
                LoadUrl(url);
            }
        }

        public void ShowFileChooser() => webChromeClient.OnShowFileChooser(this, new FileInput(), new WebChromeClient.FileChooserParams());

        private class WebResourceRequest : IWebResourceRequest
        {
            public Android.Net.Uri Url { get; set; }
        }

        private class FileInput : Java.Lang.Object, IValueCallback
        {
            public void OnReceiveValue(Java.Lang.Object value) => Console.WriteLine($"page file input receives {value?.ToString() ?? "null"}");
        }
    }
}
