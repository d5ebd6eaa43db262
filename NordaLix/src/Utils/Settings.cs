/*
 * Keeps two JSON objects in memory, one per file name, loaded on first use by GetStore and shared
 * by all the typed getters and setters. Every read and write goes through Read or Write under the
 * one lock, so the cached object and its file change together. Read hands out deep copies, so
 * editing a returned token never alters the cache. Write changes the cached object, then rewrites
 * the whole file; the secure calls return finished tasks and take the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace NordaLix.Utils
{
    /// <summary>
    /// Settings kept as JSON in the app's local data folder: NordaLix/settings.json, and
    /// NordaLix/secure.json for the secure values. Each file is read once, then every change is
    /// written straight back.
    /// </summary>
    public static class Settings
    {
        public const string FOLDER = "NordaLix";
        public const string FILE   = "settings.json";
        public const string SECURE = "secure.json";

        private static readonly object Lock = new object();
        /// <summary>
        /// Filled only by GetStore, so each file is parsed at most once per process, even when
        /// parsing failed.
        /// </summary>
        private static Dictionary<string, JObject> stores = new Dictionary<string, JObject>();

        /// <summary>
        /// The stored value converted to T, or initial when the key is not stored.
        /// </summary>
        public static T Get<T>(string key, T initial)
        {
            JToken token = Read(FILE, key);
            // A stored JSON null counts as missing, since Read turns it into null, so initial
            // comes back for it too.
            return token == null ? initial : token.ToObject<T>();
        }

        public static string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public static JObject GetObject(string key)
        {
            // A value that is stored but is not a JSON object gives null here rather than
            // throwing.
            return Read(FILE, key) as JObject;
        }

        /// <summary>
        /// Setting null removes the key.
        /// </summary>
        public static void Set<T>(string key, T value)
        {
            // For example Set("n", 5) stores 5, while Set<string>("n", null) removes n.
            Write(FILE, key, value == null ? null : JToken.FromObject(value));
        }

        public static void Remove(string key)
        {
            Write(FILE, key, null);
        }

        public static Task<string> GetSecure(string key)
        {
            JToken token = Read(SECURE, key);
            return Task.FromResult(token == null ? null : token.ToObject<string>());
        }

        public static Task SetSecure(string key, string value)
        {
            Write(SECURE, key, value == null ? null : new JValue(value));
            return Task.CompletedTask;
        }

        public static Task RemoveSecure(string key)
        {
            Write(SECURE, key, null);
            return Task.CompletedTask;
        }

        private static string GetPath(string file)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FOLDER, file);
        }

        /// <summary>
        /// Callers hold Lock. A missing or unreadable file starts an empty store.
        /// </summary>
        private static JObject GetStore(string file)
        {
            JObject store;
            if (stores.TryGetValue(file, out store)) return store;
            store = new JObject();
            try
            {
                string path = GetPath(file);
                // A parse failure lands in the catch and leaves the empty store, which the next
                // Write then saves over the unreadable file.
                if (File.Exists(path)) store = JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Console.WriteLine("Settings Error: " + e.Message);
            }
            stores[file] = store;
            return store;
        }

        private static JToken Read(string file, string key)
        {
            lock (Lock)
            {
                JToken token = GetStore(file)[key];
                return token == null || token.Type == JTokenType.Null ? null : token.DeepClone();
            }
        }

        private static void Write(string file, string key, JToken value)
        {
            lock (Lock)
            {
                JObject store = GetStore(file);
                if (value == null) store.Remove(key);
                else store[key] = value;

                string path = GetPath(file);
                // Creates the NordaLix folder on the first write, since writing into a missing
                // folder would throw.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, store.ToString());
            }
        }
    }
}
