/*
 * A CarouselView that pages through a fixed list of ready-made views. Each view is wrapped in a
 * ViewSwipeItem. The item template binds a BindableContentView's View property to that item's
 * View, so every carousel page shows the original view object.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class SwipeView : CarouselView
	{
		public SwipeView(List<View> views): base()
        {
			List<SwipeDataItem> items = new List<SwipeDataItem>();

			foreach(var view in views)
            {
				Console.WriteLine(view.GetType());
				items.Add(new ViewSwipeItem()
				{
					View = view,
				});
			}
			ItemsSource = items;
			ItemTemplate = GetDataTemplate();

		}

        public DataTemplate GetDataTemplate()
        {
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                // The placeholder Label is replaced once the binding sets View.
                BindableContentView bindableContentView = new BindableContentView()
                {
                    Content = new Label()
                };
                bindableContentView.SetBinding(BindableContentView.ViewProperty, "View");
                return bindableContentView;
            });

            return dataTemplate;
        }
    }

    public abstract class SwipeDataItem
    {
    }

    public class ViewSwipeItem: SwipeDataItem
    {
        public View View
        {
            get; set;
        }
    }

    public class BindableContentView : ContentView
    {
        /// <summary>
        /// The property-changed callback copies each bound value into Content, which is how the
        /// binding reaches the screen. The View getter reads Content back.
        /// </summary>
        public static readonly BindableProperty ViewProperty =
            BindableProperty.Create(nameof(View), typeof(View), typeof(BindableContentView), default(View), BindingMode.OneWay, null, (b, o, n) => ((BindableContentView)b).Content = (View)n);

        public View View
        {
            get
            {
                return Content;
            }
            set
            {
                Content = value;
                OnPropertyChanged(nameof(View));
            }
        }

    }
}
