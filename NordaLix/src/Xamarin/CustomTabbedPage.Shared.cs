/*
 * Tabbed page subclass that adds no members of its own to TabbedPage.
 */
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class CustomTabbedPage : TabbedPage {
        public CustomTabbedPage() { }
    }
}
