// Stand-in for Xamarin.Forms.Platform.Android: VisualElementRenderer<TElement>; SetElement raises OnElementChanged and forwards Element.PropertyChanged to OnElementPropertyChanged.
using System.ComponentModel;

namespace Xamarin.Forms.Platform.Android
{
	public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer (global::Android.Content.Context context) : base (context)
		{
		}

		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element
		{
			get { return Element; }
		}

		global::Android.Views.View IVisualElementRenderer.View
		{
			get { return this; }
		}

		void IVisualElementRenderer.SetElement (VisualElement element)
		{
			SetElement ((TElement) element);
		}

		/// <summary>
		/// A null element here just detaches the old one, whereas Xamarin.Forms throws
		/// ArgumentNullException.
		/// </summary>
		public void SetElement (TElement element)
		{
			TElement oldElement = Element;
			Element = element;

			if (oldElement != null)
			{
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			}

			if (element != null)
			{
				element.PropertyChanged += OnElementPropertyChanged;
			}

			OnElementChanged (new ElementChangedEventArgs<TElement> (oldElement, element));
		}

		protected virtual void OnElementChanged (ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
		}
	}
}
