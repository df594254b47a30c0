// Stand-in for the host platform: the plug-in cache, the index of the part assemblies in the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace _3S.ElreVia.Core.Components
{
    public class PlugInCache
    {
        private readonly string _folder;
        private readonly List<PlugInInformation> _plugIns = new List<PlugInInformation>();
        private readonly Dictionary<Guid, Type> _types = new Dictionary<Guid, Type>();
        private readonly Dictionary<Guid, PlugInName> _typePlugIns = new Dictionary<Guid, PlugInName>();
        private readonly List<KeyValuePair<string, Type>> _systemInterfaces = new List<KeyValuePair<string, Type>>();

        public PlugInCache(string folder)
        {
            _folder = folder;
        }

        public IEnumerable<PlugInInformation> PlugIns => _plugIns;

        /// <summary>The system interface names and the classes registered for them, in load order.</summary>
        public IEnumerable<KeyValuePair<string, Type>> SystemInterfaces => _systemInterfaces;

        /// <summary>
        /// Loads each part assembly of the folder and indexes its classes; the signed ones are
        /// libraries the parts use, not plug-ins.
        /// </summary>
        internal void Scan(InitializePlugInCacheCallback callback)
        {
            string[] files = Directory.GetFiles(_folder, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
            for (int i = 0; i < files.Length; i++)
            {
                callback?.Invoke(files[i], i, files.Length);
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(files[i]);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                byte[] publicKeyToken = assembly.GetName().GetPublicKeyToken();
                if (publicKeyToken != null && publicKeyToken.Length > 0)
                {
                    continue;
                }
                AddPlugIn(assembly);
            }
        }

        internal void Remove(PlugInInformation info)
        {
            _plugIns.Remove(info);
            foreach (var entry in _typePlugIns.Where(e => e.Value.Equals(info.Name)).ToList())
            {
                _typePlugIns.Remove(entry.Key);
                _systemInterfaces.RemoveAll(s => s.Value == _types[entry.Key]);
                _types.Remove(entry.Key);
            }
        }

        private void AddPlugIn(Assembly assembly)
        {
            AssemblyName name = assembly.GetName();
            var guidAttribute = assembly.GetCustomAttribute<GuidAttribute>();
            Guid plugInGuid = guidAttribute != null ? new Guid(guidAttribute.Value) : NameGuid(name.Name);
            var info = new PlugInInformation(new PlugInName(plugInGuid, VersionRemappers.Remap(name.Version)),
                assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? name.Name, assembly);
            _plugIns.Add(info);

            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types)
            {
                if (!type.IsClass || type.IsAbstract)
                {
                    continue;
                }
                string typeGuid = AttributeArgument(type, "TypeGuidAttribute");
                if (typeGuid == null)
                {
                    continue;
                }
                Guid guid = new Guid(typeGuid);
                _types[guid] = type;
                _typePlugIns[guid] = info.Name;
                info.TypeGuids.Add(guid);
                string systemInterface = AttributeArgument(type, "SystemInterfaceAttribute");
                if (systemInterface != null)
                {
                    _systemInterfaces.Add(new KeyValuePair<string, Type>(systemInterface, type));
                }
            }
        }

        /// <summary>Host attributes stand in two namespaces, so they are matched by their type name.</summary>
        private static string AttributeArgument(Type type, string attributeName)
        {
            foreach (CustomAttributeData data in type.GetCustomAttributesData())
            {
                if (data.AttributeType.Name == attributeName && data.ConstructorArguments.Count > 0)
                {
                    return data.ConstructorArguments[0].Value as string;
                }
            }
            return null;
        }

        private static Guid NameGuid(string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }

        public IEnumerable<Guid> GetPlugInsFast()
        {
            return _plugIns.Select(p => p.Name.Guid).Distinct().ToList();
        }

        public IEnumerable<Version> GetPlugInVersionsFast(Guid plugInGuid)
        {
            return _plugIns.Where(p => p.Name.Guid == plugInGuid).Select(p => p.Name.Version).ToList();
        }

        public PlugInInformation GetPlugInInformation(PlugInName name)
        {
            return _plugIns.FirstOrDefault(p => p.Name.Equals(name));
        }

        /// <summary>The GUIDs of the registered classes that implement the interface of that full name.</summary>
        public IEnumerable<Guid> GetTypesFast(string interfaceName)
        {
            return _types.Where(t => t.Value.GetInterfaces().Any(i => i.FullName == interfaceName)).Select(t => t.Key).ToList();
        }

        public Type GetType(Guid typeGuid)
        {
            Type type;
            return _types.TryGetValue(typeGuid, out type) ? type : null;
        }

        public PlugInName GetPlugInName(Guid typeGuid)
        {
            PlugInName name;
            return _typePlugIns.TryGetValue(typeGuid, out name) ? name : null;
        }

        public IEnumerable<Guid> GetAllTypesFast()
        {
            return _types.Keys.ToList();
        }
    }
}
