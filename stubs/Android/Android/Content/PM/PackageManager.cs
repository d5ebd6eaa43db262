// Stand-in for Mono.Android: Android.Content.PM.PackageManager; no other app is installed here, so no intent has a handler.
using System.Collections.Generic;

namespace Android.Content.PM
{
	public class PackageManager
	{
		public virtual IList<ResolveInfo> QueryIntentActivities (Intent intent, int flags)
		{
			return new List<ResolveInfo> ();
		}

		public virtual IList<ResolveInfo> QueryIntentServices (Intent intent, int flags)
		{
			return new List<ResolveInfo> ();
		}
	}
}
