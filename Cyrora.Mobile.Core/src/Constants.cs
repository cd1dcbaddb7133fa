/*
 * Holds the app's base address, the Preferences key names the services use, and the name of the
 * shared preferences container they all read and write.
 */
namespace Cyrora.Mobile.Core
{
    public static class Constants
    {
        public const string AppDomain = "mobileapp.clinicnet.example";
        public const string AppBaseUrl = "https://mobileapp.clinicnet.example";

        public static class Preferences
        {
            public const string DeviceToken = "DeviceToken";
            public const string MemberId = "MemberId";
            public const string EndpointARN = "EndpointARN";
            public const string SharedName = "NotSharedPreferences";
        }
    }
}
