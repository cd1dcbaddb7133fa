// Stand-in for Mono.Android: the Android types that the app uses, and the host's part (ActivityThread,
// PerformCreate, DispatchActivityResult), named after Android's internal methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Java.Lang
{
    public class Object
    {
        private string text;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public static Object FromArray<T>(T[] value) => value == null ? null : new Object { text = string.Join(", ", value) };

        public override string ToString() => text ?? base.ToString();
    }
}

namespace Java.Interop
{
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) => Name = name;

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }

    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private string text;

        /// <summary>
        /// Throws through System.Uri for a relative or malformed string, while Android's Uri gives
        /// a null host.
        /// </summary>
        public string Host => new System.Uri(text).Host;

        public static Uri Parse(string uriString) => new Uri { text = uriString };

        public override string ToString() => text;
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>
        /// Only prints and never throws, while Android throws ActivityNotFoundException when no app
        /// handles the intent.
        /// </summary>
        public void StartActivity(Intent intent) => Console.WriteLine($"device starts {intent}");
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public override string ToString() => $"{Action} {Data}".TrimEnd();
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleInstance }

    /// <summary>
    /// Orientation is 0 here, so it adds no bit, while Mono.Android gives Orientation and
    /// ScreenSize separate bits.
    /// </summary>
    [Flags]
    public enum ConfigChanges { Orientation, ScreenSize }
}

namespace Android.Widget
{
    public class AbsoluteLayout : Java.Lang.Object
    {
        public AbsoluteLayout(Context context) => Context = context;

        public Context Context { get; }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    public class ApplicationAttribute : Attribute
    {
    }

    public class ServiceAttribute : Attribute
    {
    }

    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }
    }

    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        private readonly Dictionary<int, Java.Lang.Object> views = new Dictionary<int, Java.Lang.Object>();
        private int requestCode;

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        // Each element of layout/NAME.xml with an android:id becomes the view that its tag names.
        public void SetContentView(int layoutResID)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var resource = GetType().Assembly.GetTypes().Where(type => type.DeclaringType?.Name == "Resource").ToList();
            var layout = resource.Single(type => type.Name == "Layout").GetFields().Single(field => (int)field.GetValue(null) == layoutResID);
            foreach (var element in XElement.Load(Path.Combine(AppContext.BaseDirectory, "layout", layout.Name + ".xml")).DescendantsAndSelf())
            {
                var id = (string)element.Attribute(android + "id");
                if (id != null)
                {
                    var idField = resource.Single(type => type.Name == "Id").GetField(id.Substring(id.IndexOf('/') + 1));
                    var viewType = typeof(Activity).Assembly.GetTypes().Single(type => type.Name == element.Name.LocalName);
                    views[(int)idField.GetValue(null)] = (Java.Lang.Object)Activator.CreateInstance(viewType, this);
                }
            }
        }

        public T FindViewById<T>(int id) where T : Java.Lang.Object => views.TryGetValue(id, out var view) ? (T)view : null;

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Only prints, while Android's default finishes the activity.
        /// </summary>
        public virtual void OnBackPressed() => Console.WriteLine("activity finished");

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            this.requestCode = requestCode;
            Console.WriteLine($"device starts for result {requestCode}: {intent}");
        }

        public void DispatchActivityResult(Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }

    public static class ActivityThread
    {
        public static Activity Main(Assembly app)
        {
            var types = app.GetTypes();
            var application = (Application)Activator.CreateInstance(types.Single(type => type.IsDefined(typeof(ApplicationAttribute))), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            var activity = (Activity)Activator.CreateInstance(types.Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            activity.PerformCreate(null);
            return activity;
        }

        public static T HandleCreateService<T>(Assembly app)
        {
            return (T)Activator.CreateInstance(app.GetTypes().Single(type => type.IsDefined(typeof(ServiceAttribute)) && typeof(T).IsAssignableFrom(type)));
        }
    }
}
