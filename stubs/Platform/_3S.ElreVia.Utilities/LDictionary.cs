// Stand-in for the host platform: a dictionary that keeps the order in which keys were added.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Utilities
{
    public class LDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, IDictionary<TKey, TValue>
    {
        private readonly List<KeyValuePair<TKey, TValue>> _items = new List<KeyValuePair<TKey, TValue>>();

        private readonly IEqualityComparer<TKey> _comparer = EqualityComparer<TKey>.Default;

        public LDictionary()
        {
        }

        public LDictionary(IEqualityComparer<TKey> comparer)
        {
            _comparer = comparer ?? EqualityComparer<TKey>.Default;
        }

        private bool Equals(TKey a, TKey b) => _comparer.Equals(a, b);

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

        public bool TryGetValue(TKey key, out TValue value)
        {
            int index = _items.FindIndex(i => Equals(i.Key, key));
            value = index < 0 ? default(TValue) : _items[index].Value;
            return index >= 0;
        }

        public ICollection<TKey> Keys => _items.Select(i => i.Key).ToList();

        public ICollection<TValue> Values => _items.Select(i => i.Value).ToList();

        public bool IsReadOnly => false;

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Contains(KeyValuePair<TKey, TValue> item) => _items.Any(i => Equals(i.Key, item.Key) && object.Equals(i.Value, item.Value));

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);
    }
}
