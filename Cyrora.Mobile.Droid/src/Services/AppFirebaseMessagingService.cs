/*
 * Hands each new push token that Firebase delivers to the member service registered in
 * ServiceLocator; nothing is checked or stored here.
 */
using Android.App;
using Firebase.Messaging;
using Cyrora.Mobile.Core.Helpers;
using Cyrora.Mobile.Core.Services;

namespace Cyrora.Mobile.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class AppFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            ServiceLocator.Instance.Get<IMemberService>().UpdateToken(token);
        }
    }
}
