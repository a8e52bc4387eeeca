// Stand-in for Firebase Cloud Messaging on the device (Xamarin.Firebase.Messaging / Iid): the
// services the Android head overrides and the message the device hands them.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage
    {
        readonly Notification notification;

        public RemoteMessage(string messageId, IDictionary<string, string> data, Notification notification = null)
        {
            MessageId = messageId;
            Data = data;
            this.notification = notification;
        }

        public string MessageId { get; }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification
        {
            public string Title { get; set; }
            public string Body { get; set; }
            public string Icon { get; set; }
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh()
        {
        }
    }

    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        /// A random 32-hex-digit value made once per run, not a registration token issued by
        /// Firebase.
        /// </summary>
        public string Token { get; } = System.Guid.NewGuid().ToString("N");
    }
}
