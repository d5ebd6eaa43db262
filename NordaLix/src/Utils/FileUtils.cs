using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using NordaLix.Api;

namespace NordaLix.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// A file:// uri is read from disk, anything else is fetched over HTTP.
        /// </summary>
        public static async Task<string> ReadUri(string uri)
        {
            Uri address = new Uri(uri);
            if (address.IsFile) return File.ReadAllText(address.LocalPath);
            return await NetUtils.GetString(uri);
        }

        /// <summary>
        /// An embedded resource of that exact name in a known assembly wins over a file on disk.
        /// </summary>
        public static string ReadFile(string filename)
        {
            Assembly assembly = GetAssembly(filename);
            if (assembly != null) return ReadFile(filename, assembly);
            return File.ReadAllText(filename);
        }

        public static string ReadFile(string resource, Assembly assembly)
        {
            Stream stream = assembly.GetManifestResourceStream(resource);
            if (stream == null) throw new FileNotFoundException("No embedded resource " + resource + " in " + assembly.GetName().Name);
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The first of Options.Main, the added assemblies and NordaLix itself that embeds a
        /// resource of exactly this name; null when none does.
        /// </summary>
        public static Assembly GetAssembly(string resource)
        {
            foreach (Assembly assembly in Options.Assemblies)
            {
                if (Array.IndexOf(assembly.GetManifestResourceNames(), resource) >= 0) return assembly;
            }
            return null;
        }
    }
}
