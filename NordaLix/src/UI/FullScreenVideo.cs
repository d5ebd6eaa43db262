/*
 * Plays a video URI full-page in a MediaElement that autoplays, shows playback controls and keeps
 * the screen on. On Android the status bar is hidden while the page is shown and restored when it
 * disappears.
 */
using System;
using NordaLix.UI;
using NordaLix.Xamarin;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class FullScreenVideo : ContentPage
    {
        public MediaElement VideoPlayer { get; set; }
        public FullScreenVideo(Uri source)
        {
            VideoPlayer = new MediaElement
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                AutoPlay= true,
                Source = source,
                ShowsPlaybackControls = true,
                KeepScreenOn=true
            };
            this.Content = VideoPlayer;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.Android)
            {
                PlatformUtilsInterface.Instance.StatusBar(false);
            }
        }
        protected override void OnDisappearing()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                PlatformUtilsInterface.Instance.StatusBar(true);
            }
            // Playback is stopped when the page disappears, so the media does not keep playing
            // after the page leaves the screen.
            VideoPlayer.Stop();
            base.OnDisappearing();
        }
    }
}
