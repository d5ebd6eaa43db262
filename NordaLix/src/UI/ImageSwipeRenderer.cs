/*
 * Turns an item's list of gallery URLs into the pages of a swipe header. ImageSwipeHeaderRenderer
 * wraps each URL in an ImageSwipeItem that holds a cached image source, and its data template
 * binds an Image to that source. ViewSwipeHeaderRenderer instead builds View objects through an
 * overridable GetViews and hosts each one in a bound content view. Both renderers claim an item
 * through CanRender only when its gallery holds at least one URL.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;

namespace NordaLix.UI
{
	public class ImageSwipeHeaderRenderer : SwipeHeaderRenderer
	{
        /// <summary>
        /// Returns an empty list when Gallery is null. Because new Uri throws UriFormatException
        /// for any string that is not an absolute URI, one bad URL stops the whole list from being
        /// built.
        /// </summary>
        public override List<object> GetDataItems(Item item, Design design = null)
        {
            List<object> items = new List<object>();

            if (item.Gallery != null)
            {
                foreach (string url in item.Gallery)
                {
					items.Add(new ImageSwipeItem()
					{
						Image = new UriImageSource()
						{
							Uri = new Uri(url),
							CachingEnabled = true
						}
					});
                }
            }

            return items;
        }

        public override DataTemplate GetDataTemplate(Item item, Design design = null)
        {
			// Each page is an Image whose Source binds to the Image property of its data item,
			// which is the property ImageSwipeItem declares. AspectFit keeps the whole picture
			// visible inside the page.
			DataTemplate template = new DataTemplate(() =>
			{
				var image = new Image
				{
		            HorizontalOptions = LayoutOptions.Fill,
		            VerticalOptions = LayoutOptions.Fill,
		            Aspect = Aspect.AspectFit,
		            BackgroundColor = Color.Transparent
				};

				image.SetBinding(Image.SourceProperty, "Image");

				return image;
			});

			return template;
        }

		/// <summary>
		/// Gives 4 when the gallery has at least one URL and 0 otherwise, so an item whose gallery
		/// is null or empty is not taken.
		/// </summary>
		public override long CanRender(Item item, long index)
		{
			return (item.Gallery != null && item.Gallery.Count > 0) ? 4 : 0;
		}
	}

	public class ImageSwipeItem : SwipeDataItem
	{
		public ImageSource Image { get; set; }
	}


	public class ViewSwipeHeaderRenderer : SwipeHeaderRenderer
	{
		/// <summary>
		/// Virtual so that a subclass can supply other views. The base version makes one Image per
		/// gallery URL and lets each string convert to an image source. It returns an empty list
		/// for a null gallery.
		/// </summary>
		public virtual List<View> GetViews(Item item, Design design = null)
		{
            List<View> views = new List<View>();

            if (item.Gallery != null)
            {
                foreach (string url in item.Gallery)
                {
					var image = new Image()
					{
						Source = url
					};

					views.Add(image);
                }
            }

			return views;
		}

        /// <summary>
        /// Wraps every view from GetViews in a ViewSwipeItem, so overriding GetViews alone is
        /// enough to change the pages.
        /// </summary>
        public override List<object> GetDataItems(Item item, Design design = null)
        {
            List<object> items = new List<object>();

			List<View> views = GetViews(item, design);

			foreach (View view in views) 
			{
				items.Add(new ViewSwipeItem()
				{
					View = view
				});
			}

            return items;
        }

		public override DataTemplate GetDataTemplate(Item item, Design design = null)
		{
			// Each page hosts its item's view through a binding on the path View.
			DataTemplate template = new DataTemplate(() =>
			{
				var bview = new BindableContentView();

				bview.SetBinding(BindableContentView.ViewProperty, "View");

				return bview;
			});

			return template;
		}

		public override long CanRender(Item item, long index)
		{
			return (item.Gallery != null && item.Gallery.Count > 0) ? 4 : 0;
		}

	}

}
