/*
 * Counterpart to the Nexto helpers for PLCs of any other family: a device qualifies when Devicer
 * reports a PLC and the Nexto target look does not match it. The description, cache-info and stub
 * overloads only extract the identification and pass it to the identification overload. The finder
 * methods apply the same test to the PLC located from a reference, or to every PLC in the project.
 */
namespace Evsatro.Devices
{
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Device;
    using CodeBase;
    using CodeObject;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using System.Linq;


    public static class NonNextoDeviceHelper
    {
        public static bool IsNonNextoPlcDevice(IDeviceDescription deviceDescription)
        {
            return IsNonNextoPlcDevice(deviceDescription?.DeviceIdentification);
        }

        public static bool IsNonNextoPlcDevice(DeviceObjectCacheInfo cacheInfo)
        {
            return IsNonNextoPlcDevice(cacheInfo?.DeviceIdentification);
        }

        public static bool IsNonNextoPlcDevice(IMetaObjectStub stub)
        {
            return IsNonNextoPlcDevice(Devicer.GetDeviceIdentification(stub));
        }

        public static bool IsNonNextoPlcDevice(IDeviceIdentification deviceIdentification)
        {
            var isPlcDevice = Devicer.IsPlcDevice(deviceIdentification);
            // Holds the negated Nexto test, so the result is true only for a PLC that the Nexto
            // target look rejects.
            var isNextoPlcDevice = !AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);
            return isPlcDevice && isNextoPlcDevice;
        }

        public static IDeviceIdentification GetNonNextoPlcDeviceIdentificationFrom(IMetaObjectStub referenceStub)
        {
            if (referenceStub == null)
            {
                return null;
            }

            // A null reference returns null at once; otherwise a Nexto PLC yields null from
            // GetNonNextoPlcDeviceFrom before the identification is read.
            return Devicer.GetDeviceIdentification(GetNonNextoPlcDeviceFrom(referenceStub));
        }

        public static IMetaObjectStub GetNonNextoPlcDeviceFrom(IMetaObjectStub referenceStub)
        {
            var plcDevice = Finder.GetPlcDeviceFrom(referenceStub);
            // The PLC is returned only when it passes the non-Nexto test.
            if (!IsNonNextoPlcDevice(plcDevice))
            {
                return null;
            }

            return plcDevice;
        }

        public static IEnumerable<IMetaObjectStub> GetAllNonNextoPlcsDevices()
        {
            return Finder.GetAllPlcsDevices().Where(IsNonNextoPlcDevice);
        }

        public static bool HasNonNextoPlcDevice(IMetaObjectStub referenceStub)
        {
            return GetNonNextoPlcDeviceFrom(referenceStub) != null;
        }

        public static bool HasAnyNonNextoPlcDevice()
        {
            // Any stops at the first qualifying PLC rather than scanning every one.
            return CodeObject.Finder.GetAllPlcsDevices().Any(IsNonNextoPlcDevice);
        }
    }
}
