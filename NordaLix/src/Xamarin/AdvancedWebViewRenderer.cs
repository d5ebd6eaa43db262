/*
 * Android renderer for AdvancedWebView, built on a full-screen-capable web view renderer. It links
 * itself to the view as its Renderer and applies a custom web view client and user agent when one
 * is set. On each property change it re-applies scroll locking and, if requested, a transparent
 * background. Pause and Resume pass through to the native web view.
 */
using Android.Content;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using System;

using NordaLix.UI;
using NordaLix.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Platform.Android;


using Android.Graphics;
using Android.Content.Res;
using Android.Views;

using NordaLix.Xamarin;

using XFAndroidFullScreen.Droid.Renderers;

[assembly: ExportRenderer(typeof(AdvancedWebView), typeof(AdvancedWebViewRenderer))]
namespace NordaLix.Xamarin
{ 
	public class AdvancedWebViewRenderer : FullScreenEnabledWebViewRenderer, IPlayPauseWebViewRenderer
	{
		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			try
			{
				// Runs on every property change, so scroll and background settings are re-applied
				// each time.
				if ( Control != null && Element != null && Element.GetType () == typeof(AdvancedWebView) )
				{
					InvalidateScrollState ();
					if ( ((AdvancedWebView) Element).TransparentBackround )
						TransparentBackround ();
				}
			}

			catch ( Exception exception )
			{
				Console.WriteLine ("AdvancedWebViewRenderer.OnElementPropertyChanged " + exception.Message);
			}
		}

		protected override void OnElementChanged(ElementChangedEventArgs<global::Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			if(e.OldElement!=null)
			{
				// The old view drops its link so it no longer points at this renderer.
				var element = e.OldElement as AdvancedWebView;
				element.Renderer = null;
			}

			if ( e.NewElement != null )
			{
				var element = e.NewElement as AdvancedWebView;
				element.Renderer = this;

				if (! StringUtils.Blank(element.UserAgent) )
				{
					// The client and user agent are replaced only for a non-blank user agent;
					// otherwise the base renderer's settings stay.
					Control.SetWebViewClient(GetWebViewClient());
					Control.Settings.UserAgentString = element.UserAgent;

				}
			}
		}

		protected void TransparentBackround ()
		{
			Control.SetBackgroundColor (new Android.Graphics.Color (0, 0, 0, 0));
		}

		public AdvancedWebViewRenderer (Context context) : base (context) {}

		/// <summary>
		/// Invalidates the scroll state.
		/// </summary>
		protected void InvalidateScrollState ()
		{
			AdvancedWebView view = (AdvancedWebView) Element;

			if ( view.AllowScroll == false )
			{
				Control.VerticalScrollBarEnabled = false;
				Control.HorizontalScrollBarEnabled = false;
				// Removing before adding keeps a single touch handler however often this runs.
				Control.Touch -= HandleScrollTouch;
				Control.Touch += HandleScrollTouch;
			}
			else
			{
				Control.HorizontalScrollBarEnabled = false;
				Control.Touch -= HandleScrollTouch;
			}
		}

		protected void HandleScrollTouch (object sender, Android.Views.View.TouchEventArgs touch)
		{
			// Marking move events as handled swallows drags, which stops scrolling while taps and
			// other actions still reach the web view.
			touch.Handled = touch.Event.Action == MotionEventActions.Move;
		}

		public Android.Webkit.WebView GetWebView()
		{
			return Control;
		}

		public void Pause()
		{
			var webView = GetWebView();

			if ( webView != null )
			{
				webView.OnPause ();
			}
		}

		public void Resume()
		{
			var webView = GetWebView();

			if ( webView != null )
			{
				webView.OnResume ();
			}
		}
	}
}
