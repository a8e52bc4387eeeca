/*
 * Registered as an Android service for the Firebase instance-ID event, it reads the current token
 * whenever Firebase reports a refresh and passes it to SendRegistrationToServer.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;

namespace SelbeMex.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            SendRegistrationToServer(refreshedToken);
        }
        void SendRegistrationToServer(string token)
        {
			
        }
    }
}
