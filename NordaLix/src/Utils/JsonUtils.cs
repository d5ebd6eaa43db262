/*
 * Static helpers for reading, matching, converting, sorting and trimming Newtonsoft JSON tokens.
 * The typed getters all funnel into GetValue, which uses Contains to treat missing or JSON-null
 * keys as absent, unwraps the JValue and hands the raw value to Convert. Equal is the shared
 * matcher behind the array Contains, Find and Remove, and it defers non-string comparisons to
 * MathUtils.Equal. The parse helpers read text through FileUtils and cast the untyped
 * deserialization result. Short Sort overloads fill in defaults and forward to the full versions,
 * and Random draws from the shared MathUtils.Generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Reflection;

namespace NordaLix.Utils
{
    /// <summary>
    /// Reads, searches, converts, sorts and trims Newtonsoft JSON tokens.
    /// </summary>
    public static class JsonUtils
    {
        
        //JSON utils
        //JSON Utl functions
        public static bool Equal(JToken token, object value)
        {
            // Strings match by ordinary equality and other values go through MathUtils.Equal, so a
            // JSON 3 equals an int 3 or a 3.0.
            return token.GetType() == typeof(JValue) && ((JValue)token).Value != null && ((((JValue)token).Value.GetType() == typeof(string) && ((JValue)token).Value.Equals(value)) || (((JValue)token).Value.GetType() != typeof(string) && MathUtils.Equal(((JValue)token).Value, value)));
        }
        
        /// <summary>
        /// Scans in order and stops at the first item Equal accepts, so nested objects and arrays
        /// never match, because Equal only accepts plain JValue tokens.
        /// </summary>
        public static bool Contains(JArray array, object value)
        {
            foreach (JToken token in array)
            {
                if (Equal(token, value)) return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first object item whose key holds a scalar equal to value. Items that are
        /// not objects, lack the key, or hold an object or array under it are skipped, and null
        /// means no match.
        /// </summary>
        public static JObject Find(JArray array, string key, object value)
        {
            foreach (JToken token in array)
            {
                if (token.GetType() == typeof(JObject))
                {
                    JObject item = (JObject)token;
                    JToken val = item.GetValue(key);
                    if (val is JValue && Equal(val, value)) return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches are collected first because removing from the array while enumerating it would
        /// throw.
        /// </summary>
        public static int Remove(JArray array, object value)
        {
            List<JToken> items = new List<JToken>();
            foreach (JToken token in array)
            {
                if (Equal(token, value)) items.Add(token);
            }

            if (items.Count > 0)
            {
                foreach (JToken token in items)
                {
                    // Each collected token is removed by reference, so every duplicate goes. For
                    // example, [1, 2, 1] with value 1 loses both ones and returns a count of 1.
                    array.Remove(token);
                }

                // Returns the count left after removal, or 0 when nothing matched, so 0 also
                // results when all items were removed.
                return array.Count;
            }

            return 0;
        }
        /// <summary>
        /// The overload is chosen by the type of initial. An int literal such as 0 resolves to the
        /// long version rather than double, so Get(json, "n", 0) reads a whole number and Get(json,
        /// "n", 0.0) a double.
        /// </summary>
        public static string Get(JObject json, string key, string initial)
        {
            return GetString(json, key, initial);
        }

        public static long Get(JObject json, string key, long initial)
        {
            return GetLong(json, key, initial);
        }


        public static double Get(JObject json, string key, double initial)
        {
            return GetDouble(json, key, initial);
        }

        public static bool Get(JObject json, string key, bool initial)
        {
            return GetBool(json, key, initial);
        }

        /// <summary>
        /// Casts to JObject, so a token of another kind throws. A null token passes through, and
        /// GetValue answers it with the initial value.
        /// </summary>
        public static string GetString(JToken json, string key)
        {
            return GetString((JObject)json, key);
        }
        public static string GetString(JObject json, string key)
        {
            return GetString(json, key, "");
        }

        /// <summary>
        /// The initial value is returned only when the key is absent or JSON null; present values
        /// are converted and may throw when they cannot be.
        /// </summary>
        public static string GetString(JObject json, string key, string initial)
        {
            return Convert.ToString(GetValue(json, key, initial));
        }

        public static long GetLong(JToken json, string key)
        {
            return GetLong((JObject)json, key);
        }

        public static long GetLong(JObject json, string key)
        {
            return GetLong(json, key, 0);
        }

        /// <summary>
        /// Convert.ToInt64 rounds fractional values to the nearest even whole number, so a stored
        /// 2.5 reads as 2 and 3.5 as 4. Numeric strings are parsed.
        /// </summary>
        public static long GetLong(JObject json, string key, long initial)
        {
            return Convert.ToInt64(GetValue(json, key, initial));
        }

        public static double GetDouble(JToken json, string key)
        {
            return GetDouble((JObject)json, key);
        }
        public static double GetDouble(JObject json, string key)
        {
            return GetDouble(json, key, 0);
        }

        public static double GetDouble(JObject json, string key, double initial)
        {
            return Convert.ToDouble(GetValue(json, key, initial));
        }

        public static bool GetBool(JToken json, string key)
        {
            return GetBool((JObject)json, key);
        }
        public static bool GetBool(JObject json, string key)
        {
            return GetBool(json, key, false);
        }
        /// <summary>
        /// Convert.ToBoolean maps numbers by zero versus non-zero and parses text such as "true";
        /// other text throws.
        /// </summary>
        public static bool GetBool(JObject json, string key, bool initial)
        {
            return Convert.ToBoolean(GetValue(json, key, initial));
        }

        public static bool Contains(JObject json, string key)
        {
            // A key whose value is JSON null counts as absent.
            return json.ContainsKey(key) && json.GetValue(key) != null && json.GetValue(key).Type != JTokenType.Null;
        }

        public static object GetValue(JToken json, string key)
        {
            return GetValue((JObject)json, key);
        }
        public static object GetValue(JObject json, string key)
        {
            return GetValue(json, key, null);
        }

        public static object GetValue(JObject json, string key, object inital)
        {
            // Checking Contains first means a JSON null also yields inital instead of a null
            // value, so GetLong on {"n": null} returns its default 0.
            if (json == null || !Contains(json, key))
            {
                return inital;
            }

            // Throws when the value is an object or array rather than a scalar.
            return ((JValue)json.GetValue(key)).Value;
        }

        public static JArray GetArray(JToken json, string key)
        {
            return GetArray((JObject)json, key);
        }

        public static JArray GetArray(JObject json, string key)
        {
            // Returns null for a missing key or a token of another kind.
            JToken tokens = json.GetValue(key);
            // Unlike GetValue, json must be non-null here, since GetValue is called on it
            // directly.
            if (!(tokens is JArray)) return null;
            else return (JArray)json.GetValue(key);
        }
        public static JObject GetObject(JToken json, string key)
        {
            return GetObject((JObject)json, key);
        }
        public static JObject GetObject(JObject json, string key)
        {
            JToken tokens = json.GetValue(key);
            if (!(tokens is JObject)) return null;
            else return (JObject)json.GetValue(key);
        }

        /// <summary>
        /// Null covers a missing key, a value that is not an array, and an empty array alike, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public static JToken GetFirst(JObject json, string key)
        {
            JArray list = GetArray(json, key);
            if (list is not null && list.Count > 0)
            {
                return list.First;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A JSON null is a JValue whose Value is null, so it maps to null. Token kinds other than
        /// object, array or value also give null.
        /// </summary>
        public static object ToObject(JToken json)
        {
            if (json is JObject) return ToDictionary((JObject)json);
            else if (json is JArray) return ToList((JArray)json);
            else if (json is JValue) return ((JValue)json).Value;
            else return null;
        }

        /// <summary>
        /// Converts recursively; nested objects become HashMaps, arrays become lists and scalars
        /// their raw values.
        /// </summary>
        public static HashMap<string, object> ToDictionary(JObject json)
        {
            HashMap<string, object> dictionary = new HashMap<string, object>();
            foreach (JProperty pair in json.Properties())
            {
                dictionary.Add(pair.Name, ToObject(pair.Value));
            }

            return dictionary;
        }

        public static List<object> ToList(JArray json)
        {
            List<object> list = new List<object>();
            foreach (JToken token in json)
            {
                list.Add(ToObject(token));
            }

            return list;
        }

        /// <summary>
        /// The text is awaited from FileUtils.ReadUri before parsing, so parse errors surface when
        /// the returned task is awaited.
        /// </summary>
        public static async Task<JArray> ParseArrayUri(string filename)
        {
            string text = await FileUtils.ReadUri(filename);
            return ParseArray(text);
        }
        public static JArray ParseArrayFile(string filename)
        {
            string text = FileUtils.ReadFile(filename);
            return ParseArray(text);
        }
        public static JArray ParseArrayFile(string filename, Assembly assembly)
        {
            string text = FileUtils.ReadFile(filename, assembly);
            return ParseArray(text);
        }
        /// <summary>
        /// Deserializing without a target type yields a JArray for array text. A top-level object
        /// or scalar makes the cast throw.
        /// </summary>
        public static JArray ParseArray(string json)
        {
            return (JArray)JsonConvert.DeserializeObject(json);
        }

        public static async Task<JObject> ParseObjectUri(string filename)
        {
            string text = await FileUtils.ReadUri(filename);
            return ParseObject(text);
        }
        public static JObject ParseObjectFile(string filename)
        {
            string text = FileUtils.ReadFile(filename);
            return ParseObject(text);
        }

        public static JObject ParseObjectFile(string filename, Assembly assembly)
        {
            string text = FileUtils.ReadFile(filename, assembly);
            return ParseObject(text);
        }
        /// <summary>
        /// Same as ParseArray: text whose top level is an array or scalar makes this cast throw.
        /// </summary>
        public static JObject ParseObject(string json)
        {
            return (JObject)JsonConvert.DeserializeObject(json);
        }

        public static JObject Random(JArray array)
        {
            // Throws when the array is empty or the picked item is not an object.
            return (JObject)array[MathUtils.Generator.Next(0, array.Count)];
        }

        /// <summary>
        /// Defaults to a numeric, ascending sort, so every item must convert to double.
        /// </summary>
        public static JArray Sort(JArray array)
        {
            return JsonUtils.Sort(array, true);
        }

        public static JArray Sort(JArray array, bool numeric)
        {
            return JsonUtils.Sort(array, numeric, true);
        }

        /// <summary>
        /// Converts every item to double or string, so mixed content can throw.
        /// </summary>
        public static JArray Sort(JArray array, bool numeric, bool asc)
        {
            JArray output = new JArray();
            if (numeric)
            {
                // Items are converted into a new list and sorted there, so the input array keeps
                // its order. For example, [3, 1, 2] with asc false gives [3, 2, 1].
                List<double> items = array.ToObject<List<double>>();
                items.Sort();
                if (!asc) items.Reverse();
                // Adding the list puts the sorted items into output.
                output.Add(items);
            }
            else
            {
                // Sorting uses the default string comparer, which is culture-aware rather than
                // ordinal.
                List<string> items = array.ToObject<List<string>>();
                items.Sort();
                if (!asc) items.Reverse();
                output.Add(items);
            }
            return output;
        }

        public static JArray Sort(JArray array, string field)
        {
            return JsonUtils.Sort(array, field, true);
        }

        public static JArray Sort(JArray array, string field, bool numeric)
        {
            return JsonUtils.Sort(array, field, numeric, true);
        }

        public static JArray Sort(JArray array, string field, bool numeric, bool asc)
        {
            JArray output = new JArray();
            List<JObject> items = array.ToObject<List<JObject>>();
            // Missing fields sort as 0 in numeric mode and as empty text otherwise.
            if (numeric)
            {
                // List.Sort is not stable, so objects with equal field values may come out in any
                // order. With prices 5, missing and 2, ascending order is missing (read as 0), 2,
                // 5.
                items.Sort(
                    delegate (JObject x, JObject y)
                    {
                        double first = GetDouble(x, field);
                        double next = GetDouble(y, field);

                        return first.CompareTo(next);
                    }
                );
                // Reversing after the ascending sort gives 5, 2, missing for the same example.
                if (!asc) items.Reverse();
                output.Add(items);
            }
            else
            {
                items.Sort(
                    delegate (JObject x, JObject y)
                    {
                        string first = GetString(x, field);
                        string next = GetString(y, field);
                        // Numbers are read through Convert.ToString in this branch, so 10 sorts
                        // before 9 as text.
                        return first.CompareTo(next);
                    }
                );
                if (!asc) items.Reverse();
                output.Add(items);
            }

            return output;
        }

        /// <summary>
        /// Copies at most limit items in original order; a limit of 0 or less gives an empty array.
        /// </summary>
        public static JArray Truncate(JArray array, long limit)
        {
            JArray output = new JArray();
            // Tokens in the source array already have a parent, so Newtonsoft copies them when
            // they are added, leaving the source unchanged. With 5 items and a limit of 3, the
            // result holds the first three.
            for (int i = 0; i < array.Count && i < limit; i++)
            {
                output.Add(array[i]);
            }
            return output;
        }

    }
}
