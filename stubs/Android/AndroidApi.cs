// Stand-in for the Android device's APIs that SelbeMex's Android head calls (Mono.Android and the
// support library): contexts, intents, notifications, bitmaps, logging. NotificationManager.Notify
// records and prints what the app put in the notification.
using System;
using System.Collections.Generic;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>What Android does when it starts the activity.</summary>
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }
    }

    public class Service : Android.Content.Context
    {
    }

    public enum PendingIntentFlags { CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }

    public class PendingIntent
    {
        PendingIntent(Android.Content.Intent intent, int requestCode)
        {
            Intent = intent;
            RequestCode = requestCode;
        }

        public Android.Content.Intent Intent { get; }

        public int RequestCode { get; }

        /// <summary>
        /// Context and flags are ignored and every call gives a new object, whereas on Android the
        /// flags decide whether a matching existing PendingIntent is updated or cancelled.
        /// </summary>
        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Android.Content.Intent intent, PendingIntentFlags flags)
            => new PendingIntent(intent, requestCode);
    }

    public enum NotificationImportance { Default = 3, High = 4 }

    public enum NotificationPriority { Default = 0, High = 1 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name.ToString();
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public int LightColor { get; set; }
    }

    public class Notification
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string BigText { get; internal set; }
        public Android.Graphics.Bitmap Picture { get; internal set; }
        public Android.Graphics.Bitmap LargeIcon { get; internal set; }
        public int SmallIcon { get; internal set; }
        public int Color { get; internal set; }
        public int Priority { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    public class NotificationManager
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        /// <summary>Every notification shown, oldest first, with its id.</summary>
        public static List<KeyValuePair<int, Notification>> Shown { get; } = new List<KeyValuePair<int, Notification>>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
                channels[channel.Id] = channel;
        }

        /// <summary>
        /// Nothing is displayed: the notification is appended to Shown and printed, and a repeated
        /// id adds another entry instead of replacing the shown notification as Android does.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (Shown)
                Shown.Add(new KeyValuePair<int, Notification>(id, notification));
            Console.WriteLine($"[notificação {id}] {notification.Title}: {notification.Text}"
                + (notification.Picture != null ? $" (imagem {notification.Picture.Width}x{notification.Picture.Height})" : ""));
        }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Context
    {
        public const string NotificationService = "notification";

        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

        /// <summary>
        /// Only the notification service is known here; any other name gives null, while Android
        /// returns its other system services.
        /// </summary>
        public object GetSystemService(string name)
            => name == NotificationService ? Android.App.NotificationManager.Instance : null;
    }

    public class Intent
    {
        public Intent()
        {
        }

        public Intent(Context context, Type type) => Component = type;

        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        readonly int argb;

        Color(uint argb) => this.argb = unchecked((int)argb);

        public static Color Green => new Color(0xFF00FF00);
        public static Color LightYellow => new Color(0xFFFFFFE0);
        public static Color Red => new Color(0xFFFF0000);

        public static explicit operator int(Color color) => color.argb;
    }

    public class Bitmap
    {
        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>Reads a PNG's size from its header; anything else cannot be decoded (null).</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || length < 24)
                return null;
            for (int i = 0; i < png.Length; i++)
                if (data[offset + i] != png[i])
                    return null;
            int Int(int at) => (data[offset + at] << 24) | (data[offset + at + 1] << 16) | (data[offset + at + 2] << 8) | data[offset + at + 3];
            return new Bitmap(Int(16), Int(20));
        }

        /// <summary>The app's drawables are the blank placeholder icon.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources resources, int id) => new Bitmap(48, 48);
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes { M = 23, O = 26, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable and R by default, while on a device it is the system's read-only API level.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Writes to standard error and returns 0, while Android's Log.e writes to logcat and
        /// returns the number of bytes written.
        /// </summary>
        public static int Error(string tag, string message)
        {
            Console.Error.WriteLine($"E/{tag}: {message}");
            return 0;
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.App;
    using Android.Graphics;

    public static class NotificationCompat
    {
        public abstract class Style
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string text;

            public BigTextStyle BigText(string text)
            {
                this.text = text;
                return this;
            }

            internal override void Apply(Notification notification) => notification.BigText = text;
        }

        public class BigPictureStyle : Style
        {
            Bitmap picture;

            public BigPictureStyle BigPicture(Bitmap picture)
            {
                this.picture = picture;
                return this;
            }

            internal override void Apply(Notification notification) => notification.Picture = picture;
        }

        public class Builder
        {
            readonly Notification notification = new Notification();
            Style style;

            public Builder(Android.Content.Context context)
            {
            }

            public Builder(Android.Content.Context context, string channelId) => notification.ChannelId = channelId;

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetLargeIcon(Bitmap icon) { notification.LargeIcon = icon; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Builder SetPriority(int priority) { notification.Priority = priority; return this; }
            public Builder SetColor(int argb) { notification.Color = argb; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }

            public Notification Build()
            {
                style?.Apply(notification);
                return notification;
            }
        }
    }
}

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public sealed class String : ICharSequence
    {
        readonly string value;

        public String(string value) => this.value = value;

        public override string ToString() => value;
    }
}
