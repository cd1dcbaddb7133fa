/*
 * Sends an App Center analytics event with extra properties added. The stored member id is added
 * when it is above zero and the caller didn't supply one, while Version and Build always overwrite
 * caller values. The caller's dictionary is changed in place.
 */
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace Cyrora.Mobile.Core.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        public void TrackEvent(string eventName, Dictionary<string, string> properties = null)
        {
            properties = properties ?? new Dictionary<string, string>();

            var memberId = Preferences.Get(Constants.Preferences.MemberId, 0, Constants.Preferences.SharedName);
            if (memberId > 0 && !properties.ContainsKey(Constants.Preferences.MemberId))
            {
                properties.Add(Constants.Preferences.MemberId, memberId.ToString());
            }
            properties["Version"] = VersionTracking.CurrentVersion;
            properties["Build"] = VersionTracking.CurrentBuild;

            Analytics.TrackEvent(eventName, properties);
        }
    }
}
