/*
 * Builds the library browser view and, while being constructed, reconciles the device catalog with
 * the installed device descriptions. The constructor first registers every relevant device whose
 * master tool connector exists and is version-compatible, and queues the rest for removal. It then
 * queues the devices named in the OEM removal list, drops their device bases from the builder, and
 * finally removes every queued identification from the device repository in one pass. It also
 * subscribes to the engine's UI-ready event so the active toolbox is disabled once the interface
 * is up, and Create publishes each new view through a static field.
 */
namespace Evsatro.DiagramEditor.Plugin
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.DiagramEditor.Plugin.Properties;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using CodeBase.Customization.Oem;
    using CodeBase.Customization.Serializable;
    using CodeBase;

    /// <summary>
    /// Represents the <see cref="LibraryBrowser"/> factory.
    /// </summary>
    /// <seealso cref="IViewFactory"/>
    [TypeGuid("{31E0B495-7BA4-459C-A577-4BE60052EBF7}")]
    public class LibraryBrowserFactory : IViewFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LibraryBrowserFactory"/> class.
        /// </summary>
        public LibraryBrowserFactory()
        {
            // Identifications are collected here from both passes and removed from the repository
            // only at the end.
            var devicesToRemove = new List<IDeviceIdentification>();

            foreach (var masterDesc in CoDeSysDeviceHelper.GetRelevantDevices())
            {
                IConnector masterToolConnector = ParameterHelper.GetMasterToolConnector(masterDesc);

                // A device is registered only when it has a master tool connector and that
                // connector's device passes the version check; otherwise it falls to the removal
                // branch.
                if (masterToolConnector != null && CoDeSysDeviceHelper.IsDeviceVersionCompatible(masterToolConnector.GetDeviceObject(), true))
                {
                    int[] devDeviceCategories = masterDesc.DeviceInfo.Categories;
                    IParameter6 versionParameter = (IParameter6)ParameterHelper.GetConnectorParameter(0x85000001, masterToolConnector);
                    // A missing parameter yields 1; otherwise its text is parsed as an
                    // invariant-culture integer, so a value of "3" gives a required version of 3.
                    uint requiredVersion = versionParameter == null ? 1 : uint.Parse(versionParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);

                    DeviceBuilder.AddRepositoryDeviceInformation(
                        masterDesc.DeviceInfo.Name,
                        masterDesc.DeviceInfo.Description,
                        requiredVersion,
                        masterDesc.DeviceIdentification.Id,
                        masterDesc.DeviceIdentification.Type,
                        devDeviceCategories,
                        masterDesc.DeviceIdentification.Version
                    );
                }
                else
                {
                    // Only a missing connector is reported to the user; a device that has a
                    // connector but fails the version check is queued for removal without a
                    // message.
                    if (masterToolConnector == null)
                    {
                        VeltebexMessageBox.ShowError(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                Strings.LibraryBrowserFactory_MissingVersionParameter, masterDesc.DeviceIdentification.Id
                            )
                        );
                    }

                    devicesToRemove.Add(masterDesc.DeviceIdentification);
                }
            }

            if (Configurations.DevicesToRemove != null)
            {
                foreach (OemValue deviceName in Configurations.DevicesToRemove)
                {
                    // Names are matched case-insensitively against the builder's device list and
                    // only the first match is taken.
                    DeviceBase deviceToRemove = DeviceBuilder.DeviceList.Where(x => x.Name.Equals(deviceName.Value, System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                    if (deviceToRemove != null)
                    {
                        // Without a device id no repository entry is queued, but the device base
                        // is still removed from the builder below.
                        if (string.IsNullOrEmpty(deviceToRemove.DeviceId) == false)
                        {
                            IDeviceDescription deviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(deviceToRemove.DeviceId, null);

                            if (deviceDescription != null)
                            {
                                devicesToRemove.Add(deviceDescription.DeviceIdentification);

                                // For a CPU, the newest description of its target is queued as
                                // well, so both entries leave the repository.
                                if (deviceToRemove is ICpuBase)
                                {
                                    IDeviceDescription targetDeviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(((ICpuBase) deviceToRemove).TargetId, null);
                                    if (targetDeviceDescription != null)
                                    {
                                        devicesToRemove.Add(targetDeviceDescription.DeviceIdentification);
                                    }
                                }
                            }
                        }

                        // Removal from the builder happens whenever a matching device base was
                        // found, whether or not a repository description was found.
                        DeviceBuilder.RemoveDeviceBase(deviceToRemove.GetType());
                    }
                }
            }

            // The repository is fetched only when there is something to remove.
            if (devicesToRemove.Count > 0)
            {
                IDeviceRepository deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();

                foreach (var device in devicesToRemove)
                {
                    deviceRepository.RemoveDevice(device, null);
                }
            }

            // The toolbox cannot be disabled here because it may not exist yet; the handler runs
            // once the UI is ready.
            SystemInstances.Engine.UIReady += Engine_UIReady;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return Strings.LibraryBrowser_Caption;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return Strings.LibraryBrowser_Description;
            }
        }

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                return Resources.LibraryBrowser;
            }
        }

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        public Icon LargeIcon
        {
            get
            {
                return Resources.LibraryBrowser;
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns>The view instance.</returns>
        public IView Create()
        {
            // Each call replaces the static instance, so the field always refers to the most
            // recently created view.
            LibraryBrowserWrapper.InstanciaLib = new LibraryBrowserWrapper();

            return LibraryBrowserWrapper.InstanciaLib;
        }

        /// <summary>
        /// Called when system is ready.
        /// </summary>
        private void Engine_UIReady()
        {
            // Disable the toolbox once the user interface is ready
            if (LibraryBrowserWrapper.ActiveToolbox != null)
            {
                // Only an existing toolbox is disabled; when none is active the event has no
                // effect.
                LibraryBrowserWrapper.ActiveToolbox.Enabled = false;
            }
        }
    }
}
