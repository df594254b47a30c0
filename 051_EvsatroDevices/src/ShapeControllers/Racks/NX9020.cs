namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// This class is used to create the object celled NX9020
    /// </summary>
    public class NX9020 : NoBusRackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9020"/> class.
        /// </summary>
        public NX9020()
            : base("NX9020", "2-Slot Base for panel assembly", 2, DeviceCategories.NextoFamilyId)
        {
            // Makes a per-OEM bitmap choice once at construction. The NoBusRackBase constructor
            // takes only name, description, slot count and family.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9020Weldera : ImagesCache.RackNx9020;
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX9020Data); }
        }
    }
}
