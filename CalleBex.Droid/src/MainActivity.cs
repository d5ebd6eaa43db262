/*
 * Android's launch activity: it sets up Xamarin.Forms for this activity, then builds the shared
 * App and shows its pages.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CalleBex.Droid
{
    [Activity(Label = "CalleBex", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Forms.Init has to run before App is constructed, because building Forms pages needs
            // it.
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
