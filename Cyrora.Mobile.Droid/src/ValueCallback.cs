using Android.Webkit;

namespace Cyrora.Mobile.Droid
{
    /// <summary>
    /// Receives the result of a script evaluated in the page, which is not used.
    /// </summary>
    public class ValueCallback : Java.Lang.Object, IValueCallback
    {
        public void OnReceiveValue(Java.Lang.Object value)
        {
        }
    }
}
