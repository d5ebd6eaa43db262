/*
 * Declares an app header renderer that inherits HeaderRenderer unchanged and adds no members of
 * its own.
 */
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.Utils;
using NordaLix.UI.Theme;

namespace NordaLix.UI
{
	public class AppHeaderRenderer : HeaderRenderer
	{
    }
}
