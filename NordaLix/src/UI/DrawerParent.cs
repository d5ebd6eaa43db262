/*
 * Hosts opened items in a master-detail page. The first opened item becomes the drawer's master
 * list. Later items either stack inside the drawer on tablets or replace the detail with a new
 * navigation stack. The constructor installs a placeholder master, and FirstOpen stays true until
 * OpenImplementation replaces it. Master and Detail read and write through Drawer, so Drawer must
 * be set before either is used.
 */
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class DrawerParent : Parent
    {
        public bool OpenListsInDrawer {  get; set; }
        public bool SecondOpenInDrawer { get; set; }

        public MasterDetailPage Drawer { get; set; }
        public NavigationPage Master { get { return (NavigationPage)Drawer.Master; } set { Drawer.Master = value; } }
        public NavigationPage Detail { get { return (NavigationPage)Drawer.Detail; } set { Drawer.Detail = value; } }

        public override INavigation Navigation => Detail.Navigation;

        public override Page Page => Drawer;

        public ContentPage InitialMaster;

        /// <summary>
        /// The chained constructor assigns Drawer before this body runs, and the Master and Detail
        /// setters rely on that.
        /// </summary>
        public DrawerParent() : this(new MasterDetailPage())
        {
            InitialMaster = MasterPage();
            Master = MasterNav(InitialMaster);
            Detail = new NavigationPage(new ContentPage()) { Title = "", BarTextColor = NordaLix.Design.BarTextColor, BarBackgroundColor = NordaLix.Design.BarColor, BackgroundColor = NordaLix.Design.NavBackgroundColor };
        }

        public DrawerParent(MasterDetailPage drawer)
        {
            Drawer = drawer;
        }

        public override bool FirstOpen()
        {
            // This is a reference comparison, so it stays true only until the placeholder master
            // is replaced.
            return Master.RootPage == InitialMaster;
        }

        public ContentPage MasterPage()
        {
            return MasterPage("");
        }
        public ContentPage MasterPage(string title)
        {
            return new ContentPage { Title = title, BackgroundColor = NordaLix.ContrastDesign.NavBackgroundColor };
        }

        public NavigationPage MasterNav(ContentPage page)
        {
            return new NavigationPage(page) { Title = "☰", BarTextColor = NordaLix.ContrastDesign.BarTextColor, BarBackgroundColor = NordaLix.ContrastDesign.BarColor, BackgroundColor = NordaLix.ContrastDesign.NavBackgroundColor };
        }


        /// <summary>
        /// Loads the item before rendering it into the page. A linked item adds a toolbar button
        /// that shows its emoji, or its title when the emoji is blank.
        /// </summary>
        public async Task<bool> Display(Item item, Renderer renderer, ContentPage page, Design design)
        {
            await NordaLix.Load(item);
            page.Content = NordaLix.Render(item, this, page, design, renderer);
            if (item.Linked != null)
            {
                page.ToolbarItems.Add(new ToolbarItem { Text = item.Linked.Emoji.Blank() ? item.Linked.Title : item.Linked.Emoji , Command = new Command(async () => { NordaLix.Open(item.Linked, this, design); }) });
            }
            return true;
        }

        public override async Task<bool> OpenImplementation(Item item, Design design, Renderer renderer)
        {
            if (FirstOpen())
            {
                var page = MasterPage(item.Title);
                // Replacing Master here makes FirstOpen false. Opening the first child below
                // therefore takes the later-open path instead of replacing the master again.
                Master = MasterNav(page);
                Drawer.IsPresented = false;
                Display(item, renderer, page, NordaLix.ContrastDesign);
                if (item.Children.Count > 0) Open(item.Children[0], design, renderer);
            }
            else { 
                // Only tablets keep non-single items in the drawer. With SecondOpenInDrawer, they
                // stay there only while the master stack is at its root page.
                if (Device.Idiom == TargetIdiom.Tablet && !item.IsSingle && ((OpenListsInDrawer) || (SecondOpenInDrawer && Master.RootPage == Master.CurrentPage)))
                {
                        var page = MasterPage(item.Title);
                        Master.PushAsync(page);
                        Display(item, renderer, page, NordaLix.ContrastDesign);                    
                }
                else
                {
                    Drawer.IsPresented = false;
                    // Each such open builds a fresh navigation stack with the default design and
                    // swaps it in as the detail, replacing the previous one.
                    var parent = new NavParent();
                    await parent.Open(item, NordaLix.Design, renderer);
                    Detail = parent.Navigator;
                }
            }

            return true;
        }


    }
}
