// Stand-in for the host platform: the option storage (values by key, kept for the session).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
        /// <summary>The value stored under the key, or null.</summary>
        object this[string stKey] { get; set; }

        /// <summary>The root key of the options of that scope.</summary>
        IOptionKey GetRootKey(OptionRoot root);
    }

    public class OptionStorage : IOptionStorage
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public object this[string stKey]
        {
            get
            {
                object value;
                return s_values.TryGetValue(stKey, out value) ? value : null;
            }
            set { s_values[stKey] = value; }
        }

        private static readonly Dictionary<OptionRoot, OptionKey> s_roots = new Dictionary<OptionRoot, OptionKey>();

        public IOptionKey GetRootKey(OptionRoot root)
        {
            OptionKey key;
            if (!s_roots.TryGetValue(root, out key))
            {
                key = new OptionKey();
                s_roots[root] = key;
            }
            return key;
        }

        private sealed class OptionKey : IOptionKey
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            private readonly Dictionary<string, OptionKey> _subKeys = new Dictionary<string, OptionKey>();

            public object this[string stValueName]
            {
                get
                {
                    object value;
                    return _values.TryGetValue(stValueName, out value) ? value : null;
                }
                set { _values[stValueName] = value; }
            }

            public bool HasValue(string stValueName, System.Type type)
            {
                object value;
                return _values.TryGetValue(stValueName, out value) && type.IsInstanceOfType(value);
            }

            public IOptionKey CreateSubKey(string stSubKeyName)
            {
                OptionKey key;
                if (!_subKeys.TryGetValue(stSubKeyName, out key))
                {
                    key = new OptionKey();
                    _subKeys[stSubKeyName] = key;
                }
                return key;
            }
        }
    }
}
