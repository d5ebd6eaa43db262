// Stand-in for Mono.Android: Android.App.ActionBar with its tabs (TabCount, GetTabAt).
using System.Collections.Generic;

namespace Android.App
{
	public class ActionBar
	{
		readonly List<Tab> tabs = new List<Tab> ();

		public virtual int TabCount
		{
			get { return tabs.Count; }
		}

		public virtual Tab GetTabAt (int index)
		{
			return tabs[index];
		}

		public class Tab
		{
		}
	}
}
