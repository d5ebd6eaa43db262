/*
 * Collects styling settings that list components and renderers read from a Design instance:
 * colors, fonts, line counts, margins, corner radii and display bit masks. Several colors use
 * Transparent as an "unset" marker and resolve to a fallback in their getter. The Design
 * constructor sets platform-dependent defaults. LightTheme and DarkTheme then override chosen
 * values in their own constructors, which run after the base one.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using NordaLix.UI;
using NordaLix.Xamarin;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NordaLix.UI.Theme
{
    public class Design
    {

        /// <summary>
        /// ALLLINES and NONE are both 0. NO/YES and LOWER/DEFAULT/UPPER are the codes used by the
        /// Hyperlink and TitleCase defaults below.
        /// </summary>
        public const int ALLLINES = 0;
        public const int NONE = 0;
        /// <summary>
        /// The SHOW_* values are single-bit flags combined with |, and SHOW_ALL is 1+2+4+8+16+32 =
        /// 63.
        /// </summary>
        public const int SHOW_TITLE = 1;
        public const int SHOW_DESCRIPTION = 2;
        public const int SHOW_OWNER = 4;
        public const int SHOW_DATE = 8;
        public const int SHOW_RATING = 16;
        public const int SHOW_PRICE = 32;
        public const int SHOW_ALL = 63;
        public const int NO = 0;
        public const int YES = 1;
        public const int LOWER = 0;
        public const int DEFAULT = 1;
        public const int UPPER = 2;
        public const int FROMDESIGN = -1;

        /// <summary>
        /// These are values for VideoStyle, which starts at 0, VIDEO_INLINE.
        /// </summary>
        public const int VIDEO_INLINE = 0;
        public const int VIDEO_FULLESCREEN_ANDROID = 1;
        public const int VIDEO_FULLESCREEN = 2;

        public int VideoStyle;

        public Color TitleColor { get; set; }
        /// <summary>
        /// Device.OnPlatform picks its iOS, Android or Windows argument, in that order.
        /// </summary>
        [Obsolete]
        public static string FONTFIXED = Device.OnPlatform("Courier-Bold", "MONOSPACE", "Courier New");
        public TextDecorations TitleDecoration { get; set; }

        public Color BodyColor { get; set; }
        public TextDecorations BodyDecoration { get; set; }
        public Color LinkColor { get; set; } = Color.FromHex("#3498db");
        public TextDecorations LinkDecoration { get; set; }
        public string MediumDateFromat { get; set; } = "MMM d, yyyy";
        public string ShortDateFromat { get; set; } = "yyyy-MM-dd";
        /// <summary>
        /// Font sizes come from Device.GetNamedSize each time a Design is constructed.
        /// </summary>
        public Font TitleFont { get; set; } = Font.BoldSystemFontOfSize(Device.GetNamedSize(NamedSize.Large, typeof(Label)));
        public string TitleFontFamily { get; set; }
        public int TitleLines { get; set; } = 2;
        public Font BodyFont { get; set; } = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Medium, typeof(Label)));
        public int BodyLines { get; set; } = ALLLINES;
        public string BodyFontFamily { get; set; }
        public Font CellTitleFont { get; set; } = Font.BoldSystemFontOfSize(Device.GetNamedSize(NamedSize.Medium, typeof(Label)));
        public string CellTitleFontFamily { get; set; }
        public int CellTitleLines { get; set; } = 1;
        public Font CellBodyFont { get; set; } = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Small, typeof(Label)));
        public int CellBodyLines { get; set; } = 3;

        public float LineHeight { get; set; } = 1;

        /// <summary>
        /// The default cell mask is 1|8|4 = 13 (title, date, owner). The page mask is 1|2|4|8 = 15,
        /// which adds the description.
        /// </summary>
        public int CellDisplay { get; set; } = SHOW_TITLE | SHOW_DATE | SHOW_OWNER;
        public int PageDisplay { get; set; } = SHOW_TITLE | SHOW_DESCRIPTION | SHOW_OWNER | SHOW_DATE;
        public bool CheckCell(int value, int bit)
        {
            return CheckBit(value, bit, CellDisplay);
        }
        public bool CheckPage(int value, int bit)
        {
            return CheckBit(value, bit, PageDisplay);
        }
        /// <summary>
        /// FROMDESIGN (-1) defers to the design's mask. CheckCell(FROMDESIGN, SHOW_DATE) passes 13
        /// and 8 to MathUtils.CheckBit, while CheckCell(SHOW_TITLE, SHOW_DATE) passes 1 and 8.
        /// </summary>
        public static bool CheckBit(int value, int bit, int design)

        {
            return Utils.MathUtils.CheckBit(value == FROMDESIGN ? design : value, bit);
        }
        public int Hyperlink { get; set; } = YES;
        public int TitleCase { get; set; } = DEFAULT;
        public Color BarColor { get; set; }
        public Color BarTextColor { get; set; }
        public string BarFontFamily { get; set; }
        public Color SearchBarColor { get; set; } = Color.LightGray;
        public Color SearchTextColor { get; set; } = Color.Black;
        public string SearchFontFamily { get; set; }
        public Color TabsColor { get; set; } = Color.Black;
        public Color TabsTextColor { get; set; } = Color.LightGray;
        public Color TabsSelectColor { get; set; } = Color.DodgerBlue;
        public Color NavBackgroundColor { get; set; }
        public Color BodyBackgroundColor { get; set; } = Color.White;
        public Color CellBackgroundColor { get; set; }
        public Color WrapBackgroundColor { get; set; }
        public Color TextBackgroundColor { get; set; }
        public Color ButtonColor { get; set; }
        public Color ButtonTextColor { get; set; }
        /// <summary>
        /// Transparent marks the color as unset, so assigning Transparent also brings back the
        /// fallback: white on Android, black elsewhere.
        /// </summary>
        protected Color entrycolor = Color.Transparent;
        public Color EntryColor
        {
            get
            {
                if (entrycolor.Equals(Color.Transparent))
                {
                    return PlatformUtilsInterface.IsAndroid() ? Color.White : Color.Black;
                }
                return entrycolor;
            }
            set
            {
                entrycolor = value;
            }
        }
        /// <summary>
        /// While unset, this returns BarColor as read at get time, so it follows later changes to
        /// BarColor.
        /// </summary>
        protected Color loginbackgroundcolor = Color.Transparent;
        public Color LoginBackgroundColor
        {
            get
            {
                if (!loginbackgroundcolor.Equals(Color.Transparent))
                {
                    return loginbackgroundcolor;
                }
                return BarColor;
            }
            set
            {
                loginbackgroundcolor = value;
            }
        }
        /// <summary>
        /// Follows the same pattern, falling back to BarTextColor.
        /// </summary>
        protected Color logintextcolor = Color.Transparent;
        public Color LoginTextColor
        {
            get
            {
                if (!logintextcolor.Equals(Color.Transparent))
                {
                    return logintextcolor;
                }
                return BarTextColor;
            }
            set
            {
                logintextcolor = value;
            }
        }
        /// <summary>
        /// When unset, the signup colors resolve to a black background and white text.
        /// </summary>
        protected Color signupbackgroundcolor = Color.Transparent;
        public Color SignupBackgroundColor
        {
            get
            {
                if (!signupbackgroundcolor.Equals(Color.Transparent))
                {
                    return signupbackgroundcolor;
                }
                return Color.Black;
            }
            set
            {
                signupbackgroundcolor = value;
            }
        }
        protected Color signuptextcolor = Color.Transparent;
        public Color SignupTextColor
        {
            get
            {
                if (!signuptextcolor.Equals(Color.Transparent))
                {
                    return signuptextcolor;
                }
                return Color.White;
            }
            set
            {
                signuptextcolor = value;
            }
        }

        public float ImageCorners { get; set; }
        public float WrapCorners { get; set; }
        public float TextCorners { get; set; }
        /// <summary>
        /// Thickness(5, 5) gives 5 on the left and right and 5 on the top and bottom.
        /// </summary>
        public Thickness CellMargin { get; set; } = new Thickness(5, 5);
        public Thickness WrapMargin { get; set; } = new Thickness(0, 0);
        public Thickness TextMargin { get; set; } = new Thickness(0, 0);
        public SeparatorVisibility SeparatorVisibility { get; set; } = SeparatorVisibility.None;
        public string MoreImage { get; set; } = "icons8_ellipsis.png";

        public double ImageAspect { get; set; } = AspectView.ASPECT_16BY9;
        public Design()
        {
            // Property initializers have already run here, so on Android NavBackgroundColor copies
            // the default white BodyBackgroundColor. A later change to BodyBackgroundColor does
            // not carry over.
            if (PlatformUtilsInterface.IsAndroid())
            {
                NavBackgroundColor = BodyBackgroundColor;
                CellBackgroundColor = Color.Transparent;
            }
        }
    }
    public class LightTheme : Design
    {
        /// <summary>
        /// This runs after the Design constructor, so its white CellBackgroundColor replaces the
        /// Transparent set there on Android.
        /// </summary>
        public LightTheme()
        {
            TitleColor = Color.FromHex("#222222");
            BodyColor = Color.FromHex("#333333");
            ButtonColor = Color.FromHex("#CCCCCC");
            CellBackgroundColor = Color.White;
        }
    }
    public class DarkTheme : Design
    {
        /// <summary>
        /// This also runs after the base constructor, replacing the Android NavBackgroundColor copy
        /// with its own value and making BodyBackgroundColor Transparent.
        /// </summary>
        public DarkTheme()
        {
            BarColor = Color.FromHex("#252525");
            TabsColor = Color.FromHex("#090909");
            NavBackgroundColor = Color.FromHex("#252525");
            BodyBackgroundColor = Color.Transparent;
            BarTextColor = Color.FromHex("#FFFFFF");
            TitleColor = Color.FromHex("#FAFAFA");
            BodyColor = Color.FromHex("#EEEEEE");
            ButtonColor = Color.FromHex("#333333");
            ButtonTextColor = Color.FromHex("CCCCCC");
            SearchBarColor = Color.Gray;
            SearchTextColor = Color.White;
        }
    }
}
