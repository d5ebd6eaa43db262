// Stand-in for Mono.Android: Android.Content.Intent (an action and its data).
namespace Android.Content
{
	public class Intent
	{
		public const string ActionCall = "android.intent.action.CALL";

		public Intent (string action)
		{
			Action = action;
		}

		public string Action { get; set; }

		public Android.Net.Uri Data { get; private set; }

		public Intent SetData (Android.Net.Uri data)
		{
			Data = data;
			return this;
		}
	}
}
