/*
 * Checks the child devices of a compact CPU. For a compact project CPU, it gathers every device
 * below the COM and Ethernet connectors. It reports an error on each device whose identification
 * id is not in a fixed list of allowed ids. Devices with the id "160E 1041" and children with no
 * device property are skipped.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Specials.CompactPlcs
{
    internal class Verifier
    {
        /// <summary>
        /// Ids are compared as exact, case-sensitive strings, including the space.
        /// </summary>
        private static readonly string[] ValidProtocolsForCompactPlcs = new[] 
        {
            "1026 F012",
            "1026 F014",
            "1026 G001",
            "1026 G003",
            "160E E001",
            "0000 1016",
            "0000 1016",
            "0000 2F58",
            "0000 1001",
            "0000 100B"
        };

        public static bool IsValidProtocolsForCompactPlcs(string protocolId)
        {
            return ValidProtocolsForCompactPlcs.Contains(protocolId);
        }

        /// <summary>
        /// Entry point. At present it runs only the protocol compatibility check.
        /// </summary>
        public static void Verify(int projectHandle)
        {
            //Verify if the cpu and the protocol are compatible              
            VerifyProtocols(projectHandle);
        }

        private static void VerifyProtocols(int projectHandle)
        {
            IDeviceObject cpuDevice = projectHandle.GetCpuDevice();

            if (cpuDevice.IsCompactCpu())
            {
                // Union drops connectors that appear in both the COM and Ethernet lists, so no
                // child is checked twice through the same connector.
                IEnumerable<IExplicitConnector> comConnectors = ParameterHelper.GetComConnectors(projectHandle).Union(ParameterHelper.GetEthConnectors(projectHandle));
                // Each connector is expanded into its subobject GUIDs, and each GUID is resolved
                // to a stub. The null-conditional leaves the id null when a stub has no device
                // property, and those entries are filtered out. For example, a connector whose
                // children have ids "160E 1041" and "0000 1001" yields only the second, which is
                // in the list, so no error is reported.
                var metaIds = comConnectors
                    .SelectMany((connector) => connector.MetaObject.SubObjectGuids.Select((subObjectGuid) => new { connector, subObjectGuid }))
                    .Select(a => new { a, stub = AP.ObjectManager.GetMetaObjectStub(projectHandle, a.subObjectGuid) })
                    .Select(a => new { a, deviceId = a.stub.GetProperty<IDeviceProperty>()?.DeviceIdentification.Id })
                    .Where(a => a.deviceId != null && a.deviceId != "160E 1041")
                    .Select(a => new { a.deviceId, a.a.stub });

                foreach (var m in metaIds)
                {
                    if (!ValidProtocolsForCompactPlcs.Contains(m.deviceId))//Verify valid node
                    {
                        // The full object is loaded only for failing entries, to get the device
                        // name. The error is attached to the child's GUID, with the CPU name and
                        // the device name as message arguments.
                        IDeviceObject device = m.stub.ToObject<IDeviceObject>();
                        ProjectConstraintsVerifier.NotifyError(m.stub.ObjectGuid, Strings.ProjectConstraintsVerifier_DeviceDoesntSupportDevice,
                                cpuDevice.DeviceInfo.Name, device.DeviceInfo.Name);

                    }
                }
            }
        }
    }
}
