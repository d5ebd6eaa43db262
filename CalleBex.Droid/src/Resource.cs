/*
 * Marks this class as the app's resource designer and refreshes its resource IDs on first use.
 */
#pragma warning disable 1591

[assembly:global::Android.Runtime.ResourceDesignerAttribute("CalleBex.Droid.Resource", IsApplication=true)]

namespace CalleBex.Droid {
	
	
	public partial class Resource {
		/// <summary>
		/// Runs once, before any member of Resource is first accessed.
		/// </summary>
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
