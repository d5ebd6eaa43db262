/*
 * Renderer for every TabbedPage on Android. On window focus changes it logs and looks up the
 * activity's action bar and first tab, then defers to the base renderer.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TabbedPage), typeof(NordaLix.Xamarin.CustomTabbedRenderer))]
namespace NordaLix.Xamarin
{
	public class CustomTabbedRenderer : TabbedRenderer
	{
		Activity activity;

		public CustomTabbedRenderer(Context context) : base(context)
		{
			// The activity stays null when the context is not an Activity, and the focus handler
			// then only logs.
			activity = context as Activity;
		}

		// Good time to get at the Tabs which are instantiated in the TabLayout which is not in the rendering tree
		public override void OnWindowFocusChanged(bool hasWindowFocus)
		{
			Console.WriteLine ("CustomTabbedRenderer");

		    if ( activity != null )
		    {
		        var actionBar = activity.ActionBar;

		        if ( actionBar != null )
		        {
		            if ( actionBar.TabCount > 0 )
		            {
		                var actionBarTab = actionBar.GetTabAt(0);
		            }
		        }

		        else
		        {
		            Console.WriteLine ("actionBar is null");
		        }
		    }
		    else
		    {
		        Console.WriteLine ("activity is null");
		    }

			base.OnWindowFocusChanged(hasWindowFocus);
		}
	}
}
