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
        /// Gets the value of a key, or the type's default when the dictionary lacks the key.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }
}
