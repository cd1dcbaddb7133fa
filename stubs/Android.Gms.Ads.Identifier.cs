// Stand-in for Google Play services' advertising id client: the device's id is one random UUID,
// made once a run.
using System;
using Android.Content;

namespace Android.Gms.Ads.Identifier
{
    public class AdvertisingIdClient
    {
        private static readonly Info DeviceIdInfo = new Info(Guid.NewGuid().ToString());

        public static Info GetAdvertisingIdInfo(Context context) => DeviceIdInfo;

        public class Info
        {
            public Info(string id) => Id = id;

            public string Id { get; }
        }
    }
}
