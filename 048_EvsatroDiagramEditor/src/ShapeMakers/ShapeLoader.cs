/*
 * Registers, for each shape controller type, the shape maker type the builder should use for it.
 * Each Bind call pairs a controller, the first type argument, with a maker, the second. Several
 * controllers share one maker such as ModuleShapeMaker, CableShapeMaker,
 * BusExpansionCableShapeMaker, CompactCpuShapeMaker or RackShapeMaker, while a few have a maker of
 * their own.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Devices.ShapeControllers.Accessories;
using DevicesShapeMakers.ShapeMakers.Accessories;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Devices.ShapeControllers.Modules;
using DevicesShapeMakers.ShapeMakers.Modules;
using DevicesShapeMakers.ShapeMakers.DevicesBase;
using DevicesShapeMakers.ShapeMakers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Racks;
using DevicesShapeMakers.ShapeMakers.Cables;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DataloggerPlcs;

namespace Evsatro.DiagramEditor.ShapeMakers {
	[TypeGuid("{D5AD6BF5-8E38-400F-A75B-FD831DCFE36C}")]
	class ShapeLoader : ShapeMakerManager.IShapeLoader {
		/// <summary>
		/// Load only records bindings on the given builder; it returns nothing and keeps no state.
		/// </summary>
		public void Load(ShapeMakerManager.IShapeBuilder builder) {
			// Each controller in this first group gets a dedicated maker named after it.
			builder.Bind<NX9100, NX9100ShapeMaker>();
			builder.Bind<NX9101, NX9101ShapeMaker>();
			builder.Bind<NX9102, NX9102ShapeMaker>();
			builder.Bind<NX9110, NX9110ShapeMaker>();
			builder.Bind<NX9120, NX9120ShapeMaker>();
			builder.Bind<NX9121, NX9121ShapeMaker>();
			builder.Bind<PX2612, PX2612ShapeMaker>();

			// AL2317 also has its own maker.
			builder.Bind<AL2317, AL2317ShapeMaker>();
			// These cable controllers share CableShapeMaker; those from NX9202 through CustomCable
			// share BusExpansionCableShapeMaker.
			builder.Bind<NX9008, CableShapeMaker>();
			builder.Bind<NX9009, CableShapeMaker>();
			// Written with its full namespace because both the Cables and Racks namespaces are
			// imported and each declares an NX9010. A bare NX9010 would be ambiguous and would not
			// compile. This one gets the cable maker.
			builder.Bind<Evsatro.Devices.ShapeControllers.Cables.NX9010, CableShapeMaker>();
			builder.Bind<NX9011, CableShapeMaker>();
			builder.Bind<NX9012, CableShapeMaker>();
			builder.Bind<NX9202, BusExpansionCableShapeMaker>();
			builder.Bind<NX9205, BusExpansionCableShapeMaker>();
			builder.Bind<NX9210, BusExpansionCableShapeMaker>();
			builder.Bind<NX9500, BusExpansionCableShapeMaker>();
			builder.Bind<NX9501, BusExpansionCableShapeMaker>();
			builder.Bind<CustomCable, BusExpansionCableShapeMaker>();
			// Module controllers, NX3035R and NX5110NJ included, share ModuleShapeMaker.
			builder.Bind<NX3003, ModuleShapeMaker>();
			builder.Bind<NX3004, ModuleShapeMaker>();
			builder.Bind<NX3005, ModuleShapeMaker>();
			builder.Bind<NX3008, ModuleShapeMaker>();
			builder.Bind<NX3010, ModuleShapeMaker>();
			builder.Bind<NX3020, ModuleShapeMaker>();
			builder.Bind<NX3030, ModuleShapeMaker>();
			builder.Bind<NX3035, ModuleShapeMaker>();
			builder.Bind<NX3035R, ModuleShapeMaker>();
			builder.Bind<NX5100, ModuleShapeMaker>();
			builder.Bind<NX5101, ModuleShapeMaker>();
			builder.Bind<NX5110, ModuleShapeMaker>();
			builder.Bind<NX5110NJ, ModuleShapeMaker>();

            // Compact CPU controllers, NL717 included, share CompactCpuShapeMaker.
            builder.Bind<XP300, CompactCpuShapeMaker>();
            builder.Bind<XP315, CompactCpuShapeMaker>();
            builder.Bind<XP325, CompactCpuShapeMaker>();
            builder.Bind<XP340, CompactCpuShapeMaker>();
            builder.Bind<XP350, CompactCpuShapeMaker>();
            builder.Bind<XP351, CompactCpuShapeMaker>();
            builder.Bind<NL717, CompactCpuShapeMaker>();



            /* Modules */
            builder.Bind<NJ1001, ModuleShapeMaker>();
			builder.Bind<NJ1005, ModuleShapeMaker>();
			builder.Bind<NJ2001, ModuleShapeMaker>();
			builder.Bind<NJ6000, ModuleShapeMaker>();
			builder.Bind<NJ6001, ModuleShapeMaker>();
			builder.Bind<NJ6005, ModuleShapeMaker>();
			builder.Bind<NJ6010, ModuleShapeMaker>();
			builder.Bind<NJ6011, ModuleShapeMaker>();
			builder.Bind<NJ6020, ModuleShapeMaker>();
			builder.Bind<NJ6100, ModuleShapeMaker>();
			builder.Bind<NJ6101, ModuleShapeMaker>();
			builder.Bind<NX1001, ModuleShapeMaker>();
			builder.Bind<NX1005, ModuleShapeMaker>();
			builder.Bind<NX1006, ModuleShapeMaker>();
			builder.Bind<NX1800, ModuleShapeMaker>();
			builder.Bind<NX2001, ModuleShapeMaker>();
			builder.Bind<NX2020, ModuleShapeMaker>();
			builder.Bind<NX2025, ModuleShapeMaker>();
			builder.Bind<NX2800, ModuleShapeMaker>();
			builder.Bind<NX6000, ModuleShapeMaker>();
			builder.Bind<NX6010, ModuleShapeMaker>();
			builder.Bind<NX6014, ModuleShapeMaker>();
			builder.Bind<NX6020, ModuleShapeMaker>();
			builder.Bind<NX6100, ModuleShapeMaker>();
			builder.Bind<NX6104, ModuleShapeMaker>();
			builder.Bind<NX6134, ModuleShapeMaker>();
			builder.Bind<NX3810, ModuleShapeMaker>();
			// NX4000 is the one controller in this module group with its own maker.
			builder.Bind<NX4000, NX4000ShapeMaker>();
			builder.Bind<NX4010, ModuleShapeMaker>();
			builder.Bind<NX5000, ModuleShapeMaker>();
			builder.Bind<NX5001, ModuleShapeMaker>();
			builder.Bind<NX5002, ModuleShapeMaker>();
			builder.Bind<NX8000, ModuleShapeMaker>();
			// From here on, rack controllers share RackShapeMaker.
			builder.Bind<ITE9004, RackShapeMaker>();
			builder.Bind<NX9000, RackShapeMaker>();
			builder.Bind<NX9001, RackShapeMaker>();
			builder.Bind<NX9002, RackShapeMaker>();
			builder.Bind<NX9003, RackShapeMaker>();
			// The Racks NX9010 gets RackShapeMaker, unlike the Cables NX9010 above; both need the
			// full name.
			builder.Bind<Evsatro.Devices.ShapeControllers.Racks.NX9010, RackShapeMaker>();
			builder.Bind<NX9020, RackShapeMaker>();
		}
	}
}
