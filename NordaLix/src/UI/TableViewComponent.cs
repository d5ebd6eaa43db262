/*
 * List component backed by an AdvancedTableView whose TableRoot holds header sections followed by
 * one ChildSection for item cells. AddHeader adds sections to the root directly, so headers appear
 * above the items only if they are added before GetListView appends ChildSection. AddCells appends
 * rendered cells to ChildSection, and Clear empties it and resets Count.
 */
using System.Collections.Generic;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Xamarin;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class TableViewComponent: ListComponent
	{

		public TableRoot Root
		{
			get;
			set;
		} = new TableRoot();

        public TableSection ChildSection
        {
            get; set;
        } = new TableSection();

        public AdvancedTableView TableView
        {
            get; set;
        }

        public TableViewComponent(Renderer renderer, Design design) : base(renderer, design)
        {
            CellClick = true;
        }

        public override void AddHeader(View header)
        {

            var section = new TableSection();
            var cells = new List<Cell>()
            {
                new ViewCell()
                {
                    View = header
                }
            };
            section.Add(cells);

            Root.Add(section);
        }
        public override View GetListView()
		{
			Root.Add(ChildSection);
            TableView = new AdvancedTableView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = ShowSeperators == -1? NordaLix.Design.SeparatorVisibility : (SeparatorVisibility)ShowSeperators,
                HideBlankHeaders = true,
                PullToRefresh = !IsSearch && Item as StaticItem == null,
                Intent = TableIntent.Settings,
                HasUnevenRows = true,
                Root = Root,
                BackgroundColor = Design.BodyBackgroundColor,
            };

            // Scrolling near the end raises the inherited InfiniteScroll handler.
            TableView.InfiniteScroll += InfiniteScroll;

            return TableView.MainView;
		}

        public override void Clear()
        {
            Count = 0;
            if(ChildSection != null)
            {
                ChildSection.Clear();
            }
            // TableView exists only after GetListView has run, so Clear depends on that call
            // coming first.
            TableView.ScrollToTop();
        }

        public override void AddCells(List<Item> children)
        {
            ChildSection.Add(RenderCells(children));
        }

        /// <summary>
        /// Returns true when the section has cells.
        /// </summary>
        public override bool ViewHasCells()
        {
            return ChildSection.Count > 0;
        }
    }
}
