/*
 * Keeps the push token, endpoint ARN and logged-in member id in shared preferences and decides
 * when push registration happens. UpdateToken and LoggedIn store new values and raise
 * ReadyToRegisterForPush. RegisterForPush reads the same stored values and, once both a token and
 * a member id exist, raises UpdateRegistration with a script call built from them. Every public
 * method catches any exception and reports it through Crashes.TrackError instead of throwing.
 */
using Microsoft.AppCenter.Crashes;
using Cyrora.Mobile.Core.Models;
using System;
using Xamarin.Essentials;

namespace Cyrora.Mobile.Core.Services
{
    public class MemberService : IMemberService
    {
        private readonly AnalyticsService analyticsService;

        public event EventHandler<ScriptEventArgs> UpdateRegistration;
        public event EventHandler<EventArgs> ReadyToRegisterForPush;

        public MemberService()
        {
            this.analyticsService = new AnalyticsService();
        }

        public void UpdateToken(string deviceToken)
        {
            try
            {
                var storedDeviceToken = Preferences.Get(Constants.Preferences.DeviceToken, null, Constants.Preferences.SharedName);

                // A null deviceToken throws here and ends in the catch; an unchanged token does
                // nothing, so repeated calls with the same value raise no event. Handlers receive
                // null as the EventArgs.
                if (!deviceToken.Equals(storedDeviceToken))
                {
                    Preferences.Set(Constants.Preferences.DeviceToken, deviceToken, Constants.Preferences.SharedName);
                    ReadyToRegisterForPush?.Invoke(this, null);

                    analyticsService.TrackEvent("Updated push token");
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public void UpdateEndpointARN(string endpointARN)
        {
            try
            {
                var storedEndpointARN = Preferences.Get(Constants.Preferences.EndpointARN, null, Constants.Preferences.SharedName);

                // A changed ARN is only stored, with no event raised; RegisterForPush picks it up
                // the next time it runs.
                if (!endpointARN.Equals(storedEndpointARN))
                {
                    Preferences.Set(Constants.Preferences.EndpointARN, endpointARN, Constants.Preferences.SharedName);

                    analyticsService.TrackEvent("Updated push endpoint ARN");
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public void LoggedIn(LoggedInInfo loggedInInfo)
        {
            try
            {
                var storedMemberId = Preferences.Get(Constants.Preferences.MemberId, 0, Constants.Preferences.SharedName);
                var storedEndpointARN = Preferences.Get(Constants.Preferences.EndpointARN, null, Constants.Preferences.SharedName);
                // Stored id 0 and Memberid 42 saves 42 and raises the event; the same id with an
                // ARN already stored only tracks the login.
                var hasMemberChanged = loggedInInfo.Memberid != storedMemberId;

                if (hasMemberChanged || string.IsNullOrWhiteSpace(storedEndpointARN))
                {
                    Preferences.Set(Constants.Preferences.MemberId, loggedInInfo.Memberid, Constants.Preferences.SharedName);
                    ReadyToRegisterForPush?.Invoke(this, null);
                }

                analyticsService.TrackEvent("Logged in");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public void LoggedOut()
        {
            try
            {
                // Tracked before the id is removed, so AnalyticsService still attaches the
                // outgoing member's id to this event.
                analyticsService.TrackEvent("Logged out");
                Preferences.Remove(Constants.Preferences.MemberId, Constants.Preferences.SharedName);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public void RegisterForPush()
        {
            try
            {
                var deviceToken = Preferences.Get(Constants.Preferences.DeviceToken, null, Constants.Preferences.SharedName);
                var endpointARN = Preferences.Get(Constants.Preferences.EndpointARN, null, Constants.Preferences.SharedName);
                var memberId = Preferences.Get(Constants.Preferences.MemberId, 0, Constants.Preferences.SharedName);
                var hasDeviceToken = !string.IsNullOrWhiteSpace(deviceToken);
                var hasMemberId = memberId > 0;

                // Both a non-blank token and a positive member id are required; otherwise nothing
                // is raised or tracked.
                if (hasDeviceToken && hasMemberId)
                {
                    // A missing or empty ARN becomes a bare script null, not a quoted string; e.g.
                    // platform Android, token abc and no ARN give registerforpush('Android',
                    // 'abc', null).
                    var quotedEndpointARN = string.IsNullOrEmpty(endpointARN) ? "null" : $"'{EscapeForScript(endpointARN)}'";
                    var scriptToExecute = $"cyrora.mobileApp.registerforpush('{DeviceInfo.Platform}', '{EscapeForScript(deviceToken)}', {quotedEndpointARN});";

                    UpdateRegistration?.Invoke(this, new ScriptEventArgs { Script = scriptToExecute });
                    analyticsService.TrackEvent("Registered for push");
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Escapes a value for a single-quoted script literal. Backslashes are doubled first so
        /// that the backslashes added for quotes and line breaks are not doubled again; e.g. it's
        /// becomes it\'s.
        /// </summary>
        private static string EscapeForScript(string value)
        {
            return value
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n");
        }
    }
}
