/*
 * Extends TableView with scroll tracking, infinite scrolling and optional pull-to-refresh, and
 * adds a TabbedPage whose Android toolbar sits at the bottom. Scroll state is pushed in from
 * outside through SetScrolledPosition and TriggerInifiniteScroll, which raise Scrolled and
 * InfiniteScroll. When PullToRefresh is on, the table is wrapped in a PullToRefreshLayout and
 * MainView returns that wrapper instead of the table. That makes MainView, not the table, the view
 * to place on a page.
 */
using System;
using Refractored.XamForms.PullToRefresh;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using TabbedPage = Xamarin.Forms.TabbedPage;
using ViewCell = Xamarin.Forms.ViewCell;

namespace NordaLix.Xamarin
{
    public class AdvancedTableView : TableView, IAdvancedScroll
    {
        public AdvancedTableViewRenderer Renderer;
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public bool HideBlankHeaders { get; set; }

        public event EventHandler<ScrolledEventArgs> Scrolled;
        public event EventHandler<ScrolledEventArgs> InfiniteScroll;

        public double ScrollX { get; set; } = 0;
        public double ScrollY { get; set; } = 0;

        /// <summary>
        /// Sums the heights of every cell in every section. For a ViewCell with a View it uses the
        /// view's laid-out height rather than the cell's Height. Returns 0 when Root is null.
        /// </summary>
        public double ContentHeight
        {
            get
            {
                double height = 0;

                if (Root != null)
                {
                    foreach (TableSection section in Root)
                    {
                        foreach (var cell in section)
                        {
                            if (cell is ViewCell viewCell && viewCell.View != null)
                            {
                                height += viewCell.View.Height;
                            }
                            else
                            {
                                height += cell.Height;
                            }
                        }
                    }
                }

                return height;
            }
        }


        public void SetScrolledPosition(double x, double y)
        {
            // Unchanged coordinates return early, so Scrolled fires only on an actual move.
            if (ScrollX == x && ScrollY == y)
            {
                return;
            }

            ScrollX = x;
            ScrollY = y;
            Scrolled?.Invoke(this,new ScrolledEventArgs(x,y));
        }

        /// <summary>
        /// Reports this table as the sender, not the sender that was passed in.
        /// </summary>
        public void TriggerInifiniteScroll(object sender,ScrolledEventArgs e)
        {
            InfiniteScroll?.Invoke(this, e);
        }

        public double InfiniteThresholdItems { get; set; } = 3;


        public Command RefreshCommand
        {
            set
            {
            }
        }

        protected PullToRefreshLayout RefreshLayout;
        public View MainView => pulltorefresh ? (View) RefreshLayout : this;

        protected bool pulltorefresh;

        /// <summary>
        /// Setting true creates the wrapper once and reuses it on later true sets. Setting false
        /// drops it, so turning the option back on builds a new layout. The wrapper copies the
        /// table's layout options only when it is created.
        /// </summary>
        public bool PullToRefresh
        {
            set
            {
                pulltorefresh = value;
                if (value)
                {
                    if (RefreshLayout == null)
                    {
                        RefreshLayout = new PullToRefreshLayout
                        {
                            VerticalOptions = VerticalOptions,
                            HorizontalOptions = HorizontalOptions,
                            Content = this,
                            BackgroundColor = Color.Transparent
                        };

                        // Binds the refreshing indicator one-way to IsBusy and the pull action to
                        // RefreshCommand, both read from the layout's binding context as a
                        // RefreshNotifier.
                        RefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, ((RefreshNotifier v) => v.IsBusy), BindingMode.OneWay);
                        RefreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, ((RefreshNotifier v) => v.RefreshCommand));
                    }
                }
                else
                {
                    RefreshLayout = null;
                }
            }

            get { return pulltorefresh; }
        }


        /// <summary>
        /// Does nothing while no renderer is attached.
        /// </summary>
        public void ScrollToTop()
        {
            Renderer?.ScrollToTop();
        }
    }


    /// <summary>
    /// Uses the Android platform-specific API to put the tab bar at the bottom of the page.
    /// </summary>
    public class AdvancedTabbedPage : TabbedPage
    {
        public AdvancedTabbedPage()
        {
            On<global::Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
        }
    }
}
