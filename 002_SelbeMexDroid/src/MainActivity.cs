/*
 * Android entry activity: on creation it initialises Xamarin.Forms with this activity and loads
 * the shared App, handing it a new StartAppService.
 */
using Android.App;
using Android.OS;
using SelbeMex.Services;
using Xamarin.Forms.Platform.Android;

namespace SelbeMex.Droid
{
    [Activity(Label = "SelbeMex", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public const string CHANNEL_ID = "selbemex_mensagens";
        public const int NOTIFICATION_ID = 100;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Must run before the App is constructed.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App(new StartAppService()));
        }
    }
}
