/*
 * Prints loosely typed values to the console, checks their types, and looks up dictionary keys by
 * value. IsDictionary matches runtime type names against the namespace-qualified prefixes declared
 * here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace NordaLix.Utils
{
    public static class MiscUtils
    {
       
        //misc functions
        public const string DICTIONARY = "System.Collections.Generic.Dictionary";
        public const string LIST       = "System.Collections.Generic.List";
        public const string HASHMAP    = "NordaLix.Utils.HashMap";

        public static bool IsPrimitive(object o)
        {
            return o is string || o is Int32 || o is Int64 || o is bool || o is float || o is double;
        }

        public static void Dump(object o)
        {
            // Values that are not one of the listed primitive types print nothing.
            if (IsPrimitive(o)) Console.WriteLine(o);
        }


        public static bool IsDictionary(object o)
        {
            string name = o.GetType().ToString();
            // Generic type names carry a suffix such as `2[...], which is why this matches on a
            // prefix; lists also count as a match.
            return name.StartsWith(DICTIONARY) || name.StartsWith(LIST);
        }
        public static void Dump(Dictionary<string, object> dictionary)
        {
            foreach (KeyValuePair<string, object> line in dictionary)
            {
                Console.WriteLine(line.Key + ": " + line.Value);
            }
        }
        public static void Dump(Dictionary<string, string> dictionary)
        {
            foreach (KeyValuePair<string, string> line in dictionary)
            {
                Console.WriteLine(line.Key + ": " + line.Value);
            }
        }

        /// <summary>
        /// The first key whose value equals value, or null when none does.
        /// </summary>
        public static string ByValue(this Dictionary<string, string> dictionary, string value)
        {
            // Scans linearly in the dictionary's enumeration order, so when values repeat, the key
            // returned is the first one in that order.
            foreach (KeyValuePair<string, string> pair in dictionary)
            {
                if (pair.Value == value) return pair.Key;
            }
            return null;
        }

        public static List<string> KeysToList(this Dictionary<string, string> dictionary)
        {
            // Copies the keys into a new list, so later changes to the dictionary do not affect
            // it.
            return new List<string>(dictionary.Keys);
        }
        
    }
}
