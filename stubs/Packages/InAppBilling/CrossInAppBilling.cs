// Stand-in for Plugin.InAppBilling: CrossInAppBilling.Current, the store; here a store where nothing has been or can be bought.
namespace Plugin.InAppBilling
{
	public static class CrossInAppBilling
	{
		/// <summary>
		/// The program never sets this; only a test's own call may put another store in its place.
		/// </summary>
		public static IInAppBilling Current { get; set; } = new UnpaidInAppBilling ();
	}
}
