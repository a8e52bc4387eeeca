// Stand-in for Plugin.FirebasePushNotification: keeps the topics the app subscribes to, as the
// Firebase client would, so the device's "topics" command can show them.
using System.Collections.Generic;
using System.Linq;

namespace Plugin.FirebasePushNotification
{
    public interface IFirebasePushNotification
    {
        string[] SubscribedTopics { get; }

        void Subscribe(string topic);

        void Unsubscribe(string topic);
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationManager();
    }

    class FirebasePushNotificationManager : IFirebasePushNotification
    {
        readonly SortedSet<string> topicos = new SortedSet<string>();

        public string[] SubscribedTopics
        {
            get { lock (topicos) return topicos.ToArray(); }
        }

        public void Subscribe(string topic)
        {
            lock (topicos) topicos.Add(topic);
        }

        public void Unsubscribe(string topic)
        {
            lock (topicos) topicos.Remove(topic);
        }
    }
}
