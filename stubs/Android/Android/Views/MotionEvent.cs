// Stand-in for Mono.Android: Android.Views.MotionEvent and MotionEventActions (the kind of a touch).
namespace Android.Views
{
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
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
