/*
 * Checks the rules the app's jobs rest on by calling the Pritario and NordaLix classes directly
 * instead of through screens. Posts are built from JSON made by Post, and network behaviour runs
 * against FakeSite, a local HttpListener that records request URIs and replies with queued status
 * and body pairs. The tests cover review detection by category, search and paging requests and
 * where paging stops, link-handling precedence, rental and Fandango buttons, content splitting,
 * media embeds and design bits. Shared static state, Wordpress.PostOpen and the Design display
 * bits, is saved and restored around the tests that change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Pritario;
using Xamarin.Forms;
using Xunit;
using P = Pritario.Pritario;

namespace CalleBex.Tests
{
    /// <summary>
    /// The rules the jobs rest on, through the app's own Pritario and NordaLix code.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this static flag makes only the first test
        /// of the class run AppFixture.Start.
        /// </summary>
        static bool started;

        public RuleTests()
        {
            // Forms.Init (platform services) and Pritario's static constructor need the app started once.
            if (!started) { AppFixture.Start(); started = true; }
        }

        /// <summary>
        /// Builds a WordPress REST post with only the fields these tests read: id, type, link,
        /// rendered title, categories, and a meta object that is empty when none is given.
        /// </summary>
        static JObject Post(long id, string title, long[] categories, JObject meta = null) => new JObject
            {
                ["id"] = id, ["type"] = "post", ["link"] = "http://site.example/p/" + id,
                ["title"] = new JObject { ["rendered"] = title },
                ["categories"] = new JArray(categories),
                ["meta"] = meta ?? new JObject(),
            };

        /// <summary>
        /// Body for one page of results: a JSON array of posts with the given ids, each titled
        /// "Post n" and filed under P.REVIEWS only.
        /// </summary>
        static string Answer(params long[] ids) => new JArray(ids.Select(id => Post(id, "Post " + id, new long[] { P.REVIEWS }))).ToString();

        /// <summary>
        /// Body of the 400 reply for a page past the last one; PagingEndsOnlyOnEmptyOrInvalidPage
        /// expects it to end paging instead of raising.
        /// </summary>
        const string InvalidPage = "{\"code\":\"rest_post_invalid_page_number\",\"message\":\"The page number requested is larger than the number of pages available.\",\"data\":{\"status\":400}}";

        [Theory]
        [InlineData(21024, true)]
        [InlineData(3, false)]
        public void PostFromJsonIsReviewOnlyInReviewCategories(long category, bool review)
        {
            // The title carries HTML entities, and the post sits in the category under test plus
            // 10778.
            var post = new WordpressPost(P.Site, Post(1091, "Marley &amp; the Baker&#8217;s Son", new long[] { category, 10778 }));

            // The entities decode: &amp; becomes & and &#8217; becomes U+2019.
            Assert.Equal("Marley & the Baker\u2019s Son", post.Title);
            Assert.True(post.DataLoaded);
            Assert.Equal(new long[] { category, 10778 }, post.GetCategories().ToArray());
            Assert.Equal(review, P.IsReview(post));
            Assert.Equal(!review, P.IsArticle(post));
            // ReviewRenderer claims reviews with priority 3 and declines everything else with -1.
            Assert.Equal(review ? 3 : -1, new ReviewRenderer().CanRender(post, 0));
        }

        [Fact]
        public void PostNotYetLoadedIsNotReview()
        {
            // Built from an id alone, the post has no data yet, so it has no categories and is not
            // classed as a review.
            var post = new WordpressPost(P.Site, "5");

            Assert.False(post.DataLoaded);
            Assert.Empty(post.GetCategories());
            Assert.False(P.IsReview(post));
            Assert.Equal(-1, new ReviewRenderer().CanRender(post, 0));
        }

        [Fact]
        public async Task SearchSendsCategoriesTermAndNextPage()
        {
            using var site = new FakeSite();
            // Page 1 answers posts 1 and 2, and page 2 answers post 3; any later request would get
            // an empty array.
            site.Answers.Enqueue((200, Answer(1, 2)));
            site.Answers.Enqueue((200, Answer(3)));
            var search = new WordpressSearch(new Wordpress(site.Url), new List<long> { P.REVIEWS, P.ARTICLES });

            Assert.True(await search.Search("storm & rain"));
            await search.GetNextChildren();

            // Search and GetNextChildren each made one request. Both carry the same categories
            // (the ids of P.REVIEWS and P.ARTICLES in that order), the unescaped term and 20 per
            // page, with page 1 and then page 2.
            Assert.Equal(2, site.Requests.Count);
            for (int i = 0; i < 2; i++)
            {
                var query = System.Web.HttpUtility.ParseQueryString(site.Requests[i].Query);
                Assert.Equal("/wp-json/wp/v2/posts", site.Requests[i].AbsolutePath);
                Assert.Equal("21024,3", query["categories"]);
                Assert.Equal("storm & rain", query["search"]);
                Assert.Equal("20", query["per_page"]);
                Assert.Equal((i + 1).ToString(), query["page"]);
            }
            // Children from both pages are joined in order and parented to the search, and Page
            // now names the next page to fetch.
            Assert.Equal(new[] { "1", "2", "3" }, search.Children.Select(c => c.Id));
            Assert.All(search.Children, c => Assert.Same(search, c.Parent));
            Assert.Equal(3, search.Page);
        }

        [Theory]
        [InlineData(200, "[]", null)]
        [InlineData(400, InvalidPage, null)]
        [InlineData(400, "{\"code\":\"rest_invalid_param\",\"message\":\"Invalid parameter(s): categories\"}", "Invalid parameter(s): categories")]
        public async Task PagingEndsOnlyOnEmptyOrInvalidPage(int status, string body, string error)
        {
            using var site = new FakeSite();
            // The first page holds one post. The second reply is the case under test: an empty
            // array, the invalid-page error, or another 400 error.
            site.Answers.Enqueue((200, Answer(1)));
            site.Answers.Enqueue((status, body));
            var list = new WordpressPosts(new Wordpress(site.Url), "posts") { Query = new Dictionary<string, object> { { Wordpress.CATEGORIES, P.INTHEATERS } } };
            await list.LoadData();

            if (error == null)
            {
                // Both ending replies give no children and set Page to NOMORE; the third call
                // sends nothing, so the site sees only two requests.
                Assert.Empty(await list.GetNextChildren());
                Assert.Equal(WordpressItemList.NOMORE, list.Page);
                Assert.Empty(await list.GetNextChildren());
                Assert.Equal(2, site.Requests.Count);
            }
            else
            {
                // Any other error reaches the caller with the message from the body, leaves Page
                // at 2 and clears IsLoading.
                var e = await Assert.ThrowsAnyAsync<Exception>(() => list.GetNextChildren());
                Assert.Equal(error, e.Message);
                Assert.Equal(2, list.Page);
                Assert.False(list.IsLoading);
            }
            // The category set in Query is sent on later pages too, and only the first page's post
            // is kept.
            Assert.Equal("5", System.Web.HttpUtility.ParseQueryString(site.Requests[1].Query)["categories"]);
            Assert.Single(list.Children);
        }

        [Theory]
        [InlineData(true, "")]
        [InlineData(false, "storm")]
        public async Task SearchDeclinesBlankTermAndNonSearchLists(bool searchList, string term)
        {
            using var site = new FakeSite();
            var wordpress = new Wordpress(site.Url);
            // Either a search list given a blank term or a plain posts list given a real term;
            // both must decline.
            WordpressPosts list = searchList ? new WordpressSearch(wordpress, P.SEARCHCATEGORIES) : new WordpressPosts(wordpress, "posts");
            list.SearchTerm = "old";
            list.AddChild(new WordpressPost(wordpress, Post(7, "Kept", new long[] { P.REVIEWS })));

            // Search returns false and changes nothing: the old term and child stay, and no
            // request reaches the site.
            Assert.False(await list.Search(term));

            Assert.Equal("old", list.SearchTerm);
            Assert.Equal("7", Assert.Single(list.Children).Id);
            Assert.Empty(site.Requests);
        }

        [Theory]
        [InlineData(0, 0, 2, 2)]
        [InlineData(0, 1, 2, 1)]
        [InlineData(3, 1, 2, 3)]
        public void PostLinkHandlingComesFromPostOpenThenOwnThenParent(long postOpen, long own, long parentChildren, long expected)
        {
            // Precedence: a nonzero Wordpress.PostOpen wins, then the post's own nonzero
            // HandleLinks, then the parent's HandleChildren. Rows: 0,0 falls through to the
            // parent's 2; 0,1 gives own 1; 3,1 gives PostOpen 3.
            var parent = new WordpressPosts(P.Site, "posts") { HandleChildren = parentChildren };
            var post = new WordpressPost(P.Site, Post(8, "Link", new long[] { P.ARTICLES })) { Parent = parent, HandleLinks = own };
            // PostOpen is static, so it is restored in finally to keep the other tests unaffected.
            long saved = Wordpress.PostOpen;
            Wordpress.PostOpen = postOpen;
            try { Assert.Equal(expected, post.HandleLinks); }
            finally { Wordpress.PostOpen = saved; }
        }

        [Fact]
        public async Task PublisherAppsOpenInBrowser()
        {
            var publisher = new PritarioPublisher();

            // LoadData needs no FakeSite here; the publisher ends up with three apps, each
            // parented to it and set to open in the browser.
            await publisher.LoadData();

            Assert.Equal(3, publisher.Children.Count);
            Assert.All(publisher.Children, app => Assert.Same(publisher, app.Parent));
            Assert.All(publisher.Children, app => Assert.Equal((long)HandleType.Browser, app.HandleLinks));
        }

        [Theory]
        [InlineData("+3", true)]
        [InlineData("-3", false)]
        [InlineData("-4", false)]
        public void RentalButtonsOnlyForAcceptableReviewsAndFilledLinks(string acceptability, bool acceptable)
        {
            // Netflix and Hulu links are filled; Prime is empty and DVD holds only spaces, so
            // neither counts. "+3" is acceptable, while "-3" and "-4" are not.
            var meta = new JObject { [P.ACCEPTABILITY] = acceptability, [P.RENTAL_NETFLIX] = "https://www.netflix.com/title/1", ["pritario_rentals_hulu"] = "https://www.hulu.com/x", [P.PRIME] = "", [P.DVD] = "  " };
            var post = new WordpressPost(P.Site, Post(9, "Rentals", new long[] { P.REVIEWS, P.MOVIES }, meta));

            Assert.Equal(acceptable, P.Acceptable(post.Meta));
            var view = new ReviewRenderer().RentalView(post);
            // An acceptable review gets a FlexLayout with one button for each filled link, two
            // here; otherwise RentalView returns null.
            if (acceptable) Assert.Equal(2, ((FlexLayout)view).Children.Count);
            else Assert.Null(view);
        }

        [Theory]
        [InlineData(true, null, true)]
        [InlineData(true, "", true)]
        [InlineData(true, "https://www.fandango.com/marley", false)]
        [InlineData(false, null, false)]
        public void InTheatersReviewGetsFandangoSearchWhenLinkMissing(bool inTheaters, string stored, bool searched)
        {
            var meta = new JObject { [P.ACCEPTABILITY] = "+2" };
            // When the Fandango value is missing or empty, RentalView writes P.Fandango(title)
            // into the meta of an in-theaters review. A stored link is kept, and a review not in
            // theaters gets no view.
            if (stored != null) meta[P.FANDANGO] = stored;
            long[] categories = inTheaters ? new[] { P.REVIEWS, P.INTHEATERS } : new[] { P.REVIEWS };
            var post = new WordpressPost(P.Site, Post(10, "Marley &amp; the Moon", categories, meta));

            var view = new ReviewRenderer().RentalView(post);

            string link = (string)post.Meta.Get(P.FANDANGO);
            if (searched)
            {
                Assert.Equal(P.Fandango("Marley & the Moon"), link);
                // The decoded title is URL-encoded into the q parameter: spaces become %20 and &
                // becomes %26.
                Assert.Contains("&q=Marley%20%26%20the%20Moon&", link);
            }
            else Assert.Equal(stored, link);
            // In theaters, the Fandango button is the only child.
            if (inTheaters) Assert.Single(((FlexLayout)view).Children);
            else Assert.Null(view);
        }

        /// <summary>
        /// Each expected string is heading|text. When Violence: is present, an empty "Content:"
        /// block comes first and the text splits into a block at each heading, with missing full
        /// stops added and entities decoded. Without Violence: the whole text stays in one
        /// "Content:" block, and whitespace-only content adds nothing.
        /// </summary>
        [Theory]
        [InlineData("Dominant Worldview and Other Worldview Content/Elements: Christian worldview. Foul Language: None Violence: Peril &amp; danger Sex: None. Nudity: None.",
            "Content:|", "Dominant Worldview and Other Worldview Content/Elements:|Christian worldview.", "Foul Language:|None.", "Violence:|Peril & danger.", "Sex:|None.", "Nudity:|None.")]
        [InlineData("Violence: Some peril. Nudity: None", "Content:|", "Violence:|Some peril.", "Nudity:|None.")]
        [InlineData("Sex: None. Nudity: Brief &amp; mild", "Content:|Sex: None. Nudity: Brief & mild")]
        [InlineData("  ")]
        public void ContentSplitsAtHeadingsOnlyWithViolence(string content, params string[] expected)
        {
            var post = new WordpressPost(P.Site, Post(11, "Content", new long[] { P.REVIEWS }, new JObject { [P.CONTENT] = content }));
            var stack = new StackLayout();

            new ReviewRenderer().AddContentView(NordaLix.NordaLix.Design, stack, post, "Content");

            // Each block is a StackLayout holding a heading Label and then an AdvancedLabel with
            // the text.
            var shown = stack.Children.Cast<StackLayout>().Select(text =>
                ((Label)text.Children[0]).Text + "|" + ((AdvancedLabel)text.Children[1]).HtmlText);
            Assert.Equal(expected, shown);
        }

        [Theory]
        [InlineData("https://www.youtube.com/watch?v=PRtr0001ab")]
        [InlineData("https://www.youtube.com/watch?v=PRtr0001ab&t=30&t=45")]
        public void ReviewMediaEmbedsYouTubeBeforeFacebook(string watch)
        {
            // Both a YouTube and a Facebook link are set. Only one view results, and its HTML
            // embeds YouTube alone, using the v id and dropping the other query parameters.
            var meta = new JObject { [P.YOUTUBE] = watch, [P.FACEBOOK] = "https://www.facebook.com/video.php?v=1" };
            var post = new WordpressPost(P.Site, Post(12, "Media", new long[] { P.REVIEWS }, meta));
            var views = new List<View>();

            new ReviewRenderer().MediaView(NordaLix.NordaLix.Design, post, views);

            Assert.Single(views);
            // The embed HTML is read from the web view that NordaLix.CurrentWebView holds after
            // MediaView.
            string html = ((HtmlWebViewSource)NordaLix.NordaLix.CurrentWebView.Source).Html;
            Assert.Contains("<iframe src=\"https://www.youtube.com/embed/PRtr0001ab\"", html);
            Assert.DoesNotContain("facebook", html);
        }

        [Fact]
        public void PritarioAppAddsDescriptionToCellsKeepingDefaults()
        {
            // Design is shared app state, so its cell and page bits are saved here and restored in
            // finally.
            Design design = NordaLix.NordaLix.Design;
            int cell = design.CellDisplay, page = design.PageDisplay;
            // Cells start with title, date and owner but no description; PritarioApp must add
            // description, keep these three and not add rating.
            design.CellDisplay = Design.SHOW_TITLE | Design.SHOW_DATE | Design.SHOW_OWNER;
            try
            {
                P.PritarioApp(P.LIGHT_BLUE);

                foreach (int bit in new[] { Design.SHOW_TITLE, Design.SHOW_DESCRIPTION, Design.SHOW_DATE, Design.SHOW_OWNER })
                    Assert.True(design.CheckCell(Design.FROMDESIGN, bit), "cell bit " + bit);
                Assert.False(design.CheckCell(Design.FROMDESIGN, Design.SHOW_RATING));
                Assert.True(design.CheckPage(Design.FROMDESIGN, Design.SHOW_DESCRIPTION));
                Assert.Equal(P.LIGHT_BLUE, design.BarColor);
            }
            finally { design.CellDisplay = cell; design.PageDisplay = page; }
        }

        /// <summary>
        /// A WordPress site on a free loopback port: records each request and gives the queued answers in
        /// turn (an empty page once they run out).
        /// </summary>
        sealed class FakeSite : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            public readonly string Url;
            public readonly List<Uri> Requests = new List<Uri>();
            public readonly Queue<(int, string)> Answers = new Queue<(int, string)>();

            public FakeSite()
            {
                // Port 0 makes the OS choose a free port. The probe is stopped so that
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add(Url + "/");
                listener.Start();
                // Serve runs on a pool thread until the listener closes.
                Task.Run(Serve);
            }

            async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContextAsync throws once Dispose closes the listener, which ends the
                    // loop.
                    try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
                    (int status, string body) = (200, "[]");
                    // The server thread and the test both use Requests and Answers, so this thread
                    // changes them only under one lock.
                    lock (Requests)
                    {
                        Requests.Add(context.Request.Url);
                        if (Answers.Count > 0) (status, body) = Answers.Dequeue();
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json; charset=UTF-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response sends it to the client.
                    context.Response.Close();
                }
            }

            public void Dispose() => listener.Close();
        }
    }
}
