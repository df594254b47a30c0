/*
 * Holds the shared state and helpers for building a project from integration inputs: the validated
 * profile and rack, JSON texts read from files named in ProjectInfo, the lists deserialized from
 * them, and an error log. Validation helpers report failures through RegisterExecutionError, which
 * adds a code and a formatted message and marks the project invalid. FinalizeWithError then prints
 * every message and exits with the first code. SetNetworkConfiguration and ProcessGvlsAndPous
 * apply their JSON files to an IProject. GenerateReturnInformation reuses the stored JSON texts,
 * so NetsJson holds nets only if SetNetworkConfiguration found its file beforehand.
 */
namespace Evsatro.DiagramEditor.CreateProject
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.DeviceObject;
    using CodeBase;
    using static CodeBase.Customization.Oem;
    using IntegrationTools.ArchitexToMasterTool;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// The integration lists start empty and become null after Dispose, so the clearing and
    /// processing methods throw NullReferenceException if called after disposal.
    /// </summary>
    public class CommonProject : IDisposable
    {
        #region Properties
        protected RackBase RackShape { get; set; }

        protected bool IsValidProject { get; set; }

        protected string Profile { get; set; }

        /// <summary>
        /// The JSON texts default to empty rather than null, so GenerateReturnInformation passes an
        /// empty string for any file that was never read.
        /// </summary>
        protected string LocalDevicesJson { get; set; } = string.Empty;

        protected string RemoteDevicesJson { get; set; } = string.Empty;

        protected string RemoteDevicesModulesJson { get; set; } = string.Empty;

        protected string NetsJson { get; set; } = string.Empty;

        protected ProjectIntegration ProjectInfo { get; set; } = new ProjectIntegration();

        protected List<DeviceIntegration> LocalDevices { get; private set; } = new List<DeviceIntegration>();

        protected List<RemoteIntegration> RemoteDevices { get; private set; } = new List<RemoteIntegration>();

        protected List<ModuleOfRemoteIntegration> RemoteDevicesModules { get; private set; } = new List<ModuleOfRemoteIntegration>();

        protected List<GvlIntegration> RequiredGVLs { get; private set; } = new List<GvlIntegration>();

        protected List<PouIntegration> RequiredPOUs { get; private set; } = new List<PouIntegration>();

        /// <summary>
        /// Codes and messages grow in step, one entry each per RegisterExecutionError call, and
        /// nothing here clears them.
        /// </summary>
        protected List<int> ResultErrorCodes { get; private set; } = new List<int>();

        protected List<string> ResultErrorMessages { get; private set; } = new List<string>();
        #endregion

        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed references are dropped, and only when cleanAllResources is true; the error
        /// lists and JSON texts are kept.
        /// </summary>
        protected virtual void Dispose(bool cleanAllResources)
        {
            if (cleanAllResources)
            {
                // Clean Shapes and Lists
                this.RackShape = null;
                this.ProjectInfo = null;
                this.LocalDevices = null;
                this.RemoteDevices = null;
                this.RemoteDevicesModules = null;
                this.RequiredGVLs = null;
                this.RequiredPOUs = null;
            }
        }
        #endregion

        #region Helper Methods
        protected void ClearIntegrationLists()
        {
            // The lists are emptied in place rather than replaced.
            this.LocalDevices.Clear();
            this.RemoteDevices.Clear();
            this.RemoteDevicesModules.Clear();
            this.RequiredGVLs.Clear();
            this.RequiredPOUs.Clear();
        }

        protected void FinalizeWithError()
        {
            // Messages are printed in the order they were registered, one per line.
            Console.WriteLine(string.Join(Environment.NewLine, this.ResultErrorMessages));
            ((IEngine)AP.Deps.Engine).Shutdown();
            // Exits with the first registered code; if no error was registered, First throws
            // InvalidOperationException instead of exiting.
            Environment.Exit(this.ResultErrorCodes.First());
        }

        protected void RegisterExecutionError(int errorCode, string message, params string[] messageArguments)
        {
            // The message is a composite format: code 12 with "Rack {0} not found" and argument
            // "X1" is stored as "12: Rack X1 not found". The user text uses the current culture,
            // while the code prefix uses the invariant culture.
            var resultMessage = string.Format(CultureInfo.CurrentCulture, message, messageArguments);
            this.ResultErrorCodes.Add(errorCode);
            this.ResultErrorMessages.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", errorCode, resultMessage));
            this.IsValidProject = false;
        }

        /// <summary>
        /// Validates and logs in one step: a false result has already been recorded as an error and
        /// has already marked the project invalid.
        /// </summary>
        protected bool ValidateParameter(Func<string, bool> validationMethod, string parameter, int errorCode, string errorMessage, params string[] errorMessageParameters)
        {
            if (!validationMethod(parameter))
            {
                RegisterExecutionError(errorCode, errorMessage, errorMessageParameters);
                return false;
            }
            return true;
        }

        protected bool ValidateProfile(string profile)
        {
            if (!string.IsNullOrEmpty(profile))
            {
                var localizedProfileName = Profiles.GetLocalizedProfileName(profile);
                // A profile is accepted only when its name equals its localized name under an
                // ordinal, case-insensitive comparison; a null or empty profile is rejected and
                // Profile keeps its earlier value.
                if (StringComparer.OrdinalIgnoreCase.Equals(profile, localizedProfileName))
                {
                    this.Profile = profile;
                    return true;
                }
            }
            return false;
        }

        protected bool ValidateRack(string rackModel)
        {
            if (RackHelper.ValidateRack(rackModel))
            {
                // RackShape changes only when validation passes; a failed check leaves the earlier
                // rack in place.
                this.RackShape = RackHelper.Rack(rackModel);
                return true;
            }
            return false;
        }

        protected void SetNetworkConfiguration(IProject project)
        {
            // Without a nets file, NetsJson keeps its earlier value (empty by default), and
            // GenerateReturnNets later receives that value.
            if (File.Exists(this.ProjectInfo.NetsFilePath))
            {
                this.NetsJson = File.ReadAllText(this.ProjectInfo.NetsFilePath);
                List<NetworkIntegration> networks = JsonConvert.DeserializeObject<List<NetworkIntegration>>(this.NetsJson);
                IDeviceObject explicitDevice = null;
                IEnumerable<IExplicitConnector> explicitConnectors = null;
                foreach (NetworkIntegration networkItem in networks)
                {
                    // Only new entries (empty IntegrationGuid) or entries flagged Modified are
                    // applied; all others are skipped.
                    if (networkItem.IntegrationGuid == Guid.Empty || networkItem.Modified)
                    {
                        // The device is looked up again only when the device name changes.
                        // Consecutive entries for the same device reuse the earlier lookup; its
                        // connectors are taken for each entry's own module type.
                        if (explicitDevice == null || !explicitDevice.MetaObject.Name.Equals(networkItem.DeviceName, StringComparison.OrdinalIgnoreCase))
                        {
                            explicitDevice = CoDeSysDeviceHelper.GetDeviceByName(project.Handle, networkItem.DeviceName);
                        }
                        // Connectors are fetched again for every entry, even when the device
                        // lookup is reused, because each entry may name a different module type.
                        explicitConnectors = ParameterHelper.GetExplicitConnectors(explicitDevice, networkItem.ConnectorModuleType);
                        foreach (var connector in explicitConnectors)
                        {
                            // Parameters are saved for every connector whose name matches the
                            // interface name, ignoring case, so more than one connector can be
                            // written for one entry.
                            if (networkItem.InterfaceName.Equals(connector.MetaObject.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                IntegrationOperations.SaveNetParameters(this.ProjectInfo, networkItem, connector);
                            }
                        }
                    }
                }
            }
        }

        protected void ProcessGvlsAndPous(IProject project)
        {
            // The library is added only when no Modbus TCP head target works as a fieldbus head.
            if (!Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(project))
            {
                LibraryHelper.AddLibraryToProject(project.Handle, "ASX_Nexto", "Veltebex SA");
            }
            if (File.Exists(this.ProjectInfo.GVLsFilePath))
            {
                var jsonGvls = File.ReadAllText(this.ProjectInfo.GVLsFilePath);
                // AddRange appends, so calling this again without ClearIntegrationLists repeats
                // the same GVLs and POUs.
                this.RequiredGVLs.AddRange(JsonConvert.DeserializeObject<List<GvlIntegration>>(jsonGvls));
            }
            if (File.Exists(this.ProjectInfo.POUsFilePath))
            {
                var jsonPous = File.ReadAllText(this.ProjectInfo.POUsFilePath);
                this.RequiredPOUs.AddRange(JsonConvert.DeserializeObject<List<PouIntegration>>(jsonPous));
            }
            // This runs even when neither file exists, using whatever the lists already hold.
            IntegrationOperations.UpdateGvlsAndPous(project, this.RequiredGVLs, this.RequiredPOUs);
        }

        protected void GenerateReturnInformation(IProject project)
        {
            // One dictionary is shared by all four calls, so each later step can see devices
            // recorded by earlier ones. The order is local modules, nets, remotes, then modules of
            // remotes.
            var returnedDevices = new Dictionary<string, Guid>();
            IntegrationOperations.GenerateReturnDevices(project, this.ProjectInfo.ModulesFilePath, this.LocalDevicesJson, returnedDevices);
            IntegrationOperations.GenerateReturnNets(project, this.ProjectInfo, this.NetsJson, returnedDevices);
            IntegrationOperations.GenerateReturnDevices(project, this.ProjectInfo.RemotesFilePath, this.RemoteDevicesJson, returnedDevices);
            IntegrationOperations.GenerateReturnDevices(project, this.ProjectInfo.ModulesOfRemotesFilePath, this.RemoteDevicesModulesJson, returnedDevices);
        }
        #endregion
    }
}
