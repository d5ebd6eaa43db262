/*
 * Page renderer for AbstractViewItems whose RenderView is true, at the shared Priority. Render
 * casts the item and returns its GetView result, so CanRender must accept the item first.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;

namespace NordaLix.UI
{
	public class ViewRenderer: PageRenderer
	{
		public override long CanRender(Item item, long index)
		{
			if (!(item is AbstractViewItem abstractViewItem) || !abstractViewItem.RenderView())
            {
				return -1;
            }

			return Priority;
		}


        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
			AbstractViewItem abstractViewItem = (AbstractViewItem)item;

			return abstractViewItem.GetView(parent, page, design, index);
		}
    }
}
