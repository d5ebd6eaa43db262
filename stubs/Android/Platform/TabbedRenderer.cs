// Stand-in for Xamarin.Forms.Platform.Android: TabbedRenderer, the renderer of a TabbedPage.
namespace Xamarin.Forms.Platform.Android
{
	public class TabbedRenderer : VisualElementRenderer<TabbedPage>
	{
		public TabbedRenderer (global::Android.Content.Context context) : base (context)
		{
		}
	}
}
