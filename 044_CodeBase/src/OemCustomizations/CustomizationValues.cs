using System;
using System.Collections.Generic;
using System.Linq;

using _3S.ElreVia.Core;

namespace CodeBase.OemCustomizations
{
    /// <summary>
    /// Computes an OEM customization value each time the host asks for it. The content is the host's own
    /// value of that key (one part of it, where the value was added with a separator), or null.
    /// </summary>
    public delegate object ValueProvider(CustomizationValues customizationValue, string section, string key, string content);

    /// <summary>
    /// The OEM customization values a plug-in answers for, by section and key.
    /// </summary>
    public class CustomizationValues
    {
        private readonly Dictionary<(string Section, string Key), object> values = new();
        private readonly Dictionary<(string Section, string Key), char> separators = new();

        /// <summary>
        /// Adds a fixed value, or a <see cref="ValueProvider"/> or <see cref="Func{TResult}"/> evaluated on each request.
        /// </summary>
        public void Add(string section, string key, object value)
        {
            values[(section, key)] = value;
        }

        /// <summary>
        /// Adds a provider asked once for each part of the host's value split on the separator; the parts it
        /// answers (null drops a part) are joined again with the separator.
        /// </summary>
        public void Add(string section, string key, char separator, ValueProvider provider)
        {
            values[(section, key)] = provider;
            separators[(section, key)] = separator;
        }

        public bool Contains(string section, string key)
        {
            return values.ContainsKey((section, key));
        }

        public bool TryGetValue(string section, string key, out object value)
        {
            if (!values.TryGetValue((section, key), out value))
            {
                return false;
            }

            if (value is ValueProvider provider)
            {
                string content = GetHostValue(section, key);
                if (separators.TryGetValue((section, key), out char separator))
                {
                    var parts = (content ?? string.Empty).Split(separator).Select(part => provider(this, section, key, part));
                    value = string.Join(separator.ToString(), parts.Where(part => part != null));
                }
                else
                {
                    value = provider(this, section, key, content);
                }
            }
            else if (value is Func<object> getValue)
            {
                value = getValue();
            }

            return true;
        }

        private static string GetHostValue(string section, string key)
        {
            IOEMCustomization host = (SystemInstances.Engine as IEngine3)?.OEMCustomization;
            return host != null && host.HasValue(section, key) ? host.GetValue(section, key)?.ToString() : null;
        }
    }
}
