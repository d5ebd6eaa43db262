/*
 * Adds tap-to-toggle full-screen viewing to a Xamarin.Forms CarouselView. The first tap on the
 * inline carousel builds a second carousel of the same runtime type that shares its template and
 * items, wraps it in a modal ContentPage and pushes it. Tapping that full-screen copy pops the
 * page. The two instances are linked through FullScreenCarousel and InitialCarousel, and
 * CurrentItemIndex carries the position both ways: before each push, and on every item change in
 * the copy.
 */
using System;
using NordaLix.UI;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class AdvancedCarouselView : CarouselView
    {
        public virtual bool FullScreenEnabled { get; set; }
        /// <summary>
        /// Holds the last index found or assigned. It starts at -1, and the getter returns it
        /// unchanged when CurrentItem is not in ItemsSource.
        /// </summary>
        public int currentitemindex = -1;
        public virtual int CurrentItemIndex
        {
            get
            {
                // Finds CurrentItem by a linear scan with reference equality. For items [a, b, c]
                // with b current, it stores and returns 1.
                if (this.ItemsSource != null)
                {
                    int i = 0;
                    foreach (object o in this.ItemsSource)
                    {
                        if (o == this.CurrentItem)
                        {
                            currentitemindex = i;
                            break;
                        }
                        i++;
                    }
                }
                return currentitemindex;
            }
            set
            {
                // A negative value skips the lookup but is still stored. An index past the end
                // leaves CurrentItem as it was, while the field keeps the value.
                if (this.ItemsSource != null && value > -1)
                {
                    int i = 0;
                    foreach (object o in this.ItemsSource)
                    {
                        if (i == value)
                        {
                            this.CurrentItem = o;
                            break;
                        }
                        i++;
                    }
                }
                currentitemindex = value;
            }
        }
        public virtual Page FullScreenWindow { get; set; }
        public virtual AdvancedCarouselView FullScreenCarousel { get; set; }
        public virtual AdvancedCarouselView InitialCarousel { get; set; }
        public virtual bool IsFullScreenView
        {
            get
            {
                // Only the copy made by ToggleFullScreen has InitialCarousel set, so this tells
                // the copy apart from the inline carousel.
                return InitialCarousel != null;
            }
        }
        public virtual INavigation Parent { get; set; }
        public virtual bool IsFullScreen { get; set; }
        public virtual Color FullScreenBackgroundColor { get; set; } = Color.Black;
        public AdvancedCarouselView()
        {
            this.Init();
        }
        public void Init()
        {
            // On the full-screen copy, each item change writes the index back to the inline
            // carousel, so it shows the same item once the modal closes.
            this.CurrentItemChanged += async (s, e) =>
            {
                if (IsFullScreenView)
                {
                    this.InitialCarousel.CurrentItemIndex = this.CurrentItemIndex;
                }
            };
            TapGestureRecognizer r = new TapGestureRecognizer();
            r.Tapped += (s, e) =>
            {
                AdvancedCarouselView cv = (AdvancedCarouselView)s;
                cv.ToggleFullScreen();
            };
            this.GestureRecognizers.Add(r);
        }
        public async void ToggleFullScreen()
        {
            if (this.FullScreenEnabled)
            {
                if (this.IsFullScreenView)
                {
                    // Modal navigation goes through Parent when it is set, otherwise through the
                    // view's own Navigation. The copy is given the same Parent, so push and pop
                    // use the same stack.
                    await (this.Parent != null ? this.Parent : this.Navigation).PopModalAsync();
                    InitialCarousel.IsFullScreen = false;
                }
                else
                {
                    if (this.FullScreenWindow == null)
                    {
                        // CreateInstance on GetType keeps the subclass type, so a subclass needs a
                        // public parameterless constructor. The copy and its page are built once
                        // and reused on later toggles.
                        this.FullScreenCarousel = (AdvancedCarouselView)Activator.CreateInstance(this.GetType());
                        this.FullScreenCarousel.InitialCarousel = this;
                        this.FullScreenCarousel.ItemTemplate = this.ItemTemplate;
                        this.FullScreenCarousel.ItemsSource = this.ItemsSource;
                        this.FullScreenCarousel.FullScreenEnabled = this.FullScreenEnabled;
                        this.FullScreenCarousel.BackgroundColor = this.FullScreenBackgroundColor;
                        this.FullScreenCarousel.Parent = this.Parent;
                        this.FullScreenWindow = new ContentPage
                        {
                            Content = this.FullScreenCarousel,
                            BackgroundColor = this.FullScreenBackgroundColor
                        };
                    }
                    // The index is synced on every push, not only the first, since the inline
                    // position can change after the page is built.
                    this.FullScreenCarousel.CurrentItemIndex = this.CurrentItemIndex;
                    await (this.Parent != null ? this.Parent : this.Navigation).PushModalAsync(this.FullScreenWindow);
                    IsFullScreen = true;
                }
            }
        }
    }
}
