/*
 * Keeps the Motorola-bitfields device configuration setting in step with a parameter on the Nexto
 * CPU's master tool connector. When the primary project finishes loading, a true parameter value
 * forces the setting on, and any other value removes the forced override. Closing the primary
 * project also removes the override. Events for any other project handle are ignored.
 */
using _3S.ElreVia.Core.Components;
using CodeObject;
using System;
using System.IO;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Specials.BehavioralConfiguration
{
    [TypeGuid("{BF4A013D-7CB6-449A-88E7-81384D5C4798}")]
    [SystemInterface("Evsatro.DiagramEditor.Specials.BehavioralConfiguration.IoMappingAddresses")]
    public class IoMappingAddressesFormatter : ISystemInstanceRequiresInitialization
    {
        public void OnAllSystemInstancesAvailable()
        {
            AP.Deps.ObjectMgr.ProjectLoadFinished += OnProjectLoaded;
            AP.Deps.ObjectMgr.ProjectClosing += OnProjectClosing;
        }

        private void OnProjectLoaded(object sender, ProjectLoadFinishedEventArgs args)
        {
            var loadedHandle = args.ProjectHandle;
            if (loadedHandle != AP.PrimaryProject?.Handle)
            {
                return;
            }

            var device = Finder.GetActiveApplication(AP.PrimaryProject.Handle).GetNextoCpuDeviceFrom()?.To<IDeviceObject>();
            var connector = device.GetMasterToolConnector();
            // The parameter is looked up on the connector by its numeric id. When the connector
            // has no such parameter, the override is left as it was.
            var parameter = ParameterHelper.GetConnectorParameter(2231369744, connector);

            if (parameter is null)
            {
                return;
            }

            // Compared case-insensitively against "True", so "true" or "TRUE" also enable it. Any
            // other text unforces the setting.
            var isApplicable = parameter.Value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
            ForceOrUnforceMotorolaBitfields(isApplicable);
        }

        private void OnProjectClosing(object sender, ProjectClosingEventArgs args)
        {
            var closingHandle = args.ProjectHandle;
            if (closingHandle != AP.PrimaryProject?.Handle)
            {
                return;
            }

            ForceOrUnforceMotorolaBitfields(false);
        }

        /// <summary>
        /// Only true is ever forced; false removes the override rather than forcing a false value.
        /// </summary>
        private void ForceOrUnforceMotorolaBitfields(bool value)
        {
            var settingPath = Path.Combine("deviceconfiguration", "Motorola-bitfields");
            if (value)
            {
                AP.TargetSettingsProvider.ForceOverrideSetting(settingPath, value);
            }
            else
            {
                AP.TargetSettingsProvider.UnforceOverrideSetting(settingPath);
            }
        }
    }
}
