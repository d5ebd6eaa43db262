/*
 * Static factories and helpers for building Xamarin.Forms views styled by a
 * NordaLix.UI.Theme.Design. Each styled factory has a short overload that passes NordaLix.Design
 * to the full overload, so the styling is set in one place. Other helpers turn off list selection,
 * offer a browser-or-share choice for a link, and convert colours to hex. There are also builders
 * for fixed layouts: a 16:9 frame, a circle, a centring grid and an empty transparent frame.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public static class UIUtils {

        public static void DisableSelect(ListView listView) {
            // Every call adds one more handler. The handler clears SelectedItem after each
            // selection, so rows do not remain selected.
            listView.ItemSelected += disableSelect;
        }

        static void disableSelect(object sender, SelectedItemChangedEventArgs e) {
            ((ListView)sender).SelectedItem = null;
        }

        public static async Task<bool> OpenIn(Page page, string url) {
            return await OpenIn(page, url, "Open In Browser", "Share Link", "Cancel");
        }
        
        public static async Task<bool> OpenIn(Page page, string url, string browser, string share, string cancel) {
            // The sheet has no title and no destructive button. The chosen label is compared with
            // browser and share, so those two labels must differ. Cancel or dismissal matches
            // neither label and returns false.
            var action = await page.DisplayActionSheet(null, cancel, null, new string[] { browser, share });
            if (action == browser) {
                PlatformUtilsInterface.OpenUrl(url);
            } else if (action == share) {
                // The share request is not awaited, so this method returns true before the share
                // sheet finishes.
                Share.RequestAsync(new ShareTextRequest {
                    Uri = url,
                    Title = share
                });
            } else return false;
            return true;
        }

        public static global::NordaLix.UI.AspectFrame AspectFrame(View content) {
            var frame = new global::NordaLix.UI.AspectFrame {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Margin = 0,
                CornerRadius = 0,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = content
            };
            frame.AspectView.PercentageWidth = 100;
            // Written as doubles because integer 16 / 9 would give 1.
            frame.AspectView.AspectRatio = 16d / 9d;
            return frame;
        }

        public static Frame Circle(int diameter, Color background) {
            // Uses integer division, so an odd diameter such as 25 gives a radius of 12. A corner
            // radius of half the size is what makes the square frame round.
            var radius = diameter / 2;

            return new Frame
            {
                CornerRadius = radius,
                HeightRequest = diameter,
                WidthRequest = diameter,
                MinimumHeightRequest = diameter,
                MinimumWidthRequest = diameter,
                Padding = 0,
                Margin = 0,
                IsClippedToBounds = true,
                BackgroundColor = background,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
        }


        public static View Center(View content) {
            var grid = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // The outer Auto rows and columns hold nothing, so they collapse to zero. The star
            // cell at column 1, row 1 then takes the whole grid, and the content is placed inside
            // it according to its own layout options.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            grid.Children.Add(content, 1, 1);
            return grid;
        }


        public static Frame Blank() {
            return new Frame {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HasShadow = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = 0,
                Margin = 0,
                IsClippedToBounds = true
            };
        }

        /// <summary>
        /// The one-argument factories take their colours and fonts from NordaLix.Design.
        /// </summary>
        public static Button Button(string text) {
            return Button(text, NordaLix.Design);
        }

        /// <summary>
        /// Only the text, background colour and text colour are set; every other property keeps the
        /// Button default.
        /// </summary>
        public static Button Button(string text, global::NordaLix.UI.Theme.Design design) {
            return new Button {
                Text = text,
                BackgroundColor = design.ButtonColor,
                TextColor = design.ButtonTextColor
            };
        }

        public static AdvancedTabbedPage TabbedPage() {
            return TabbedPage(NordaLix.Design);
        }

        public static AdvancedTabbedPage TabbedPage(global::NordaLix.UI.Theme.Design design) {
            return new AdvancedTabbedPage {
                BarBackgroundColor = design.TabsColor,
                SelectedTabColor = design.TabsSelectColor,
                UnselectedTabColor = design.TabsTextColor
            };
        }

        public static string ToHex(Color color) {
            // The colour's 0–1 components are scaled to 0–255 and truncated, then passed in R, G,
            // B, A order. For example, R 0.5 gives 127.
            return global::NordaLix.Utils.HtmlUtils.ToHex((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255));
        }

        public static Label LabelBody(string text) {
            return LabelBody(text, NordaLix.Design);
        }

        public static Label LabelBody(string text, global::NordaLix.UI.Theme.Design design) {
            return new Label {
                Font = design.BodyFont,
                FontFamily = design.BodyFontFamily,
                TextColor = design.BodyColor,
                Text = text,
            };
        }

        public static Label LabelTitle(string text) {
            return LabelTitle(text, NordaLix.Design);
        }

        public static Label LabelTitle(string text, global::NordaLix.UI.Theme.Design design) {
            return new Label {
                Font = design.TitleFont,
                FontFamily = design.TitleFontFamily,
                TextColor = design.TitleColor,
                Text = text,
            };
        }

        public static View LabelStar(double rating)
        {
            return LabelStar(rating, NordaLix.Design);
        }

        public static View LabelStar(double rating, global::NordaLix.UI.Theme.Design design)
        {
            return LabelStar(rating, design, 5);
        }

        public static View LabelStar(double rating, global::NordaLix.UI.Theme.Design design, double max)
        {
            // FontSize is read only after this initializer has applied design.TitleFont, so the
            // width calculation below uses the title size.
            var label = new Label
            {
                Font = design.TitleFont,
                FontFamily = design.TitleFontFamily,
                TextColor = design.TitleColor,
                Text = "★★★★★",
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                MaxLines = 1
            };
            // max cancels out, so the width is simply rating × FontSize: a rating of 3.5 at font
            // size 14 gives 49. The text is always five stars, kept on one line by NoWrap and
            // MaxLines.
            label.WidthRequest = (1.0 * max * rating) * label.FontSize / max;
            return label;
        }

        public static NavigationPage NavigationPage() {
            return NavigationPage(null);
        }

        public static NavigationPage NavigationPage(ContentPage page) {
            return NavigationPage(page, NordaLix.Design);
        }

        public static NavigationPage NavigationPage(ContentPage page, global::NordaLix.UI.Theme.Design design) {
            // A null page, which is what the parameterless overload passes, creates an empty
            // navigation stack. The bar and background colours are then applied from the design in
            // either case.
            var nav = page == null ? new NavigationPage() : new NavigationPage(page);
            nav.BarBackgroundColor = design.BarColor;
            nav.BarTextColor = design.BarTextColor;
            nav.BackgroundColor = design.NavBackgroundColor;
            return nav;
        }
    }
}
