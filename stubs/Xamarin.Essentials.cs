// Stand-in for Xamarin.Essentials, whose device parts throw on plain .NET: preferences in memory,
// the version from the app's AndroidManifest.xml beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string Get(string key, string defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static int Get(string key, int defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static void Set(string key, string value, string sharedName) => values[sharedName + "/" + key] = value;

        public static void Set(string key, int value, string sharedName) => values[sharedName + "/" + key] = value;

        public static void Remove(string key, string sharedName) => values.Remove(sharedName + "/" + key);

        /// <summary>
        /// Empties every shared name, while Xamarin.Essentials' Clear empties only the default one.
        /// </summary>
        public static void Clear() => values.Clear();

        private static T Read<T>(string key, T defaultValue, string sharedName) => values.TryGetValue(sharedName + "/" + key, out var value) ? (T)value : defaultValue;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; private set; }
        public static string CurrentBuild { get; private set; }

        public static void Track()
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            CurrentVersion = (string)manifest.Attribute(android + "versionName");
            CurrentBuild = (string)manifest.Attribute(android + "versionCode");
        }
    }

    public static class DeviceInfo
    {
        public static string Platform => "Android";
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the calling thread, while Xamarin.Essentials queues it for
        /// the main thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
