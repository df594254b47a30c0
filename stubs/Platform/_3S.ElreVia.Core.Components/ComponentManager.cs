// Stand-in for the host platform: the component manager that loads the plug-ins and creates their instances.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Licensing;

namespace _3S.ElreVia.Core.Components
{
    public partial class ComponentManager
    {
        private string _activeProfileName;
        private bool _sameStartupCultureAsOS = true;
        private CultureInfo _specificStartupCulture = CultureInfo.CurrentUICulture;

        public ComponentManager()
        {
            PlugInsFolder = AppDomain.CurrentDomain.BaseDirectory;
            RootFolder = Path.GetFullPath(Path.Combine(PlugInsFolder, ".."));
            CommonFolder = PlugInsFolder;
            PlugInCache = new PlugInCache(PlugInsFolder);
            InstanceFactory = new InstanceFactory(this);
            Singleton = this;
        }

        public static ComponentManager Singleton { get; protected set; }

        public InstanceFactory InstanceFactory { get; }

        public PlugInCache PlugInCache { get; }

        public string PlugInsFolder { get; }

        public string RootFolder { get; }

        public string CommonFolder { get; }

        public Profile ActiveProfile { get; private set; }

        /// <summary>Setting an unknown profile throws; the profiles are the *.profile files of the Profiles folder.</summary>
        public string ActiveProfileName
        {
            get { return _activeProfileName; }
            set { SetActiveProfile(value); }
        }

        public bool SameStartupCultureAsOS
        {
            get { return _sameStartupCultureAsOS; }
            set { _sameStartupCultureAsOS = value; EffectiveCultureChanged?.Invoke(this, EventArgs.Empty); }
        }

        public CultureInfo SpecificStartupCulture
        {
            get { return _specificStartupCulture; }
            set { _specificStartupCulture = value; EffectiveCultureChanged?.Invoke(this, EventArgs.Empty); }
        }

        public CultureInfo EffectiveCulture
        {
            get { return SameStartupCultureAsOS ? CultureInfo.CurrentUICulture : SpecificStartupCulture; }
        }

        public event EventHandler EffectiveCultureChanged;

        public event EventHandler AllSystemInstancesCreated;

        public void SetActiveProfile(string profileName)
        {
            if (string.IsNullOrEmpty(profileName))
            {
                throw new ArgumentNullException(nameof(profileName));
            }
            string file = Path.Combine(PlugInsFolder, "Profiles", profileName + ".profile");
            if (!File.Exists(file))
            {
                throw new ArgumentException("Unknown profile: " + profileName, nameof(profileName));
            }
            ActiveProfile = Profile.Load(profileName, file);
            _activeProfileName = profileName;
        }

        /// <summary>
        /// Reads every assembly in the program's folder and indexes its classes by type GUID and
        /// system interface. Plug-ins with licence protection data are checked with the reporter.
        /// </summary>
        public void InitializePlugInCache(InitializePlugInCacheCallback callback, ILicensingInitializationReporter licensingReporter, out bool individualSystemFilesDiscovered)
        {
            individualSystemFilesDiscovered = false;
            PlugInCache.Scan(callback);
            var unlicensed = new List<PlugInInformation>();
            foreach (PlugInInformation info in PlugInCache.PlugIns.ToList())
            {
                if (info.LicenseProtectionData != null && info.LicenseProtectionData.Length > 0
                    && (licensingReporter == null || !licensingReporter.CheckLicense(info)))
                {
                    unlicensed.Add(info);
                    PlugInCache.Remove(info);
                }
            }
            if (unlicensed.Count > 0 && licensingReporter is ILicensingInitializationReporter2 reporter2)
            {
                reporter2.ReportMissingLicenses(unlicensed);
            }
        }

        public void CreateSystemInstances(CreateSystemInstancesCallback callback)
        {
            InstanceFactory.CreateSystemInstances(callback);
            AllSystemInstancesCreated?.Invoke(this, EventArgs.Empty);
        }

        public object CreateInstance(Guid typeGuid)
        {
            return InstanceFactory.CreateInstance(typeGuid);
        }

        public T CreateInstance<T>(Guid typeGuid)
        {
            return (T)InstanceFactory.CreateInstance(typeGuid);
        }

        public T GetSystemInstance<T>()
        {
            return InstanceFactory.GetSystemInstance<T>();
        }

        public bool IsSystemInstanceAvailable<T>()
        {
            return InstanceFactory.IsSystemInstanceAvailable<T>();
        }

        /// <summary>Reports an exception nobody caught: the engine's message service shows it, else standard error.</summary>
        public void NotifyUnhandledException(UnhandledExceptionEventArgs e)
        {
            string text = (e.ExceptionObject as Exception)?.ToString() ?? Convert.ToString(e.ExceptionObject, CultureInfo.InvariantCulture);
            if (InstanceFactory.TryGetSystemInstance(out IEngine engine) && engine.MessageService != null)
            {
                engine.MessageService.Error(text);
            }
            else
            {
                Console.Error.WriteLine(text);
            }
        }
    }
}
