// Stand-in for Xamarin.Forms.Platform.Android: ViewRenderer<TView, TNativeView>, a renderer with a native Control.
namespace Xamarin.Forms.Platform.Android
{
	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
		where TView : View
		where TNativeView : global::Android.Views.View
	{
		protected ViewRenderer (global::Android.Content.Context context) : base (context)
		{
		}

		public TNativeView Control { get; private set; }

		protected void SetNativeControl (TNativeView control)
		{
			Control = control;
		}
	}
}
