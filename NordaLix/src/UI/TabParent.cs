/*
 * Parent backed by a TabbedPage. The tabbed page itself is the Page, while navigation uses the
 * selected tab's own Navigation, so pushes land inside that tab. FirstOpen always returns true.
 */
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class TabParent : Parent
    {
        public TabbedPage Tabs { get; set; }

        public override Page Page
        {
            get
            {
                return Tabs;
            }

        }

        public override INavigation Navigation
        {
            get
            {
                return Tabs.CurrentPage.Navigation;
            }
        }

        public TabParent()
        {
            Tabs = UIUtils.TabbedPage();
        }

        public TabParent(TabbedPage tabs)
        {
            Tabs = tabs;
        }

        public override bool FirstOpen()
        {
            return true;
        }

    }
}
