// Stand-in for Plugin.InAppBilling: CrossInAppBilling.Current, the store; here a store where nothing has been or can be bought.
namespace Plugin.InAppBilling
{
	public static class CrossInAppBilling
	{
		public static IInAppBilling Current { get; } = new UnpaidInAppBilling ();
	}
}
