/*
 * Starts the app as a phone and as a tablet and checks the first screen: on a phone, five tabs
 * with Latest open; on a tablet, a menu drawer beside Latest that lists numbered icon entries and
 * has no tabs.
 */
using Xunit;

namespace CalleBex.Tests
{
    public class StartTests
    {
        [Fact]
        public void PhoneShowsFiveTabsWithLatestOpen()
        {
            string screen = AppFixture.Start();
            Assert.Contains("== Latest ==", screen);
            foreach (string tab in new[] { "tab 1: Latest", "tab 2: In Theaters", "tab 3: Streaming", "tab 4: Articles", "tab 5: About" })
                Assert.Contains(tab, screen);
            Assert.DoesNotContain("tab 6", screen);
        }

        [Fact]
        public void TabletShowsDrawerWithSearchBesideLatest()
        {
            AppFixture.Start(tablet: true);
            string menu = AppFixture.Run("menu");
            Assert.Contains("== Latest ==", menu);
            foreach (string entry in new[] { "[1] image: icons8_star.png", "[5] image: icons8_search.png", "[6] image: icons8_like.png" })
                Assert.Contains(entry, menu);
            Assert.DoesNotContain("tab 1:", menu);
        }
    }
}
