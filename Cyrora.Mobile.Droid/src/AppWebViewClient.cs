using System;

using Android.Content;
using Android.Webkit;
using Microsoft.AppCenter.Crashes;
using Cyrora.Mobile.Core;

namespace Cyrora.Mobile.Droid
{
    public class AppWebViewClient : WebViewClient
    {
        /// <summary>
        /// A new page is not ready until it calls mainApplicationReady.
        /// </summary>
        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            AppInterface.Ready = false;
        }

        /// <summary>
        /// Pages of the app's own site stay in the WebView; any other link opens in the browser.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            if (request.Url.Host == Constants.AppDomain)
            {
                return false;
            }

            try
            {
                view.Context.StartActivity(new Intent(Intent.ActionView, request.Url));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return true;
        }
    }
}
