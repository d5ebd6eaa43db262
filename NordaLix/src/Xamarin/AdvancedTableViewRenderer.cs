/*
 * Android renderer for AdvancedTableView that registers itself on the view and hooks the native
 * list's scroll event. It sets the divider height to zero when separators are hidden, and fires
 * the view's infinite scroll trigger when scrolling nears the end. ScrollToTop lets shared code
 * jump the list back to its first row.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;

using NordaLix.Xamarin;

[assembly: ExportRenderer(typeof(AdvancedTableView), typeof(NordaLix.Xamarin.AdvancedTableViewRenderer))]
namespace NordaLix.Xamarin
{
	public class AdvancedTableViewRenderer : TableViewRenderer
	{
		public AdvancedTableViewRenderer (Context context) : base (context)
		{
			
		}

		/// <summary>
		/// Called when element changed.
		/// </summary>
		/// <param name="e">E.</param>
		protected override void OnElementChanged (ElementChangedEventArgs<TableView> e)
		{
			// The base call sets up Control, so the native list is only available after it. A null
			// Control returns early, leaving the renderer registered but with no scroll hook or
			// divider change.
			base.OnElementChanged (e);

			try
			{
				var element = e.NewElement;

				// The type must match exactly, so subclasses of AdvancedTableView are not handled
				// here.
				if ( element != null && element.GetType () == typeof( AdvancedTableView ) )
				{
					AdvancedTableView view = (AdvancedTableView)element;
					view.Renderer = this;

					if ( Control == null )
					{
						return;
					}

					var listView = Control;

					ScollEvents (view, listView);
					HideSeprator (view, listView);
				}
			}

			catch ( Exception exception )
			{
				Console.WriteLine ("AdvancedTableViewRenderer.OnElementChanged " + exception.Message);
			}
		}

		/// <summary>
		/// Scolls the events.
		/// </summary>
		/// <param name="tableview">Tableview.</param>
		/// <param name="native">Native.</param>
		protected void ScollEvents (AdvancedTableView tableview, Android.Widget.ListView native)
		{
			try
			{
				// Each call adds another handler, so running this twice on one list makes Scrolled
				// fire twice per event.
				native.Scroll += Scrolled;
			}

			catch ( Exception e )
			{
				Console.WriteLine ("AdvancedTableViewRenderer.ScollEvents " + e.Message);
			}
		}

		/// <summary>
		/// Hides the seprator.
		/// </summary>
		/// <param name="tableview">Tableview.</param>
		/// <param name="native">Native.</param>
		protected void HideSeprator (AdvancedTableView tableview, Android.Widget.ListView native)
		{
			try
			{
				if ( tableview.SeparatorVisibility == SeparatorVisibility.None &&
					tableview.SeparatorVisibility == SeparatorVisibility.None )
				{
					native.DividerHeight = 0;
				}
			}

			catch ( Exception e )
			{
				Console.WriteLine ("AdvancedTableViewRenderer.HideSeprator " + e.Message);
			}
		}

		protected void Scrolled(object sender, Android.Widget.AbsListView.ScrollEventArgs e)
		{
			if ( Element != null && Element is AdvancedTableView ) 
			{
				AdvancedTableView tableview = (AdvancedTableView) Element;

				// Example: 20 rows, 5 visible from row 12, threshold 3 gives 12 + 5 = 17 >= 20 - 3
				// = 17, so the trigger fires. It fires again on every scroll event while the
				// condition holds.
				if ( e.FirstVisibleItem + e.VisibleItemCount >= e.TotalItemCount - tableview.InfiniteThresholdItems )
				{
					tableview.TriggerInifiniteScroll (tableview, new ScrolledEventArgs(e.View.ScrollX, e.View.ScrollY));
				}
			}
		}

		/// <summary>
		/// Scrolls to top.
		/// </summary>
		public void ScrollToTop()
		{
			if ( Control != null )
			{
				var listView = Control;

				if ( listView != null )
				{
					// Moves the native list back to its first row.
					Control.SetSelection (0);
				}
			}
		}
	}
}
