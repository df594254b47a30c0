/*
 * Device-parameter update hook that keeps a separate time zone parameter in step with the OS
 * settings after a device's parameters are updated. GetMatch selects a connector only when the
 * device has the product-family type, its id is in the table, and the connector interface equals
 * the name paired with that id. After the update, EndUpdateParameters copies the TIMEZONE
 * sub-element of the OS settings parameter into the time zone parameter. StartUpdateParameters
 * does nothing, and both AddParameter and MergeParameter return true for every parameter.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DataloggerPlcs;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.ProjectUpdate
{
    [TypeGuid("{7e71a3cb-eb86-4f4f-864a-5b64cace9a45}")]
    internal class UpdateParameterTimeZone : IUpdateDeviceParametersFactory
    {
        private const int ProductFamilyDeviceType = 40065;
        private const long OSSettingsParameterId = 2147484929L;
        private const long OSSettingsTimeZoneParameterId = 2147605042L;

        public bool GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            IDeviceIdentification devId = deviceObject.DeviceIdentification;

            if (devId.Type == ProductFamilyDeviceType)
            {
                // The first entry whose id matches decides the result. A matching id with another
                // interface returns false at once, without checking the remaining entries.
                foreach (Match m in Matches.Value)
                {
                    if (m.DeviceId == devId.Id)
                    {
                        if (connector.Interface == m.ConnectorInterface)
                        {
                            return true;
                        }

                        return false;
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
            // Both parameters are read from the connector's host parameter set; if either is
            // missing, nothing is copied.
            IParameter osSettingsParam = connector.HostParameterSet.GetParameter(OSSettingsParameterId);
            IParameter timeZoneDoubleParam = connector.HostParameterSet.GetParameter(OSSettingsTimeZoneParameterId);
            if (osSettingsParam != null && timeZoneDoubleParam != null)
            {
                // Copies the value of the TIMEZONE sub-element of the OS settings into the time
                // zone parameter.
                timeZoneDoubleParam.Value = osSettingsParam.SubElements["TIMEZONE"].Value;
            }
        }

        /// <summary>
        /// Accepts every new parameter without change.
        /// </summary>
        public bool AddParameter(IParameterSet paramset, IParameter newparam)
        {
            return true;
        }

        /// <summary>
        /// Lets every merge proceed without change.
        /// </summary>
        public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            return true;
        }

        /// <summary>
        /// The table is built once, on the first GetMatch call. Each entry pairs a device
        /// identification id with the exact connector interface name it must have.
        /// </summary>
        private static readonly Lazy<Match[]> Matches = new Lazy<Match[]>(() => new Match[]
        {
            new Match(NX3003.DeviceIdentificationId, "Nexto.NX3003"),
            new Match(NX3004.DeviceIdentificationId, "Nexto.NX3004"),
            new Match(NX3005.DeviceIdentificationId, "Nexto.NX3005"),
            new Match(NX3008.DeviceIdentificationId, "Nexto.NX3008"),
            new Match(NX3010.DeviceIdentificationId, "Nexto.NX3010"),
            new Match(NX3020.DeviceIdentificationId, "Nexto.NX3020"),
            new Match(NX3030.DeviceIdentificationId, "Nexto.NX3030"),
            new Match(XP300.DeviceIdentificationId, "Nexto.XP300"),
            new Match(XP315.DeviceIdentificationId, "Nexto.XP315"),
            new Match(XP325.DeviceIdentificationId, "Nexto.XP325"),
            new Match(XP340.DeviceIdentificationId, "Nexto.XP340"),
            new Match(XP350.DeviceIdentificationId, "Nexto.XP350"),
            new Match(XP351.DeviceIdentificationId, "Nexto.XP351"),
            new Match(NL717.DeviceIdentificationId, "Nexto.NL717"),
            new Match(NX5110.DeviceIdentificationId, "Nexto.NX5110"),
        });

        /// <summary>
        /// Immutable pair of device id and connector interface name used by GetMatch.
        /// </summary>
        private class Match
        {
            public Match(string deviceId, string connectorInterface)
            {
                this.DeviceId = deviceId;
                this.ConnectorInterface = connectorInterface;
            }

            public string DeviceId { get; private set; }

            public string ConnectorInterface { get; private set; }
        }
    }
}
