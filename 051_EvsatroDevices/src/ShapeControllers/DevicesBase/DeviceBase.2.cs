#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.Controllers;
using Evsatro.Devices.ShapeControllers.LineShapes;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;
using Rectangle = Nevron.Diagram.NRectangleShape;

#endregion

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class for all Devices
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
    public abstract class DeviceBase
    {
        /// <summary>
        /// Slot size for devices in the Slot shape, in mm.
        /// </summary>
        public static readonly NSizeF SlotSize = new NSizeF(47f, 298f);

        /// <summary>
        /// Height of rack in mm
        /// </summary>
        #pragma warning disable SA1310 // Field names must not contain underscore
        public static readonly float RackHeight = 310f;
        #pragma warning restore SA1310 // Field names must not contain underscore

        #region IDs

        /// <summary>
        /// Delegate for finding shapes by <b>UniqueId</b>.
        /// </summary>
        /// <param name="uniqueId"><b>UniqueId</b> of the shape being searched.</param>
        /// <returns>The <see cref="NShape"/> being searched.</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is a good place for declaring this specialized delegate")]
        public delegate NShape FindShapeByUniqueIdDelegate(Guid uniqueId);

        /// <summary>
        /// List of Vendor IDs used by EVSATRO.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [SuppressMessage("Microsoft.Security", "CA2105:ArrayFieldsShouldNotBeReadOnly", Justification = "Defined this way for easier access and is guaranteed to stay unmodified")]
#pragma warning disable SA1310 // Field names must not contain underscore
        public static readonly string[] EVSATROVendorIds = { "00CE", "1026", ProductOEMCustomization.VendorId, "160E" };
#pragma warning restore SA1310 // Field names must not contain underscore

        #endregion

        #region Fields

        private static OEMCustomization _config;

        private int[] _deviceCategories;
        private string _name;
        private string _description;
        private NShape _shape;
        private DeviceDataBase _data;
        private int _deviceType;
        private string _deviceVersion;


        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected DeviceBase(int[] deviceCategories, string name, string description)
        {
            // A null or empty name is rejected because Name becomes the shape name that
            // IsShapeOfType matches on.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Device Name cannot be empty", "name");
            }

            // This is assigned through the property so that ancestor categories are added before
            // the bitmap is made from them.
            this.Categories = deviceCategories;
            this._name = name;
            this._description = description;
            // The bitmap is built once here. Later changes to Categories do not refresh it.
            this.DeviceBitmap = DeviceCategories.ToBitmap(this.Categories, DeviceCategories.NextoFamilyId);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name of the device
        /// </summary>
        public virtual string Name
        {
            get
            {
                return this._name;
            }

            protected set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// The description of the device
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }
        }

        /// <summary>
        /// HasDiagnostic
        /// </summary>
        public virtual bool HasDiagnostic
        {
            get { return false; }
        }

        /// <summary>
        /// A property representing if a device or a module has a URL that
        /// when accessed will redirect to the respective chosen module or device web page
        /// </summary>
        public bool HasUrlProductQuery
        {
            get
            {
                // This reads Shape, so on a device with no assigned shape it builds a throwaway
                // shape just to get its name.
                return !string.IsNullOrEmpty(Config.GetUrlProductQuery(this.Shape.Name));
            }
        }

        /// <summary>
        /// A property representing the categories of CoDeSys for this device.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Seems to be a bug in FxCop")]
        public int[] Categories
        {
            get
            {
                return this._deviceCategories;
            }

            internal set
            {
                // The result starts with the given categories in their given order, and ancestors
                // are appended after them. A null value makes the List constructor throw
                // ArgumentNullException.
                var categories = new List<int>(value);

                // Add all category ancestors
                foreach (var categoryId in value)
                {
                    foreach (var ancestor in DeviceCategories.GetCategoryAncestors(categoryId))
                    {
                        // This skips ancestors that are already present, whether given directly or
                        // shared by two categories, so each id appears once among the appended
                        // entries. Duplicates in the input itself are kept.
                        if (!categories.Contains(ancestor))
                        {
                            categories.Add(ancestor);
                        }
                    }
                }

                this._deviceCategories = categories.ToArray();
            }
        }

        /// <summary>
        /// The <see cref="NShape"/> associated with the device
        /// </summary>
        public NShape Shape
        {
            get
            {
                // The new shape is returned but never stored, so each read before the shape is
                // assigned builds a fresh NGroup. Two reads on an unbound device give different
                // shapes and UniqueIds.
                if (this._shape == null)
                {
                    return this.CreateNewShape(this);
                }

                return this._shape;
            }

            private set
            {
                this._shape = value;
            }
        }

        /// <summary>
        /// The data associated with the device
        /// </summary>
        public virtual DeviceDataBase Data
        {
            get
            {
                return this._data;
            }

            internal set
            {
                this._data = value;
            }
        }

        /// <summary>
        /// The connector associated with the device.
        /// </summary>
        /// <remarks>
        /// If device has a default outward port, only a connector will be returned; otherwise <b>null</b> will be returned.
        /// </remarks>
        public virtual OutwardConnector OutwardConnector
        {
            get
            {
                if (this.Shape.Ports != null)
                {
                    // Setting the id to Guid.Empty before reading DefaultOutwardPort changes which
                    // port the next line resolves.
                    this.Shape.Ports.DefaultOutwardPortUniqueId = Guid.Empty;
                    NPort outwardPort = this.Shape.Ports.DefaultOutwardPort;

                    return outwardPort == null ? null : new OutwardConnector(this, outwardPort);
                }

                // Plugs are checked only when Ports is null. The first plug with no InwardPort,
                // meaning one not yet connected, is taken as the outward connector.
                if (this.Shape.Plugs != null)
                {
                    foreach (NPlug outwardPort in this.Shape.Plugs)
                    {
                        if (outwardPort.InwardPort == null)
                        {
                            return new OutwardConnector(this, outwardPort);
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Collection of inward connectors.
        /// </summary>
        public virtual IEnumerable<InwardConnector> InwardConnectors
        {
            get
            {
                if (this.Shape.Ports != null)
                {
                    foreach (NPort port in this.Shape.Ports)
                    {
                        if (port.IsInward)
                        {
                            yield return new InwardConnector(this, port);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collection of connectors of type <see cref="ShapeConnector"/>.
        /// </summary>
        public virtual IEnumerable<ShapeConnector> ShapeConnectors
        {
            get
            {
                if (this.Shape.Ports != null)
                {
                    foreach (NPort port in this.Shape.Ports)
                    {
                        if (port.IsInward)
                        {
                            yield return new InwardConnector(this, port);
                        }
                        else
                        {
                            yield return new OutwardConnector(this, port);
                        }
                    }

                    // Shape with cable connectors also has this child for some reason
                    Rectangle connectorsShape = (Rectangle)((NShapeCollection)((NAggregateModel)this.Shape).GetChildByName("Shapes")).GetChildByName("Connectors");

                    // A missing "Connectors" child is allowed, and then only the shape's own ports
                    // are yielded.
                    if (connectorsShape != null)
                    {
                        foreach (NPort port in connectorsShape.Ports)
                        {
                            if (port.IsInward)
                            {
                                yield return new InwardConnector(this, port);
                            }
                            else
                            {
                                yield return new OutwardConnector(this, port);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collection of connectors related to cable.
        /// </summary>
        public virtual IEnumerable<ShapeConnector> CableConnectors
        {
            get
            {
                foreach (ShapeConnector connector in this.ShapeConnectors)
                {
                    // This relies on the port naming made by GetPortName, which uses the
                    // "Connector:" prefix and an ordinal, case-sensitive comparison.
                    if (connector.Port.Name.StartsWith("Connector:", StringComparison.Ordinal))
                    {
                        yield return connector;
                    }
                }
            }
        }
                
        /// <summary>
        /// Unique device identification. 
        /// </summary>
        public virtual string DeviceId
        {
            get
            {
                return string.Empty;
            }

            set
            {
            }
        }

        /// <summary>
        /// Represents the DeviceType for the CoDeSys project
        /// </summary>
        public int DeviceType
        {
            get
            {
                return this._deviceType;
            }

            internal set
            {
                this._deviceType = value;
            }
        }

        /// <summary>
        /// Represents the DeviceCategory for the CoDeSys project
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "An array is the same as the CoDeSys type in the DeviceInformation object")]
        public int[] DeviceCategory
        {
            get
            {
                return this.Categories;
            }

            internal set
            {
                this.Categories = value;
            }
        }

        /// <summary>
        /// Represents the DeviceVersion for the CoDeSys project
        /// </summary>
        public string DeviceVersion
        {
            get
            {
                return this._deviceVersion;
            }

            internal set
            {
                this._deviceVersion = value;
            }
        }

        /// <summary>
        /// Represents the DeviceVendor for the CoDeSys project
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:AvoidUncalledPrivateCode", Justification = "Suggestion invalid and it is safe to suppress warning.")]
        public string DeviceVendor
        {
            get
            {
                return Config.CompanyName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the device should be shown in the Product Library.
        /// </summary>
        public virtual bool ShowInProductLibrary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the data type of this device data, if it has any.
        /// </summary>
        public virtual Type DeviceDataType
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the device bitmap, based in its related <see cref="DeviceCategories"/>;
        /// </summary>
        public Bitmap DeviceBitmap { get; internal set; }

        private static OEMCustomization Config
        {
            get
            {
                // The configuration is loaded once, on first use, and shared by all devices. The
                // check has no lock, so concurrent first calls may each load it.
                if (_config == null)
                {
                    _config = OEMCustomization.LoadFromDefaultPath();
                }

                return _config;
            }
        }
        #endregion

        /// <summary>
        /// Gets whether the DeviceType contains the value
        /// </summary>
        /// <param name="value">The value to check for in the DeviceType</param>
        /// <returns>If the value is in the DeviceType</returns>
        public bool GetIsCategory(int value)
        {
            // The membership test is on the ancestor-expanded categories, so a parent category id
            // also matches.
            var categories = new List<int>(this.Categories);
            return categories.Contains(value);
        }

        /// <summary>
        /// Determine whether this instance if of the specified shape.
        /// </summary>
        /// <param name="shape">Shape being checked.</param>
        /// <returns><b>true</b> if it is of the provided shape; otherwise <b>false</b>.</returns>
        public virtual bool IsShapeOfType(NShape shape)
        {
            // The match is by exact, case-sensitive, ordinal name. CreateNewShape sets the shape
            // name to Name, so shapes built by this device always match.
            return shape != null && this.Name.Equals(shape.Name);
        }

        /// <summary>
        /// Updates the connections between devices.
        /// </summary>
        /// <param name="relatedDevice">Device in need of updating.</param>
        public void UpdateConnectors(DeviceBase relatedDevice)
        {
            // Linking a device to itself is skipped, because both sides compare the same shape
            // UniqueId.
            if (!relatedDevice.Shape.UniqueId.Equals(this.Shape.UniqueId))
            {
                this.UpdateConnectors(relatedDevice, true);
            }
        }

        /// <summary>
        /// Updates the connections between devices.
        /// </summary>
        /// <param name="relatedDevice">Device in need of updating.</param>
        /// <param name="callReverseAction">Indicates whether the method should also update the parent device, when updating the relatedDevice.</param>
        protected virtual void UpdateConnectors(DeviceBase relatedDevice, bool callReverseAction)
        {
            // Devices with no outward connector are left unchanged unless they are in category
            // 49200.
            if (this.OutwardConnector == null && !this.GetIsCategory(49200))
            {
                return;
            }

            // The reverse call passes false so the related device does not call back again. This
            // keeps the recursion to a single round trip.
            if (callReverseAction)
            {
                relatedDevice.UpdateConnectors(this, false);
            }

            // Make device ignore its plug when connecting 
            OutwardConnector outPort = this.OutwardConnector;

            if (outPort != null)
            {
                // IgnorePlug is set after the related device has been updated.
                outPort.IgnorePlug = true;
            }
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
            if (externalPort != null && portBeingConnected.Parent.Equals(externalPort.Parent))
            {
                return false;
            }

            // An inward port that already has outward ports attached is treated as occupied.
            if (portBeingConnected.Port.OutwardPorts != null && portBeingConnected.Port.OutwardPorts.Count > 0)
            {
                return false;
            }

            // If the device has data then we will restrict connections accordingly 
            if (this.Data != null)
            {
                // NX4000 parents and parents whose name contains "HX8320" accept any connection.
                // They skip the data-level check.
                if (portBeingConnected.Parent is NX4000)
                {
                    return true;
                }

                if (portBeingConnected.Parent.Name.Contains("HX8320"))
                {
                    return true;
                }

                // Only the parent's Data is passed. Whether null is accepted there depends on the
                // DeviceDataBase implementation.
                return this.Data.CanConnect(portBeingConnected.Parent.Data);
            }

            // If the device has no data, then we can always add it to the model.
            return true;
        }

        /// <summary>
        /// Custom event called from the Shape when it receives an event of <see cref="ExecuteEvent.MouseEnter"/> or <see cref="ExecuteEvent.MouseExit"/>
        /// </summary>
        /// <param name="mouseEnter">Differentiates between the two events</param>
        /// <returns>Whether to invalidate the surface or not.</returns>
        public virtual bool OnMouseEvent(bool mouseEnter)
        {
            return false;
        }

        /// <summary>
        /// Connections are only stored by uniqueIds and it is necessary to recreate these connections after a .NDE load.
        /// This method serves this purpose.
        /// </summary>
        /// <param name="findShape">A delegate that serves the purpose of finding a <see cref="NShape"/> by its uniqueId.</param>
        public virtual void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
        }

        /// <summary>
        /// Returns the device bitmap for its representation in the library.
        /// </summary>
        /// <returns>The device bitmap.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public virtual Bitmap GetDeviceIconForLibrary()
        {
            return this.DeviceBitmap;
        }

        /// <summary>
        /// Update the device's name.
        /// </summary>
        public virtual void UpdateName()
        {
        }

        /// <summary>
        /// Formats the device identification (in hexadecimal) using the vendorId and the provided string corresponding to the idEnds.
        /// </summary>
        /// <param name="idEnds">A string containing four hexadecimal characters (Ex.: "EEE1").</param>
        /// <returns>The formatted Device Id (Ex.: "00CE EEE1").</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        protected static string FormatDeviceIdentificationId(string idEnds)
        {
            // The vendor part is forced to "00CE" when IsVeltebex is set. With an idEnds of "EEE1"
            // the result is "00CE EEE1". No culture is passed, though only strings are inserted.
            return string.Format(
                "{0} {1}",
                ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId,
                idEnds);
        }

        /// <summary>
        /// Creates a new device shape with the proper <see cref="NShapeController"/>.
        /// </summary>
        /// <param name="deviceBase">The <see cref="DeviceBase"/> being inserted in the diagram.</param>
        /// <returns>The new <see cref="NShape"/> created.</returns>
        public virtual NShape CreateNewShape(DeviceBase deviceBase)
        {
            NGroup ng = new NGroup();
            // This is a fixed protection mask given as a raw numeric value of AbilitiesMask.
            ng.Protection = new NAbilities((AbilitiesMask)13312);

            // Set the shape name for persistency
            ng.Name = this.Name;

            // Set RouteObstacleType to none so shapes don't flicker when it's deleted
            ng.RouteObstacleType = RouteObstacleType.None;

            // Set the tooltip
            string tooltip = Strings.ConfigurationBus_ToolTip_New.Replace("\\n", "\n");
            // The vendor name comes from the loaded configuration, and the comparison is exact and
            // case-sensitive.
            if (deviceBase.DeviceVendor.Equals("Veltebex S.A."))
            {
                tooltip += Strings.ConfigurationBus_ToolTip_Right_Click.Replace("\\n", "\n");
            }

            if (deviceBase.HasHelp)
            {
                tooltip += Strings.ConfigurationBus_ToolTip_F1_Search.Replace("\\n", "\n");
            }

            // The tooltip is attached only when a right-click or F1 hint was appended. A plain
            // base tooltip is never set.
            if (!tooltip.Equals(Strings.ConfigurationBus_ToolTip_New.Replace("\\n", "\n")))
            {
                AddToolTipToShape(ng, tooltip);
            }

            return ng;
        }

        /// <summary>
        /// Add a tooltip to shape with specified text.
        /// </summary>
        /// <param name="shape">Shape getting the <see cref="NTooltipStyle"/>>.</param>
        /// <param name="toolTipText">Text being presented by the tooltip in runtime.</param>
        public static void AddToolTipToShape(NShape shape, string toolTipText)
        {
            NInteractivityStyle tooltip = new NInteractivityStyle(toolTipText);

            NStyle.SetInteractivityStyle(shape, tooltip);
        }

        /// <summary>
        /// Gets a value indicating whether this element has help
        /// </summary>
        public virtual bool HasHelp
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the file to show help for this element
        /// </summary>
        public virtual string HelpFile
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the path of the installation guide help file used by EVSATRO.
        /// </summary>
        protected string InstallationGuideHelpPath
        {
            get
            {
                return ProductOEMCustomization.IsVeltebex
                    ? "Veltebex.ConectionSerialNetwork.chm::/Conection with Serial Network/"
                    : "Veltebex.ConectionSerialNetwork_FENRATRA.chm::/Conection with Serial Network/FENRATRATools/";
            }
        }

        /// <summary>
        /// Returns the name of the Device's port based on the connector type and index.
        /// </summary>
        /// <param name="connectorType">Connector type.</param>
        /// <param name="index">Connector index.</param>
        /// <returns>
        /// The device port name (Example: Connector:Serial_1).
        /// </returns>
        internal static string GetPortName(ModuleBase.ConnectorType connectorType, int index)
        {
            // The index is zero-based, and the name shows it one-based: Serial with index 0 gives
            // "Connector:Serial_1". The invariant culture keeps the number format fixed.
            return string.Format(CultureInfo.InvariantCulture, "Connector:{0}_{1}", connectorType, index + 1);
        }

        /// <summary>
        /// Returns the icon used in the Library for the specified device bitmap and outputs all the important variables necessary to draw over the bitmap
        /// </summary>
        /// <param name="deviceImage">Image of the device.</param>
        /// <param name="deviceIcon">Default Icon without the device image.</param>
        /// <param name="gfx">Graphics to draw the icon.</param>
        /// <param name="delta">Position of the device image.</param>
        /// <param name="thumbSize">Size of the device image.</param>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Internal method which needs to return alot of variables")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The Bitmap type is needed here")]
        protected internal static void InternalGetDeviceIconForLibrary(Bitmap deviceImage, out Bitmap deviceIcon, out Graphics gfx, out Point delta, out Point thumbSize)
        {
            int imageHeight;
            int imageWidth;

            // Scale so the longer side of the image fills the default icon size and the other side
            // keeps the aspect ratio. Integer division truncates, so a 100x40 image with a 32-wide
            // icon gives 32x12 (32*40/100 = 12.8).
            if (deviceImage.Height >= deviceImage.Width)
            {
                imageHeight = NMaster.DefaultIconImageSize.Height;
                imageWidth = (imageHeight * deviceImage.Width) / deviceImage.Height;
            }
            else
            {
                imageWidth = NMaster.DefaultIconImageSize.Width;
                imageHeight = (imageWidth * deviceImage.Height) / deviceImage.Width;
            }

            // The abort callback always returns false, so GetThumbnailImage never stops early.
            Image thumbnail = deviceImage.GetThumbnailImage(imageWidth, imageHeight, () => false, IntPtr.Zero);
            thumbSize = new Point(imageWidth, imageHeight);

            int size = NMaster.DefaultIconImageSize.Width;
            // The thumbnail is centred in a square icon whose side is the default icon width. With
            // a 32x12 thumbnail, x = 0 and y = (32 - 12) / 2 = 10.
            int x = (size - imageWidth) / 2;
            int y = (size - imageHeight) / 2;

            deviceIcon = new Bitmap(size, size);
            gfx = Graphics.FromImage(deviceIcon);
            // The thumbnail is drawn one pixel in and two pixels smaller on each axis, which
            // leaves a one-pixel margin inside the centred area.
            gfx.DrawImage(thumbnail, x + 1, y + 1, thumbnail.Width - 2, thumbnail.Height - 2);
            // The caller gets the open Graphics, the offset and the thumbnail size so it can draw
            // over the icon. The caller owns the Graphics and the icon bitmap and must dispose
            // them.
            delta = new Point(x, y);
        }

        /// <summary>
        /// Returns a <see cref="DeviceBase"/> of the provided Device Type
        /// </summary>
        /// <param name="device">Source device.</param>
        /// <param name="shape">The <see cref="NShape"/> associated with the device</param>
        /// <returns>The device created</returns>
        protected static DeviceBase GetDeviceOfShape(DeviceBase device, NShape shape)
        {
            // This needs a public parameterless constructor on the concrete type; otherwise
            // CreateInstance throws. A failed cast gives null, and the next line then throws
            // NullReferenceException.
            DeviceBase deviceBase = Activator.CreateInstance(device.GetType()) as DeviceBase;
            // Assigning the shape first makes Shape return this shape rather than building a new
            // one.
            deviceBase.Shape = shape;

            deviceBase.DeviceType = device.DeviceType;
            // DeviceCategory goes through the Categories setter, which expands ancestors again.
            // The copied array already holds them, so no duplicates are added.
            deviceBase.DeviceCategory = device.DeviceCategory;
            deviceBase.DeviceVersion = device.DeviceVersion;

            // DeviceId on the base has a setter that does nothing. Only the GenericDevice override
            // carries the id across.
            if (device is GenericDevice)
            {
                (deviceBase as GenericDevice).DeviceId = device.DeviceId;
            }

            return deviceBase;
        }

        /// <summary>
        /// Set the device name.
        /// </summary>
        /// <param name="device">Device being configured.</param>
        /// <param name="name">Name being set.</param>
        /// <returns>The device configured.</returns>
        protected static DeviceBase SetDeviceName(DeviceBase device, string name)
        {
            device.Name = name;

            return device;
        }
    }
}
