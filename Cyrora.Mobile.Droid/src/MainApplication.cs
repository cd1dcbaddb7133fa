using System;

using Android.App;
using Android.Runtime;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Cyrora.Mobile.Core;

namespace Cyrora.Mobile.Droid
{
    [Application]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            AppCenter.Start(typeof(Analytics), typeof(Crashes));
            // Runs before any activity is created, since WebActivity's constructor reads the
            // services from ServiceLocator.
            App.Initialize();
        }
    }
}
