/*
 * Shows a list of existing views as swipeable carousel pages; the template selector hosts each
 * item directly inside a new ContentView.
 */
using Xamarin.Forms;

namespace NordaLix
{
    public class SwipeView : CarouselView
    {
        public SwipeView(System.Collections.Generic.List<View> views)
        {
            ItemsSource = views;
            ItemTemplate = new SwipeViewTemplateSelector();
        }
    }

    public class SwipeViewTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            System.Console.WriteLine(item.GetType());
            // The cast runs when the template is instantiated, so an item that isn't a View throws
            // InvalidCastException then.
            return new DataTemplate(() => new ContentView { Content = (View)item });
        }
    }
}
