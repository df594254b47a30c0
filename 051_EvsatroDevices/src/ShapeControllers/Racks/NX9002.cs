namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled NX9002
    /// </summary>
    public class NX9002 : RackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9002"/> class.
        /// </summary>
        public NX9002()
            : base("NX9002", "16-Slot Backplane Rack", 16, 130, DeviceCategories.NextoFamilyId)
        {
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // The constructor sets no DeviceBitmap, so whatever RackBase provides is used. The
            // per-OEM bitmap choice of NX9000 does not apply here.
            get { return typeof(NX9002Data); }
        }
    }
}
