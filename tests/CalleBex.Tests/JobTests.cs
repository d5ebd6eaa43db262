/*
 * Drives the app end to end through AppFixture: Start returns the first screen as text, and each
 * Run command (tab, tap, scroll, tool, choose, search, back, refresh) returns the screen that
 * follows. Each test starts afresh, then checks order, counts and links by searching that text.
 * Numbered entries appear as "[n] " and taps address them by that number, so some tests read the
 * number off the screen with a regex before tapping.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace CalleBex.Tests
{
    /// <summary>
    /// One short test a job, run through the app as a user runs it: MainActivity on the text
    /// device against the server replacement.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void LatestLoadsNewestFirstAndPagesOnceToTheEnd()
        {
            string first = AppFixture.Start();
            // Newest first: The Storm Beyond the Hills must come before Storm Season on the first
            // page, and a review entry offers Read Review....
            Assert.True(first.IndexOf("The Storm Beyond the Hills") < first.IndexOf("Storm Season"));
            Assert.Contains("Read Review...", first);
            Assert.DoesNotContain("City of Echoes", first);

            // A scroll loads the next page. Each title from it must appear exactly once, so the
            // first page is not repeated, and numbering stops at entry 25.
            string scrolled = AppFixture.Run("scroll");
            Assert.Single(Regex.Matches(scrolled, "City of Echoes"));
            Assert.Single(Regex.Matches(scrolled, "Summer Camp Chronicles"));
            Assert.Contains("[25] ", scrolled);
            Assert.DoesNotContain("[26] ", scrolled);

            // A second scroll at the end adds no entry, and a refresh shows only the first page
            // again.
            Assert.DoesNotContain("[26] ", AppFixture.Run("scroll"));
            Assert.DoesNotContain("City of Echoes", AppFixture.Run("refresh"));
        }

        [Fact]
        public void ReviewPageShowsHeaderPagesAndContent()
        {
            AppFixture.Start();
            AppFixture.Run("tab 2");
            // Tab 2 is In Theaters; tapping its first entry opens that review.
            string review = AppFixture.Run("tap 1");
            Assert.Contains("== The Storm Beyond the Hills ==", review);
            Assert.Contains("carousel: 3 pages", review);
            Assert.Contains("\"A MOVING TALE OF FAITH UNDER PRESSURE\"", review);
            Assert.Contains("image: resource Pritario.Images.4stars.png", review);
            Assert.Contains("embeds: https://www.youtube.com/embed/", review);
            Assert.Contains("Watch The Storm Beyond the Hills:", review);
            Assert.Contains("What You Need To Know:", review);
            Assert.Contains("Violence:", review);
            // Skips the first four frame colours and takes the next four, the row this test treats
            // as Violence; only the second of them differs from the grey.
            var violence = Regex.Matches(review, "frame: (#[0-9A-F]+)").Select(m => m.Groups[1].Value).Skip(4).Take(4);
            Assert.Equal(new[] { "#FFA9A9A9", "#FFC0392B", "#FFA9A9A9", "#FFA9A9A9" }, violence);
            Assert.Contains("More Detail:", review);

            // Entry numbers depend on content, so the rental button and the showtimes link are
            // found by regex and tapped by their number; each tap must report an open.
            string rental = Regex.Match(review, @"\[(\d+)\] image button: resource BelviLix.Images.rentals.fandangosquare.png").Groups[1].Value;
            Assert.StartsWith("open: ", AppFixture.Run("tap " + rental));
            string link = Regex.Match(review, @"\[(\d+)\] link: .* -> https://www.filmreviews.example/showtimes").Groups[1].Value;
            Assert.StartsWith("open: https://www.filmreviews.example/showtimes", AppFixture.Run("tap " + link));
        }

        [Fact]
        public void StreamingListsProvidersAndEachOnlyItsPosts()
        {
            AppFixture.Start();
            string providers = AppFixture.Run("tab 3");
            foreach (string provider in new[] { "Disney+", "Netflix", "Prime", "Hulu", "HBO Max", "Paramount+", "Apple TV+" })
                Assert.Contains(provider, providers);
            // No eighth entry: the seven providers are the whole list.
            Assert.DoesNotContain("[8] ", providers);

            string netflix = AppFixture.Run("tap 2");
            Assert.Contains("== Netflix ==", netflix);
            // The Netflix page lists its two posts in this order and has no third entry.
            Assert.True(netflix.IndexOf("Storm Season") < netflix.IndexOf("The Quiet Year"));
            Assert.DoesNotContain("[3] ", netflix);
            Assert.Contains("== Storm Season ==", AppFixture.Run("tap 1"));
        }

        [Fact]
        public void ArticleOpensItsLinkInAWebViewAndShares()
        {
            AppFixture.Start();
            AppFixture.Run("tab 4");
            string article = AppFixture.Run("tap 1");
            Assert.Contains("web: " + AppFixture.Site + "/articles/five-films-to-watch-this-summer/", article);
            // The article page has a toolbar item whose menu offers Share Link as choice 2, which
            // shares the same URL the web view loads.
            Assert.Contains("tool 1: ⇧", article);
            Assert.Contains("choose 2: Share Link", AppFixture.Run("tool 1"));
            Assert.Contains("share: Share Link " + AppFixture.Site + "/articles/five-films-to-watch-this-summer/", AppFixture.Run("choose 2"));

            // Back on the list, the third article has no web link, so it opens as a plain page
            // with neither web view nor toolbar item.
            AppFixture.Run("back");
            string plain = AppFixture.Run("tap 3");
            Assert.Contains("== A Note to Our Readers ==", plain);
            Assert.DoesNotContain("web: ", plain);
            Assert.DoesNotContain("tool 1:", plain);
        }

        [Fact]
        public void SearchListsMatchingPostsAndIgnoresABlankTerm()
        {
            AppFixture.Start();
            AppFixture.Run("tab 2");
            // On the In Theaters tab, tool 1 opens the search bar.
            Assert.Contains("search bar:", AppFixture.Run("tool 1"));
            string storm = AppFixture.Run("search storm");
            Assert.Contains("The Storm Beyond the Hills", storm);
            // Matches come in the same order as on the lists, newest first.
            Assert.True(storm.IndexOf("The Storm Beyond the Hills") < storm.IndexOf("Storm Season"));
            Assert.True(storm.IndexOf("Storm Season") < storm.IndexOf("Eye of the Storm"));
            Assert.DoesNotContain("Midnight Harbor", storm);
            string one = AppFixture.Run("search lighthouse");
            Assert.Contains("The Lighthouse Keeper", one);
            Assert.DoesNotContain("Storm Season", one);
            // A term of two spaces is ignored, so the lighthouse result stays and tap 1 still
            // opens it.
            Assert.Contains("The Lighthouse Keeper", AppFixture.Run("search  "));
            Assert.Contains("== The Lighthouse Keeper ==", AppFixture.Run("tap 1"));
        }

        [Fact]
        public void AboutShowsButtonsAndThePublishersApps()
        {
            AppFixture.Start();
            string about = AppFixture.Run("tab 5");
            Assert.Contains("Pritario® is a 501c3 non-profit.", about);
            foreach (string button in new[] { "Website", "Terms", "Privacy", "Ratings" })
                Assert.Contains("button: " + button, about);
            Assert.DoesNotContain("Remove Ads", about);
            Assert.DoesNotContain("Logout", about);
            Assert.Contains("More Apps From Pritario®:", about);
            Assert.Contains("Pritario Podcast", about);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // The expected version is the android:versionName attribute of the AndroidManifest.xml
            // in the test output directory, and the screen must end that line right after it.
            string version = (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute(android + "versionName");
            Assert.Contains("Version: " + version + Environment.NewLine, about);

            string ratings = Regex.Match(about, @"\[(\d+)\] button: Ratings").Groups[1].Value;
            Assert.Contains("open: https://www.filmreviews.example/ratings", AppFixture.Run("tap " + ratings));
            // \S+ accepts any path before app-reviews.png; tapping that image must open its store
            // page.
            string app = Regex.Match(about, @"\[(\d+)\] image: \S+app-reviews.png").Groups[1].Value;
            Assert.Contains("open: https://play.google.com/store/apps/details?id=", AppFixture.Run("tap " + app));
        }
    }
}
