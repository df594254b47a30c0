// Stand-in for the host platform: the product customization, named after the program's product.
using System.Reflection;

namespace _3S.ElreVia.Core
{
    public class EntryAssemblyOEMCustomization : IOEMCustomization
    {
        public string ProductPathComponent
        {
            get
            {
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                var product = assembly.GetCustomAttribute<AssemblyProductAttribute>();
                return string.IsNullOrEmpty(product?.Product) ? assembly.GetName().Name : product.Product;
            }
        }
    }
}
