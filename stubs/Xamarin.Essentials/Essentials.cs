// Stand-in for Xamarin.Essentials: the served package only throws off a device, so this gives the
// members SelbeMex calls. The device (stubs/device) switches the network and shows what the browser opened.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        public static Version Version { get; set; } = new Version(11, 0);
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        /// <summary>Every address the app asked the browser to open, oldest first.</summary>
        public static List<Uri> Abertos { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (Abertos)
                Abertos.Add(uri);
            return Task.CompletedTask;
        }
    }
}
