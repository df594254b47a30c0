/*
 * Holds module data that adds only a type identifier string, which XML serialization writes under
 * the element name CoDeSysType instead of the property name.
 */
using System;
using System.Xml.Serialization;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class GenericDeviceData : ModuleDataBase
    {
        private string _typeId;

        public GenericDeviceData()
        {
        }

        public GenericDeviceData(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }

        [XmlElement("CoDeSysType")]
        public string TypeId
        {
            get => _typeId;
            set => _typeId = value;
        }
    }
}
