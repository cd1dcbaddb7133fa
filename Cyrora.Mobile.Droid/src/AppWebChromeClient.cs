/*
 * Answers a page's file input: OnShowFileChooser starts the chooser intent through the owning
 * WebActivity, and once the activity reports back it hands the parsed result to the page's
 * callback.
 */
using Android.Webkit;

namespace Cyrora.Mobile.Droid
{
    public class AppWebChromeClient : WebChromeClient
    {
        private const int FileChooserRequestCode = 1;

        private readonly WebActivity activity;

        public AppWebChromeClient(WebActivity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// Opens the chooser for the page's file input; a cancelled chooser gives the page null.
        /// </summary>
        public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            activity.StartActivity(fileChooserParams.CreateIntent(), FileChooserRequestCode, (requestCode, resultCode, data) =>
            {
                filePathCallback.OnReceiveValue(Java.Lang.Object.FromArray(FileChooserParams.ParseResult((int)resultCode, data)));
            });
            // Returning true tells the WebView that filePathCallback will be answered, so the
            // page's input waits for that answer.
            return true;
        }
    }
}
