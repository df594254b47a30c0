// Stand-in for the host platform: the component manager of the PELTELOR namespace. It loads the plug-in
// assemblies of the active profile from the program's folder, indexes their classes by [TypeGuid] and
// [SystemInterface], creates the system instances (the engine first) and creates instances by type GUID.
// The host is one platform under two namespaces: where a program started the _3S component manager and made
// none of this one, Singleton is this one joined to it (its plug-in cache and system instances).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PELTELOR.ElreVia.Core.Components
{
    public class ComponentManager
    {
        private readonly Dictionary<Guid, Type> _typesByGuid = new Dictionary<Guid, Type>();
        private readonly Dictionary<string, object> _systemInstances = new Dictionary<string, object>();
        private readonly List<Type> _systemInterfaceTypes = new List<Type>();

        public ComponentManager()
        {
            Singleton = this;
            // the platform's own classes are found like those of the plug-ins
            RegisterAssembly(typeof(ComponentManager).Assembly);
        }

        private static ComponentManager s_singleton;

        /// <summary>The _3S component manager this one is joined to, or null for one a program made itself.</summary>
        public _3S.ElreVia.Core.Components.ComponentManager Host { get; }

        private ComponentManager(_3S.ElreVia.Core.Components.ComponentManager host)
        {
            Host = host;
        }

        public static ComponentManager Singleton
        {
            get
            {
                if (s_singleton == null && _3S.ElreVia.Core.Components.ComponentManager.Singleton != null)
                    s_singleton = new ComponentManager(_3S.ElreVia.Core.Components.ComponentManager.Singleton);
                return s_singleton;
            }
            private set { s_singleton = value; }
        }

        public string ActiveProfileName { get; private set; }

        public Profile ActiveProfile { get; private set; }

        /// <summary>The program's folder (the host's, where this one is joined to it; else the folder of the platform assembly).</summary>
        public string RootFolder => Host != null ? Host.RootFolder : System.IO.Path.GetDirectoryName(typeof(ComponentManager).Assembly.Location);

        public bool SameStartupCultureAsOS => true;

        public CultureInfo SpecificStartupCulture => CultureInfo.CurrentUICulture;

        /// <summary>The culture the program's texts are shown in: the joined host's, else the OS's.</summary>
        public CultureInfo EffectiveCulture => Host != null ? Host.EffectiveCulture : CultureInfo.CurrentUICulture;

        /// <summary>Raised when the joined host's culture changes; one a program made itself keeps the OS's.</summary>
        public event EventHandler EffectiveCultureChanged
        {
            add { if (Host != null) Host.EffectiveCultureChanged += value; }
            remove { if (Host != null) Host.EffectiveCultureChanged -= value; }
        }

        public string PlugInFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The plug-in cache is the program's folder itself; it never needs a restart.</summary>
        public void InitializePlugInCache(object preloadCallback, out bool bRestartProcess)
        {
            bRestartProcess = false;
        }

        public void SetActiveProfile(string stName, Profile profile)
        {
            ActiveProfileName = stName;
            ActiveProfile = profile ?? throw new ArgumentNullException(nameof(profile));
            foreach (string stPlugIn in profile.PlugIns)
            {
                string stFile = Path.Combine(PlugInFolder, stPlugIn + ".dll");
                Assembly assembly = File.Exists(stFile) ? Assembly.LoadFrom(stFile) : Assembly.Load(stPlugIn);
                RegisterAssembly(assembly);
            }
        }

        /// <summary>Indexes the classes of an assembly by type GUID and system interface.</summary>
        public void RegisterAssembly(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                TypeGuidAttribute typeGuid = TypeGuidAttribute.FromType(type);
                if (typeGuid == null)
                    continue;
                _typesByGuid[typeGuid.Guid] = type;
                if (type.IsDefined(typeof(SystemInterfaceAttribute), false) && !_systemInterfaceTypes.Contains(type))
                    _systemInterfaceTypes.Add(type);
            }
        }

        public IEnumerable<Guid> GetTypeGuids() => Host == null ? _typesByGuid.Keys : _typesByGuid.Keys.Union(Host.PlugInCache.GetAllTypesFast());

        public Type GetType(Guid typeGuid)
        {
            Type type;
            return _typesByGuid.TryGetValue(typeGuid, out type) ? type : Host?.PlugInCache.GetType(typeGuid);
        }

        public object CreateInstance(Guid typeGuid)
        {
            Type type = GetType(typeGuid);
            if (type == null)
                throw new ArgumentException("No type registered under " + typeGuid, nameof(typeGuid));
            return Activator.CreateInstance(type, true);
        }

        public void CreateSystemInstances(CreateSystemInstancesCallback callback)
        {
            if (SystemInstances.MessageService == null)
                SystemInstances.MessageService = new MessageService();
            int nCurrent = 0;
            List<object> created = new List<object>();
            foreach (Type type in _systemInterfaceTypes)
            {
                string stInterface = ((SystemInterfaceAttribute)Attribute.GetCustomAttribute(type, typeof(SystemInterfaceAttribute))).InterfaceName;
                callback?.Invoke(new PlugInName(type.Assembly.GetName().Name), TypeGuidAttribute.FromType(type).Guid, ++nCurrent, _systemInterfaceTypes.Count);
                if (!_systemInstances.ContainsKey(stInterface))
                {
                    object instance = ExistingSystemInstance(type);
                    if (instance == null)
                        created.Add(instance = Activator.CreateInstance(type));
                    _systemInstances[stInterface] = instance;
                }
            }
            // one the other namespace's component manager made was told there
            foreach (object instance in created)
                (instance as ISystemInstanceRequiresInitialization)?.OnAllSystemInstancesAvailable();
        }

        /// <summary>The system instance implementing the interface, or null.</summary>
        public object GetSystemInstance(Type interfaceType)
        {
            foreach (object instance in _systemInstances.Values)
                if (interfaceType.IsInstanceOfType(instance))
                    return instance;
            return Host?.InstanceFactory.SystemInstances.FirstOrDefault(interfaceType.IsInstanceOfType);
        }

        /// <summary>Registers an instance as the system instance of an interface (the engine's own services).</summary>
        public void AddSystemInstance(string stInterfaceName, object instance)
        {
            _systemInstances[stInterfaceName] = instance;
        }

        /// <summary>
        /// The host is one platform with two namespaces: a system instance the other namespace's component manager
        /// has already created is the same instance here.
        /// </summary>
        private static object ExistingSystemInstance(Type type)
        {
            return _3S.ElreVia.Core.Components.ComponentManager.Singleton?.InstanceFactory.SystemInstances.FirstOrDefault(i => i.GetType() == type);
        }

        public object GetSystemInstance(string stInterfaceName)
        {
            object instance;
            if (_systemInstances.TryGetValue(stInterfaceName, out instance))
                return instance;
            return Host?.PlugInCache.SystemInterfaces.Where(s => s.Key == stInterfaceName)
                .Select(s => Host.InstanceFactory.SystemInstances.FirstOrDefault(i => i.GetType() == s.Value)).FirstOrDefault(i => i != null);
        }
    }
}
