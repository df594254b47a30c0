// Stand-in for the host platform: the engine's OEM customization values; the host's own OEM file is not read here, so none are set.
using System.Collections.Generic;
using System.Reflection;

namespace _3S.ElreVia.Core
{
    public class EngineOEMCustomization : IOEMCustomization
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>The program's product name, from its entry assembly.</summary>
        public string ProductPathComponent
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                var product = assembly.GetCustomAttribute<AssemblyProductAttribute>();
                return string.IsNullOrEmpty(product?.Product) ? assembly.GetName().Name : product.Product;
            }
        }

        public object GetValue(string section, string key)
        {
            object value;
            return _values.TryGetValue(section + "/" + key, out value) ? value : null;
        }
    }
}
