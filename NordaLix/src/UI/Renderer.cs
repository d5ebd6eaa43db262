/*
 * Defines renderers and the components they build views from. A renderer reports through CanRender
 * whether it fits an item, where a negative value means it does not. CellRenderer adds a height
 * that is scaled up on large devices. Each component builds its view once, on first access to
 * View. TextComponent stacks a cased title over a body label, WrapComponent stacks an image with a
 * body, and ImageComponent places an image in a rounded AspectFrame.
 */
using static NordaLix.NordaLix;
using NordaLix.Xamarin;
using NordaLix.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NordaLix.Api;
using NordaLix.UI.Theme;
using static Newtonsoft.Json.JsonConvert;
using Newtonsoft.Json.Linq;

namespace NordaLix.UI
{
    public abstract class Renderer
    {
        public long Priority { get; set; } = 1;
        public virtual int Display { get; set; } = Theme.Design.FROMDESIGN;

        public abstract View Render(Api.Item item, Parent parent, Page page, Theme.Design design, long index);

        /// <summary>
        /// Index -1 is passed when no position is given, and Render does the same.
        /// </summary>
        public long CanRender(Item item) => CanRender(item, -1);
        public virtual long CanRender(Item item, long index) => Priority;


        public View Render(Api.Item item, Parent parent, Page page, Theme.Design design) => Render(item, parent, page, design, -1);


    }

    public abstract class CellRenderer : Renderer
    {
        public float height;
        /// <summary>
        /// The stored value is scaled when read. With the default scale, 100 reads as 150 on a
        /// large device and as 100 elsewhere.
        /// </summary>
        public virtual float Height { get { return height * TabletScale; } set { height = value; } }
        protected float tabletscale = 1.5f;
        /// <summary>
        /// Large devices get the stored scale, which is 1.5 unless set; other devices get 1.
        /// </summary>
        public virtual float TabletScale { get { if (!Xamarin.PlatformUtilsInterface.IsLarge()) return 1; return tabletscale; } set { tabletscale = value; } }

        public virtual int TitleLines { get; set; } = -1;
        public virtual int BodyLines { get; set; } = -1;
    }

    public class IconCellRenderer : ImageCellRenderer
    {

        public IconCellRenderer()
        {
            ImageAspect = NordaLix.Design.ImageAspect;
            // This goes through the Height setter, so it reads back as 150 on large devices.
            Height = 100f;
            ImageWidth = 160;
        }


        public override long CanRender(Item item, long index)
        {
            if (!item.TextOnly) return Priority;
            return -1;
        }

        public override View GetImageView(Item item, Design design)
        {
            var imageview = new ImageComponent(this, design)
            {
                Url = item.Icon,
                Width = ImageWidth,
                AspectRatio = ImageAspect,
                Corners = Corners,
            };
            return imageview.View;
        }
    }


    public class TextComponent : Component
    {
        public const double DEFAULTLINEHEIGHT = 1.4;
        public Label TitleLabel { get; set; }
        public Component BodyLabel { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public View BodyView { get; set; }
        public bool Cell { get; set; }
        /// <summary>
        /// A value of -1 means unset, and the getter then falls back to the design's line count. It
        /// uses the cell line count when Cell is true.
        /// </summary>
        protected int titlelines = -1;
        public int TitleLines
        {
            get
            {
                if (titlelines != -1) return titlelines;
                if (!Cell) return Design.TitleLines;
                return Design.CellTitleLines;
            }
            set
            {
                titlelines = value;
            }
        }
        protected int bodylines = -1;
        public int BodyLines
        {
            get
            {
                if (bodylines != -1) return bodylines;
                if (!Cell) return Design.BodyLines;
                return Design.CellBodyLines;
            }
            set
            {
                bodylines = value;
            }
        }
        public bool Hyperlink { get; set; }
        public Parent Parent { get; set; }
        public Font TitleFont { get; set; }
        public Font BodyFont { get; set; }

        /// <summary>
        /// The cell fonts are the defaults even when Cell is false; set TitleFont and BodyFont to
        /// change them.
        /// </summary>
        public TextComponent(Renderer renderer, Design design) : base(renderer, design)
        {
            TitleFont = Design.CellTitleFont;
            BodyFont = Design.CellBodyFont;
        }

        /// <summary>
        /// Any other TitleCase value leaves the title unchanged.
        /// </summary>
        public static string GetTitle(string title, Design design)
        {
            if (design.TitleCase == Design.UPPER) return title.ToUpper();
            else if (design.TitleCase == Design.LOWER) return title.ToLower();
            else return title;
        }



        public override View CreateView()
        {
            // MaxLines starts unlimited, and SetLines caps it only when the line count is
            // positive.
            TitleLabel = new Label
            {
                Text = GetTitle(Title, Design),
                TextColor = Design.TitleColor,
                Font = TitleFont,
                FontFamily = Cell ? Design.CellTitleFontFamily : Design.TitleFontFamily,
                MaxLines = int.MaxValue,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            SetLines(TitleLines, TitleLabel);
            // A caller-supplied BodyView replaces the generated body label. Body line limits, body
            // font and Hyperlink then have no effect.
            View body = BodyView;
            if (body == null)
            {
                BodyLabel = new LabelComponent(Renderer, Design) { Parent = Parent };
                // The LabelComponent's view must be an AdvancedLabel, or this cast throws.
                var bodylabel = (AdvancedLabel)BodyLabel.CreateView();
                bodylabel.Font = BodyFont;
                bodylabel.FontFamily = Design.BodyFontFamily;
                bodylabel.MaxLines = int.MaxValue;
                bodylabel.LineBreakMode = LineBreakMode.TailTruncation;
                if (Hyperlink) bodylabel.HtmlText = Body;
                else bodylabel.Text = Body;
                SetLines(BodyLines, bodylabel);
                // The height is sized from the body font. For example, 2 lines at 14pt, 1.4 and a
                // line height of 1 give 39.2.
                if (BodyLines > 0) bodylabel.HeightRequest = BodyLines * BodyFont.FontSize * DEFAULTLINEHEIGHT * Design.LineHeight;
                body = bodylabel;
            }
            var sl = new StackLayout();
            sl.HorizontalOptions = LayoutOptions.StartAndExpand;
            sl.VerticalOptions = LayoutOptions.StartAndExpand;
            sl.BackgroundColor = Design.TextBackgroundColor;
            sl.Padding = Design.TextMargin;
            // Zero spacing keeps the title and body adjacent, so space around them comes only from
            // the TextMargin padding.
            sl.Spacing = 0;
            sl.Children.Add(TitleLabel);
            sl.Children.Add(body);
            return sl;
        }

        public static void SetLines(int lines, Label label)
        {
            if (lines > 0)
            {
                label.MaxLines = lines;
                label.LineBreakMode = LineBreakMode.TailTruncation;
            }
        }

    }

    public class WrapComponent : Component
    {
        public View Image { get; set; }
        public View Body { get; set; }
        public double Height { get; set; }
        public WrapComponent(Renderer renderer, Design design) : base(renderer, design)
        {

        }
        public override View CreateView()
        {
            var sl = new StackLayout
            {
                BackgroundColor = Design.WrapBackgroundColor,
                Padding = Design.WrapMargin,
                IsClippedToBounds = true
            };
            if (Image != null) sl.Children.Add(Image);
            if (Body != null) sl.Children.Add(Body);
            // A zero height stacks the image over the body. Any other height fixes the cell height
            // and places the image beside the body.
            if (Height == 0) sl.Orientation = StackOrientation.Vertical;
            else
            {
                sl.HeightRequest = Height;
                sl.Orientation = StackOrientation.Horizontal;
            }
            return sl;

        }

    }


    public class ImageComponent : Component
    {
        protected Image image;

        public string Url { get; set; }
        public double Width { get; set; }
        /// <summary>
        /// A value of -1 for Height and Corners means unset. Negative Corners take the design's
        /// ImageCorners.
        /// </summary>
        public double Height { get; set; } = -1;
        public double AspectRatio { get; set; }
        public float Corners { get; set; } = -1;

        public Aspect Aspect { get; set; } = Aspect.AspectFill;
        /// <summary>
        /// Reading View first forces CreateView, so the image field is assigned before it is
        /// returned.
        /// </summary>
        public Image Image { get { var view = View; return image; } set => image = value; }
        public ImageComponent(Renderer renderer, Design design) : base(renderer, design)
        {

        }


        public override View CreateView()
        {
            image = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Source = Url.Blank() ? GetPixel() : GetImage(Url),
                Aspect = Aspect,
                BackgroundColor = Color.Transparent,
            };
            var frame = new AspectFrame
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = Corners < 0 ? Design.ImageCorners : Corners,
                Padding = 0,
                Margin = 0,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                IsClippedToBounds = true,
                Content = image,
                SetWidth = Width,
                SetHeight = Height,
                AspectRatio = AspectRatio,
            };
            frame.Init();
            return frame;
        }
    }



    public abstract class Component
    {
        protected View view;
        protected Renderer Renderer { get; set; }
        protected Design Design { get; set; }
        public abstract View CreateView();
        /// <summary>
        /// The view is created on first read and then cached, so properties changed after that have
        /// no effect on it.
        /// </summary>
        public View View { get { if (view == null) view = CreateView(); return view; } }
        public Component(Renderer renderer, Design design)
        {
            Renderer = renderer;
            Design = design;
        }
    }

}
