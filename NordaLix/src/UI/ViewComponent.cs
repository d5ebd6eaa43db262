/*
 * Component whose CreateView returns a view built elsewhere, letting existing views pass through
 * component wrappers.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class ViewComponent: Component
	{
		protected View External { get; set; }

		public ViewComponent(Renderer renderer, Design design, View view) : base(renderer, design)
		{
			External = view;
		}

		public override View CreateView()
        {
            return External;
        }
	}
}
