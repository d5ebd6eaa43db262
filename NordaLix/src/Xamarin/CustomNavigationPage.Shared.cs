/*
 * Navigation page that carries a FontFamily setting alongside standard NavigationPage behaviour.
 */
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class CustomNavigationPage : NavigationPage {
        public string FontFamily { get; set; }

        public CustomNavigationPage() { }
    }
}
