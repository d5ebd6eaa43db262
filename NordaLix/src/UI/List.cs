/*
 * Shows an Item's children as a scrollable list of rendered cells, with paging. CreateView stacks
 * a header above the subclass's list view; the header is either a search bar for search items or
 * the view from the item's content renderer. The abstract members let a subclass decide how
 * headers and cells are laid out. AddCells(Item) shows the current children and prefetches the
 * next page into next. InfiniteScroll later appends that page and fetches the one after.
 * ScrollListRenderer builds a ScrollListComponent, which implements the list as stacked views
 * inside an AdvancedScrollView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
    public abstract class ListComponent : Component
    {
		public Item Item { get; set; }
		private bool showsearch = true;
		public virtual bool ShowSearch
		{
			get { return showsearch;  }
			// The value is also applied to a SearchBar that already exists. Before CreateView
			// runs, it is only kept and used for the bar's initial IsVisible.
			set
			{
				showsearch = value;
				if (SearchBar != null)
				{
					SearchBar.IsVisible = showsearch;
				}

			}
		}
		public SearchBar SearchBar;
		public ListComponent(Renderer renderer, Design design) : base(renderer, design)
		{
			// This is the default handler for cells wired through Tapped when CellClick is set.
			// The sender is the ItemCell, and its Item is opened.
			this.OnClick = async (object sender, EventArgs e) =>
			{
				ItemCell cell = (ItemCell)sender;
				await NordaLix.Open(cell.Item, Parent, design);
			};
		}
		public virtual async Task Search(string term)
		{
			// Cells are replaced only when Item.Search reports success; otherwise the current
			// cells stay.
			bool searched = await Item.Search(term);
			if (searched)
			{
				this.Clear();
				AddCells(Item);
			}
		}
		public override View CreateView()
		{
			try
			{
				StackLayout mainlayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					BackgroundColor = Color.Transparent,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				bool loaded = false;

				// Search items get a search bar. Other items get the view from their content
				// renderer, and any additional view from that renderer is passed to AddHeader.
				if (IsSearch)
				{
					loaded = true;
					SearchBar searchbar = new SearchBar
					{
						Placeholder = "Search...",
						VerticalOptions = LayoutOptions.Start,
						BackgroundColor = Design.SearchBarColor,
						TextColor = Design.SearchTextColor,
						IsVisible = ShowSearch
					};
					SearchBar = searchbar;
					// Search is started without being awaited, so the command returns before the
					// results arrive.
					searchbar.SearchCommand = new Command(async () =>
					{
						Search(searchbar.Text);
					});
					mainlayout.Children.Add(searchbar);
				}
				else
				{
					ContentRenderer renderer = NordaLix.GetContentRenderer(Item);
					if (renderer != null)
					{
						View view = renderer.Render(Item, Parent, Page, Design);
						if (view != null)
						{
							loaded = true;
							view.HorizontalOptions = LayoutOptions.Fill;
							view.VerticalOptions = LayoutOptions.Start;
							mainlayout.Children.Add(view);
						}
						View additional = renderer.RenderAdditional(Item, Parent, Page, Design);
						if (additional != null)
						{
							AddHeader(additional);
						}
					}
				}

				// The subclass list view goes below the header. Cells are added here only if the
				// item's data is already loaded.
				MainView = GetListView();
				mainlayout.Children.Add(MainView);

				if (!IsSearch && Item.DataLoaded == true)
				{
					AddCells(Item);
				}

				return mainlayout;

			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
			}
			return null;
		}
		public abstract void AddHeader(View header);
		public abstract View GetListView();
		public abstract void Clear();
		public abstract void AddCells(List<Item> children);
		public abstract bool ViewHasCells();
		public List<Cell> RenderCells(List<Item> children)
		{
			List<Cell> cells = new List<Cell>();
			if (children != null)
			{
				try
				{
					foreach (Item item in children)
					{
						// Count is the running position passed to GetCellRenderer. Items without a
						// renderer are skipped and do not advance it, so two rendered items after
						// a Clear get 0 and 1.
						Renderer cellrenderer = NordaLix.GetCellRenderer(item, Count);
						if(cellrenderer != null)
						{
							ItemCell cell = new ItemCell(item);
							cell.View = cellrenderer.Render(item, Parent, Page, Design);
							cell.View.HorizontalOptions = LayoutOptions.FillAndExpand;
							// CellClick chooses between two ways of opening an item: the cell's
							// Tapped event with OnClick, or a single-tap recognizer on the cell's
							// view.
							if(CellClick)
							{                   
								cell.Tapped += OnClick;
							}
							else
							{
								cell.View.GestureRecognizers.Add(new TapGestureRecognizer
								{
									Command = new Command(async (o) =>
									{
										await NordaLix.Open(cell.Item, Parent, Design);
									}),
									NumberOfTapsRequired = 1
								});
							}
							cells.Add(cell);
							Count++;
						}
					}
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
					Console.WriteLine(e.StackTrace);
				}
			}
			return cells;
		}
		public int Count { get; set; }
		public Parent Parent { get; set; }
		public Page Page { get; set; }
		public View MainView { get; set; }
		public bool CellClick { get; set; }

		public virtual async Task<bool> Refresh()
		{
			// Empties both the view and the item, reloads through NordaLix.Load and refills. A
			// failed load returns false and leaves the list empty.
			this.Clear();
			this.Item.Clear();
			bool loaded = await NordaLix.Load(this.Item);
			if (loaded)
			{
				await this.AddCells(this.Item);
				return true;
			}
			return false;
		}
		public EventHandler OnClick { get; set; }
		public class ItemCell : ViewCell
		{
			public Item Item { get; set; }
			public ItemCell(Item item)
			{
				this.Item = item;
			}
		}
		public bool IsSearch { get { return Item.IsSearch; } }
		public int ShowSeperators { get; set; } = -1;
		public async Task AddCells(Item item)
		{
			// Shows the current children and prefetches the following page into next for
			// InfiniteScroll; a page prefetched before is dropped first.
			this.AddCells(item.Children);
			next = null;
			next = await item.GetNextChildren();
		}
		public List<Item> next;
		public virtual async void InfiniteScroll(object sender, ScrolledEventArgs e)
		{
			// Runs only once data is loaded, children exist and ViewHasCells holds. It appends the
			// prefetched page, then fetches the one after.
			if(Item.DataLoaded == true && Item.Children != null && Item.Children.Count > 0 && ViewHasCells())
			{
				try
				{
					// The prefetched page is taken and next is cleared before the await. A scroll
					// event during the fetch then finds next null and adds nothing, since
					// RenderCells returns an empty list for null.
					List<Item> more = next;
					next = null;
					this.AddCells(more);
					next = await Item.GetNextChildren();
                }
                catch (Exception ex)
                {
					Console.WriteLine(ex.Message);
					Console.WriteLine(ex.StackTrace);
                }
			}
		}
	}
	/// <summary>
	/// Lays the cells out as views in a StackLayout inside a vertical AdvancedScrollView, whose
	/// InfiniteScroll event drives paging. Wrapper holds header views and the Cells stack in the
	/// order they were added.
	/// </summary>
	public class ScrollListComponent : ListComponent
	{
		public AdvancedScrollView ScrollView;
		public StackLayout Wrapper;
		public StackLayout Cells;
		public ScrollListComponent(Renderer renderer, Design design) : base(renderer, design)
		{
			this.Wrapper = new StackLayout
            {
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
            this.ScrollView = new AdvancedScrollView
            {
                Content = this.Wrapper,
                VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Vertical
            };
            this.ScrollView.InfiniteScroll += ScrollView_InfiniteScroll;
        }

        private void ScrollView_InfiniteScroll(object sender, ScrolledEventArgs e)
        {
            InfiniteScroll(sender, e);
        }

        public void CreateCells()
        {
            this.Cells = new StackLayout
			{
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			this.Wrapper.Children.Add(Cells);
        }
		public override void AddHeader(View header)
		{
			this.Wrapper.Children.Add(header);
		}
		public override View GetListView()
        {
            return ScrollView;
        }
		public override void Clear()
        {
            // Resets Count and appends a new empty Cells stack to the end of Wrapper, so headers
            // added earlier stay above the cells.
            Count = 0;
            if (Cells != null && this.Wrapper.Children.Contains(Cells))
            {
                this.Wrapper.Children.Remove(Cells);
            }
            CreateCells();
        }

		public override void AddCells(List<Item> children)
		{           
			// Cells is created on first use, which comes after any headers added by CreateView.
			if (this.Cells == null) CreateCells();
			IList<Cell> cells = this.RenderCells(children);
			// RenderCells builds only ItemCell instances, so the cast holds. Only each cell's View
			// goes into the stack, not the cell itself.
			foreach (ItemCell cell in cells)
			{
				this.Cells.Children.Add(cell.View);
			}
		}
		public override bool ViewHasCells()
        {
            // True once Cells holds at least two views.
            return this.Cells.Children.Count > 1;
        }       
    }
	public class ScrollListRenderer : ListRenderer
	{
		public int ShowSeperators { get; set; } = -1;
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			// Builds a new component on each call and returns its View, passing on this renderer's
			// ShowSeperators.
			return new ScrollListComponent(this, design)
			{
				Item = item,
				Page = page,
				Parent = parent,
				ShowSeperators = this.ShowSeperators
			}.View;
		}
	}
}
