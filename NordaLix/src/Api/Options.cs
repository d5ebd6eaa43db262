using System.Collections.Generic;
using System.Reflection;

namespace NordaLix.Api
{
	public static class Options
	{
		public const string NAME = "NordaLix";

		/// <summary>
		/// The app's own assembly, set by NordaLix.Init.
		/// </summary>
		public static Assembly Main { get; set; }

		private static List<Assembly> added = new List<Assembly>();

		public static void AddAssembly(Assembly assembly)
		{
			if (!added.Contains(assembly))
				added.Add(assembly);
		}

		/// <summary>
		/// Where embedded resources are looked for, in order: Main, the added assemblies, then
		/// NordaLix itself.
		/// </summary>
		internal static List<Assembly> Assemblies
		{
			get
			{
				List<Assembly> all = new List<Assembly>();
				if (Main != null)
					all.Add(Main);
				all.AddRange(added);
				all.Add(typeof(Options).Assembly);
				return all;
			}
		}
	}
}
