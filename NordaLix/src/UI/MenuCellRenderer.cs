/*
 * Claims items whose parent is a MasterItem with score 3, refuses all others with 0, and draws
 * them as SimpleCellRenderer rows.
 */
using NordaLix.Api;
using Xamarin.Forms;
using NordaLix.UI.Theme;
namespace NordaLix.UI
{
	public class MenuCellRenderer : SimpleCellRenderer
	{
		public override long CanRender(Item item, long index)
		{
			if (item.Parent != null && item.Parent is MasterItem) return 3;
			return 0;
		}
	}
}
