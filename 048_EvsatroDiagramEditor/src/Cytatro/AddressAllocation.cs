/*
 * Decides which devices the address reader skips: a device is skipped only when its identification
 * Id is recognized as a Modbus device, and a null identification is never skipped.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.DiagramEditor.Cytatro
{
    [TypeGuid("{9037add5-d48b-4f96-9e89-e4f656f552ed}")]
    public class AddressAllocation : Evsatro.CYTATRO.IAddressAllocation
    {
        public bool IsIgnoreForReadingAddress(IDeviceIdentification deviceIndentification)
        {
            if (deviceIndentification == null)
            {
                return false;
            }

            return ModbusDataBase.IsModbusDeviceId(deviceIndentification.Id);
        }
    }
}
