// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity showing its application: the text device's screen shows it.
namespace Xamarin.Forms.Platform.Android
{
	public partial class FormsAppCompatActivity
	{
		partial void OnApplicationLoaded ()
		{
			global::AndroidDevice.TextDevice.Show (this, Application);
		}
	}
}
