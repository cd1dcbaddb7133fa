/*
 * Starts Xamarin.Essentials version tracking and registers the member and analytics services with
 * the shared locator, so it must run before either is resolved.
 */
using Cyrora.Mobile.Core.Helpers;
using Cyrora.Mobile.Core.Services;
using Xamarin.Essentials;

namespace Cyrora.Mobile.Core
{
    public class App
    {
        public static void Initialize()
        {
            VersionTracking.Track();

            ServiceLocator.Instance.Register<IMemberService, MemberService>();
            ServiceLocator.Instance.Register<IAnalyticsService, AnalyticsService>();
        }
    }
}
