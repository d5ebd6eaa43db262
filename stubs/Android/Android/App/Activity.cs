// Stand-in for Mono.Android: Android.App.Activity (a Context with a Window, an ActionBar and OnCreate).
using Android.OS;
using Android.Views;

namespace Android.App
{
	public partial class Activity : Android.Content.Context
	{
		readonly Window window = new Window ();

		public Activity ()
		{
			// An activity only exists inside a running app, whose context it then stands for.
			if (Application.Context == null)
			{
				Application.Context = this;
			}
		}

		public virtual Window Window
		{
			get { return window; }
		}

		/// <summary>
		/// The framework's own action bar. Null here, as in an app whose theme uses a toolbar instead.
		/// </summary>
		public virtual ActionBar ActionBar
		{
			get { return null; }
		}

		protected virtual void OnCreate (Bundle savedInstanceState)
		{
		}
	}
}
