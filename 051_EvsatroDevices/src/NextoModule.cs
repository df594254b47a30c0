/*
 * Exposes one device look per Nexto module type, each matching by that type's device
 * identification id. NextoModuleLook wires its match predicate to NextoDeviceHelper.IsNextoModule
 * with the fixed id, so NX5001 is checked under its separate product type. Its finder is
 * GetNextoModulesFrom, which covers both bus modules and those under the CPU.
 */
using CodeObject;
using _3S.ElreVia.DeviceObject;
using NetExtensions;
using Modules = Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices
{
	public static class NextoModule
	{
		/// <summary>
		/// Each look is built once, when the class is first used.
		/// </summary>
		public static NextoModuleLook NX3008	{ get; } = new NextoModuleLook( Modules.NX3008.DeviceIdentificationId );
		public static NextoModuleLook NX3020	{ get; } = new NextoModuleLook( Modules.NX3020.DeviceIdentificationId );
		public static NextoModuleLook NX3030	{ get; } = new NextoModuleLook( Modules.NX3030.DeviceIdentificationId );
		public static NextoModuleLook NX4000	{ get; } = new NextoModuleLook( Modules.NX4000.DeviceIdentificationId );
		public static NextoModuleLook NX4010	{ get; } = new NextoModuleLook( Modules.NX4010.DeviceIdentificationId );
		public static NextoModuleLook NX5000	{ get; } = new NextoModuleLook( Modules.NX5000.DeviceIdentificationId );
		public static NextoModuleLook NX5001	{ get; } = new NextoModuleLook( Modules.NX5001.DeviceIdentificationId );
		public static NextoModuleLook NX5100	{ get; } = new NextoModuleLook( Modules.NX5100.DeviceIdentificationId );
		public static NextoModuleLook NX5101	{ get; } = new NextoModuleLook( Modules.NX5101.DeviceIdentificationId );

		/// <summary>
		/// Device manager buffer for NX5001, built once from its module-type substring.
		/// </summary>
		public static IDeviceManagerBuffer NX5001Buffer { get; } = Modules.NX5001.IDeviceManagerBufferForModuleType(Modules.NX5001.ModuleTypeSubstring);
	}


	public class NextoModuleLook : DeviceLook
	{
		/// <summary>
		/// The predicate captures deviceId when it is passed to the base constructor, which runs
		/// before the null check in the body.
		/// </summary>
		public NextoModuleLook( string deviceId )
			: base(devIdent => NextoDeviceHelper.IsNextoModule(devIdent, deviceId),
			       NextoDeviceHelper.GetNextoModulesFrom
			      )
		{
			deviceId.RequireArgNotNull( nameof(deviceId) );
			this.DeviceId  = deviceId;
		}

		public string DeviceId { get; }
	}
}
