/*
 * Groups a device object, an IEC variable reference and a device data instance into one mutable
 * holder that callers fill in and read back through plain properties.
 */
using _3S.ElreVia.DeviceObject;


using Evsatro.Utilities.IecVar;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices
{
    public class MODBUSNextIECAddress
    {
        /// <summary>
        /// All three fields start as null, and the setters store whatever they are given, null
        /// included, with no checks, so a getter returns null until its property is set.
        /// </summary>
        private IDeviceObject deviceObjToRead = null;
        private IIecVariableReferenceble deviceVariableRef = null;
        private DeviceDataBase deviceDataBaseInstance = null;
        public IDeviceObject DeviceObjToRead
        {
            get { return deviceObjToRead; }
            set { deviceObjToRead = value; }
        }
        public IIecVariableReferenceble DeviceVariableRef
        {
            get { return deviceVariableRef; }
            set { deviceVariableRef = value; }
        }
        public DeviceDataBase DeviceDataBaseInstance
        {
            get { return deviceDataBaseInstance; }
            set { deviceDataBaseInstance = value; }
        }
    }
}
