/*
 * Resolves ApiUrl through NordaLix.LoadImage and wraps the returned address in a UriImageSource.
 * Its cache lasts NordaLix.ImageCache days and is disabled when that value is zero or less.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class ApiImageSource : ImageSource {

        public string ApiUrl { get; set; }

        public async Task<ImageSource> GetImageSource() {
            return new UriImageSource {
                Uri = new Uri(await NordaLix.LoadImage(ApiUrl)),
                CachingEnabled = NordaLix.ImageCache > 0,
                CacheValidity = new TimeSpan(NordaLix.ImageCache, 0, 0, 0)
            };
        }
    }
}
