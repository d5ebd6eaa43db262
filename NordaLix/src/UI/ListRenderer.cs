/*
 * Empty abstract layer; list renderers inherit everything from PageRenderer.
 */
using Xamarin.Forms;

namespace NordaLix.UI
{
	public abstract class ListRenderer:PageRenderer
    {




	}
}
