/*
 * Empty abstract layer over Renderer that page-level renderers derive from.
 */
using Xamarin.Forms;

namespace NordaLix.UI
{
	public abstract class PageRenderer : Renderer
    {




	}
}
