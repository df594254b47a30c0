// Stand-in for the host platform: a dictionary that keeps the order in which keys were added.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Utilities
{
    public class LDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly List<KeyValuePair<TKey, TValue>> _items = new List<KeyValuePair<TKey, TValue>>();

        public int Count => _items.Count;

        public TValue this[TKey key]
        {
            get { return _items.First(i => Equals(i.Key, key)).Value; }
            set
            {
                int index = _items.FindIndex(i => Equals(i.Key, key));
                if (index < 0)
                {
                    _items.Add(new KeyValuePair<TKey, TValue>(key, value));
                }
                else
                {
                    _items[index] = new KeyValuePair<TKey, TValue>(key, value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            if (ContainsKey(key))
            {
                throw new System.ArgumentException("An item with the same key has already been added.", nameof(key));
            }
            _items.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool ContainsKey(TKey key) => _items.Any(i => Equals(i.Key, key));

        public bool Remove(TKey key) => _items.RemoveAll(i => Equals(i.Key, key)) > 0;

        public void Clear() => _items.Clear();

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
