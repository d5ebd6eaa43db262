// Stand-in for Mono.Android: Android.OS.Bundle (the saved state handed to OnCreate and Forms.Init).
namespace Android.OS
{
	public class Bundle
	{
	}
}
