/*
 * Android editor renderer whose native text field shows Done as its keyboard action key.
 */
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NordaLix.Xamarin
{
	class AdvancedEditorRenderer : EditorRenderer
	{
		public AdvancedEditorRenderer (Context context) : base (context) {}

		protected override FormsEditText CreateNativeControl()
		{
			var editText = new FormsEditText (Context);
			editText.ImeOptions = ImeAction.Done;
			return editText;
		}
	}
}
