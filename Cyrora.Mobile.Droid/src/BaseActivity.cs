/*
 * Sets each activity's content view right after base creation, from the layout id its subclass
 * supplies.
 */
using Android.App;
using Android.OS;

namespace Cyrora.Mobile.Droid
{
    public abstract class BaseActivity : Activity
    {
        protected abstract int LayoutResource { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(LayoutResource);
        }
    }
}
