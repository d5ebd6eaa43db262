// Stand-in for Mono.Android: Android.Views.MotionEvent and MotionEventActions (the kind of a touch).
namespace Android.Views
{
	public enum MotionEventActions
	{
		Move = 2
	}

	public class MotionEvent
	{
		public MotionEvent (MotionEventActions action)
		{
			Action = action;
		}

		public MotionEventActions Action { get; }
	}
}
