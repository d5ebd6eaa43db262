/*
 * Builds a video view in one of two modes chosen by Design.VideoStyle. Full-screen style, set for
 * all platforms or for Android only, shows a thumbnail or a blank frame with a centred play icon;
 * a tap opens a modal FullScreenVideo. Otherwise an autoplaying MediaElement with playback
 * controls is embedded. Either way the content goes into a clipped AspectFrame sized from Width,
 * Height and AspectRatio. OverlayImage does the icon stacking.
 */
using System;
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using MediaElement = Xamarin.CommunityToolkit.UI.Views.MediaElement;
namespace NordaLix.UI
{
	public class VideoComponent : Component
	{
		private MediaElement Video;
		private View Content;
		public String Thumbnail { get; set; }
		private Uri source;
		public double Width { get; set; }
		public double Height { get; set; } = -1;
		public double AspectRatio { get; set; }
		public INavigation Navigation { get; set; }
		/// <summary>
		/// The setter reaches the player only once CreateView has built it in inline mode. A value
		/// set earlier is picked up from the property when the MediaElement is created.
		/// </summary>
		public Uri Source 
		{
			get
			{
				return source;
			}
			set
			{
				source = value;
				if (Video != null) Video.Source = source;
			}
		}
		public VideoComponent(Renderer renderer, Design design) : base(renderer, design)
		{
		}
		public override View CreateView()
		{
			if (Design.VideoStyle == Design.VIDEO_FULLESCREEN || (Design.VideoStyle == Design.VIDEO_FULLESCREEN_ANDROID && PlatformUtilsInterface.IsAndroid()))
			{
				View preview = null;
				// Without a thumbnail, a transparent frame fills the space so the play icon and
				// the tap target still appear.
				if (Utils.StringUtils.Blank(Thumbnail))
				{
					Frame frame = new Frame();
					frame.HorizontalOptions = LayoutOptions.FillAndExpand;
					frame.VerticalOptions = LayoutOptions.FillAndExpand;
					frame.BackgroundColor = Color.Transparent;
					frame.BorderColor = Color.Transparent;
					preview = frame;
				}
				else
				{
					preview = new Image
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Source = NordaLix.GetImage(Thumbnail),
						Aspect = Aspect.AspectFill,
						BackgroundColor = Color.Transparent
					};
				}
				Image play = new Image
				{
					WidthRequest = 30,
					HeightRequest = 30,
					Source = Utils.Resources.GetImage("play.png")
				};
				this.Content = new OverlayImage(preview, play)
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				var tap = new TapGestureRecognizer();
				// Source is read when the tap happens, so a later change to Source applies.
				// Navigation must be set before the user taps.
				tap.Tapped += (s, e) =>
				{
					Navigation.PushModalAsync(new FullScreenVideo(Source) { BackgroundColor = Color.Black });
				};
				// The recognizer sits on the whole overlay, so tapping anywhere on the preview
				// opens the player.
				Content.GestureRecognizers.Add(tap);
			}
			else
			{
				Video = new MediaElement
				{
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill,
					BackgroundColor = Color.Transparent,
					AutoPlay = true,
					Source = Source,
					ShowsPlaybackControls = true,
					KeepScreenOn = true
				};
				Content = this.Video;
			}
			var aspectFrame = new AspectFrame
			{
				HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start,
				Padding = 0,
				Margin = 0,
				HasShadow = false,
				BackgroundColor = Color.Transparent,
				BorderColor=Color.Transparent,
				IsClippedToBounds=true,
				Content = Content,
				SetWidth = Width, SetHeight = Height, AspectRatio = AspectRatio,
				CornerRadius = 0
			};
			aspectFrame.Init();
			return aspectFrame;
		}
	}

	/// <summary>
	/// Layout that stretches a view over its full bounds and places an overlay image on top of it.
	/// </summary>
	public class OverlayImage : RelativeLayout
	{
		public OverlayImage(View view, Image overlay)
		{
			this.Children.Add(view, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent((parent) => {
				return parent.Width;
				}), Constraint.RelativeToParent((parent) => {
					return parent.Height;
				}));
			// With a positive WidthRequest the overlay is centred. For example, a 200 by 100
			// parent and a 30 by 30 icon put it at x 85, y 35. Otherwise it is pinned to the
			// top-left with no width or height constraint.
			if (overlay.WidthRequest > 0)
			{
				this.Children.Add(overlay, 
			                   Constraint.RelativeToParent((parent)=>
			{
				return parent.Width * 0.5 - overlay.WidthRequest / 2;
			}), 
			                   Constraint.RelativeToParent((parent) => {
				return parent.Height * 0.5 - overlay.HeightRequest / 2;
			}), Constraint.Constant(overlay.WidthRequest), Constraint.Constant(overlay.HeightRequest));
			}
			else
			{
				this.Children.Add(overlay,
						   Constraint.Constant(0),
						   Constraint.Constant(0),
						           null,
						           null);
			}
		}
	}
}
