/*
 * Wraps a child view in a padded, clipped cell background. Also supplies a renderer that shows a
 * 16:9 image for each item that is not text-only.
 */
using static NordaLix.NordaLix;
using NordaLix.Xamarin;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using NordaLix.UI.Theme;
using NordaLix.Api;

namespace NordaLix.UI
{
    public class CellComponent : Component
    {
        public View Child { get; set; }
        public Double Height { get; set; }
        public CellComponent(Renderer renderer, Design design) : base(renderer, design)
        {

        }
        /// <summary>
        /// Child must be assigned before View is first read, because Component builds the view once
        /// and then caches it.
        /// </summary>
        public override View CreateView()
        {
            var sl = new StackLayout
            {
                BackgroundColor = Design.CellBackgroundColor,
                Padding = Design.CellMargin,
                IsClippedToBounds = true
            };
            sl.Children.Add(Child);
            if (Height > 0) sl.HeightRequest = Height;
            return sl;

        }
    }

    public class ThumbnailCellRenderer : ImageCellRenderer
    {

        public ThumbnailCellRenderer()
        {
            ImageAspect = AspectView.ASPECT_16BY9;
        }
        /// <summary>
        /// Minus one marks a text-only item as one this renderer cannot render; every other item
        /// gets its Priority.
        /// </summary>
        public override long CanRender(Item item, long index)
        {
            if (!item.TextOnly) return Priority;
            return -1;
        }
        public override View GetImageView(Item item, Design design)
        {
            // Uses the item's Image rather than its Icon, with a width of zero and the 16:9 aspect
            // set in the constructor.
            var imageview = new ImageComponent(this, design)
            {
                Url = item.Image,
                Width = 0,
                AspectRatio = ImageAspect,
                Corners = Corners,
            };
            return imageview.View;
        }
    }

}
