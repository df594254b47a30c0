// Stand-in for the host platform: the option storage (values by key, kept for the session).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Options
{
    /// <summary>
    /// Keeps every option in memory for the process only: values set through the storage's indexer,
    /// root keys created on first request for each scope, and sub keys created on first request for
    /// each name under their key. Setting a value on a key raises OptionChanged with that key and
    /// value name; setting a value through the storage's own indexer raises nothing.
    /// </summary>
    public interface IOptionStorage
    {
        /// <summary>The value stored under the key, or null.</summary>
        object this[string stKey] { get; set; }

        /// <summary>The root key of the options of that scope.</summary>
        IOptionKey GetRootKey(OptionRoot root);

        /// <summary>Raised when a value of a key is set.</summary>
        event OptionEventHandler OptionChanged;
    }

    public class OptionEventArgs : System.EventArgs
    {
        public OptionEventArgs(IOptionKey optionKey, string stValueName)
        {
            OptionKey = optionKey;
            ValueName = stValueName;
        }

        /// <summary>The key whose value was set.</summary>
        public IOptionKey OptionKey { get; }

        public string ValueName { get; }
    }

    public delegate void OptionEventHandler(object sender, OptionEventArgs e);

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
                key = new OptionKey(root.ToString());
                s_roots[root] = key;
            }
            return key;
        }

        private static OptionEventHandler s_optionChanged;

        // The values are one store for the process: a handler hears a value set through any instance.
        public event OptionEventHandler OptionChanged { add { s_optionChanged += value; } remove { s_optionChanged -= value; } }

        private sealed class OptionKey : IOptionKey
        {
            public OptionKey(string stName)
            {
                Name = stName;
            }

            public string Name { get; }

            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            private readonly Dictionary<string, OptionKey> _subKeys = new Dictionary<string, OptionKey>();

            public object this[string stValueName]
            {
                get
                {
                    object value;
                    return _values.TryGetValue(stValueName, out value) ? value : null;
                }
                set
                {
                    _values[stValueName] = value;
                    s_optionChanged?.Invoke(this, new OptionEventArgs(this, stValueName));
                }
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
                    key = new OptionKey(stSubKeyName);
                    _subKeys[stSubKeyName] = key;
                }
                return key;
            }
        }
    }
}
