// Stand-in for Mono.Android: Android.Content.Intent (an action, its data and flags) and ActivityFlags.
namespace Android.Content
{
	/// <summary>
	/// Only NewTask is defined in this stub, unlike Android's ActivityFlags, which has many more
	/// flags; any other flag value can only be reached by casting.
	/// </summary>
	[System.Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000
	}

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

		public ActivityFlags Flags { get; private set; }

		public Intent AddFlags (ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}
	}
}
