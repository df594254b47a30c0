using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using DevicesShapeControllers.DevicesBase;
using ShapeMakerManager.Wrappers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// The base for all Devices on Evsatro.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    public abstract class DeviceBase : IDeviceBase
    {
        /// <summary>
        /// The Weldera OEM Configuration.
        /// </summary>
        private static OEMCustomization _config;

        /// <summary>
        /// The device Categories.
        /// </summary>
        private int[] _deviceCategories;

        /// <summary>
        /// The device Description.
        /// </summary>
        private string _description;

        /// <summary>
        /// The device wrapper to be used.
        /// </summary>
        private IDeviceShapeWrapper _shapeWrapper;

        /// <summary>
        /// The device type.
        /// </summary>
        private int _deviceType;

        /// <summary>
        /// The device version.
        /// </summary>
        private string _deviceVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceBase"/> class.
        /// For device that has the hard-code size.
        /// </summary>
        /// <param name="deviceCategories">Array of categories describing this device.</param>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        protected DeviceBase(int[] deviceCategories, string name, string description)
        {
            // Null and empty names are rejected, but whitespace-only names pass. Name has no
            // setter, so this constructor is the only place it is set.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Device Name cannot be empty", "name");
            }

            Name = name;
            _description = description;
            // Categories must be assigned before the bitmap is built, because the setter adds the
            // ancestor categories that ToBitmap then reads. A null array throws from the List
            // constructor in the setter.
            Categories = deviceCategories;

            // Module and rack constructors replace this bitmap with one sized by their slot count
            // and family.
            DeviceBitmap = DeviceCategories.ToBitmap(Categories, DeviceCategories.NextoFamilyId);
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string Name
        {
            get;
        }

        /// <summary>
        /// Gets a key that should be searched on Weldera's web site in order to retrieve information about this module.
        /// It returns the Name of the device by default.
        /// </summary>
        public virtual string WebSearchKey
        {
            get
            {
                return Name;
            }
        }

        /// <summary>
        /// Gets the description of the device.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this device has an URL discoverable by the
        /// DeviceIdentification UrlProductQuery.
        /// </summary>
        public bool HasUrlProductQuery
        {
            get
            {
                // Reading Shape creates the shape wrapper if none exists yet, so this property has
                // a side effect on first use.
                return !string.IsNullOrEmpty(AP.Deps.OemFeatures.GetUrlProductQuery(Shape.Name));
            }
        }

        /// <summary>
        /// Gets the device category.
        /// </summary>
        public int[] Categories
        {
            get
            {
                return _deviceCategories;
            }

            internal set
            {
                // The given categories keep their order, including any duplicates in the input.
                // Each missing ancestor is appended once. For example, one category with two
                // ancestors gives three entries, with the given one first. Running this on an
                // already expanded array adds nothing.
                var c = new List<int>(value);
                foreach (var category in value)
                {
                    foreach (var ancestor in DeviceCategories.GetCategoryAncestors(category))
                    {
                        if (!c.Contains(ancestor))
                        {
                            c.Add(ancestor);
                        }
                    }
                }

                _deviceCategories = c.ToArray();
            }
        }

        /// <summary>
        /// Gets the Shape.
        /// </summary>
        public IShapeWrapped Shape
        {
            get
            {
                return ShapeWrapper.ShapeWrapped;
            }
        }

        /// <summary>
        /// Gets the IDeviceShapeWrapper to the device for this instance.
        /// </summary>
        public IDeviceShapeWrapper ShapeWrapper
        {
            get
            {
                // The wrapper is created on first access and reused after that. GetDeviceOfShape
                // assigns it beforehand, so no second wrapper is made for the copy.
                _shapeWrapper = _shapeWrapper ?? AP.Deps.ShapeHandler.WrapShape((IDeviceBase)this);
                return _shapeWrapper;
            }

            private set
            {
                _shapeWrapper = value;
            }
        }

        /// <summary>
        /// Gets information about the device.
        /// </summary>
        public virtual DeviceDataBase Data
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets Device Identification ID.
        /// </summary>
        public virtual string DeviceId
        {
            get
            {
                // Empty by default; devices that have an identification code override this.
                return string.Empty;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        public int DeviceType
        {
            get
            {
                return _deviceType;
            }

            internal set
            {
                _deviceType = value;
            }
        }

        /// <summary>
        /// Gets the device category.
        /// </summary>
        public int[] DeviceCategory
        {
            get
            {
                // Alias of Categories. Setting it runs the same ancestor expansion.
                return Categories;
            }

            internal set
            {
                Categories = value;
            }
        }

        /// <summary>
        /// Gets the device version.
        /// </summary>
        public string DeviceVersion
        {
            get
            {
                return _deviceVersion;
            }

            internal set
            {
                _deviceVersion = value;
            }
        }

        /// <summary>
        /// Gets the device Vendor Name.
        /// </summary>
        public string DeviceVendor
        {
            get
            {
                // The vendor comes from the shared static configuration, so every device reports
                // the same vendor.
                return Config.CompanyName;
            }
        }

        /// <summary>
        /// Gets the DeviceData Type for this Device.
        /// </summary>
        public virtual Type DeviceDataType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the Device image for the library.
        /// </summary>
        public Bitmap DeviceBitmap
        {
            get;
            internal set;
        }

        private static OEMCustomization Config
        {
            get
            {
                // The configuration is loaded on first use and kept for the life of the process. A
                // null result is loaded again on the next access.
                if (_config == null)
                {
                    _config = OEMCustomization.LoadFromDefaultPath();
                }

                return _config;
            }
        }

        /// <summary>
        /// Gets a value indicating whether gets a value indicating whether this is displayed on the product <see cref="ApplicationObject.Library">library</see>.
        /// </summary>
        public virtual bool ShowInProductLibrary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the image to be displayed when the Device is selected from the Library.
        /// </summary>
        /// <returns>The Bitmap to be diplayed when selected.</returns>
        public virtual Bitmap GetBackgroundImage()
        {
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether the device is on a category.
        /// </summary>
        /// <param name="value">The category to be checked.</param>
        /// <returns>True if it contains the category. False otherwise.</returns>
        public bool GetIsCategory(int value)
        {
            return Categories.Contains(value);
        }

        /// <summary>
        /// Event to be used when the mouse moves over the Device.
        /// </summary>
        /// <param name="mouseEnter">Flag that indicates if the mouse entered in the Device or left it.</param>
        /// <returns>True if the whole device needs mouse events.</returns>
        public virtual bool OnMouseEvent(bool mouseEnter)
        {
            return false;
        }

        /// <summary>
        /// Gets the image to be displayed when the Device is selected from the Library.
        /// </summary>
        /// <returns>The Bitmap to be diplayed when selected.</returns>
        public virtual Bitmap GetDeviceIconForLibrary()
        {
            return DeviceBitmap;
        }

        /// <summary>
        /// Updates the Ghost Image for a UpdateName.
        /// </summary>
        public void UpdateName()
        {
            ShapeWrapper.UpdateName();
        }

        /// <summary>
        /// Check if the device can be connected to another device.
        /// </summary>
        /// <param name="deviceBase">Destination Device.</param>
        /// <returns>true if connection is possible.</returns>
        public virtual bool CanConnectTo(DeviceBase deviceBase)
        {
            // A null target can never be connected.
            if (deviceBase == null)
            {
                return false;
            }

            // With no data on this device there is nothing to compare, so any non-null target is
            // accepted.
            if (Data != null)
            {
                // NX4000 is a bus expansion master, and most modules will abort, so bypass the device data compatibility check when trying to connect a bus expansion module with a NX4000.
                if (deviceBase is NX4000)
                {
                    return true;
                }

                // HX8320 is bus-expansion-enabled Rack, so bypass the rack data compatibility check until enhancing/handling it.
                if (deviceBase.Name.Contains("HX8320"))
                {
                    // This matches any name that contains the text, and the match is
                    // case-sensitive.
                    return true;
                }

                // The target's Data is passed as it is, even when it is null.
                return Data.CanConnect(deviceBase.Data);
            }

            return true;
        }

        /// <summary>
        /// Format a string following the correct pattern for the Weldera vendor and a given ID.
        /// If we are customized for the legacy Veltebex brand, the '0000' prefix is replaced by '00CE'.
        /// </summary>
        /// <param name="idEnds">The id to insert such as 'A0C2'.</param>
        /// <returns>The ID following the correct pattern such as '0000 A0C2'.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        protected static string FormatDeviceIdentificationId(string idEnds)
        {
            // For example, "A0C2" gives "00CE A0C2" under the Veltebex customization, and
            // otherwise the vendor id followed by a space and "A0C2". The static
            // DeviceIdentificationId fields of the CPU classes use VendorId directly and do not go
            // through this method.
            return string.Format("{0} {1}", ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId, idEnds);
        }

        /// <summary>
        /// Convenient method that prepares the backgound and pen used for drawing the small images when displayed on the product <see cref="ApplicationObject.Library">library</see> (such as the device frame).
        /// </summary>
        /// <param name="deviceImage">The device image to transform.</param>
        /// <param name="deviceIcon">The transformed image.</param>
        /// <param name="gfx">The <see cref="Graphics"/> object.</param>
        /// <param name="delta">The delta where the device is drawn.</param>
        /// <param name="thumbSize">The image size.</param>
        protected internal static void InternalGetDeviceIconForLibrary(Bitmap deviceImage, out Bitmap deviceIcon, out Graphics gfx, out Point delta, out Point thumbSize)
        {
            var iconSize = AP.Deps.ShapeHandler.DefaultIconImageSize;
            int height;
            int width;
            // The longer side is fitted to the icon size and the other side is scaled to keep the
            // aspect ratio, with integer division truncating. For example, a 60x120 image in a
            // 48x48 icon becomes 24x48.
            if (deviceImage.Height >= deviceImage.Width)
            {
                height = iconSize.Height;
                width = (height * deviceImage.Width) / deviceImage.Height;
            }
            else
            {
                width = iconSize.Width;
                height = (width * deviceImage.Height) / deviceImage.Width;
            }

            var thumb = deviceImage.GetThumbnailImage(width, height, () => false, IntPtr.Zero);
            thumbSize = new Point(width, height);

            // The icon is square, using the icon width on both sides, so both offsets are measured
            // against that width. In the 24x48 example the offsets are 12 and 0.
            var defaultWidth = iconSize.Width;

            var deltaWidth = (defaultWidth - width) / 2;
            var deltaHeight = (defaultWidth - height) / 2;

            deviceIcon = new Bitmap(defaultWidth, defaultWidth);
            gfx = Graphics.FromImage(deviceIcon);

            // The thumbnail is drawn one pixel in and two pixels smaller. This leaves a one-pixel
            // edge at delta where ModuleBase draws its dashed frame.
            gfx.DrawImage(thumb, deltaWidth + 1, deltaHeight + 1, thumb.Width - 2, thumb.Height - 2);

            delta = new Point(deltaWidth, deltaHeight);
        }

        /// <summary>
        /// Gets the device of a given <see cref="ShapeWrapped">shape</see>.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="shapeWrapped">The shape.</param>
        /// <returns>A device.</returns>
        protected static DeviceBase GetDeviceOfShape(DeviceBase device, IShapeWrapped shapeWrapped)
        {
            // The concrete type needs a public parameterless constructor; otherwise CreateInstance
            // throws.
            var dev = Activator.CreateInstance(device.GetType()) as DeviceBase;
            // The wrapper is set first so that the lazy ShapeWrapper getter does not create a new
            // one for the copy.
            dev.ShapeWrapper = AP.Deps.ShapeHandler.WrapShape(dev, shapeWrapped);
            // Type, categories and version are copied from the template, but Data is not.
            dev.DeviceType = device.DeviceType;
            dev.DeviceCategory = device.DeviceCategory;
            dev.DeviceVersion = device.DeviceVersion;
            return dev;
        }

        /// <summary>
        /// Determines whether this device can be connected to the provided external port.
        /// </summary>
        /// <param name="portBeingConnected">Inward port being connected.</param>
        /// <param name="externalPort">External port being connected.</param>
        /// <returns><b>true</b> if can be connected; otherwise, <b>false</b>.</returns>
        public virtual bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            if (externalPort == null || portBeingConnected == null)
            {
                return false;
            }

            // A port cannot connect to another port on the same device.
            if (portBeingConnected.Parent.Equals(externalPort.Parent))
            {
                return false;
            }

            // An inward port that already has outward ports attached is treated as occupied.
            if (portBeingConnected.Port.OutwardPorts != null && portBeingConnected.Port.OutwardPorts.Count > 0)
            {
                return false;
            }

            // If the device has data then we will restrict connections accordingly.
            if (this.Data != null)
            {
                // NX4000 parents and parents whose name contains "HX8320" accept any connection.
                if (portBeingConnected.Parent is NX4000 || portBeingConnected.Parent.Name.Contains("HX8320"))
                {
                    return true;
                }

                return this.Data.CanConnect(portBeingConnected.Parent.Data);
            }

            // If the device has no data, then we can always add it to the model.
            return true;
        }
    }
}
