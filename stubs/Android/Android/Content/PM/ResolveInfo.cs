// Stand-in for Mono.Android: Android.Content.PM.ResolveInfo (one handler of an intent; only counted by the project).
namespace Android.Content.PM
{
	public class ResolveInfo
	{
	}
}
