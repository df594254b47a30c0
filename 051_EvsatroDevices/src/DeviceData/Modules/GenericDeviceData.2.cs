/*
 * Serializable module data that adds one string type identifier to ModuleDataBase; both
 * constructors only pass through to the base.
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

        public GenericDeviceData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        #region Properties

        /// <summary>
        /// XmlSerializer writes and reads this value under the element name CoDeSysType, not
        /// TypeId, so stored XML depends on that string.
        /// </summary>
        [XmlElement("CoDeSysType")]
        public string TypeId
        {
            get
            {
                return _typeId;
            }

            set
            {
                _typeId = value;
            }
        }
        #endregion
    }
}
