/*
 * Abstract item whose subclasses must supply a header view through GetHeaderView.
 */
using Xamarin.Forms;

namespace NordaLix.Api
{
	public abstract class HeaderItem : Item
	{
		public HeaderItem() : base()
		{

		}

		public HeaderItem(string id, string prefix, string suffix) : base(id, prefix, suffix)
		{

		}

		public abstract View GetHeaderView();
	}
}
