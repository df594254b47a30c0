/*
 * Mirrors the Nexto PLC lookups for every other PLC: a device counts when Devicer reports a PLC
 * and the Nexto target look rejects it, and the stub overloads resolve the identification or
 * owning PLC before applying that test.
 */
using CodeObject;
using CodeBase;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices
{
	public static class NonNextoDeviceHelper
	{
		public static bool IsNonNextoPlcDevice( IMetaObjectStub stub )
		{
			return IsNonNextoPlcDevice( Devicer.GetDeviceIdentification(stub) );
		}

		public static bool IsNonNextoPlcDevice( IDeviceIdentification deviceIdentification )
		{
			bool isPlcDevice = Devicer.IsPlcDevice( deviceIdentification );
			bool isNotNexto  = ! AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);

			return isPlcDevice  &&  isNotNexto;
		}

		public static IMetaObjectStub GetNonNextoPlcDeviceFrom( IMetaObjectStub referenceStub )
		{
			IMetaObjectStub plcDevice = Finder.GetPlcDeviceFrom(referenceStub);
			// A Nexto PLC or a non-PLC result gives null.
			if( ! IsNonNextoPlcDevice(plcDevice) )
			{
				return null;
			}

			return plcDevice;

		}

		public static bool HasNonNextoPlcDevice( IMetaObjectStub referenceStub )
		{
			// True only when a PLC exists above the reference stub and it is not a Nexto target.
			return GetNonNextoPlcDeviceFrom(referenceStub) is not null;
		}
	}
}
