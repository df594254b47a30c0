namespace Evsatro.Devices.DeviceData.DevicesBase
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Serialization;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.DeviceObject;

	using Evsatro.DiagramEditor.Verifications;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Devices.DeviceData.Modules;
	using Evsatro.Devices.ShapeControllers.DevicesBase;
	using Evsatro.Devices.Verification;
	using Evsatro.Resources;
	using Evsatro.Utilities.IecVar;

	/// <summary>
	/// This class is the Rack Data base.
	/// </summary>
	[Serializable]
	public abstract class RackDataBase : DeviceDataBase, IVerifiableOnCompilation
	{
		/// <summary>
		/// The rack slot required for the NX8000 power supply.
		/// </summary>
		public const int PowerSupplyRackSlotNX8000 = 0;

		/// <summary>
		/// The slots.
		/// </summary>
		private SortedDictionary<int, Guid> _slotsGUID;

		/// <summary>
		/// The rack slots quantity.
		/// </summary>
		private int _slots;

		/// <summary>
		/// Gets the rack number.
		/// </summary>
		private int _rackNumber;

		/// <summary>
		/// A flag indicating whether this instance has bus support.
		/// </summary>
		private bool _hasBusExpansionSupport;

		/// <summary>
		/// A flag indicating whether this instance has hot swap support.
		/// </summary>
		private bool _hasHotSwapSupport;

		/// <summary>
		/// A flag indicating whether this instance has bus connectors.
		/// </summary>
		private bool _hasBusConnectors;

		/// <summary>
		/// Initializes a new instance of the <see cref="RackDataBase" /> class.
		/// </summary>
		protected RackDataBase()
			: this(Guid.Empty, null, 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RackDataBase" /> class.
		/// </summary>
		/// <param name="uniqueId">The rack unique id.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="slots">The amount of slots in the rack.</param>
		protected RackDataBase(Guid uniqueId, Configuration configuration, int slots)
			: base(uniqueId, configuration)
		{
			// Keys are slot indexes and values the occupying device id; a device spanning several
			// slots appears once per slot. Sorted order makes such slots adjacent during
			// iteration, which GetModuleCount and VerifyConsumptionOverflow rely on.
			this._slotsGUID = new SortedDictionary<int, Guid>();
			this._slots = slots;
			// When no rack shape is found, the three support flags default to true and current
			// consumption to 0.
			var shape = DeviceBuilder.FindDevice(this) as RackBase;
			this._hasBusExpansionSupport = shape != null ? shape.HasBusExpansionSupport : true;
			this._hasHotSwapSupport = shape != null ? shape.HasHotSwapSupport : true;
			this._hasBusConnectors = shape != null ? shape.HasBusConnectors : true;
			this.CurrentConsumption = shape != null ? shape.CurrentConsumption : 0;
		}

		private string _connectorCoverName = string.Empty;

		private string _connectorCoverDescription = string.Empty;

		private string _leftRightSideRackEndsName = string.Empty;

		private string _leftRightSideRackEndsDescription = string.Empty;

		/// <summary>
		/// Gets the rack number.
		/// </summary>
		[XmlIgnore]
		public int Number
		{
			get
			{
				// The number is recomputed on each read; if no bus expansion module qualifies, the
				// last stored value (initially 0) is returned.
				this.GetNumber();

				return this._rackNumber;
			}
		}

		/// <summary>
		/// Gets rack type.
		/// </summary>
		/// <returns>Rack type.</returns>
		[XmlIgnore]
		public abstract string RackType { get; }

		/// <summary>
		/// Gets the amount of slots in the rack.
		/// </summary>
		[XmlIgnore]
		public int TotalSlots
		{
			get { return this._slots; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance can place shape attributes object.
		/// </summary>
		/// <returns>True if has support, otherwise false.</returns>
		public virtual bool SupportsLeftRightSideRackEnds
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the list of devices that should be stored and loaded.
		/// </summary>
		[XmlElement("Slots")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Guid[] SerializableModules
		{
			// One entry per slot, with Guid.Empty for free slots, so positions survive
			// serialization.
			get { return this.GetDeviceList(); }
			// Loading replaces the slot count with the array length.
			set { this.LoadDeviceList(value); }
		}

		/// <summary>
		/// Gets or sets the diag info.
		/// </summary>
		[XmlIgnore]
		public override IecVariableRange DiagInfo
		{
			get { return DeviceHelper.MakeDiagAddress(0, this.DiagInfoSize); }
			set { }
		}

		/// <summary>
		/// Gets the diag info size.
		/// </summary>
		[XmlIgnore]
		public override int DiagInfoSize
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance has connected devices.
		/// </summary>
		public bool HasConnectedDevices
		{
			get { return this._slotsGUID.Count > 0; }
		}

		/// <summary>
		/// A flag indicating whether this instance has connected NX8000 power supply.
		/// </summary>		
		public bool HasConnectedNX8000PowerSupply
		{
			get { return this.GetModuleCount(typeof(NX8000Data)) > 0; }
		}

		/// <summary>
		/// Gets the current consumption.
		/// </summary>
		[XmlIgnore]
		public int CurrentConsumption { get; }

		/// <summary>
		/// Gets the connector cover name.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "SA1201:Elements should appear in the correct order", Justification = "TODO: Fix and remove this when possible.")]
		public virtual string ConnectorCoverName
		{
			get
			{
				return this._connectorCoverName;
			}
		}

		/// <summary>
		/// Gets the connector cover description.
		/// </summary>
		public virtual string ConnectorCoverDescription
		{
			get
			{
				return this._connectorCoverDescription;
			}
		}

		/// <summary>
		/// Gets the left right side rack ends name.
		/// </summary>
		public virtual string LeftRightSideRackEndsName
		{
			get
			{
				return this._leftRightSideRackEndsName;
			}
		}

		/// <summary>
		/// Gets the left right side rack ends description.
		/// </summary>
		public virtual string LeftRightSideRackEndsDescription
		{
			get
			{
				return this._leftRightSideRackEndsDescription;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has bus support.
		/// </summary>
		public bool HasBusExpansionSupport
		{
			get { return this._hasBusExpansionSupport; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance has hot swap support.
		/// </summary>
		public bool HasHotSwapSupport
		{
			get { return this._hasHotSwapSupport; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance has bus connectors.
		/// </summary>
		public bool HasBusConnectors
		{
			get { return this._hasBusConnectors; }
		}

		/// <summary>
		/// Gets the associated devices in a dictionary.
		/// </summary>
		[XmlIgnore]
		public SortedDictionary<int, Guid> Slots
		{
			get { return this._slotsGUID; }
		}

		/// <summary>
		/// Gets the rack quantity in the current project.
		/// </summary>
		/// <returns>The rack quantity in the current project.</returns>
		[Obsolete("MULTI-TARGET.")]
		public static int GetRackQuantity()
		{
			var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
			DeviceDataBase device = cpuDevice != null ? Configuration.FindDevice(cpuDevice.MetaObject) : null;
			var configuration = device != null ? device.Configuration : null;
			// Returns 0 when there is no CPU device, no device data for it, or no configuration.
			return configuration != null ? configuration.GetDevicesByType(typeof(RackDataBase)).Length : 0;
		}

		/// <summary>
		/// Checks if the specified slots are in the range.
		/// </summary>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		/// <returns>
		/// True if the device can be connected at the specified slot with the specified number of ports, otherwise false.
		/// </returns>
		public bool AreSlotsContained(int startSlot, int numSlots)
		{
			if (startSlot < 0 || numSlots < 1)
			{
				return false;
			}

			// The last used slot, startSlot + numSlots - 1, must be below TotalSlots: on a 10-slot
			// rack, start 8 with 2 slots fits and start 9 with 2 slots does not.
			return startSlot + numSlots - 1 < this.TotalSlots;
		}

		/// <summary>
		/// Checks if the specified slots are empty.
		/// </summary>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		/// <returns>True if the specified slots are empty, otherwise false.</returns>
		public bool AreSlotsEmpty(int startSlot, int numSlots)
		{
			return this.AreSlotsEmpty(startSlot, numSlots, Guid.Empty);
		}

		/// <summary>
		/// Checks if the specified slots are empty. Also ignores the slots of the specified device.
		/// </summary>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		/// <param name="ignoreDevice">The device that should be ignored while determining the availability of the slots.</param>
		/// <returns>True if the specified slots are empty, otherwise false.</returns>
		public bool AreSlotsEmpty(int startSlot, int numSlots, Guid ignoreDevice)
		{
			// Out-of-range slots throw ArgumentOutOfRangeException instead of returning false;
			// AreSlotsContained tests the range without throwing.
			this.ValidateSlots(startSlot, numSlots);

			foreach (int slot in Enumerable.Range(startSlot, numSlots))
			{
				Guid device;
				if (this.Slots.TryGetValue(slot, out device))
				{
					// Slots held by ignoreDevice count as free, so a device can be placed over
					// slots it already occupies.
					if (device != Guid.Empty && device != ignoreDevice)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Tries to add the specified device to the slots specified.
		/// </summary>
		/// <param name="device">The device to be added.</param>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		/// <returns>True if the device was added, otherwise false.</returns>
		public bool AddDevice(DeviceDataBase device, int startSlot, int numSlots)
		{
			return this.AddDevice(device, startSlot, numSlots, false);
		}

		/// <summary>
		/// Tries to add the specified device to the slots specified.
		/// </summary>
		/// <param name="device">The device to be added.</param>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		/// <param name="forceConnection">
		/// True if the slot should be forced to be connected even if it's not empty. DON'T force a connection unless you're absolutely sure that it's correct.
		/// </param>
		/// <returns>True if the device was added, otherwise false.</returns>
		public bool AddDevice(DeviceDataBase device, int startSlot, int numSlots, bool forceConnection)
		{
			// Validation runs before the null check, so invalid slots throw even for a null
			// device.
			this.ValidateSlots(startSlot, numSlots);

			if (device == null)
			{
				return false;
			}

			// If the target slots are NOT empty check if we should continue connecting the device.
			if (!forceConnection && !this.AreSlotsEmpty(startSlot, numSlots, device.UniqueId))
			{
				return false;
			}

			// Set the rack as the parent of the device.
			device.ParentUniqueId = this.UniqueId;

			// A forced connection overwrites other devices' slots without touching their remaining
			// slots or their ParentUniqueId. Slots the device held before outside this range are
			// not cleared.
			for (int i = 0; i < numSlots; i++)
			{
				this._slotsGUID[i + startSlot] = device.UniqueId;
			}

			return true;
		}

		/// <summary>
		/// Removes the specified device.
		/// </summary>
		/// <param name="device">The device to be removed.</param>
		/// <returns>True if the device was removed, otherwise false.</returns>
		public bool RemoveDevice(DeviceDataBase device)
		{
			if (device == null)
			{
				return false;
			}

			List<int> slots = this.FindDeviceSlots(device.UniqueId);

			if (slots.Count > 0)
			{
				// One slot is removed per pass and the slots are searched again, until the device
				// no longer appears in any slot.
				do
				{
					this._slotsGUID.Remove(slots[0]);
					slots = this.FindDeviceSlots(device.UniqueId);
				}
				while (slots.Count > 0);

				// Set the rack as the parent of the device.
				device.ParentUniqueId = Guid.Empty;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Removes a device from a specified slot on that rack.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="slot">The slot where the device is.</param>
		/// <returns>True if the device was removed, otherwise false.</returns>
		public bool RemoveDevice(DeviceDataBase device, int slot)
		{
			if (device == null)
			{
				return false;
			}

			// Only this slot is freed and it is not checked against the device; other slots of a
			// multi-slot device stay, yet its parent is cleared.
			if (this._slotsGUID.Remove(slot))
			{
				// Set the rack as the parent of the device.
				device.ParentUniqueId = Guid.Empty;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Verifies this instance.
		/// </summary>
		/// <param name="verifier">The verifier.</param>
		/// <param name="afterCompile">if set to <c>true</c> [after compile].</param>
		public virtual void Verify(IVerifier verifier, bool afterCompile)
		{
			// Rack checks run only before compilation.
			if (afterCompile)
			{
				return;
			}

			this.VerifyConsumptionOverflow(verifier);
			this.VerifyPowerSupplies(verifier);
			this.VerifyDuplicateNonReduntantPS(verifier);
			this.VerifyLimitOfBusExpansionModules(verifier);
			this.VerifyDevicesArrangement(verifier);
		}

		/// <summary>
		/// Gets the collection of parameters with IO mapping configuration.
		/// </summary>
		/// <returns>
		/// The collection of parameters with IO mapping configuration.
		/// </returns>
		public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
		{
			return new List<IParameter>().AsReadOnly();
		}

		/// <summary>
		/// This is used to properly serialize the list and keep the slots.
		/// </summary>
		/// <returns>The list of devices.</returns>
		public Guid[] GetDeviceList()
		{
			// Free slots stay Guid.Empty; every key must be below _slots, which ValidateSlots
			// enforces in AddDevice.
			Guid[] slots = new Guid[this._slots];

			foreach (var slot in this.Slots)
			{
				slots[slot.Key] = slot.Value;
			}

			return slots;
		}

		public override object Clone()
		{
			var back = base.Clone() as RackDataBase;
			back._slots = this._slots;
			return back;
		}

		public int GetModuleCount(Type moduleType)
		{
			int moduleCount = 0;
			// new Guid() equals Guid.Empty. A device on slots 2 and 3 is counted once because
			// equal consecutive ids are skipped. moduleType may be an interface such as
			// IPowerSupply.
			Guid lastModule = new Guid();
			foreach (Guid module in this.Slots.Values)
			{
				ModuleDataBase _module = (ModuleDataBase)this.Configuration.GetDevice(module);
				if (lastModule != module && moduleType.IsAssignableFrom(_module.GetType()))
				{
					moduleCount++;
				}

				lastModule = module;
			}

			return moduleCount;
		}

		public bool CpuSupportsNX8000()
		{
			return this.Slots.Values
				.Select(moduleGuid => (ModuleDataBase)this.Configuration.GetDevice(moduleGuid))
				.OfType<CpuDataBase>()
				.Any(cpuModule => cpuModule.SupportNX8000);
		}

		public IEnumerable<ModuleDataBase> GetModules()
		{
			// Distinct yields each device once even when it spans several slots, in order of its
			// first slot.
			IEnumerable<Guid> uniqueModuleGuids = this.Slots.Values.Distinct();
			foreach (Guid moduleGuid in uniqueModuleGuids)
			{
				var module = (ModuleDataBase)this.Configuration.GetDevice(moduleGuid);
				yield return module;
			}
		}

		/// <summary>
		/// Returns Guid.Empty for a free or unknown slot.
		/// </summary>
		public Guid FindDeviceSlot(int slot)
		{
			Guid notFoundValue = Guid.Empty;
			foreach (KeyValuePair<int, Guid> keyValuePair in this._slotsGUID)
			{
				if (keyValuePair.Key.Equals(slot))
				{
					return keyValuePair.Value;
				}
			}

			return notFoundValue;
		}

		internal int GetDeviceSlot(DeviceDataBase device)
		{
			// The lowest slot is the device position. A device not in the rack also gives 0, the
			// same as slot 0.
			List<int> slots = this.FindDeviceSlots(device.UniqueId);

			if (slots.Count > 0)
			{
				slots.Sort();

				// First slot position refers to the device slot being found.
				return slots[0];
			}

			return 0;
		}

		/// <summary>
		/// Validates the slots.
		/// </summary>
		/// <param name="startSlot">The slot on which the device will be connected.</param>
		/// <param name="numSlots">Number of slots to use.</param>
		private void ValidateSlots(int startSlot, int numSlots)
		{
			if (startSlot < 0)
			{
				throw new ArgumentOutOfRangeException("startSlot", "Starting slot cannot be lower than one");
			}

			if (numSlots < 1)
			{
				throw new ArgumentOutOfRangeException("numSlots", "A device occupies at least one slot");
			}

			// The same limit as AreSlotsContained, but it throws: on a 10-slot rack, start 9 with
			// 2 slots fails.
			if (startSlot + numSlots > this._slots)
			{
				throw new ArgumentOutOfRangeException(string.Format("Not enough slots to connect device with {0} ports at slot {1}", numSlots, startSlot));
			}
		}

		private void VerifyDuplicateNonReduntantPS(IVerifier verifier)
		{
			// Redundant supplies also count as IPowerSupply, so the difference counts supplies
			// that are not IRedundantPowerSupply types.
			int nonRedundantModulesCount = this.GetModuleCount(typeof(IPowerSupply)) - this.GetModuleCount(typeof(IRedundantPowerSupply));
			// With an NX8000-capable CPU up to two non-redundant supplies are accepted; otherwise
			// more than one is an error.
			bool isNX8000Rack = this.CpuSupportsNX8000() && nonRedundantModulesCount <= 2;

			if (nonRedundantModulesCount > 1 && !isNX8000Rack)
			{
				string rackNumber = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_ManyNonRedundatPS, this.Number);
				verifier.NotifyError(this.UniqueId, rackNumber);
			}
		}

		private void VerifyPowerSupplies(IVerifier verifier)
		{
			var powerSupplyExists = false;

			foreach (ModuleDataBase module in this.GetModules())
			{
				if (module is IPowerSupply)
				{
					powerSupplyExists = true;

					// An NX8000 supply must sit in slot PowerSupplyRackSlotNX8000.
					if (module is NX8000Data && module.RackSlot != PowerSupplyRackSlotNX8000)
					{
						string error = string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_PowerSupplyInvalidSlot, this.Number, PowerSupplyRackSlotNX8000);
						verifier.NotifyError(module.UniqueId, error);
					}
				}
			}

			// A rack without any power supply module, including an empty rack, is reported.
			if (!powerSupplyExists)
			{
				verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_MissingPowerSupply, this.Number));
			}
		}

		private void VerifyConsumptionOverflow(IVerifier verifier)
		{
			// Of the non-redundant supplies only the smallest consumption is used; every other
			// device is summed, together with the rack itself. The error fires when the two add up
			// below zero, e.g. 500 and -600 give -100.
			int minConsumption = int.MaxValue;
			int posConsumptition = 0;
			Guid lastModule = Guid.Empty;

			foreach (var slot in this._slotsGUID.Values)
			{
				// Equal consecutive ids are skipped, so a multi-slot device is counted once.
				if (!lastModule.Equals(slot))
				{
					lastModule = slot;

					var device = this.Configuration.GetDevice(slot) as ModuleDataBase;
					bool powerSupply = device is IPowerSupply;
					var redundantDevice = device as IRedundantPowerSupply;
					// Redundancy here follows the IsRedundantPowerSupply property, while
					// VerifyDuplicateNonReduntantPS uses the interface type.
					bool redundantPowerSupply = redundantDevice != null && redundantDevice.IsRedundantPowerSupply;
					var cpuDevice = this.Configuration.GetDevice(slot) as CpuDataBase;
					bool nx8000Support = cpuDevice != null && cpuDevice.SupportNX8000 && this.HasConnectedNX8000PowerSupply;

					if (powerSupply && !redundantPowerSupply && !nx8000Support)
					{
						minConsumption = Math.Min(minConsumption, device.CurrentConsumption);
					}
					else
					{
						posConsumptition += device.CurrentConsumption;
					}
				}
			}

			posConsumptition += this.CurrentConsumption;

			if ((long)minConsumption + posConsumptition < 0)
			{
				var error = string.Format(
					CultureInfo.InvariantCulture,
					Strings.RackDataBase_ConsumptionOverflow,
					string.Format(CultureInfo.InvariantCulture, "Rack {0}", this.Number),
					-posConsumptition,
					minConsumption);

				verifier.NotifyError(this.UniqueId, error);
			}
		}

		private void VerifyLimitOfBusExpansionModules(IVerifier verifier)
		{
			// A rack without bus expansion support may hold none of these modules; otherwise at
			// most two.
			int extensionsPlugged = this.GetModuleCount(typeof(IBusExpansion));

			if (!this.HasBusExpansionSupport)
			{
				if (extensionsPlugged > 0)
				{
					verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_RackWithoutBusExpansionSupport, this.Number));
				}
			}
			else if (extensionsPlugged > 2)
			{
				verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_LimitOfBusExpansion, extensionsPlugged, this.Number));
			}
		}

		private void VerifyDevicesArrangement(IVerifier verifier)
		{
			// Gap and double-slot rules apply only to racks without hot swap support.
			if (!this.HasHotSwapSupport)
			{
				this.VerifyEmptySlotsBetweenModules(verifier);

				this.VerifyDoubleSlotModules(verifier);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
		private void VerifyEmptySlotsBetweenModules(IVerifier verifier)
		{
			Guid[] modules = this.GetDeviceList();
			var emptySlotsToReport = new List<int>();
			var emptySlotsUnreported = new List<int>();
			// Checking starts at the first occupied slot, so leading empty slots are allowed.
			var moduleWithStartOfNotEmptySlotIndex = Enumerable.Select(modules, (obj, index) => new { obj, index })
				.FirstOrDefault(device => !device.obj.Equals(Guid.Empty));
			int initializeVerification = moduleWithStartOfNotEmptySlotIndex != null ? moduleWithStartOfNotEmptySlotIndex.index : 0;

			for (var slot = initializeVerification; slot < modules.Length; slot++)
			{
				if (modules[slot].Equals(Guid.Empty))
				{
					// Empty slots are reported only when an occupied slot follows them: layout [A,
					// -, -, B, -] reports slots 1 and 2, not slot 4.
					emptySlotsUnreported.Add(slot);

					if (slot + 1 < modules.Length && !modules[slot + 1].Equals(Guid.Empty))
					{
						emptySlotsToReport.AddRange(emptySlotsUnreported);
						emptySlotsUnreported = new List<int>();
					}
				}
			}

			if (emptySlotsToReport.Count > 0)
			{
				verifier.NotifyError(
						this.UniqueId,
						string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_EmptySlotsBetwenModulesNotAllowed, this.Number, string.Join(", ", emptySlotsToReport)));
			}
		}

		private void VerifyDoubleSlotModules(IVerifier verifier)
		{
			Guid[] modules = this.GetDeviceList();
			var doubleSlotModuleErrorSlots = new List<int>();

			for (int i = 0; i < modules.Length; i++)
			{
				// CPUs may fill adjacent slots; any other device found in two adjacent slots is an
				// error. The message names only the rack number.
				if (!(Configuration.FindDevice(modules[i], AP.Deps.Engine.Projects.PrimaryProject.Handle) is CpuDataBase) &&
						!modules[i].Equals(Guid.Empty) &&
						i + 1 < modules.Length &&
						modules[i].Equals(modules[i + 1]))
				{
					doubleSlotModuleErrorSlots.Add(i);
				}
			}

			if (doubleSlotModuleErrorSlots.Count > 0)
			{
				verifier.NotifyError(this.UniqueId, string.Format(CultureInfo.InvariantCulture, Strings.RackDataBase_DoubleSlotModules_NotSupported, this.Number));
			}
		}

		private void GetNumber()
		{
			Guid[] modules = this.GetDeviceList();

			foreach (Guid moduleGuid in modules)
			{
				var bus = this.Configuration.GetDevice(moduleGuid) as IBusExpansion;
				if (bus != null)
				{
					var nx4000 = bus as NX4000Data;
					if (nx4000 != null)
					{
						// The rack number comes from the first qualifying bus expansion module in
						// slot order: an NX4000 must be in the second-to-last slot, any other bus
						// module in slot 0.
						if (nx4000.RackSlot == this.TotalSlots - 2)
						{
							this._rackNumber = bus.GetRackNumber();
							return;
						}
					}
					else
					{
						var module = bus as ModuleDataBase;
						if (module.RackSlot == 0)
						{
							this._rackNumber = bus.GetRackNumber();
							return;
						}
					}
				}
			}

			return;
		}

		/// <summary>
		/// This is used to properly deserialize and keep the slots.
		/// </summary>
		/// <param name="values">Module list.</param>
		private void LoadDeviceList(Guid[] values)
		{
			// The slot count follows the saved array length; empty entries are not stored as keys.
			this._slots = values.Length;
			int index = 0;
			foreach (Guid guid in values)
			{
				if (!guid.Equals(Guid.Empty))
				{
					this._slotsGUID.Add(index, guid);
				}

				index++;
			}
		}

		/// <summary>
		/// Finds the device slots.
		/// </summary>
		/// <param name="deviceUniqueId">
		/// The device unique id.
		/// </param>
		private List<int> FindDeviceSlots(Guid deviceUniqueId)
		{
			// Slots come back in ascending order; the list is empty when the device is not in the
			// rack.
			var devSlots = new List<int>();
			foreach (KeyValuePair<int, Guid> slot in this._slotsGUID)
			{
				if (slot.Value.Equals(deviceUniqueId))
				{
					devSlots.Add(slot.Key);
				}
			}

			return devSlots;
		}
	}
}
