// Stand-in for Mono.Android: Android.Runtime.ResourceIdManager; the resource ids here are the generated constants, so there is nothing to update.
namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues ()
		{
		}
	}
}
