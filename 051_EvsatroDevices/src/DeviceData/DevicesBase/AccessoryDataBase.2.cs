/*
 * Base class for accessory devices, which carry no diagnostic area and no I/O mapping parameters.
 * The diagnostic range is built from DiagInfoSize, and the parameter list is always empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using _3S.ElreVia.DeviceObject;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    [System.Serializable]
    public abstract class AccessoryDataBase : DeviceDataBase
    {
        protected AccessoryDataBase()
            : base()
        {
        }

        protected AccessoryDataBase(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        [System.Xml.Serialization.XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            get
            {
                // DiagInfoSize is 0 here, so the range starts at address 0 with size 0 unless a
                // subclass overrides the size.
                return DeviceHelper.MakeDiagAddress(0, this.DiagInfoSize);
            }

            // Assigned values are discarded, so reading DiagInfo back never returns what was set.
            set
            {
                // do nothing here, subject to override
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override int DiagInfoSize
        {
            get { return 0; }
        }

        public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            // A new empty list on each call, so callers find no parameters to map.
            return new List<IParameter>().AsReadOnly();
        }
    }
}
