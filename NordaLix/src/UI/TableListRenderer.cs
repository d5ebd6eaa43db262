/*
 * Delegates list rendering to a TableViewComponent. The default ShowSeperators of -1 defers to the
 * global separator setting.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class TableListRenderer:ListRenderer
	{
		public int ShowSeperators
		{
			get; set;
		} = -1;

		public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
			TableViewComponent component = new TableViewComponent(this, design)
			{
				Item = item,
				Page = page,
				Parent = parent,
				ShowSeperators = ShowSeperators,
			};
			return component.View;
        }
	}
}
