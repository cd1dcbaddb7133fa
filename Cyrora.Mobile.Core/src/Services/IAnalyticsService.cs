/*
 * Contract for sending a named analytics event with optional string properties.
 */
using System.Collections.Generic;

namespace Cyrora.Mobile.Core.Services
{
    public interface IAnalyticsService
    {
        void TrackEvent(string eventName, Dictionary<string, string> properties = null);
    }
}
