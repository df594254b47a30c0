using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NetExtensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Returns the value stored under the key; when there is none, creates it, stores it and returns it.
        /// </summary>
        public static TValue GetValueOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = create();
                dictionary.Add(key, value);
            }
            return value;
        }

        public static TValue GetValueOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> create)
        {
            return dictionary.GetValueOrCreate(key, () => create(key));
        }

        /// <summary>The value of the key, first storing a new one when the key is missing.</summary>
        public static TValue GetValueOrNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
            where TValue : new()
        {
            return dictionary.GetValueOrCreate(key, () => new TValue());
        }

        public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items)
        {
            return new ReadOnlyCollection<T>(items.ToList());
        }

        public static bool IsNotNullOrEmpty(this string text)
        {
            return !string.IsNullOrEmpty(text);
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>The items in consecutive arrays of the size, the last one holding what is left.</summary>
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> items, int size)
        {
            var chunk = new List<T>(size);
            foreach (T item in items)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }

            if (chunk.Count > 0)
            {
                yield return chunk.ToArray();
            }
        }
    }
}
