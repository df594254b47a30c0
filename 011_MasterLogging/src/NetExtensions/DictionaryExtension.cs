using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NetExtensions
{
    /// <summary>
    /// Dictionary helpers shared by the product's libraries.
    /// </summary>
    public static class DictionaryExtension
    {
        /// <summary>
        /// Builds a read-only dictionary from key/value pairs; a repeated key throws.
        /// </summary>
        public static ReadOnlyDictionary<TKey, TValue> ToReadOnlyDictionary<TKey, TValue>(this IEnumerable<(TKey key, TValue value)> pairs)
        {
            var dictionary = new Dictionary<TKey, TValue>();
            foreach (var pair in pairs)
            {
                dictionary.Add(pair.key, pair.value);
            }

            return new ReadOnlyDictionary<TKey, TValue>(dictionary);
        }

        /// <summary>
        /// A read-only view of the dictionary.
        /// </summary>
        public static ReadOnlyDictionary<TKey, TValue> ToReadOnlyDictionary<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return new ReadOnlyDictionary<TKey, TValue>(dictionary);
        }

        /// <summary>
        /// The key's value, or the type's default where the dictionary holds none.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : default(TValue);
        }

        /// <summary>
        /// A copy of the dictionary that enumerates its entries in ascending key order.
        /// </summary>
        public static SortedDictionary<TKey, TValue> ToSortedDictionary<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return new SortedDictionary<TKey, TValue>(dictionary);
        }
    }
}
