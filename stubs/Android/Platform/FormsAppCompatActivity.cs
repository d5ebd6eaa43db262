// Stand-in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity; LoadApplication keeps the app, and the Device/ part of this partial class shows it.
namespace Xamarin.Forms.Platform.Android
{
	public partial class FormsAppCompatActivity : global::Android.App.Activity
	{
		/// <summary>
		/// The Xamarin.Forms application given to LoadApplication.
		/// </summary>
		public global::Xamarin.Forms.Application Application { get; private set; }

		protected override void OnCreate (global::Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		protected void LoadApplication (global::Xamarin.Forms.Application application)
		{
			Application = application;
			OnApplicationLoaded ();
		}

		/// <summary>
		/// Where the device shows the loaded Application.
		/// </summary>
		partial void OnApplicationLoaded ();
	}
}
