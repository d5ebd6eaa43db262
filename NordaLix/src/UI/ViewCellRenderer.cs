/*
 * Cell renderer that claims AbstractViewItems which opt into cell views, with fixed priority 3.
 * Render casts the item, so CanRender must have accepted it first.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;

namespace NordaLix.UI
{
	public class ViewCellRenderer:CellRenderer
	{
		public override long CanRender(Item item, long index)
		{
			if (item is AbstractViewItem abstractViewItem)
			{
				if(abstractViewItem.RenderCellView())
                {
					return 3;
                }
			}
			return -1;
		}


        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
			AbstractViewItem abstractViewItem = (AbstractViewItem)item;

			return abstractViewItem.GetCellView(parent, page, design, index);
		}
    }
}
