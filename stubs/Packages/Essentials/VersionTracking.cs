// Stand-in for Xamarin.Essentials: VersionTracking.CurrentVersion, the running program's own version.
using System.Reflection;

namespace Xamarin.Essentials
{
	public static class VersionTracking
	{
		public static string CurrentVersion
		{
			get
			{
				Assembly program = Assembly.GetEntryAssembly ();

				if (program == null)
				{
					return null;
				}

				var informational = program.GetCustomAttribute<AssemblyInformationalVersionAttribute> ();

				return informational != null ? informational.InformationalVersion : program.GetName ().Version.ToString ();
			}
		}
	}
}
