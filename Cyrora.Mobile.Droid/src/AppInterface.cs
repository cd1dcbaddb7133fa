/*
 * Connects JavaScript in a web page to the member service: the page calls the exported methods,
 * and each one forwards its call to the service. Push registration waits until the page is ready.
 * If the service raises ReadyToRegisterForPush before the page has called mainApplicationReady, a
 * flag holds the request until that call makes it. Ready is static, so every instance shares it.
 */
using System;

using Android.Content;
using Android.Webkit;
using Newtonsoft.Json;
using Cyrora.Mobile.Core.Helpers;
using Cyrora.Mobile.Core.Models;
using Cyrora.Mobile.Core.Services;
using Cyrora.Mobile.Droid.Services;

namespace Cyrora.Mobile.Droid
{
    public class AppInterface : Java.Lang.Object
    {
        private readonly IMemberService memberService;
        private readonly PlayServices   playServices;
        private readonly Context        context;

        public static bool Ready { get; set; }

        /// <summary>
        /// Set when the service asks for push registration before the page is ready.
        /// MainApplicationReady clears it after making the deferred registration.
        /// </summary>
        private bool waitingToRegisterForPush;

        public AppInterface(Context context, PlayServices playServices)
        {
            this.context    = context;
            this.memberService = ServiceLocator.Instance.Get<IMemberService>();
            this.memberService.ReadyToRegisterForPush += MemberService_ReadyToRegisterForPush;
            this.playServices                          = playServices;
        }

        [JavascriptInterface]
        [Java.Interop.Export("loggedIn")]
        public void LoggedIn(string input)
        {
           // The page sends a JSON string, and its fields must match LoggedInInfo.
           var loggedInInfo = JsonConvert.DeserializeObject<LoggedInInfo>(input);
           this.memberService.LoggedIn(loggedInInfo);
        }

        [JavascriptInterface]
        [Java.Interop.Export("loggedOut")]
        public void LoggedOut()
        {
            memberService.LoggedOut();
        }
        
        [JavascriptInterface]
        [Java.Interop.Export("updateEndpointArn")]
        public void UpdateEndpointArn(string endpointArn)
        {
            memberService.UpdateEndpointARN(endpointArn);
        }

        [JavascriptInterface]
        [Java.Interop.Export("mainApplicationReady")]
        public void MainApplicationReady()
        {
            Ready = true;

            if (waitingToRegisterForPush)
            {
                memberService.RegisterForPush();
                waitingToRegisterForPush = false;
            }

            // This runs on every readiness call, whether or not a registration was waiting.
            playServices.GetAdvertisingId(context);
        }

        private void MemberService_ReadyToRegisterForPush(object sender, EventArgs e)
        {
            if (Ready)
            {
                memberService.RegisterForPush();
            }
            else
            {
                waitingToRegisterForPush = true;
            }
        }
    }
}
