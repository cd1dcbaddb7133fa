/*
 * Reads the device's advertising id on a new background thread and raises AdvertisingIdReady with
 * a script that passes the id to the page; a failure is reported to Crashes and raises no event.
 */
using System;
using System.Threading;

using Android.Content;
using Android.Gms.Ads.Identifier;
using Microsoft.AppCenter.Crashes;
using Cyrora.Mobile.Core.Models;

namespace Cyrora.Mobile.Droid.Services
{
    public class PlayServices
    {
        public event EventHandler<ScriptEventArgs> AdvertisingIdReady;

        public void GetAdvertisingId(Context context)
        {
            // Play services refuses this call on the main thread.
            new Thread(() =>
            {
                try
                {
                    var advertisingIdInfo = AdvertisingIdClient.GetAdvertisingIdInfo(context);

                    // Handlers run on this background thread, not on the main thread.
                    AdvertisingIdReady?.Invoke(this, new ScriptEventArgs { Script = $"cyrora.mobileApp.setadvertisingid('{advertisingIdInfo.Id}');" });
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }).Start();
        }
    }
}
