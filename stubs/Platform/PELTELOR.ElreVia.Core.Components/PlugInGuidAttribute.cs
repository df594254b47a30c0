// Stand-in for the host platform: the GUID a plug-in (a part assembly) is known by.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace PELTELOR.ElreVia.Core.Components
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class PlugInGuidAttribute : Attribute
    {
        public PlugInGuidAttribute(string guid)
        {
            Guid = new Guid(guid);
        }

        public Guid Guid { get; }

        /// <summary>
        /// The assembly's plug-in GUID: its own attribute, else its COM GUID, else the GUID made
        /// from its name, as the plug-in cache indexes it.
        /// </summary>
        public static PlugInGuidAttribute FromAssembly(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            var own = assembly.GetCustomAttribute<PlugInGuidAttribute>();
            if (own != null)
                return own;
            var com = assembly.GetCustomAttribute<GuidAttribute>();
            if (com != null)
                return new PlugInGuidAttribute(com.Value);
            using (MD5 md5 = MD5.Create())
                return new PlugInGuidAttribute(new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(assembly.GetName().Name))).ToString());
        }
    }
}
