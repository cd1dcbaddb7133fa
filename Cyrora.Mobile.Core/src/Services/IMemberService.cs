/*
 * Contract for tracking push token, endpoint ARN and login state, with events that signal
 * re-registration and deliver the registration script.
 */
using Cyrora.Mobile.Core.Models;
using System;

namespace Cyrora.Mobile.Core.Services
{
    public interface IMemberService
    {
        event EventHandler<ScriptEventArgs> UpdateRegistration;
        event EventHandler<EventArgs> ReadyToRegisterForPush;

        void UpdateToken(string deviceToken);
        void UpdateEndpointARN(string endpointARN);
        void LoggedIn(LoggedInInfo loggedInInfo);
        void LoggedOut();
        void RegisterForPush();
    }
}
