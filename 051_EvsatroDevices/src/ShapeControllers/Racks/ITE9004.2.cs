using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Racks
{
    /// <summary>
    /// DO NOT SHIP THIS RACK!
    /// It is Industrial test rack used for performance & duration test
    /// </summary>
    public class ITE9004 : RackBase
    {
        /// <summary>
        /// 32 slots in the Nexto family; no bitmap is assigned here.
        /// </summary>
        public ITE9004()
            : base("ITE9004", "32-Slot Backplane Rack\n(INDUSTRIAL TEST ONLY)", 32, DeviceCategories.NextoFamilyId)
        {
        }
        public override System.Type DeviceDataType
        {
            get { return typeof(DeviceData.Racks.ITE9004Data); }
        }


        /// <summary>
        /// Read from the configuration option on every access, so the rack shows in the product
        /// library only while that option is true.
        /// </summary>
        public override bool ShowInProductLibrary
        {
            get { return ConfigurationOptions.ShowInProductLibraryITE9004.Value; }
        }
    }
}
