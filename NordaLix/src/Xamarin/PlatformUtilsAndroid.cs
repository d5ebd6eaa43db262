/*
 * Android implementation of the platform helpers. It covers dialing a number through a call
 * intent, opening bundled assets as streams, returning the personal documents folder, and showing
 * or hiding the status bar by toggling the window's fullscreen flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using NordaLix;
using NordaLix.Utils;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Color = Xamarin.Forms.Color;

namespace NordaLix.Xamarin
{
	public class PlatformUtilsAndroid : PlatformUtilsInterface
	{
		public override void Init() {  }

        protected override bool DialNumberImp(string number)
        {
            Android.Content.Context context = Android.App.Application.Context;

            if (context != null)
            {
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionCall);
                intent.SetData(Android.Net.Uri.Parse(TEL + number));
                // NewTask is needed because the activity is started from the application context
                // rather than from an activity.
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);

                // Returns false without starting anything when there is no context or no handler
                // is found.
                if (IsIntentAvailable(context, intent))
                {
                    context.StartActivity(intent);
                    return true;
                }
            }

			return false;
		}

        static bool IsIntentAvailable(Android.Content.Context context, Android.Content.Intent intent)
        {
            var packageManager = context.PackageManager;

            // Any matching service or activity counts. Failing that, a device whose phone type is
            // anything other than None is treated as able to call.
            var list = packageManager.QueryIntentServices(intent, 0).Union(packageManager.QueryIntentActivities(intent, 0));
            if (list.Any())
                return true;

            var manager = Android.Telephony.TelephonyManager.FromContext(context);
            return manager.PhoneType != Android.Telephony.PhoneType.None;
        }

        public override Task<Stream> OpenFile(string filename)
        {
            // Asset names are relative to the assets folder. A missing asset throws here, before
            // any task is created, rather than faulting the task.
            return Task.FromResult (Android.App.Application.Context.Assets.Open (filename));
        }

        public override string GetDocumentsFolder()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

		public override void StatusBarColor(Color color, bool light)
		{
		}

        /// <summary>
        /// Saved, less Fullscreen, when hiding so showing can restore it. Showing before any hide
        /// writes the enum default, zero.
        /// </summary>
        private Android.Views.WindowManagerFlags originalFlags;

        public override void StatusBar (bool show)
        {
            if ( show )
            {
                // Forms.Context is cast to an Activity, so both branches need an activity context.
                var activity = (Android.App.Activity) Forms.Context;
                var attributes = activity.Window.Attributes;
                // Restoring the saved flags, which lack Fullscreen, brings the status bar back.
                attributes.Flags = originalFlags;
                activity.Window.Attributes = attributes;
            }
            else
            {
                var activity = (Android.App.Activity) Forms.Context;
                var attributes = activity.Window.Attributes;
                originalFlags = attributes.Flags & ~Android.Views.WindowManagerFlags.Fullscreen;
                attributes.Flags |= Android.Views.WindowManagerFlags.Fullscreen;
                activity.Window.Attributes = attributes;
            }
        }
	}
}
