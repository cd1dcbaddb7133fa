using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using Cyrora.Mobile.Core;
using Cyrora.Mobile.Core.Helpers;
using Cyrora.Mobile.Core.Models;
using Cyrora.Mobile.Core.Services;
using Cyrora.Mobile.Droid.Services;
using Xamarin.Essentials;

namespace Cyrora.Mobile.Droid
{
    [Activity (Label = "@string/app_name", Theme = "@style/Theme.AppCompat.Light.NoActionBar", MainLauncher = true, LaunchMode = Android.Content.PM.LaunchMode.SingleInstance, Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class WebActivity : BaseActivity
    {
		private readonly IMemberService memberService;
		private readonly PlayServices playServices;

		private Action<int, Result, Intent> pendingResultCallback;
		private WebView webView;

        protected override int LayoutResource => Resource.Layout.activity_web;

        public WebActivity()
		{
			this.memberService = ServiceLocator.Instance.Get<IMemberService>();
			this.playServices  = new PlayServices();

			memberService.UpdateRegistration += ExecuteScript;
			playServices.AdvertisingIdReady  += ExecuteScript;
		}

		protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                webView = FindViewById<WebView>(Resource.Id.webView);

#if DEBUG
                WebView.SetWebContentsDebuggingEnabled(true);
#endif
                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebViewClient(new AppWebViewClient());
                webView.SetWebChromeClient(new AppWebChromeClient(this));

                var appInterface = new AppInterface(this, playServices);
                webView.AddJavascriptInterface(appInterface, "appInterface");

                webView.LoadUrl(Constants.AppBaseUrl);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

		protected override void OnDestroy()
		{
			memberService.UpdateRegistration -= ExecuteScript;
			base.OnDestroy();
		}

		public void ExecuteScript(object sender, ScriptEventArgs e)
		{
			MainThread.BeginInvokeOnMainThread(() => {
                webView.EvaluateJavascript(e.Script, new ValueCallback());
			});
		}

        public override void OnBackPressed()
        {
            if (webView.CanGoBack())
            {
                webView.GoBack();
            }
            else
            {
                base.OnBackPressed();
            }
        }

		public void StartActivity(Intent intent, int requestCode, Action<int, Result, Intent> resultCallback)
		{
			pendingResultCallback = resultCallback;

			StartActivityForResult(intent, requestCode);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (pendingResultCallback != null)
			{
				pendingResultCallback(requestCode, resultCode, data);
				pendingResultCallback = null;
			}
		}
	}
}
