namespace Evsatro.Devices.ShapeControllers.Racks
{
    using System;
    using Evsatro.Devices.DeviceData.Racks;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// This class is used to create the object celled ITE9004
    /// </summary>
    public class ITE9004 : RackBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ITE9004"/> class.
        /// </summary>
        public ITE9004()
            : base("ITE9004", "32-Slot Backplane Rack\n(INDUSTRIAL TEST ONLY)", 32, 0, DeviceCategories.NextoFamilyId)
        {
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(ITE9004Data); }
        }

        /// <summary>
        /// Gets a value indicating whether vendor specific visibility configuration excludes device of shape controller in product library.
        /// </summary>
        public override bool ShowInProductLibrary
        {
            get
            {
                // Unlike the other shown racks, visibility comes from a configuration option read
                // on every access rather than being fixed. The constructor sets no bitmap, so the
                // RackBase default applies.
                return ConfigurationOptions.ShowInProductLibraryITE9004.Value;
            }
        }
    }
}
