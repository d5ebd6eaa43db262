using Pritario;
using NordaLix;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.HtmlView;
using NordaLix.Utils;
using NordaLix.Xamarin;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace CalleBex
{
    public partial class App : Application
    {
        /// <summary>
        /// The static constructor sets the ad unit paths once, before the first App instance is
        /// built.
        /// </summary>
        static App()
        {
            AD_IPHONE = "/NETWORK_CODE/AD_UNIT_IPHONE";
            AD_IPAD = "/NETWORK_CODE/AD_UNIT_IPAD";
            AD_ANDROID = "/NETWORK_CODE/AD_UNIT_ANDROID";
        }

        public App()
        {
            // Runs first so the site settings used by GetMenu, such as Site and the category
            // lists, are set before any item reads them.
            Pritario.Pritario.PritarioApp(Pritario.Pritario.LIGHT_BLUE);

            // Init must come before Start, since Start builds pages from the menu through the
            // initialized framework.
            NordaLix.NordaLix.Init(this, Assembly.GetExecutingAssembly());
            
            this.MainPage = NordaLix.NordaLix.Start(GetMenu()).Page;
        }

        public Item GetMenu()
        {
            Item search = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji = "🔍" };
            // Each search entry is its own instance and is null on large screens, so the Linked
            // slot only gets a search shortcut on smaller screens.
            Item searchStreaming = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji = "🔍" };
            Item searchToo = PlatformUtilsInterface.IsLarge() ? null : new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.SEARCHCATEGORIES) { Title = "Search", Icon = "icons8_search.png", Emoji = "🔍" };

            MasterItem menu = new MasterItem("Pritario") { Title = "Pritario" };
            menu.AddChild(new WordpressPosts(Pritario.Pritario.Site, "posts", "posts", "latest") { Title = "Latest", Icon = "icons8_star.png", Linked = searchToo, Query = new Dictionary<string, object>() {
                        { Wordpress.CATEGORIES, ArrayUtils.ToCSV(Pritario.Pritario.FEEDCATEGORIES) }
            } });
            menu.AddChild(Pritario.Pritario.Category("In Theaters", "icons8_ticket.png", Pritario.Pritario.INTHEATERS, search, "intheaters", "review"));
            menu.AddChild(new Pritario.SteamingItem() { Title = "Streaming", Icon = "icons8_tv.png", Linked = searchStreaming });
            menu.AddChild(Pritario.Pritario.Category("Articles", "icons8_news.png", Pritario.Pritario.ARTICLES, null, "articles", "article"));
            // Tablets get a separate search entry in the menu itself, searching review categories
            // instead of the search categories the linked entries use.
            if (PlatformUtilsInterface.IsTablet()) {
                menu.AddChild(new WordpressSearch(Pritario.Pritario.Site, Pritario.Pritario.REVIEWCATEGORIES) { Title = "Search", Icon = "icons8_search.png" });
            }
            menu.AddChild(new Pritario.PritarioPublisher() { Title = "Donate", Icon = "icons8_like.png" });

            return menu;
        }
    }
}
