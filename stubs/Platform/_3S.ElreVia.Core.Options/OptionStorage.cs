// Stand-in for the host platform: the option storage, held in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Options
{
    [TypeGuid("{7B1F4063-2C8D-4E3F-9BA0-1D2E3F4A5B63}")]
    [SystemInterface("_3S.ElreVia.Core.Options.IOptionStorage")]
    public class OptionStorage : IOptionStorage4
    {
        private readonly Dictionary<OptionRoot, OptionKey> _roots = new Dictionary<OptionRoot, OptionKey>();

        public IOptionKey GetRootKey(OptionRoot root)
        {
            OptionKey key;
            if (!_roots.TryGetValue(root, out key))
            {
                key = new OptionKey(this, root.ToString());
                _roots[root] = key;
            }
            return key;
        }

        /// <summary>
        /// The stream holds &lt;Options&gt;&lt;Key Root="Machine" Path="{guid}/sub"&gt;&lt;Value Name="n"&gt;text&lt;/Value&gt;...
        /// Each value is stored as a string under its key.
        /// </summary>
        public void Import(Stream stream)
        {
            foreach (XElement keyElement in XDocument.Load(stream).Root.Elements("Key"))
            {
                IOptionKey key = GetRootKey((OptionRoot)Enum.Parse(typeof(OptionRoot), (string)keyElement.Attribute("Root")));
                foreach (string name in ((string)keyElement.Attribute("Path") ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    key = key.CreateSubKey(name);
                }
                foreach (XElement value in keyElement.Elements("Value"))
                {
                    key[(string)value.Attribute("Name")] = value.Value;
                }
            }
        }

        /// <summary>Writes the root's keys and values in the form Import reads.</summary>
        public void Save(OptionRoot root, Stream stream)
        {
            var options = new XElement("Options");
            ((OptionKey)GetRootKey(root)).Save(options, root, string.Empty);
            new XDocument(options).Save(stream);
        }

        public event OptionEventHandler OptionChanged;

        private sealed class OptionKey : IOptionKey
        {
            internal void Save(XElement options, OptionRoot root, string path)
            {
                var key = new XElement("Key", new XAttribute("Root", root), new XAttribute("Path", path));
                foreach (KeyValuePair<string, object> value in _values)
                {
                    key.Add(new XElement("Value", new XAttribute("Name", value.Key), Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture)));
                }
                options.Add(key);
                foreach (KeyValuePair<string, OptionKey> subKey in _subKeys)
                {
                    subKey.Value.Save(options, root, path.Length == 0 ? subKey.Key : path + "/" + subKey.Key);
                }
            }

            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
            private readonly Dictionary<string, OptionKey> _subKeys = new Dictionary<string, OptionKey>();

            private readonly OptionStorage _storage;

            internal OptionKey(OptionStorage storage, string name)
            {
                _storage = storage;
                Name = name;
            }

            public string Name { get; }

            public object this[string valueName]
            {
                get { object value; return _values.TryGetValue(valueName, out value) ? value : null; }
                set
                {
                    _values[valueName] = value;
                    _storage.OptionChanged?.Invoke(_storage, new OptionEventArgs(this, valueName));
                }
            }

            public bool HasValue(string valueName, Type type)
            {
                object value;
                return _values.TryGetValue(valueName, out value) && (type == null || type.IsInstanceOfType(value));
            }

            public bool HasSubKey(string name)
            {
                return _subKeys.ContainsKey(name);
            }

            public IOptionKey OpenSubKey(string name)
            {
                OptionKey key;
                return _subKeys.TryGetValue(name, out key) ? key : null;
            }

            public IOptionKey CreateSubKey(string name)
            {
                OptionKey key;
                if (!_subKeys.TryGetValue(name, out key))
                {
                    key = new OptionKey(_storage, name);
                    _subKeys[name] = key;
                }
                return key;
            }
        }
    }
}
