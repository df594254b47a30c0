namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
	using _3S.ElreVia.DeviceObject;
	using Nevron;
	using Nevron.Diagram;
	using Nevron.GraphicsCore;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Devices.DeviceData.DevicesBase;

	/// <summary>
	/// The <c>ModuleBase</c> class is used to draw Modules inside a Rack
	/// and represents the "Module" aggregation of the device concept.
	/// </summary>
	public abstract class ModuleBase : DeviceBase, IHasFamily
	{
		/// <summary>
		/// Cache shared by all instances, keyed by the concrete type's full name, so each module
		/// type builds its device object once. A null result is never stored, so a type with an
		/// empty DeviceVersion is looked up again on every access.
		/// </summary>
		private static Dictionary<string, IDeviceObject> _deviceObjectSingletons = new Dictionary<string, IDeviceObject>();

		private const string ConnectorsSectionName = "Connectors";
		private uint _slots;
		private NTextShape _moduleNameLabel;
		private Guid _family;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleBase" /> class.
		/// </summary>
		/// <param name="name">The name of the IO module</param>
		/// <param name="description">The description of the IO module</param>
		/// <param name="slots">how many slots the module takes up on a Rack</param>
		/// <param name="family">The device's supported rack family</param>
		protected ModuleBase(string name, string description, uint slots, Guid family)
			: this(new int[] { 0x9C40 }, name, description, slots, family)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleBase" /> class.
		/// </summary>
		/// <param name="deviceCategories">device categories</param>
		/// <param name="name">The name of the IO module</param>
		/// <param name="description">The description of the IO module</param>
		/// <param name="slots">how many slots the module takes up on a Rack</param>
		/// <param name="family">The device's supported rack family</param>
		protected ModuleBase(int[] deviceCategories, string name, string description, uint slots, Guid family)
			: base(deviceCategories, name, description)
		{
			// Zero slots is rejected because the shape width, the stripe geometry and the
			// connector spacing all scale with Slots.
			if (slots < 1)
			{
				throw new ArgumentOutOfRangeException("slots", "The Module should have at least one slot");
			}

			_slots = slots;
			_family = family;
			// This must run after _slots and _family are assigned, since the bitmap is built from
			// Slots and the family.
			this.DeviceBitmap = DeviceCategories.ToBitmap(this.Categories, (int)this.Slots, _family);
		}

		/// <summary>
		/// Enables device documentation entries of type "Diagnostic" to be overridden at device level,
		/// in case the default behavior is not suited.
		/// </summary>
		public override bool HasDiagnostic
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Module slots.
		/// </summary>
		public uint Slots
		{
			get { return _slots; }
		}

		/// <summary>
		/// Device family.
		/// </summary>
		public Guid Family
		{
			get { return _family; }
		}

		/// <summary>
		/// Gets the module device data.
		/// </summary>
		public ModuleDataBase ModuleData
		{
			get { return this.Data as ModuleDataBase; }
		}

		/// <summary>
		/// Gets the device data.
		/// </summary>
		public override DeviceDataBase Data
		{
			get { return base.Data; }

			internal set
			{
				base.Data = value;

				// Each assignment of Data sets the red marker: it is shown when there is no module
				// data or no rack, and cleared otherwise.
				if (this.ModuleData == null || this.ModuleData.Rack == null)
				{
					this.DrawDisconnectedSignal();
				}
				else
				{
					this.RemoveDisconnectedSignal();
				}
			}
		}

		/// <summary>
		/// Gets the device name.
		/// </summary>
		public override string Name
		{
			get
			{
				var moduleData = this.ModuleData;
				if (moduleData != null)
				{
					// With RackSlot 3 the name becomes "Name (03)". With no rack, Trim removes the
					// trailing space left by the empty slot part.
					string rackSlot = string.Empty;

					if (moduleData.Rack != null)
					{
						rackSlot = string.Format(CultureInfo.InvariantCulture, "({0:00})", moduleData.RackSlot);
					}

					return string.Format(CultureInfo.InvariantCulture, "{0} {1}", base.Name, rackSlot).Trim();
				}

				return base.Name;
			}
		}

		private string OrderNumber
		{
			get
			{
				var device = this.SingletonDeviceObject;
				return device?.DeviceInfo.OrderNumber;
			}
		}

		private IDeviceObject SingletonDeviceObject
		{
			get
			{
				string fullName = this.GetType().FullName;
				// ContainsKey followed by Add is not synchronized, so this lookup assumes callers
				// on a single thread.
				if (!_deviceObjectSingletons.ContainsKey(fullName))
				{
					if (string.IsNullOrEmpty(this.DeviceVersion))
					{
						return null;
					}

					// The key is stored only once a device object has been created from a
					// non-empty version.
					_deviceObjectSingletons.Add(fullName, CoDeSysDeviceHelper.CreateDevice(this.DeviceType.ToString(CultureInfo.InvariantCulture), this.DeviceId, this.DeviceVersion));
				}

				return _deviceObjectSingletons[fullName];
			}
		}

		/// <summary>
		/// Check whether this device can connect with one specific external port.
		/// </summary>
		/// <param name="portBeingConnected">the port to be connected on this device (this is the inward port).</param>
		/// <param name="externalPort">the port to be connected on the external device (the outward port).</param>
		/// <returns>True, if this device can connect with the given port. False otherwise.</returns>
		public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
		{
			if (base.CanConnect(portBeingConnected, externalPort))
			{
				if (externalPort.Port != null)
				{
					// A rack-category parent accepts the module when the rack and module families
					// match, or when the rack is Nexto and the module is Nexto or Jet. Any other
					// parent that offers a Port falls through to false.
					if (portBeingConnected.Parent.GetIsCategory(0xBFC8))
					{
						var isCompatibleWithFamily = ((RackBase)portBeingConnected.Parent).Family == this.Family;

						var isCompatibleWithRacesFamch = ((RackBase)portBeingConnected.Parent).Family == DeviceCategories.NextoFamilyId;
						var areCompatibleWithRacesFamch = this.Family == DeviceCategories.NextoFamilyId || this.Family == DeviceCategories.JetFamilyId;

						var areCompatibles = isCompatibleWithFamily || (isCompatibleWithRacesFamch && areCompatibleWithRacesFamch);
						if (areCompatibles)
						{
							return true;
						}

						return false;
					}
				}
				else if (externalPort.Plug != null)
				{
					// A plug attaches only to ports whose name starts with "Connector". The match
					// is ordinal, so it is case-sensitive.
					return portBeingConnected.Port.Name.StartsWith("Connector", StringComparison.Ordinal);
				}
			}

			return false;
		}

		/// <summary>
		/// Restore the device connections.
		/// </summary>
		/// <param name="findShape">delegate that returns the shape for a given unique id.</param>
		public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
		{
			if (this.ModuleData?.Rack != null)
			{
				NShape rackShape = findShape(this.ModuleData.Rack.UniqueId);
				if (rackShape != null)
				{
					// The rack's child port index is taken as the slot number, so the rack's port
					// order must follow its slot order.
					this.OutwardConnector.Port.Connect(rackShape.Ports.GetChildAt(this.ModuleData.RackSlot) as NPort);
				}
			}
		}

		/// <summary>
		/// Gets an image that will be used as the device icon in the library.
		/// Returns the icon if it has been cached, otherwise it generates an icon image from
		/// the device bitmap.
		/// </summary>
		/// <returns>Bitmap with the device icon.</returns>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
		public override Bitmap GetDeviceIconForLibrary()
		{
			//To show the module in the library, the frames are considered.
			InternalGetDeviceIconForLibrary(DeviceBitmap, out var icon, out var graphics, out var point1, out var point2);
			// The dashed frame takes the category colour so library icons can be told apart by
			// category.
			Pen apen = new Pen(DeviceCategories.ToColor(this.Categories), 1.0f);
			apen.DashStyle = DashStyle.Dash;
			graphics.DrawRectangle(apen, point1.X, point1.Y, point2.X - 1, point2.Y - 1);
			return icon;
		}

		/// <summary>
		/// Updates the module name.
		/// </summary>
		public override void UpdateName()
		{
			if (this._moduleNameLabel == null)
			{
				this._moduleNameLabel = this.GetModuleNameLabel();
			}

			var moduleData = this.ModuleData;
			var rack = moduleData?.Rack;
			var hasRack = rack != null;
			var rackNumber = rack?.Number ?? 0;
			// The slot is asked of the rack rather than taken from RackSlot. For example, rack 1
			// and slot 5 give "Name(0105)".
			var slot = rack == null ? 0 : rack.GetDeviceSlot(moduleData);
			var orderNumber = this.OrderNumber;
			var deviceName = string.IsNullOrEmpty(orderNumber) ? base.Name : orderNumber;
			var nameWithSlot = hasRack ? string.Format(CultureInfo.InvariantCulture, "{0}({1:00}{2:00})", deviceName, rackNumber, slot).Trim() : deviceName;

			if (this._moduleNameLabel != null && this._moduleNameLabel.Text != nameWithSlot)
			{
				// The label changes only when a history service exists. Pausing keeps the
				// automatic rename out of undo.
				if (this._moduleNameLabel.HistoryService != null)
				{
					this._moduleNameLabel.HistoryService.Pause();

					this._moduleNameLabel.Text = nameWithSlot;

					this._moduleNameLabel.HistoryService.Resume();
				}
			}
		}

		/// <summary>
		/// Creates a shape to visualize this device instance.
		/// </summary>
		/// <param name="deviceBase">the device on which the shape will be based on.</param>
		/// <returns>an NShape instance.</returns>
		public override NShape CreateNewShape(DeviceBase deviceBase)
		{
			NGroup group = base.CreateNewShape(this) as NGroup;

			var widthInPixel = SlotSize.Width * this.Slots;
			var heightInPixel = SlotSize.Height;
			// The shadow reaches 10 units past every edge. It stays transparent until the
			// disconnected marker turns it red.
			NRectangleShape aRectShadow = new NRectangleShape(-10, -10, widthInPixel + 20, heightInPixel + 20);
			aRectShadow.Name = "Shadow";
			aRectShadow.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			aRectShadow.Style.FillStyle = new NColorFillStyle(Color.Transparent);
			aRectShadow.Style.StrokeStyle = new NStrokeStyle(Color.Transparent);
			group.Shapes.AddChild(aRectShadow);

			NRectangleShape aRect = new NRectangleShape(0, 0, widthInPixel + 1, heightInPixel);
			aRect.Name = "Rect";
			aRect.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			aRect.Style.FillStyle = new NImageFillStyle(this.DeviceBitmap);
			aRect.Style.StrokeStyle = new NStrokeStyle(Color.Transparent);
			group.Shapes.AddChild(aRect);

			// The stripe is rotated by the angle whose tangent is width over height. Its length of
			// height divided by cos(angle) lets it run corner to corner across the module.
			float stripeAngle = (float)Math.Atan(widthInPixel / heightInPixel); //In radians
			var stripeLength = (float)(heightInPixel / Math.Cos(stripeAngle)); //As c = b/cos(°), hypotenuse = oppositeSide / cos(°)

			NRectangleShape groupStripe = new NRectangleShape(widthInPixel - 10, 0, 20, stripeLength);
			groupStripe.Transform = new NMatrix2DF(stripeAngle, new NPointF(widthInPixel - 10, 0));
			groupStripe.Name = "Stripe";
			groupStripe.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			groupStripe.Style.FillStyle = new NColorFillStyle(Color.Transparent);
			groupStripe.Style.StrokeStyle = new NStrokeStyle(Color.Transparent);
			group.Shapes.AddChild(groupStripe);

			// This dashed frame starts 30 units above the module and covers the rack height,
			// outlining the part that sits in the rack.
			NRectangleShape aRackConnectors = new NRectangleShape(3, -30, widthInPixel - 6, DeviceBase.RackHeight + 30);
			aRackConnectors.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			aRackConnectors.Style.FillStyle = new NColorFillStyle(Color.Transparent);
			aRackConnectors.Style.StrokeStyle = new NStrokeStyle(2.5f, DeviceCategories.ToColor(this.Categories));
			aRackConnectors.Style.StrokeStyle.Pattern = (LinePattern)0xFF00;
			group.Shapes.AddChild(aRackConnectors);

			// Labels are created before the ports and text shapes are added to the group.
			group.CreateShapeElements(ShapeElementsMask.Labels);

			//Outward connector for racks
			NPointPort port1 = new NPointPort();
			// This is the port that RestoreConnections joins to a rack slot port, through
			// OutwardConnector.
			port1.Offset = new NSizeF(27.64f, (aRect.Height / 3.55f));
			port1.Type = PortType.Outward;
			port1.Name = "Port_01";
			port1.AnchorUniqueId = aRect.UniqueId;
			group.Ports.AddChild(port1);

			// The name label starts with Name, which already includes the "(NN)" slot suffix when
			// the module is in a rack. UpdateName later finds this label by its Name
			// "DeviceTypeNameWithSlot".
			NTextShape aDeviceNameWithSlot = new NTextShape(this.Name, 0, 0, SlotSize.Width * 2 + 30, SlotSize.Width * 2 + 30);
			var differenceWidthHeight = 10 - SlotSize.Width;

			// Workaround: to relocate the text if is only 1 slot.
			if (this.Slots == 1)
			{
				differenceWidthHeight *= 1.7f;
			}

			// The 0.7071068 terms are cos and sin of 45 degrees, so the label is drawn diagonally
			// above the module.
			aDeviceNameWithSlot.Transform = new NMatrix2DF(0.7071068f, -0.7071068f, 0.7071068f, 0.7071068f, differenceWidthHeight, -120);
			aDeviceNameWithSlot.Name = "DeviceTypeNameWithSlot";
			aDeviceNameWithSlot.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			aDeviceNameWithSlot.Style.TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 12, FontStyle.Bold), Color.Black);
			aDeviceNameWithSlot.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
			aDeviceNameWithSlot.Style.TextStyle.StringFormatStyle.VertAlign = VertAlign.Bottom;
			group.Shapes.AddChild(aDeviceNameWithSlot);

			NTextShape aObjectName = new NTextShape(this.Name, 0, 0, aRect.Height, 15);

			if (this.GetIsCategory(0xA028))
			{
				// The matrix (0, -1, 1, 0) turns the text a quarter turn so it reads vertically
				// along the module face. This category uses a slightly different offset.
				aObjectName.Transform = new NMatrix2DF(0f, -1f, 1f, 0f, aRect.Width - 18, aRect.Height - 10);
			}
			else
			{
				aObjectName.Transform = new NMatrix2DF(0f, -1f, 1f, 0f, aRect.Width - 24, aRect.Height - 20);
			}

			aObjectName.Name = "ObjectName";
			aObjectName.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
			aObjectName.Style.TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 9, FontStyle.Bold), Color.White);
			aObjectName.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
			group.Shapes.AddChild(aObjectName);

			// CreateConnectors may replace the group, so its return value is used from here on.
			group = this.CreateConnectors(group);

			// Model bounds are refreshed once, after every child shape and port has been added.
			group.UpdateModelBounds();

			return group;
		}

		/// <summary>
		/// Draws the disconnected signal.
		/// </summary>
		public void DrawDisconnectedSignal()
		{
			DrawDisconnectedSignal(this.Shape as NGroup);
		}

		/// <summary>
		/// Removes the disconnected signal.
		/// </summary>
		public void RemoveDisconnectedSignal()
		{
			RemoveDisconnectedSignal(this.Shape as NGroup);
		}

		/// <summary>
		/// Create connectors.
		/// </summary>
		/// <param name="shape">module shape.</param>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
		protected virtual NGroup CreateConnectors(NGroup shape)
		{
			var connectors = this.GetConnectors();

			if (connectors != null)
			{
				// The connector box is drawn only when the device description defines connectors.
				// It sits 5 units below the rack height.
				NRectangleShape aRectDownConnectors = new NRectangleShape(3, DeviceBase.RackHeight + 5, SlotSize.Width * this.Slots - 6, 80);
				aRectDownConnectors.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
				aRectDownConnectors.Style.FillStyle = new NColorFillStyle(Color.White);
				aRectDownConnectors.Style.StrokeStyle = new NStrokeStyle(2.5f, DeviceCategories.ToColor(this.Categories));
				aRectDownConnectors.Style.StrokeStyle.Pattern = (LinePattern)0xFF00;
				shape.Shapes.AddChild(aRectDownConnectors);

				aRectDownConnectors.CreateShapeElements(ShapeElementsMask.Labels);

				for (int n = 0; n < connectors.Length; n++)
				{
					var connector = connectors[n];

					NPointPort portConector = new NPointPort();
					portConector.AnchorUniqueId = aRectDownConnectors.UniqueId;
					// Connectors are spaced evenly across the box. For example, 3 connectors in
					// width W sit at W/4, W/2 and 3W/4.
					portConector.Offset = new NSizeF((n + 1) * aRectDownConnectors.Width / (connectors.Length + 1), aRectDownConnectors.Height - 10);
					portConector.Type = connector.PortType;
					portConector.Name = GetPortName(connector.Type, n);
					shape.Ports.AddChild(portConector);

					NTextShape textConector = new NTextShape(connector.Name, 0, 0, 85, 20);
					textConector.Protection = new NAbilities(AbilitiesMask.Protectable | AbilitiesMask.Deletable | AbilitiesMask.Protected);
					textConector.Style.TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 12, FontStyle.Bold), Color.Black);
					textConector.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
					textConector.Style.TextStyle.StringFormatStyle.VertAlign = VertAlign.Bottom;
					// The caption is turned vertical and aligned 6 units left of its port.
					textConector.Transform = new NMatrix2DF(0f, -1f, 1f, 0f, portConector.Offset.Width - 6, DeviceBase.RackHeight + aRectDownConnectors.Height - 10);
					shape.Shapes.AddChild(textConector);
				}
			}

			return shape;
		}

		/// <summary>
		/// Get connectors.
		/// </summary>
		protected Connector[] GetConnectors()
		{
			var device = this.SingletonDeviceObject;

			if (device != null)
			{
				List<Connector> portsConnector = new List<Connector>();

				// Null is returned, and no connector box is drawn, when there is no device object,
				// no "Connectors" section, or no parameters in that section.
				IConnector connector = ParameterHelper.GetMasterToolConnector(device);
				IParameterSet2 paramSet = connector?.HostParameterSet as IParameterSet2;
				var section = connector != null ? SectionHelper.FindSection(paramSet.GetTopLevelSections(), ConnectorsSectionName) : null;

				if (section == null)
				{
					return null;
				}

				foreach (IParameter param in connector.HostParameterSet)
				{
					if (param.Section != null
						&& param.Section.Name.Equals(section.Name, StringComparison.Ordinal))
					{
						Connector con;
						con.Name = param.VisibleName;
						// byte.Parse throws if "Order" or "Type" is missing a number or lies
						// outside 0 to 255.
						con.Order = byte.Parse(param["Order"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
						con.Type = (ConnectorType)byte.Parse(param["Type"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture);

						portsConnector.Add(con);
					}
				}

				// List.Sort is not stable, so connectors that share an Order value may come out in
				// any order.
				portsConnector.Sort((a, b) => a.Order.CompareTo(b.Order));

				if (portsConnector.Count > 0)
				{
					return portsConnector.ToArray();
				}
			}

			return null;
		}

		private static void DrawDisconnectedSignal(NGroup group)
		{
			// Nothing happens while the shape is outside a document. The "Shadow" and "Stripe"
			// children created in CreateNewShape are expected to be present. History is paused so
			// the colour change is not recorded for undo.
			if (group.Shapes != null && group.Document != null)
			{
				group.Document.HistoryService.Pause();

				NRectangleShape shadow = group.Shapes.GetChildByName("Shadow") as NRectangleShape;
				NRectangleShape stripe = group.Shapes.GetChildByName("Stripe") as NRectangleShape;

				// A fill that is not a colour fill is replaced. An existing colour fill is changed
				// only when its colour differs.
				NColorFillStyle fillStyleOfShadow = shadow.Style.FillStyle as NColorFillStyle;
				if (fillStyleOfShadow == null)
				{
					shadow.Style.FillStyle = new NColorFillStyle(Color.Red);
				}
				else if (fillStyleOfShadow.Color != Color.Red)
				{
					fillStyleOfShadow.Color = Color.Red;
				}

				NColorFillStyle fillStyleOfStripe = stripe.Style.FillStyle as NColorFillStyle;
				if (fillStyleOfStripe == null)
				{
					stripe.Style.FillStyle = new NColorFillStyle(Color.Red);
				}
				else if (fillStyleOfStripe.Color != Color.Red)
				{
					fillStyleOfStripe.Color = Color.Red;
				}

				group.Document.HistoryService.Resume();
			}
		}

		private static void RemoveDisconnectedSignal(NGroup group)
		{
			if (group.Shapes != null && group.Document != null)
			{
				// This mirrors DrawDisconnectedSignal, returning both shapes to transparent
				// outside the undo history.
				group.Document.HistoryService.Pause();

				NRectangleShape shadow = group.Shapes.GetChildByName("Shadow") as NRectangleShape;
				NRectangleShape stripe = group.Shapes.GetChildByName("Stripe") as NRectangleShape;

				NColorFillStyle fillStyleOfShadow = shadow.Style.FillStyle as NColorFillStyle;
				if (fillStyleOfShadow == null)
				{
					shadow.Style.FillStyle = new NColorFillStyle(Color.Transparent);
				}
				else if (fillStyleOfShadow.Color != Color.Transparent)
				{
					fillStyleOfShadow.Color = Color.Transparent;
				}

				NColorFillStyle fillStyleOfStripe = stripe.Style.FillStyle as NColorFillStyle;
				if (fillStyleOfStripe == null)
				{
					stripe.Style.FillStyle = new NColorFillStyle(Color.Transparent);
				}
				else if (fillStyleOfStripe.Color != Color.Transparent)
				{
					fillStyleOfStripe.Color = Color.Transparent;
				}

				group.Document.HistoryService.Resume();
			}
		}

		private NTextShape GetModuleNameLabel()
		{
			// This expects the shape to be an NGroup that already holds the label created in
			// CreateNewShape. Null is returned when no child has that name.
			foreach (NShape shape in ((this.Shape as NGroup).Shapes))
			{
				if (shape.Name.Equals("DeviceTypeNameWithSlot"))
				{
					return shape as NTextShape;
				}
			}

			return null;
		}

		/// <summary>
		/// Connector type.
		/// </summary>
		protected internal enum ConnectorType : byte
		{
			/// <summary>
			/// In.
			/// </summary>
			In = 0,

			/// <summary>
			/// Out.
			/// </summary>
			Out = 1,

			/// <summary>
			/// InOut.
			/// </summary>
			InOut = 2,
		}

		/// <summary>
		/// Connector struct.
		/// </summary>
		protected struct Connector
		{
			/// <summary>
			/// Gets or sets the module Name.
			/// </summary>
			public string Name;

			/// <summary>
			/// Gets or sets the order.
			/// </summary>
			public byte Order;

			/// <summary>
			/// Gets or sets the connector type.
			/// </summary>
			public ConnectorType Type;

			/// <summary>
			/// Gets the port type.
			/// </summary>
			public PortType PortType
			{
				get
				{
					switch (this.Type)
					{
						case ConnectorType.In:
							return PortType.Inward;
						case ConnectorType.Out:
							return PortType.Outward;
						case ConnectorType.InOut:
							return PortType.InwardAndOutward;
					}

					// Any Type byte other than 0, 1 or 2 read from the device description ends up
					// here.
					throw new Exception();
				}
			}
		}
	}
}
