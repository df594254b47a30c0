namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// This class is used to create the object celled NX9010
    /// </summary>
    public class NX9010 : RackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9010"/> class.
        /// </summary>
        public NX9010()
            : base("NX9010", "8-Slot Backplane Rack (No Hot Swap)", 8, 0, DeviceCategories.NextoFamilyId)
        {
            // Makes the same per-OEM bitmap choice as NX9000, once at construction.
            DeviceBitmap = DeviceCategories.OEMOptions.IsWelderaElectronics ? ImagesCache.RackNx9010Weldera : ImagesCache.RackNX9010;
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX9010Data); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has bus expansion support.
        /// </summary>
        public override bool HasBusExpansionSupport
        {
            // Bus expansion is always off for this rack, whatever RackBase reports by default.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has Hot Swap support.
        /// </summary>
        public override bool HasHotSwapSupport
        {
            // Hot swap is always off, matching "(No Hot Swap)" in the description.
            get { return false; }
        }
    }
}
