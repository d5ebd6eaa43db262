/*
 * Abstract view item that turns RenderView on, leaving subclasses to implement GetView.
 */
using NordaLix.UI;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.Api
{
	public abstract class ViewItem : AbstractViewItem
	{
		public ViewItem() : base()
		{

		}

		public override bool RenderView(){ return true; }
	}
}
