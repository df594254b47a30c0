namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// This class is used to create the object celled NX9000
    /// </summary>
    public class NX9000 : RackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9000"/> class.
        /// </summary>
        public NX9000()
            : base("NX9000", "8-Slot Backplane Rack", 8, 65, DeviceCategories.NextoFamilyId)
        {
            // The bitmap is chosen once at construction from the OEM option. Changing the option
            // later does not affect an existing instance.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9000Weldera : ImagesCache.RackNX9000;
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX9000Data); }
        }
    }
}
