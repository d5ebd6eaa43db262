/*
 * Hosts opened items on a navigation stack. The first item reuses a placeholder page pushed at
 * construction, and later items push new pages. Display loads and renders each item into its page,
 * or shows a retry view if that fails. Each displayed page gets a PageRefreshNotifier, whose
 * HandleRefresh clears the item and redisplays it through Refresh. NordaLixNavigationPage pauses
 * shared media when it is hidden and resumes it when it is shown.
 */
using System.Threading.Tasks;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using NordaLix.Xamarin;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public class NordaLixNavigationPage : NavigationPage
    {
        protected override void OnDisappearing()
        {
            NordaLix.PauseMedia();
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            NordaLix.ResumeMedia();
        }
    }


    public class NavParent : Parent
    {
        public NavigationPage Navigator { get; set; }
        public ContentPage FirstPage { get; set; }
        public bool FirstTime { get; set; } = true;
        public bool IsModal { get; set; }

        public Design Design { get; set; }

        public override Page Page => Navigator;

        public override INavigation Navigation => Navigator.Navigation;

        public NavParent() : this(new NordaLixNavigationPage())
        { }

        public NavParent(NavigationPage navigator) : this(navigator, NordaLix.Design)
        { }
        public NavParent(NavigationPage navigator, Design design)
        {
            Design = design;
            Navigator = navigator;
            Navigator.BarBackgroundColor = design.BarColor;
            Navigator.BarTextColor = design.BarTextColor;
            Navigator.BackgroundColor = design.NavBackgroundColor;
            // A navigator that already has a root page gets no placeholder, so every open on it
            // pushes a new page.
            if (Navigator.RootPage == null)
            {
                FirstPage = new ContentPage { Title = "", BackgroundColor = Color.Transparent, Content = new StackLayout { BackgroundColor = Color.Transparent } };
                navigator.PushAsync(FirstPage);
            }
            else FirstTime = false;
        }

        public override bool FirstOpen()
        {
            return FirstTime;
        }

        public override async Task<bool> OpenImplementation(Item item, Design design, Renderer renderer)
        {
            ContentPage page;
            // The placeholder is used only once; clearing FirstTime makes the next open push a new
            // page.
            if (FirstTime)
            {
                page = FirstPage;
                page.Title = item.Title == null ? "" : item.Title;
                FirstTime = false;
            }
            else {
                page = new ContentPage { Title = item.Title == null ? "" : item.Title, BackgroundColor = Color.Transparent, Content = new StackLayout { BackgroundColor = Color.Transparent } };
                Navigator.PushAsync(page);
            }
            // Display is not awaited, so this returns true before the item has loaded or rendered.
            Display(page, item, design, renderer);
            return true;
        }

        public async Task<bool> Display(ContentPage page, Item item, Design design, Renderer renderer)
        {
            try {
                var loaded = await NordaLix.Load(item);
                // A search item is rendered even when Load reports false. Any other unloaded item
                // reaches the retry view through the catch below.
                if (loaded || item.IsSearch) {
                    page.Content = NordaLix.Render(item, this, page, design, renderer);
                    page.BindingContext = new PageRefreshNotifier(this, page, item, design, renderer);
                    page.Title = item.Title;
                    // Clearing first stops buttons from piling up when a refresh displays the page
                    // again. At most one button is added: Close for modal stacks, otherwise the
                    // linked item, otherwise a share button for a single item that has a link.
                    page.ToolbarItems.Clear();
                    if (IsModal)
                    {
                        page.ToolbarItems.Add(new ToolbarItem { Text = "Close", Command = new Command(async () => { Navigation.PopModalAsync(); }) });
                    }
                    else if (item.Linked != null)
                    {
                        page.ToolbarItems.Add(new ToolbarItem { Text = item.Linked.Emoji.Blank() ? item.Linked.Title : item.Linked.Emoji, Command = new Command(async () => { NordaLix.Open(item.Linked, this, design); }) });
                    }
                    else if (NordaLix.ShareButton && item.IsSingle && !item.Link.Blank())
                        page.ToolbarItems.Add(new ToolbarItem { Text = "⇧", Command = new Command(async () => { UIUtils.OpenIn(page, item.Link); }) });
                    return true;
                }
                else
                {
                    throw new System.Exception("Item not loaded");
                }

            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                System.Console.WriteLine(ex.StackTrace);
                // The retry view replaces the page content and carries the exception message.
                // Returning false tells callers that the item was not shown.
                var retryrenderer = new RetryRenderer(renderer) { Error = ex.Message};
                page.Content = retryrenderer.Render(item, this, page, design);
                return false;
            }
        }

        public override async Task<bool> Refresh(Item item, Design design, Renderer renderer)
        {
            item.Clear();
            try
            {
                // The cast requires the current page to be a ContentPage. Any failure is caught
                // below, and Refresh reports true either way.
                await Display((ContentPage)Navigator.CurrentPage, item, design, renderer);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                System.Console.WriteLine(ex.StackTrace);
            }
            return true;
        }
    }

    public class PageRefreshNotifier : RefreshNotifier
    {
        protected NavParent Parent;
        protected ContentPage Page;
        protected Item Item;
        protected Renderer Renderer;
        protected Design Design;
        /// <summary>
        /// Keeps what HandleRefresh needs to rerun Parent.Refresh. The stored Page is not used
        /// there, because Refresh redisplays on the navigator's current page.
        /// </summary>
        public PageRefreshNotifier(NavParent parent, ContentPage page, Item item, Design design, Renderer renderer)
        {
            Parent = parent;
            Page = page;
            Item = item;
            Renderer = renderer;
            Design = design;
        }

        public override async Task<bool> HandleRefresh()
        {
            return await Parent.Refresh(Item, Design, Renderer);
        }
    }

}
