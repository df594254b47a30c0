// Stand-in for the host platform: the engine's OEM customization values; the host's own OEM file is not read here, so none are set.
using System.Collections.Generic;

namespace _3S.ElreVia.Core
{
    public class EngineOEMCustomization : IOEMCustomization
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public object GetValue(string section, string key)
        {
            object value;
            return _values.TryGetValue(section + "/" + key, out value) ? value : null;
        }
    }
}
