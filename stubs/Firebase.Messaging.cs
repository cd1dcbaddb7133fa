// Stand-in for Firebase Cloud Messaging: the base of the app's service that Firebase hands a new
// device token to.
namespace Firebase.Messaging
{
    public class FirebaseMessagingService
    {
        public virtual void OnNewToken(string token)
        {
        }
    }
}
