/*
 * Lets the device update copy the TIMEZONE sub element of the module description parameter into
 * the global time zone parameter for a fixed set of Nexto CPU and XP models. GetMatch selects the
 * devices and connectors the update applies to, and EndUpdateParameters does the copy after the
 * parameters are updated. The other factory methods do nothing at start and accept every added or
 * merged parameter.
 */
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using System;

namespace Evsatro.DiagramEditor.Plugin.ProjectUpdate
{
	/// <summary>
	/// This factory is used to copy the value of the existing TIMEZONE sub element into the global time zone parameter.
	/// </summary>
	[TypeGuid("{7e71a3cb-eb86-4f4f-864a-5b64cace9a45}")]
	internal class UpdateParameterTimeZone : IUpdateDeviceParametersFactory
	{
		#region Constants and Fields

        private const int ModuleType = 40065;
        private const long DEVICEPARM_MODULEDESCRIPTION = 2147484929L;
        private const long APP_PARAMETER_GLOBAL_TIMEZONE = 2147605042L;

        /// <summary>
        /// Device ids paired with the connector interface expected for that model; the array is
        /// built once, on first use.
        /// </summary>
        private static readonly Lazy<Match[]> _matches = new Lazy<Match[]>(() => new[]
        {
            new Match(NX3003.DeviceIdentificationId, "Nexto.NX3003"),
            new Match(NX3004.DeviceIdentificationId, "Nexto.NX3004"),
            new Match(NX3005.DeviceIdentificationId, "Nexto.NX3005"),
            new Match(NX3010.DeviceIdentificationId, "Nexto.NX3010"),
            new Match(NX3020.DeviceIdentificationId, "Nexto.NX3020"),
            new Match(NX3030.DeviceIdentificationId, "Nexto.NX3030"),

            new Match(XP300.DeviceIdentificationId, "Nexto.XP300"),
            new Match(XP315.DeviceIdentificationId, "Nexto.XP315"),
            new Match(XP325.DeviceIdentificationId, "Nexto.XP325"),
            new Match(XP340.DeviceIdentificationId, "Nexto.XP340")
        });

        private class Match
        {
            public Match(string deviceId, string connectorInterface)
            {
                DeviceId = deviceId;
                ConnectorInterface = connectorInterface;
            }

            public string DeviceId { get; private set; }
            public string ConnectorInterface { get; private set; }
        }

		#endregion

        #region Implementation of IUpdateDeviceParametersFactory

        public bool GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            // Outside the IEC XE OEM customization no device is updated.
            if (!MasterToolOEMCustomization.IsMasterToolIecXeOem)
            {
                return false;
            }

            IDeviceIdentification di = deviceObject.DeviceIdentification;
            if (di.Type == ModuleType)
            {
                // The first entry with the device's id decides: the connector must have exactly
                // that entry's interface, otherwise the device is not matched.
                foreach (Match item in _matches.Value)
                {
                    if (item.DeviceId == di.Id)
                    {
                        if (connector.Interface == item.ConnectorInterface)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
        }

        public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        {
            IParameter deviceManager = connector.HostParameterSet.GetParameter(DEVICEPARM_MODULEDESCRIPTION);
            IParameter applicationManager = connector.HostParameterSet.GetParameter(APP_PARAMETER_GLOBAL_TIMEZONE);
            // The copy only happens when the connector's host parameter set has both parameters;
            // otherwise the time zone stays as it was.
            if (deviceManager != null && applicationManager != null)
            {
                applicationManager.Value = deviceManager.SubElements["TIMEZONE"].Value;
            }
        }

        /// <summary>
        /// Every added or merged parameter is accepted unchanged.
        /// </summary>
        public bool AddParameter(IParameterSet paramset, IParameter newparam)
        {
            return true;
        }

        public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            return true;
        }

        #endregion
    }
}
