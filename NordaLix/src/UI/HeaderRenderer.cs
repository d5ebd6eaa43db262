/*
 * Renderer base that splits an item's display into a header view and a content view, and both are
 * null unless a subclass overrides them. When StaticHeader is true (the default), Render returns
 * only the header and RenderAdditional returns only the content. When it is false, Render returns
 * null and RenderAdditional returns both together.
 */
using Xamarin.Forms;

namespace NordaLix.UI
{
	public abstract class HeaderRenderer : ContentRenderer
	{
		public bool StaticHeader
		{
			get;set;
		} = true;

		public override View Render(Api.Item item, Parent parent, Page page, Theme.Design design, long index)
        {
			if (!StaticHeader)
			{
				return null;
			}
			return GetHeaderView(item, parent, page, design);
		}

		public override View RenderAdditional(Api.Item item, Parent parent, Page page, Theme.Design design)
		{
			View content = GetContentView(item, parent, page, design);

			// A non-static header is stacked above the content. If only one of the two exists,
			// that one is returned alone.
			if (!StaticHeader)
			{
				View header = GetHeaderView(item, parent, page, design);
				if (header != null)
				{
					if (content != null)
					{
						// This is reached only when both views exist. The transparent vertical
						// stack keeps the header first.
						StackLayout stack = new StackLayout()
						{
							Orientation = StackOrientation.Vertical,
						};
						stack.Children.Add(header);
						stack.Children.Add(content);
						stack.BackgroundColor = Color.Transparent;

						return stack;
					}
					else
					{
						return header;
					}
				}
				else
				{
					return content;
				}
			}

			return content;
		}

		public virtual View GetHeaderView(Api.Item item, Parent parent, Page page, Theme.Design design)
        {
			return null;
        }

		public virtual View GetContentView(Api.Item item, Parent parent, Page page, Theme.Design design)
        {
			return null;
        }


	}
}
