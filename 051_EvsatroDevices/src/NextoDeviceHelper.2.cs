/*
 * Classifies devices as Nexto PLCs, CPUs, Ethernet-capable modules or plain modules, and walks the
 * device tree from any reference stub to the Nexto PLC, its bus device, its modules and its
 * connectors. Most checks come down to a device identification: stub and description overloads
 * extract it and pass it to the identification overload, which asks either the looks of
 * AP.NextoSystem or Devicer with fixed values. Module discovery first finds the bus device, then
 * yields matching bus children, then matching children of the first CPU found on the bus.
 * Connector discovery combines the CPU with the NextoSystem modules.
 */
namespace Evsatro.Devices
{
    using CodeBase;
    using CodeBase.Extensions;
    using CodeObject;
    using CodeObject.BuildConfiguration;
    using CodeObject.Modifiers;
    using NetExtensions;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using System.Collections.Generic;
    using System.Linq;
    using Evsatro.Devices.ShapeControllers.Devices;
    using Evsatro.Devices.ShapeControllers.Modules;


    public static class NextoDeviceHelper
    {
        /// <summary>
        /// Read once at type initialization; both IsNextoModule overloads compare against it so
        /// that the NX5001 id gets its own handling.
        /// </summary>
        private static readonly string NX5001DeviceId = NX5001.DeviceIdentificationId;

        /// <summary>
        /// Look for the bus device: an identification matches when Devicer accepts it for 40064,
        /// and the candidates are the children of the PLC device that Finder locates from the
        /// reference stub.
        /// </summary>
        [System.Obsolete("Use INextoSet.")]
        public static DeviceLook NextoBus { get; } = new DeviceLook(
            devIdent => Devicer.IsDevice(devIdent, 40064),
            refStub => Finder.GetPlcDeviceFrom(refStub).GetChildren());

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoPlcDevice(IDeviceDescription deviceDescription)
        {
            // The null-conditional turns a null description into a null identification, which is
            // passed on unchanged.
            return IsNextoPlcDevice(deviceDescription?.DeviceIdentification);
        }

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoPlcDevice(IMetaObjectStub stub)
        {
            return IsNextoPlcDevice(Devicer.GetDeviceIdentification(stub));
        }

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoPlcDevice(IDeviceIdentification deviceIdentification)
        {
            return AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);
        }

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoCpuModule(IDeviceIdentification deviceIdentification)
        {
            return AP.NextoSystem.Looks.Cpu.IsDevice(deviceIdentification);
        }


        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoCpuModule(IMetaObjectStub stub)
        {
            return IsNextoCpuModule(Devicer.GetDeviceIdentification(stub));
        }

        public static bool IsNextoEthModule(IDeviceIdentification deviceIdentification)
        {
            // CPU modules count as Ethernet modules; apart from them, only an identification
            // matching the NX5000 look gives true.
            if (IsNextoCpuModule (deviceIdentification)) {
                return true;
            }

            if (NextoModule.NX5000.IsDevice (deviceIdentification)) {
                return true;
            }

            return false;
        }

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoModule(IDeviceIdentification deviceIdentification)
        {
            // True for an identification accepted under 40065 without a device id, or for the
            // NX5001 id; the second call is needed because NX5001 is checked under a different
            // value, as the overload below shows.
            return Devicer.IsDevice(deviceIdentification, 40065) || IsNextoModule(deviceIdentification, NX5001DeviceId);
        }

        public static bool IsNextoModule(IDeviceIdentification deviceIdentification, string deviceId)
        {
            // Only the NX5001 id, compared ordinally and case-insensitively, selects 32, and every
            // other id selects 40065; an id that differs from the NX5001 id only in letter case
            // still selects 32.
            int category = System.StringComparer.OrdinalIgnoreCase.Equals(deviceId, NX5001DeviceId) ? 32 : 40065;
            return Devicer.IsDevice(deviceIdentification, category, deviceId);
        }

        [System.Obsolete("Use INextoSet.")]
        public static bool IsNextoModule(IMetaObjectStub stub)
        {
            return IsNextoModule(Devicer.GetDeviceIdentification(stub));
        }

        [System.Obsolete("Use INextoSet.")]
        public static IDeviceIdentification GetNextoPlcDeviceIdentificationFrom(IMetaObjectStub referenceStub)
        {
            // A null reference short-circuits to null here; a non-null reference whose PLC is not
            // a Nexto PLC reaches GetDeviceIdentification with null.
            if (referenceStub == null)
            {
                return null;
            }

            return Devicer.GetDeviceIdentification(GetNextoPlcDeviceFrom(referenceStub));
        }

        [System.Obsolete("Use INextoSet.")]
        public static IMetaObjectStub GetNextoPlcDeviceFrom(IMetaObjectStub referenceStub)
        {
            var plcDevice = Finder.GetPlcDeviceFrom(referenceStub);
            // The PLC is returned only if the Nexto target look matches it, so a PLC of any other
            // kind yields null.
            if (!IsNextoPlcDevice(plcDevice))
            {
                return null;
            }

            return plcDevice;
        }

        [System.Obsolete("Use INextoSet.")]
        public static IMetaObjectStub GetNextoCpuDeviceFrom(IMetaObjectStub referenceStub)
        {
            return AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
        }

        public static IEnumerable<IMetaObjectStub> GetAllNextoPlcsDevices()
        {
            // Lazy filter: the Nexto test runs only when the result is enumerated.
            return Finder.GetAllPlcsDevices().Where(IsNextoPlcDevice);
        }

        [System.Obsolete("Use INextoSet.")]
        public static IMetaObjectStub GetNextoBusDeviceFrom(IMetaObjectStub referenceStub)
        {
            // Only the first device the bus look returns is used; the result is null when it
            // returns none.
            return NextoBus.GetDevicesFrom(referenceStub).FirstOrDefault();
        }


        [System.Obsolete("Use INextoSet.")]
        public static IEnumerable<IMetaObjectStub> GetNextoModulesFrom(IMetaObjectStub referenceStub)
        {
            return GetNextoModulesFrom(referenceStub, IsNextoModule);
        }

        [System.Obsolete("Use INextoSet.")]
        public static IEnumerable<IMetaObjectStub> GetNextoModulesFrom(IMetaObjectStub referenceStub, System.Func<IMetaObjectStub, bool> matchModule)
        {
            // As an iterator, none of this body runs until the result is enumerated; a null
            // reference or predicate then yields an empty sequence rather than throwing.
            if (referenceStub == null || matchModule == null)
            {
                yield break;
            }

            var nextoBusStub = GetNextoBusDeviceFrom(referenceStub);
            if (nextoBusStub == null)
            {
                yield break;
            }

            IMetaObjectStub nextoCpu = null;
            // Matching bus children are yielded in bus order, and the first CPU among them is
            // remembered while any later CPU is ignored. A CPU that also satisfies matchModule is
            // itself yielded.
            foreach (var m in nextoBusStub.GetChildren())
            {
                if (matchModule(m))
                {
                    yield return m;
                }

                if (IsNextoCpuModule(m) && nextoCpu == null)
                {
                    nextoCpu = m;
                }
            }

            // Without a CPU on the bus, only bus children are produced.
            if (nextoCpu == null)
            {
                yield break;
            }

            // Modules nested under the CPU come after all bus children, so bus-level matches are
            // yielded first, then CPU-level matches.
            var nextoCpuModules = nextoCpu.GetChildren().WhereMatch(matchModule);

            foreach (var m in nextoCpuModules)
            {
                yield return m;
            }
        }

        public static IEnumerable<IMetaObjectStub> GetExplicitConnectorsFrom(IMetaObjectStub referenceStub)
        {
            // The CPU is put in front of the NextoSystem modules, and Distinct with
            // StubEqualityComparer drops it if it is also listed as a module, so each device
            // contributes its explicit connectors once. The result selector keeps only the
            // connector and discards the owning device.
            return AP.NextoSystem.GetModulesFrom(referenceStub).Prepend(AP.NextoSystem.GetCpuDeviceFrom(referenceStub)).Distinct(new StubEqualityComparer())
                .SelectMany(deviceStub => Devicer.GetExplicitConnectors(deviceStub), (deviceStub, connectorStub) => connectorStub);
        }

        public static IEnumerable<IMetaObjectStub> GetExplicitConnectorChildrenFrom(IMetaObjectStub referenceStub)
        {
            // Flattens one level: the direct children of every explicit connector, in connector
            // order.
            return GetExplicitConnectorsFrom(referenceStub).SelectMany(explicitConnStub => explicitConnStub.GetChildren());
        }


        public static IEnumerable<IMetaObjectStub> GetEthConnectorsFrom (IMetaObjectStub referenceStub)
        {
            // The subset of the explicit connectors that EthernetHelper.IsEthernetConnector
            // accepts.
            return GetExplicitConnectorsFrom (referenceStub).Where (Evsatro.Devices.Configurations.Helpers.EthernetHelper.IsEthernetConnector);
        }

        public static bool HasNextoPlcDevice(IMetaObjectStub referenceStub)
        {
            // Uses the same lookup as GetNextoPlcDeviceFrom, so a PLC of another family counts as
            // absent.
            return GetNextoPlcDeviceFrom(referenceStub) != null;
        }
    }
}
