// Stand-in for App Center (Microsoft.AppCenter, its Analytics and Crashes), which is not served and
// whose service is gone: each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(params Type[] services) => Console.WriteLine($"App Center starts {string.Join(", ", services.Select(service => service.Name))}");
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties) => Console.WriteLine($"analytics: {name} {string.Join(", ", properties.Select(property => property.Key + "=" + property.Value))}");
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception) => Console.WriteLine($"error: {exception.GetType().Name}: {exception.Message}");
    }
}
