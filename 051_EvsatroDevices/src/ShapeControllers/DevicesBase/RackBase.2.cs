/*
 * Base for rack devices that hold modules in numbered slots. The constructor fixes the slot count
 * and family and builds the rack bitmap. CreateNewShape draws that bitmap and adds one outward
 * port per slot, named Slot_01, Slot_02 and so on, so that port index i matches slot i + 1.
 * CanConnect parses the slot number back out of a port name and uses GetIsSlotOccupied to reject
 * overlap with multi-slot modules, ConnectToSlot and DisconnectDevice update the rack's
 * RackDataBase, and RestoreConnections and UpdateModuleNames walk its device list to rebuild port
 * links and labels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using Nevron.Collections;
using Nevron.Diagram;
using Nevron.Dom;
using Nevron.GraphicsCore;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Cpus;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Devices.Workaround;
using Evsatro.Utilities;
using Evsatro.Resources;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    public abstract class RackBase : DeviceBase
    {
        /// <summary>
        /// Number of slots, at least one, set once in the constructor.
        /// </summary>
        private uint _slots;
        /// <summary>
        /// The name line and label are found lazily by UpdateName and cached; a null result is
        /// searched for again on the next call.
        /// </summary>
        private NPolylineShape _moduleNameShape;
        private NLabel _moduleNameLabel;
        private Guid _family;

        protected RackBase(
            string name,
            string description,
            uint slots,
            Guid family)
            : this(new[] { 49000 }, name, description, slots, family)
        {
        }

        protected RackBase(
            int[] deviceCategories,
            string name,
            string description,
            uint slots,
            Guid family)
            : base(deviceCategories, name, description)
        {
            if (slots < 1)
            {
                throw new ArgumentOutOfRangeException("slots", "The Rack should have at least one slot");
            }

            // The slot count must be stored before the bitmap is built, since the bitmap uses
            // Slots together with the categories and the family.
            this._slots = slots;
            this._family = family;

            // Create the device bitmap
            this.DeviceBitmap = DeviceCategories.ToBitmap(this.Categories, (int)this.Slots, this._family);
        }

        public uint Slots
        {
            get
            {
                return this._slots;
            }
        }

        public Guid Family
        {
            get
            {
                return this._family;
            }
        }

        /// <summary>
        /// A rack has no outward connector; it only receives devices through its slot ports.
        /// </summary>
        public override OutwardConnector OutwardConnector
        {
            get { return null; }
        }

        public RackDataBase Data
        {
            get
            {
                return base.Data as RackDataBase;
            }
        }

        /// <summary>
        /// These capability flags default to true, and derived racks override the ones they lack.
        /// </summary>
        public virtual bool HasBusExpansionSupport
        {
            get
            {
                return true;
            }
        }

        public virtual bool HasHotSwapSupport
        {
            get
            {
                return true;
            }
        }

        public virtual bool HasBusConnectors
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// After the generic check, the device's slot span must fit between the starting slot and
        /// the end of the rack, and no slot in that span may be held by another module. For
        /// example, in a 12-slot rack a 2-slot module at Slot_11 gives 12 - 11 = 1, which is not
        /// less than 1, so it fits; at Slot_12 it gives 0 and is refused.
        /// </summary>
        public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            if (base.CanConnect(portBeingConnected, externalPort))
            {
                // Determine the number of slots the device occupies
                int slots = 1;
                if (externalPort.Parent is ModuleBase)
                {
                    slots = (int)(externalPort.Parent as ModuleBase).Slots;
                }

                // Determine the starting slot 
                int startingSlotNum = int.Parse(
                    ((NDiagramElement)portBeingConnected.Port).Name.Split('_')[1],
                    CultureInfo.InvariantCulture);

                if (this.Slots - startingSlotNum < (slots - 1))
                {
                    return false;
                }

                // Check the slot by slot if there is anything connected in them
                for (int i = 0; i < slots; i++)
                {
                    if (this.GetIsSlotOccupied(startingSlotNum + i, externalPort.Parent))
                    {
                        return false;
                    }
                }

                // Everything checkup succesfully
                return true;
            }

            // Generic check failed on base CanConnect
            return false;
        }

        public bool ConnectToSlot(DeviceBase device, int slot)
        {
            return this.ConnectToSlot(device, slot, false);
        }

        /// <summary>
        /// Takes a one-based slot and passes it zero-based to RackDataBase.AddDevice, together with
        /// the module's slot span (1 for a non-module), and returns AddDevice's result. The rack
        /// and the device must both have data, otherwise InvalidOperationException is thrown.
        /// </summary>
        public bool ConnectToSlot(DeviceBase device, int slot, bool forceConnection)
        {
            if (this.Data == null)
            {
                throw new InvalidOperationException("The Rack does not have an associated DeviceData object.");
            }
            else if (device.Data == null)
            {
                throw new InvalidOperationException(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    "The Device {0} does not have an associated DeviceData object.",
                    device.Name));
            }

            // Determine the number of slots the device occupies
            int slots = 1;

            ModuleBase module = device as ModuleBase;
            if (module != null)
            {
                slots = (int)module.Slots;
            }

            // Configure the Rack DevData object
            return this.Data.AddDevice(device.Data, slot - 1, slots, forceConnection);
        }

        /// <summary>
        /// Removes the device's data from the rack's data; both data objects must exist, otherwise
        /// InvalidOperationException is thrown.
        /// </summary>
        public bool DisconnectDevice(DeviceBase device)
        {
            if (this.Data == null)
            {
                throw new InvalidOperationException("The Rack does not have an associated DeviceData object.");
            }
            else if (device.Data == null)
            {
                throw new InvalidOperationException(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    "The Device {0} does not have an associated DeviceData object.",
                    device.Name));
            }

            return this.Data.RemoveDevice(device.Data);
        }

        /// <summary>
        /// Rebuilds port links after loading. Entry i of the rack's device list is joined to port
        /// i, skipping empty entries and any entry equal to the last connected device, so a module
        /// listed in consecutive entries is connected only at the first of them.
        /// </summary>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
            Guid previousDev = Guid.Empty;
            Guid[] devices = this.Data.GetDeviceList();
            for (int i = 0; i < devices.Length; i++)
            {
                Guid currDev = devices[i];
                if (!currDev.Equals(Guid.Empty) && !previousDev.Equals(currDev))
                {
                    // Find the object 
                    NShape cableShape = findShape(currDev);
                    // Ids with no matching shape are skipped and leave previousDev unchanged.
                    if (cableShape != null)
                    {
                        DeviceBase device = DeviceBuilder.GetDevice(cableShape, this.Data.Configuration);
                        // The device's outward connection point is joined to the rack port at the
                        // same index as the list entry.
                        NConnectionPoint debugPort = (NConnectionPoint)device.OutwardConnector.Port;
                        NPort debugPort2 = this.Shape.Ports.GetChildAt(i) as NPort;

                        debugPort.Connect(debugPort2);
                        previousDev = cableShape.UniqueId;
                    }
                }
            }
        }

        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1126:PrefixCallsCorrectly",
            Justification = "TODO: Fix and remove this when possible")]
        public override Bitmap GetDeviceIconForLibrary()
        {
            Bitmap bitmap;
            Graphics graphics;
            Point activeArea;
            Point devicePoint;
            InternalGetDeviceIconForLibrary(DeviceCategories.ToBitmap(this.Categories, 12, this._family),
                out bitmap,
                out graphics,
                out activeArea,
                out devicePoint);

            return bitmap;
        }

        /// <summary>
        /// Sets the rack label to Name followed by Data.Number padded to two digits in parentheses,
        /// so a rack named R with number 3 shows R(03).
        /// </summary>
        public override void UpdateName()
        {
            if (_moduleNameShape == null)
            {
                _moduleNameShape = GetModuleNameShape();
            }

            if (_moduleNameLabel == null)
            {
                _moduleNameLabel = GetModuleNameLabel(_moduleNameShape);
            }

            var labelText = string.Format(
                CultureInfo.InvariantCulture,
                "{0}({1:00})",
                this.Name,
                this.Data.Number);

            // The label is written only when the shape, the label and the history service exist
            // and the text has changed; the write is wrapped in a pause and a resume of the
            // history service.
            if (null != _moduleNameShape &&
                null != _moduleNameLabel &&
                _moduleNameLabel.Text != labelText &&
                null != _moduleNameShape.HistoryService)
            {
                _moduleNameShape.HistoryService.Pause();
                _moduleNameLabel.Text = labelText;
                _moduleNameLabel.HistoryService.Resume();
            }
        }

        /// <summary>
        /// Builds the rack group: a protected image rectangle at half the bitmap size, one outward
        /// port per slot anchored to it, then an invisible line with the RackNo_label label that
        /// UpdateName later finds.
        /// </summary>
        public override NShape CreateNewShape(DeviceBase deviceBase)
        {
            NGroup group = base.CreateNewShape(this) as NGroup;

            // Create the rack bitmap
            NRectangleShape rackRectangle = new NRectangleShape(
                0f,
                0f,
                DeviceBitmap.Width / 2f,
                DeviceBitmap.Height / 2f)
            {
                Protection = new NAbilities(AbilitiesMask.BehaviorProtect | AbilitiesMask.ShapeResize | AbilitiesMask.ShapeRotateX | AbilitiesMask.ShapeRotateY | AbilitiesMask.ShapeRotateZ)
            };

            rackRectangle.Style.FillStyle = new NImageFillStyle(DeviceBitmap);
            rackRectangle.Style.StrokeStyle = new NStrokeStyle(System.Drawing.Color.Transparent);

            var nullChild = group.Shapes.AddChild(rackRectangle);

            group.CreateShapeElements(ShapeElementsMask.Labels);

            // Loop and create a connection port for every slot
            float slotOffsetX = (DeviceBitmap.Width - 114f) / 2f / Slots;
            float accumulatedOffset = slotOffsetX;
            float accumulatedAdjust = 10f;
            for (int i = 0; i < Slots; i++)
            {
                accumulatedOffset = (slotOffsetX * (i + 1));
                // From the ninth port on (index 8), the extra shift drops from 10 to 9.
                if (i == 8)
                {
                    accumulatedAdjust -= 1f;
                }

                // CanConnect parses these Slot_NN names back, and because ports are added in
                // order, port index i equals slot i + 1.
                NPointPort slot = new WorkaroundPointPort(PointIndexMode.X, i)
                {
                    Offset = new NSizeF(accumulatedOffset + accumulatedAdjust, SlotSize.Height / 3f),
                    Type = PortType.Outward,
                    Name = string.Format(CultureInfo.InvariantCulture, "Slot_{0:00}", (i + 1)),
                    AnchorUniqueId = rackRectangle.UniqueId
                };

                var childResult = group.Ports.AddChild(slot);
            }

            var moduleListShape = new NPolylineShape(new[] { new NPointF(0, SlotSize.Height), new NPointF(0, 0) })
            {
                Protection = new NAbilities(AbilitiesMask.BehaviorProtect | AbilitiesMask.ShapeResize | AbilitiesMask.ShapeRotateX | AbilitiesMask.ShapeRotateY | AbilitiesMask.ShapeRotateZ)
            };

            moduleListShape.Labels.RemoveAllChildren();

            NLabel moduleNumberLabel = new NLogicalLineLabel(this.Name, moduleListShape.UniqueId, 0f, true, true);

            // GetModuleNameLabel finds the label by this exact name.
            moduleNumberLabel.Name = "RackNo_label";

            var moduleNumberLabelStyle = new NTextStyle(
                new Font(new FontFamily("Arial"), 14, FontStyle.Bold | FontStyle.Italic),
                System.Drawing.Color.Black);

            moduleNumberLabelStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
            moduleNumberLabelStyle.Offset = new NPointL(-10, -10);

            NStyle.SetTextStyle(moduleNumberLabel, moduleNumberLabelStyle);

            moduleListShape.Labels.AddChild(moduleNumberLabel);

            moduleListShape.Style.StrokeStyle = new NStrokeStyle(System.Drawing.Color.Transparent);

            nullChild = group.Shapes.AddChild(moduleListShape);

            group.UpdateModelBounds();

            return group;
        }

        /// <summary>
        /// Collects the distinct non-empty module ids from the rack's list, finds each one's shape
        /// anywhere in the document and asks its device to refresh its name; ids without a shape or
        /// a device are skipped.
        /// </summary>
        public void UpdateModuleNames(NDocument document)
        {
            List<Guid> modulesIDs = new List<Guid>();
            foreach (var modId in this.Data.GetDeviceList())
            {
                if (!modId.Equals(Guid.Empty) && !modulesIDs.Contains(modId))
                {
                    modulesIDs.Add(modId);
                }
            }

            foreach (var modId in modulesIDs)
            {
                NShape moduleShape = document.GetDescendantFromUniqueId(modId, -1) as NShape;
                if (moduleShape != null)
                {
                    var device = DeviceBuilder.GetDevice(moduleShape, this.Data.Configuration);
                    if (device != null)
                    {
                        device.UpdateName();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the label named RackNo_label from the shape's labels, or null when there are no
        /// labels or none matches.
        /// </summary>
        private static NLabel GetModuleNameLabel(NPolylineShape moduleNameShape)
        {
            NDiagramElementCollection labels = moduleNameShape.Labels;
            if (labels == null)
            {
                return null;
            }

            foreach (NDiagramElement element in labels)
            {
                if (element.Name == "RackNo_label")
                {
                    return element as NLabel;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first child of the rack group named PolylineShape, or null; Shape is cast to
        /// NGroup.
        /// </summary>
        private NPolylineShape GetModuleNameShape()
        {
            NDiagramElementCollection nelementCollection = (Shape as NGroup).Shapes;
            foreach (NShape element in nelementCollection)
            {
                if (element.Name.Equals("PolylineShape"))
                {
                    return element as NPolylineShape;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans ports from slotNum's own index down to the first. A module connected at index i
        /// with span s covers slots i + 1 through i + s, so slotNum is taken when i + s &gt;=
        /// slotNum and the module is not the device being placed. For example, a 2-slot module at
        /// Slot_04 (index 3) blocks slot 5, since 3 + 2 = 5, but not slot 6.
        /// </summary>
        private bool GetIsSlotOccupied(int slotNum, DeviceBase device)
        {
            for (int i = slotNum - 1; i >= 0; i--)
            {
                NPort rackPort = base.Shape.Ports.GetChildAt(i) as NPort;
                if (((rackPort.OutwardPorts != null) && (rackPort.OutwardPorts.Count > 0)))
                {
                    int moduleSlots = 1;

                    NShape moduleShape = ((NShapePoint)rackPort.OutwardPorts[0]).Shape;

                    ModuleBase module = DeviceBuilder.GetDevice(moduleShape, Data.Configuration) as ModuleBase;
                    if (module != null)
                    {
                        moduleSlots = (int)module.Slots;
                    }

                    // The device being placed never counts as occupying a slot.
                    if (!moduleShape.UniqueId.Equals(device.Shape.UniqueId) && (i + moduleSlots >= slotNum))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
