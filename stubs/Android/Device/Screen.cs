// Stand-in for the Android screen and Xamarin.Forms' Android platform: it shows the page on top as text, makes the renderers for what it shows, and turns commands into taps, tab switches, back presses and scrolls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace AndroidDevice
{
	sealed class Screen
	{
		const int Width = 90;

		readonly FormsAppCompatActivity activity;
		readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer> ();
		readonly Dictionary<CarouselView, Dictionary<int, View>> carouselPages = new Dictionary<CarouselView, Dictionary<int, View>> ();
		List<Page> shown = new List<Page> ();

		// What the last printed screen offered.
		readonly List<Action> taps = new List<Action> ();
		readonly List<ToolbarItem> tools = new List<ToolbarItem> ();
		readonly List<SearchBar> searchBars = new List<SearchBar> ();
		readonly List<TableView> tables = new List<TableView> ();
		readonly List<ScrollView> scrollViews = new List<ScrollView> ();
		readonly List<View> refreshers = new List<View> ();
		TabbedPage tabs;
		MasterDetailPage drawer;

		public Screen (FormsAppCompatActivity activity, Xamarin.Forms.Application app)
		{
			this.activity = activity;
			App = app;
		}

		public Xamarin.Forms.Application App { get; }

		Page Modal
		{
			get
			{
				IReadOnlyList<Page> modals = App.MainPage?.Navigation.ModalStack;
				return modals != null && modals.Count > 0 ? modals [modals.Count - 1] : null;
			}
		}

		Page Top
		{
			get { return Modal ?? App.MainPage; }
		}

		static bool Split (MasterDetailPage page)
		{
			// Unlike Xamarin.Forms, which on a tablet also checks the orientation for
			// SplitOnLandscape and SplitOnPortrait, only the idiom and Popover decide here; there
			// is no orientation.
			return TextDevice.Tablet && page.MasterBehavior != MasterBehavior.Popover;
		}

		// ---- pages appearing and disappearing ----

		List<Page> ShownPages ()
		{
			var list = new List<Page> ();
			AddShown (Top, list);
			return list;
		}

		static void AddShown (Page page, List<Page> list)
		{
			if (page == null)
				return;
			list.Add (page);
			if (page is NavigationPage navigation)
				AddShown (navigation.CurrentPage, list);
			else if (page is TabbedPage tabbed)
				AddShown (tabbed.CurrentPage, list);
			else if (page is MasterDetailPage master)
			{
				if (Split (master) || master.IsPresented)
					AddShown (master.Master, list);
				AddShown (master.Detail, list);
			}
		}

		/// <summary>
		/// Sends Disappearing to the pages no longer shown and Appearing to those newly shown, as
		/// Android does when pages are pushed, popped, covered or switched. Returns whether any changed.
		/// </summary>
		public bool UpdateShown ()
		{
			// On Android the page renderers send Appearing and Disappearing as they attach to and
			// detach from the window; here they come from comparing the shown pages before and
			// after a step, with all Disappearing calls sent before any Appearing.
			List<Page> now = ShownPages ();
			bool changed = false;
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				if (!now.Contains (shown [i]))
				{
					changed = true;
					Guard (shown [i].SendDisappearing);
				}
			}
			foreach (Page page in now)
			{
				if (!shown.Contains (page))
				{
					changed = true;
					Enable (page);
					Guard (page.SendAppearing);
				}
			}
			shown = now;
			return changed;
		}

		static void Guard (Action action)
		{
			try { action (); }
			catch (Exception e) { TextDevice.Report (e); }
		}

		/// <summary>
		/// What Android's platform does for each element it shows: enable it and give it its
		/// renderer from the Registrar, once.
		/// </summary>
		void Enable (VisualElement element)
		{
			if (!element.IsPlatformEnabled)
				element.IsPlatformEnabled = true;
			if (renderers.ContainsKey (element))
				return;
			renderers [element] = null;
			try
			{
				// Android's platform also adds the renderer's native view to the view hierarchy,
				// then measures and lays it out; here the renderer only gets its element, and
				// nothing is measured or laid out.
				var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer> (element, activity);
				if (renderer != null)
				{
					renderers [element] = renderer;
					renderer.SetElement (element);
				}
			}
			catch (Exception e)
			{
				TextDevice.Report (e);
			}
		}

		object NativeControl (VisualElement element)
		{
			IVisualElementRenderer renderer;
			if (!renderers.TryGetValue (element, out renderer) || renderer == null)
				return null;
			PropertyInfo control = renderer.GetType ().GetProperties ().FirstOrDefault (p => p.Name == "Control");
			return control?.GetValue (renderer);
		}

		// ---- the screen as text ----

		public string Render ()
		{
			taps.Clear ();
			tools.Clear ();
			searchBars.Clear ();
			tables.Clear ();
			scrollViews.Clear ();
			refreshers.Clear ();
			tabs = null;
			drawer = null;

			var text = new StringBuilder ();
			Page modal = Modal;
			RenderPage (Top, new List<string> (), new List<ToolbarItem> (), modal != null ? " (modal)" : "", text);

			ActionSheetArguments sheet = Dialogs.Sheet;
			if (sheet != null)
			{
				text.AppendLine ("sheet: " + (sheet.Title ?? "choose one"));
				List<string> options = Dialogs.Options (sheet);
				for (int i = 0; i < options.Count; i++)
					text.AppendLine ("  choose " + (i + 1) + ": " + options [i]);
			}
			return text.ToString ();
		}

		void RenderPage (Page page, List<string> chrome, List<ToolbarItem> pageTools, string note, StringBuilder text)
		{
			if (page == null)
				return;
			Enable (page);
			var allTools = pageTools.Concat (page.ToolbarItems).ToList ();
			var lines = new List<string> (chrome);

			if (page is NavigationPage navigation)
			{
				IReadOnlyList<Page> stack = navigation.Navigation.NavigationStack;
				if (stack.Count > 1)
					lines.Add ("back: to " + Title (stack [stack.Count - 2]));
				RenderPage (navigation.CurrentPage, lines, allTools, note, text);
			}
			else if (page is TabbedPage tabbed)
			{
				tabs = tabbed;
				for (int i = 0; i < tabbed.Children.Count; i++)
				{
					Page child = tabbed.Children [i];
					string icon = child.IconImageSource != null ? " [" + Describe (child.IconImageSource) + "]" : "";
					lines.Add ("tab " + (i + 1) + ": " + Title (child) + icon + (child == tabbed.CurrentPage ? " *" : ""));
				}
				RenderPage (tabbed.CurrentPage, lines, allTools, note, text);
			}
			else if (page is MasterDetailPage master)
			{
				drawer = master;
				if (Split (master))
				{
					RenderPage (master.Master, lines, allTools, note + " (menu)", text);
					RenderPage (master.Detail, new List<string> (), allTools, note, text);
				}
				else if (master.IsPresented)
				{
					lines.Add ("menu: open (back closes it)");
					RenderPage (master.Master, lines, allTools, note + " (menu)", text);
				}
				else
				{
					lines.Add ("menu: ☰ (`menu` opens it)");
					RenderPage (master.Detail, lines, allTools, note, text);
				}
			}
			else
			{
				text.AppendLine ("== " + Title (page) + " ==" + note + (page.IsBusy ? " (busy)" : ""));
				foreach (string line in lines)
					text.AppendLine (line);
				foreach (ToolbarItem item in allTools)
				{
					tools.Add (item);
					string label = !string.IsNullOrWhiteSpace (item.Text) ? item.Text : Describe (item.IconImageSource);
					text.AppendLine ("tool " + tools.Count + ": " + label + (item.IsEnabled ? "" : " (off)"));
				}
				if (page is ContentPage content)
				{
					foreach (string line in Walk (content.Content))
						text.AppendLine ("  " + line);
				}
			}
		}

		static string Title (Page page)
		{
			if (!string.IsNullOrWhiteSpace (page.Title))
				return page.Title;
			if (page is NavigationPage navigation && navigation.CurrentPage != null && !string.IsNullOrWhiteSpace (navigation.CurrentPage.Title))
				return navigation.CurrentPage.Title;
			return "(untitled)";
		}

		/// <summary>
		/// An element and what it holds, as lines without indentation.
		/// </summary>
		List<string> Walk (Element element)
		{
			var lines = new List<string> ();
			var visual = element as VisualElement;
			if (element == null || (visual != null && !visual.IsVisible))
				return lines;
			if (visual != null)
				Enable (visual);

			var view = element as View;
			List<TapGestureRecognizer> gestures = view != null ? view.GestureRecognizers.OfType<TapGestureRecognizer> ().ToList () : new List<TapGestureRecognizer> ();
			int tap = gestures.Count > 0 ? Reserve () : -1;

			switch (element)
			{
				case Label label:
					LabelLines (label, lines);
					break;
				case Button button:
					{
						int n = Reserve ();
						taps [n] = () => ((IButtonController) button).SendClicked ();
						string image = button.ImageSource != null ? " [" + Describe (button.ImageSource) + "]" : "";
						lines.Add ("[" + (n + 1) + "] button: " + button.Text + image + (button.IsEnabled ? "" : " (off)"));
						break;
					}
				case ImageButton imageButton:
					{
						int n = Reserve ();
						taps [n] = () => ((IButtonController) imageButton).SendClicked ();
						lines.Add ("[" + (n + 1) + "] image button: " + Describe (imageButton.Source));
						break;
					}
				case Image image:
					lines.Add ("image: " + Describe (image.Source));
					break;
				case WebView web:
					WebLines (web, lines);
					break;
				case SearchBar search:
					searchBars.Add (search);
					lines.Add ("search bar: " + (string.IsNullOrEmpty (search.Text) ? "(" + search.Placeholder + ")" : search.Text) + "  (`search TEXT`)");
					break;
				case TableView table:
					TableLines (table, lines);
					break;
				case CarouselView carousel:
					CarouselLines (carousel, lines);
					break;
				case Frame frame when frame.Content == null:
					lines.Add ("frame: " + frame.BackgroundColor.ToHex ());
					break;
				default:
					if (element is ScrollView scroll)
						scrollViews.Add (scroll);
					if (IsNamed (element.GetType (), "PullToRefreshLayout"))
						refreshers.Add ((View) element);
					if (IsNamed (element.GetType (), "MediaElement"))
						lines.Add ("video: " + (element.GetType ().GetProperty ("Source")?.GetValue (element) ?? "(none)"));
					// Unlike Android, where each layout's renderer places its children on the
					// screen, here the logical children are listed in order whatever their
					// positions, and an invisible element drops out with all it holds.
					foreach (Element child in ((IElementController) element).LogicalChildren.ToList ())
						lines.AddRange (Walk (child));
					break;
			}

			if (tap >= 0)
			{
				taps [tap] = () => { foreach (TapGestureRecognizer gesture in gestures) gesture.SendTapped (view); };
				Number (lines, tap);
			}
			return lines;
		}

		int Reserve ()
		{
			taps.Add (null);
			return taps.Count - 1;
		}

		/// <summary>
		/// Puts [N] before the first line and lines the rest up under it.
		/// </summary>
		static void Number (List<string> lines, int index)
		{
			string prefix = "[" + (index + 1) + "] ";
			if (lines.Count == 0)
				lines.Add ("(tap here)");
			lines [0] = prefix + lines [0];
			for (int i = 1; i < lines.Count; i++)
				lines [i] = new string (' ', prefix.Length) + lines [i];
		}

		static bool IsNamed (Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				if (type.Name == name)
					return true;
			}
			return false;
		}

		void LabelLines (Label label, List<string> lines)
		{
			FormattedString formatted = label.FormattedText;
			if (formatted == null || formatted.Spans.Count == 0)
			{
				lines.AddRange (Wrap (label.Text));
				return;
			}
			lines.AddRange (Wrap (string.Concat (formatted.Spans.Select (s => s.Text))));
			foreach (Span span in formatted.Spans)
			{
				List<TapGestureRecognizer> gestures = span.GestureRecognizers.OfType<TapGestureRecognizer> ().ToList ();
				if (gestures.Count == 0)
					continue;
				int n = Reserve ();
				taps [n] = () => { foreach (TapGestureRecognizer gesture in gestures) gesture.SendTapped (label); };
				object url = gestures.Select (g => g.CommandParameter).FirstOrDefault (p => p != null);
				lines.Add ("[" + (n + 1) + "] link: " + Short ((span.Text ?? "").Trim (), 40) + (url != null ? " -> " + url : ""));
			}
		}

		void TableLines (TableView table, List<string> lines)
		{
			tables.Add (table);
			ITableModel model = ((ITableViewController) table).Model;
			for (int section = 0; section < model.GetSectionCount (); section++)
			{
				string title = model.GetSectionTitle (section);
				if (!string.IsNullOrWhiteSpace (title))
					lines.Add ("section: " + title);
				for (int row = 0; row < model.GetRowCount (section); row++)
				{
					Cell cell = model.GetCell (section, row);
					int n = cell.IsEnabled ? Reserve () : -1;
					List<string> cellLines = CellLines (cell);
					if (n >= 0)
					{
						// As Android's table renderer: a click on a row selects it in the model, which taps the cell.
						taps [n] = () => ((ITableViewController) table).Model.RowSelected (cell);
						Number (cellLines, n);
					}
					lines.AddRange (cellLines);
				}
			}
		}

		List<string> CellLines (Cell cell)
		{
			var lines = new List<string> ();
			if (cell is ViewCell viewCell)
				lines.AddRange (Walk (viewCell.View));
			else if (cell is TextCell textCell)
			{
				if (cell is ImageCell imageCell && imageCell.ImageSource != null)
					lines.Add ("image: " + Describe (imageCell.ImageSource));
				lines.AddRange (Wrap (textCell.Text));
				lines.AddRange (Wrap (textCell.Detail));
			}
			else
				lines.Add ("(" + cell.GetType ().Name + ")");
			return lines;
		}

		void CarouselLines (CarouselView carousel, List<string> lines)
		{
			List<object> items = carousel.ItemsSource != null ? carousel.ItemsSource.Cast<object> ().ToList () : new List<object> ();
			lines.Add ("carousel: " + items.Count + " pages");
			Dictionary<int, View> pages;
			if (!carouselPages.TryGetValue (carousel, out pages))
				carouselPages [carousel] = pages = new Dictionary<int, View> ();
			for (int i = 0; i < items.Count; i++)
			{
				object item = items [i];
				View page;
				// The native carousel makes views only for the items near the visible one as it
				// scrolls; here every item gets its view at once, so template content and bindings
				// run for all of them and a view is made again only when its item changes.
				if (!pages.TryGetValue (i, out page) || page.BindingContext != item)
				{
					// As the native carousel does: one view from the item template per item, bound to the item.
					DataTemplate template = carousel.ItemTemplate;
					if (template is DataTemplateSelector selector)
						template = selector.SelectTemplate (item, carousel);
					page = template?.CreateContent () as View;
					if (page != null)
					{
						page.BindingContext = item;
						page.Parent = carousel;
					}
					pages [i] = page;
				}
				lines.Add ("  page " + (i + 1) + (Equals (item, carousel.CurrentItem) ? " *" : "") + ":");
				List<string> pageLines = page != null ? Walk (page) : Wrap (item?.ToString ());
				lines.AddRange (pageLines.Select (l => "    " + l));
			}
		}

		void WebLines (WebView web, List<string> lines)
		{
			string url = null;
			string html = null;
			if (NativeControl (web) is global::Android.Webkit.WebView native)
			{
				url = native.Url;
				html = native.Data;
			}
			else if (web.Source is UrlWebViewSource urlSource)
				url = urlSource.Url;
			else if (web.Source is HtmlWebViewSource htmlSource)
			{
				html = htmlSource.Html;
				url = htmlSource.BaseUrl;
			}

			if (html == null)
			{
				lines.Add ("web: " + (url ?? "(empty)"));
				return;
			}
			bool local = url == null || url.StartsWith ("file:///android_asset");
			lines.Add ("web: page" + (local ? "" : " at " + url));
			foreach (string line in Wrap (HtmlText (html)))
				lines.Add ("  " + line);
			foreach (Match frame in Regex.Matches (html, "<iframe[^>]*?\\ssrc\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase))
				lines.Add ("  embeds: " + WebUtility.HtmlDecode (frame.Groups [1].Value));
		}

		static string HtmlText (string html)
		{
			string text = Regex.Replace (html, "<(script|style|head)[^>]*>.*?</\\1\\s*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace (text, "<(br|/p|/h[1-6]|/li|/div|/tr)[^>]*>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace (text, "<[^>]+>", " ");
			return WebUtility.HtmlDecode (text);
		}

		/// <summary>
		/// An image's source and whether it resolves: a drawable of the app's head, a resource
		/// stream that opens, an address.
		/// </summary>
		static string Describe (ImageSource source)
		{
			switch (source)
			{
				case null:
					return "(none)";
				case FileImageSource file:
					return file.File + (Drawable (file.File) ? "" : " (missing)");
				case UriImageSource uri:
					return uri.Uri != null ? uri.Uri.ToString () : "(no address)";
				case StreamImageSource stream:
					return "resource " + (FindString (stream.Stream?.Target, 0) ?? "stream") + (Opens (stream) ? "" : " (missing)");
				default:
					return source.GetType ().Name;
			}
		}

		static bool Drawable (string file)
		{
			if (string.IsNullOrEmpty (file))
				return false;
			string name = Path.GetFileNameWithoutExtension (file);
			foreach (string folder in new[] { Path.Combine (AppContext.BaseDirectory, "Resources", "drawable"), Path.Combine (AppContext.BaseDirectory, "drawable") })
			{
				if (Directory.Exists (folder) && Directory.EnumerateFiles (folder).Any (f => Path.GetFileNameWithoutExtension (f) == name))
					return true;
			}
			return false;
		}

		static bool Opens (StreamImageSource source)
		{
			try
			{
				var task = source.Stream (CancellationToken.None);
				if (!task.Wait (2000))
					return false;
				using (Stream stream = task.Result)
					return stream != null;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The resource name a stream source was made from, read from its delegate's captured values.
		/// </summary>
		static string FindString (object target, int depth)
		{
			if (target == null || depth > 3)
				return null;
			foreach (FieldInfo field in target.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object value = field.GetValue (target);
				if (value is string text)
					return text;
				if (value is Delegate inner)
				{
					string found = FindString (inner.Target, depth + 1);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		static List<string> Wrap (string text)
		{
			var lines = new List<string> ();
			if (string.IsNullOrWhiteSpace (text))
				return lines;
			foreach (string paragraph in text.Replace ("\r", "").Split ('\n'))
			{
				var line = new StringBuilder ();
				foreach (string word in paragraph.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (line.Length > 0 && line.Length + 1 + word.Length > Width)
					{
						lines.Add (line.ToString ());
						line.Clear ();
					}
					if (line.Length > 0)
						line.Append (' ');
					line.Append (word);
				}
				if (line.Length > 0)
					lines.Add (line.ToString ());
			}
			return lines;
		}

		static string Short (string text, int length)
		{
			return text.Length <= length ? text : text.Substring (0, length - 1) + "…";
		}

		// ---- commands ----

		public void Tap (int n)
		{
			if (n < 1 || n > taps.Count || taps [n - 1] == null)
			{
				Console.WriteLine ("tap: no [" + n + "] on this screen");
				return;
			}
			taps [n - 1] ();
		}

		public void Tool (int n)
		{
			if (n < 1 || n > tools.Count)
			{
				Console.WriteLine ("tool: no tool " + n + " on this screen");
				return;
			}
			((IMenuItemController) tools [n - 1]).Activate ();
		}

		public void Tab (int n)
		{
			if (tabs == null || n < 1 || n > tabs.Children.Count)
			{
				Console.WriteLine ("tab: no tab " + n + " on this screen");
				return;
			}
			tabs.CurrentPage = tabs.Children [n - 1];
		}

		public void Menu ()
		{
			if (drawer == null)
				Console.WriteLine ("menu: this screen has no menu");
			else if (Split (drawer))
				Console.WriteLine ("menu: shown beside the page");
			else
				drawer.IsPresented = true;
		}

		public void Choose (int n)
		{
			ActionSheetArguments sheet = Dialogs.Sheet;
			List<string> options = sheet != null ? Dialogs.Options (sheet) : new List<string> ();
			if (n < 1 || n > options.Count)
			{
				Console.WriteLine ("choose: no choice " + n + " is offered");
				return;
			}
			Dialogs.Sheet = null;
			sheet.SetResult (options [n - 1]);
		}

		/// <summary>
		/// Android's back button: closes an open sheet or drawer, else the page on top handles it
		/// (a navigation page pops), else a modal page closes.
		/// </summary>
		public void Back ()
		{
			ActionSheetArguments sheet = Dialogs.Sheet;
			if (sheet != null)
			{
				Dialogs.Sheet = null;
				sheet.SetResult (sheet.Cancel);
				return;
			}
			if (drawer != null && drawer.IsPresented && !Split (drawer))
			{
				drawer.IsPresented = false;
				return;
			}
			Page modal = Modal;
			Page top = modal ?? App.MainPage;
			if (top != null && top.SendBackButtonPressed ())
				return;
			if (modal != null)
				App.MainPage.Navigation.PopModalAsync ();
			else
				Console.WriteLine ("back: this is the first screen (Android would close the app)");
		}

		public void Search (string text)
		{
			SearchBar bar = searchBars.LastOrDefault ();
			if (bar == null)
			{
				Console.WriteLine ("search: no search bar on this screen");
				return;
			}
			bar.Text = text;
			((ISearchBarController) bar).OnSearchButtonPressed ();
		}

		/// <summary>
		/// Scrolls the visible list to its end as a finger would: its native list reports several
		/// scroll positions, the first visible row growing until the last row shows.
		/// </summary>
		public void Scroll ()
		{
			TableView table = tables.LastOrDefault (t => NativeControl (t) is global::Android.Widget.ListView);
			if (table != null)
			{
				var list = (global::Android.Widget.ListView) NativeControl (table);
				ITableModel model = ((ITableViewController) table).Model;
				int total = 0;
				for (int section = 0; section < model.GetSectionCount (); section++)
					total += 1 + model.GetRowCount (section); // Android's table list has a header row per section
				// Android's list works out how many rows fit from their measured heights; here the
				// count is fixed, 8 on a phone and 12 on a tablet. For 20 rows on a phone, last is
				// 12 and step 4, so the first visible row goes 0, 4, 8, 12.
				int visible = Math.Min (total, TextDevice.Tablet ? 12 : 8);
				int last = total - visible;
				int step = Math.Max (1, visible / 2);
				for (int first = 0; ; first = Math.Min (first + step, last))
				{
					int shownFirst = first;
					TextDevice.Loop.Enqueue (() => list.RaiseScroll (shownFirst, visible, total));
					if (first == last)
						break;
				}
				Console.WriteLine ("scroll: to the end of the list (" + total + " rows)");
				return;
			}
			ScrollView scroll = scrollViews.LastOrDefault ();
			if (scroll != null)
			{
				((IScrollViewController) scroll).SetScrolledPosition (0, Math.Max (0, scroll.ContentSize.Height - scroll.Height));
				Console.WriteLine ("scroll: to the end of the page");
				return;
			}
			Console.WriteLine ("scroll: nothing to scroll on this screen");
		}

		/// <summary>
		/// Pulls the visible pull-to-refresh view down: it shows as refreshing and runs its command.
		/// </summary>
		public void Refresh ()
		{
			View layout = refreshers.LastOrDefault ();
			if (layout == null)
			{
				Console.WriteLine ("refresh: nothing to pull on this screen");
				return;
			}
			Type type = layout.GetType ();
			var isRefreshing = type.GetField ("IsRefreshingProperty", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue (null) as BindableProperty;
			if (isRefreshing != null)
				((IElementController) layout).SetValueFromRenderer (isRefreshing, true);
			var command = type.GetProperty ("RefreshCommand")?.GetValue (layout) as ICommand;
			if (command != null && command.CanExecute (null))
				command.Execute (null);
			Console.WriteLine ("refresh: pulled");
		}
	}
}
