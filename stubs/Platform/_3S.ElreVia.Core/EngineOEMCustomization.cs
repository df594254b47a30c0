// Stand-in for the host platform: the engine's OEM customization values; the host's own OEM file is not read here, so none are set.
// A value it does not hold comes from the first registered IOEMCustomizationProvider that has one.
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core
{
    public class EngineOEMCustomization : IOEMCustomization, PELTELOR.ElreVia.Core.IOEMCustomization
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
            if (_values.TryGetValue(section + "/" + key, out value))
            {
                return value;
            }
            return CreateProviders().Select(provider => provider.GetValue(section, key)).FirstOrDefault(v => v != null);
        }

        /// <summary>The registered OEM customization providers, each made anew as it is enumerated.</summary>
        internal static IEnumerable<IOEMCustomizationProvider> CreateProviders()
        {
            return ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IOEMCustomizationProvider).FullName)
                .Select(guid => ComponentManager.Singleton.InstanceFactory.CreateInstance<IOEMCustomizationProvider>(guid));
        }

        public bool HasValue(string section, string key)
        {
            return _values.ContainsKey(section + "/" + key);
        }

        public bool GetBoolValue(string section, string key)
        {
            return System.Convert.ToBoolean(GetValue(section, key), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The value, or the default where none is set.</summary>
        public bool GetBoolValue(string section, string key, bool bDefault)
        {
            object value = GetValue(section, key);
            return value == null ? bDefault : System.Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
