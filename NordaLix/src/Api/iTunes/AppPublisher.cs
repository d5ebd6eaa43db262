/*
 * Describes the app's publisher as a wrapper item whose child lists its other apps: an Android
 * publisher lookup on Android, and an iTunes software lookup elsewhere. It also holds a map of
 * button labels to handlers. When ads are on and not removed, the map is prefilled with ad
 * purchase actions, and the subclass adds website, support, terms, privacy and logout buttons.
 */
using System;
using System.Collections.Generic;

using NordaLix.UI;
using NordaLix.Utils;
using NordaLix.Xamarin;

using Newtonsoft.Json.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaLix.Api.iTunes
{
	public class AppPublisher : WrapperItem
	{
		public string iTunes { get; set; }

		public string Android { get; set; }

		public string Privacy { get; set; }

		public string Terms { get; set; }

		public Dictionary<string, EventHandler> Buttons = new Dictionary <string, EventHandler> ();

		public const string ANDROID_LINK = "https://play.google.com/store/apps/developer?id=";

		public const string ITUNES_LINK = "https://apps.apple.com/us/developer/id";

		public const string ITUNES_SUFFIX = "#see-all/i-phonei-pad-apps";

		public AppPublisher (string title, string itunes, string android)
		{
			SetChildrenParents = true;

			if ( Device.RuntimePlatform == Device.Android )
			{
				ChildItem = new global::NordaLix.Api.Android.AndroidPublisher (android);
				Link = ANDROID_LINK + android;
			}
			else
			{
				// macOS asks for Mac software; every other non-Android platform asks for mobile
				// software.
				ChildItem = new iTunesLookup (itunes, "id", Device.RuntimePlatform == Device.macOS ? "macSoftware" : "software");
				Link = ITUNES_LINK + itunes + ITUNES_SUFFIX;
			}

			iTunes = itunes;
			Android = android;
			Title = title;
			IsSingle = false;

			// The excerpt shows the running version, read from VersionTracking, above the list
			// heading.
			Excerpt = "Version: " + VersionTracking.CurrentVersion + "\n"
				+ "More Apps From " + Title + ":";

			HandleChildren = OPEN_BROWSER;
            Suffix = "publisher";

			if ( Xamarin.Ads.HasAds && ! Xamarin.Ads.Removed )
			{
				AddButton ("Remove Ads", async (object sender, EventArgs args) => 
				{
					Xamarin.Ads.RemoveAds();
				});

				AddButton ("Restore Purchases", async (object sender, EventArgs args) => 
				{
					Xamarin.Ads.RestorePurchases ();
				});
			}
		}

		public void AddButton(string text, string url)
		{
			// Each URL button opens its address through PlatformUtilsInterface when tapped.
			AddButton (text, async (object sender, EventArgs args) => 
			{
				PlatformUtilsInterface.OpenUrl (url);
			});
		}

		public void AddButton(string text, string url, Parent parent)
		{
			AddButton (text, async (object sender, EventArgs args) =>
			{

			});
		}

		public void AddButton(string text, EventHandler callback)
		{
			// Dictionary.Add throws on a repeated label, so each button text can be added only
			// once.
			Buttons.Add (text, callback);
		}

		public void AddLogout()
		{
			// The logout button is added only when Auth is set at the time of the call.
			if ( NordaLix.Auth != null )
			{
				AddButton ("Logout", async (object sender, EventArgs args) => 
	            {
	            	await NordaLix.Logout();
	            });
			}
		}
	}

	public class RenvilioPublisher : AppPublisher
	{
		public const string ITUNES = "ITUNES_DEVELOPER_ID";

		public const string ANDROID = "Renvilio";

		public const string DOMAIN = "renvilio.example";

        public RenvilioPublisher (): base ("Renvilio", ITUNES, ANDROID)
    	{
            AddButton ("Website", "http://www." + DOMAIN);
            AddButton ("Support", "https://support." + DOMAIN);
            // Configured terms and privacy URLs take precedence; blank ones fall back to pages on
            // the publisher domain.
            AddButton ("Terms", StringUtils.Blank (NordaLix.TermsUrl) ? "http://www." + DOMAIN + "/terms/" : NordaLix.TermsUrl);
            AddButton ("Privacy", StringUtils.Blank (NordaLix.PrivacyUrl) ? "http://www." + DOMAIN + "/privacy/" : NordaLix.PrivacyUrl);
            AddLogout ();
        }
	}
}
