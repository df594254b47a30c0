namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
	using System;
	using System.Collections.Generic;
	using Evsatro.Devices.DeviceData.DevicesBase;

	/// <summary>
	/// The <c>NoBusRackBase</c> class is used to draw no-bus-capable Couplers inside a Rack
	/// and represents the "Coupler" aggregation of the device concept.
	/// </summary>
	public abstract class NoBusRackBase : RackBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoBusRackBase"/> class.
		/// </summary>
		/// <param name="name">The name of the Coupler</param>
		/// <param name="description">The description of the Coupler</param>
		/// <param name="slots">How many Nexto (standard "nova") modules the Coupler has</param>
		/// <param name="family">The device's supported rack family</param>
		protected NoBusRackBase(string name, string description, uint slots, Guid family)
			: this(new int[] { 0xBFC8 }, name, description, slots, family)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NoBusRackBase"/> class.
		/// </summary>
		/// <param name="deviceCategories">device categories</param>
		/// <param name="name">The name of the Coupler</param>
		/// <param name="description">The description of the Coupler</param>
		/// <param name="slots">How many Nexto (standard "nova") modules the Coupler has</param>
		/// <param name="family">The device's supported rack family</param>
		protected NoBusRackBase(int[] deviceCategories, string name, string description, uint slots, Guid family)
			: base(deviceCategories, name, description, slots, family)
		{
		}

		/// <summary>
		/// This list is to be checked, when adding a Module to a Coupler, to determine if it's internal bus connection
		/// can be extended. Each string contains the order number of a device whose internal bus can be extended, if
		/// inserted into a Coupler.
		/// </summary>
		public static readonly List<string> AllowedTargets = new List<string> { "160E A003", "160E A004", "160E A005", "160E A101" };

		/// <summary>
		/// Checks whether the Rack can be extended to hold additional modules.
		/// This is about the bus. If the device can't extend the bus, it means
		/// it's a rack with a closed bus, so the user shouldn't be able to do this:
		/// (a rack plugged to another rack )
		/// </summary>
		/// <returns><c>true</c> if the rack allows plugging in additional devices, <c>false</c> otherwise.</returns>
		public override bool HasBusExpansionSupport
		{
			get
			{
				// Always false, so no further rack can be plugged onto this coupler; its bus is
				// closed.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether support hot swapping submodules.
		/// </summary>
		/// <returns><c>false</c>.</returns>
		public override bool HasHotSwapSupport
		{
			get
			{
				// Always false, so submodules of this coupler are never treated as hot-swappable.
				return false;
			}
		}

		/// <summary>
		/// Determine if the device has bus connectors.
		/// </summary>
		/// <returns><c>false</c>.</returns>
		public override bool HasBusConnectors
		{
			get
			{
				// Always false, so this coupler is treated as having no bus connectors.
				return false;
			}
		}
	}
}
