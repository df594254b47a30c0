namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NX9003
    /// </summary>
    public class NX9003 : RackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9003"/> class.
        /// </summary>
        public NX9003()
            : base("NX9003", "24-Slot Backplane Rack", 24, 170, DeviceCategories.NextoFamilyId)
        {
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // The constructor sets no DeviceBitmap, so whatever RackBase provides is used. The
            // per-OEM bitmap choice of NX9000 does not apply here.
            get { return typeof(NX9003Data); }
        }
    }
}
