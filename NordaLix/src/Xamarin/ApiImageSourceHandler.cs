/*
 * Loads an ApiImageSource on Android by awaiting the real image source it resolves to. That source
 * is then passed to the stock URI image loader with the same context and cancellation token.
 */
using Android.Content;
using Android.Graphics;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NordaLix.Xamarin
{
	public class ApiImageSourceHandler : IImageSourceHandler
	{
		public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
		{
			ApiImageSource source = (ApiImageSource)imagesource;
			return await new ImageLoaderSourceHandler().LoadImageAsync (await source.GetImageSource(), context, cancelationToken);
		}
	}
}
