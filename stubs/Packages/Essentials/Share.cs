// Stand-in for Xamarin.Essentials: Share.RequestAsync(ShareTextRequest); the share sheet is not opened, the request is printed.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public class ShareTextRequest
	{
		public string Title { get; set; }

		public string Uri { get; set; }
	}

	public static class Share
	{
		public static Task RequestAsync (ShareTextRequest request)
		{
			Console.WriteLine ("share: " + request.Title + " " + request.Uri);
			return Task.CompletedTask;
		}
	}
}
