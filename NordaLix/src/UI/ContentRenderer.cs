/*
 * Renderer base whose extra-view hook returns null unless a subclass overrides it.
 */
using Xamarin.Forms;

namespace NordaLix.UI
{
	public abstract class ContentRenderer:Renderer
	{
		public virtual View RenderAdditional(Api.Item item, Parent parent, Page page, Theme.Design design)
        {
			return null;
        }
	}
}
