/*
 * Sets up the Xamarin.Forms application and its navigation menu. The constructor applies the
 * Pritario light blue theme, initializes NordaLix with this app and its assembly, and removes one
 * cell renderer. It then passes the menu tree from GetMenu to NordaLix.Start, whose page becomes
 * MainPage. GetMenu builds a master item holding a latest feed, category sections, streaming,
 * articles, a tablet-only search and an About entry.
 */
using Pritario;
using NordaLix.Api.iTunes;
using NordaLix.Api.Wordpress;
using NordaLix.Xamarin;
using NordaLix.UI;
using NordaLix.Utils;
using Api = NordaLix.Api;

namespace CalleBex
{
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {

            // The root page of your application

            Pritario.Pritario.PritarioApp(Pritario.Pritario.LIGHT_BLUE);

            // Called before RemoveCellRenderer and Start, so both act on NordaLix after it has
            // this app and assembly.
            NordaLix.NordaLix.Init(this, typeof(App).Assembly);

            NordaLix.NordaLix.RemoveCellRenderer(typeof(SquareIconCellRenderer));

            MainPage = NordaLix.NordaLix.Start(GetMenu()).Page;

        }

        public static string AD_IPHONE = "/00000000/ad-unit-iphone";
        public static string AD_IPAD = "/00000000/ad-unit-ipad";
        public static string AD_ANDROID = "/00000000/ad-unit-android";


        public Api.Item GetMenu()
        {
            // On large screens each of these is null, and its section gets no linked search.
            // Otherwise three separate instances are built, so each section holds its own.
            Api.Item inTheatersSearch = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji="🔍"};
            Api.Item streamingSearch = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji = "🔍" };
            Api.Item latestSearch = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji = "🔍" };


            var menu = new Api.MasterItem("Pritario") { Title = "Pritario" };

            // The feed is filtered by FEEDCATEGORIES, joined into one comma-separated "categories"
            // query value.
            menu.AddChild(new WordpressPosts(Pritario.Pritario.Site, "posts", "posts", "latest") { Title = "Latest", Icon = "icons8_star.png", Linked=latestSearch, Query = new System.Collections.Generic.Dictionary<string, object>() { { "categories", ArrayUtils.ToCSV(Pritario.Pritario.FEEDCATEGORIES) } } });

            menu.AddChild(Pritario.Pritario.Category("In Theaters", "icons8_ticket.png", Pritario.Pritario.INTHEATERS, inTheatersSearch, "intheaters", "review"));

            menu.AddChild(new StreamingItem() { Title = "Streaming", Icon = "icons8_tv.png", Linked = streamingSearch });


            // Articles passes null for its search, so it never gets a linked search.
            menu.AddChild(Pritario.Pritario.Category("Articles", "icons8_news.png", Pritario.Pritario.ARTICLES, null, "articles", "article"));

            // Tablets get a standalone Search entry over REVIEWCATEGORIES, with no Emoji, unlike
            // the linked searches.
            if (PlatformUtilsInterface.IsTablet())
            {
                menu.AddChild(new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.REVIEWCATEGORIES) { Title = "Search", Icon = "icons8_search.png" });
            }

            var info = new PritarioPublisher { Title = "About", Icon = "icons8_like.png" };

            // The Ratings button is added before the About item joins the menu.
            info.AddButton("Ratings", Pritario.Pritario.RATINGS);

            menu.AddChild(info);

            return menu;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
