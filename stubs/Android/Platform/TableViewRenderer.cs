// Stand-in for Xamarin.Forms.Platform.Android: TableViewRenderer, which shows a TableView in a native ListView (created with the first element).
namespace Xamarin.Forms.Platform.Android
{
	public class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
	{
		public TableViewRenderer (global::Android.Content.Context context) : base (context)
		{
		}

		protected override void OnElementChanged (ElementChangedEventArgs<TableView> e)
		{
			base.OnElementChanged (e);

			if (e.NewElement != null && Control == null)
			{
				SetNativeControl (new global::Android.Widget.ListView (Context));
			}
		}
	}
}
