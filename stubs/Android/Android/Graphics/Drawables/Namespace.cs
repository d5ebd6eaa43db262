// Stand-in for Mono.Android: the namespace Android.Graphics.Drawables, named in using directives only; nothing from it is used.
namespace Android.Graphics.Drawables
{
	internal static class NamespaceMarker
	{
	}
}
