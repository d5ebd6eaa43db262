using System.Collections.Generic;

namespace NordaLix.Utils
{
    /// <summary>
    /// A Dictionary whose Get gives the default value (null for reference types) for a missing
    /// or null key instead of throwing.
    /// </summary>
    public class HashMap<K, V> : Dictionary<K, V>
    {
        public V Get(K key)
        {
            V value;
            if (key != null && TryGetValue(key, out value)) return value;
            return default(V);
        }
    }
}
