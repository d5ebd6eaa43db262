// Stand-in for Xamarin.Forms.Platform.Android: IVisualElementRenderer, what the Registrar hands out for an element.
namespace Xamarin.Forms.Platform.Android
{
	public interface IVisualElementRenderer : IRegisterable
	{
		VisualElement Element { get; }

		global::Android.Views.View View { get; }

		void SetElement (VisualElement element);
	}
}
