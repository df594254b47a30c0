/*
 * Adds a Nexto I/O module to a named PLC at a rack position given as one CYTATRO number.
 * CreateAndAddNextoModule runs the steps in order: find the PLC, split the number into rack and
 * slot, look up the module type and its newest device description, and verify the slots. It then
 * creates the device under the CPU, registers it in the rack data, and finally enables it and
 * updates its EtherCAT address in an editor. Every lookup and check before the creation step
 * throws NextoDeviceToolException on failure, so a failed check adds nothing to the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Evsatro.Devices.AP;
using CdsObjectsHelper;
using CdsObjectsHelper.Editors;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices
{
	public static class NextoDeviceTool
	{
		/// <summary>
		/// Built from MetaObjectStubExtension.DefaultNameComparison, so module-name lookups follow
		/// the same comparison as stub names.
		/// </summary>
		public static readonly System.StringComparer DeviceNameCmp = CodeBase.Helper.StringHelper.ToComparer(CodeObject.MetaObjectStubExtension.DefaultNameComparison);

		public static void CreateAndAddNextoModule( string nextoPlcDeviceName, string cytatroSlotValue, string nextoModuleName )
		{
			IMetaObjectStub nextoPlcStub		= GetNextoPlcStubByName( nextoPlcDeviceName );
			(int rackNumber, int rackSlot)	= ParseCytatroSlot( cytatroSlotValue );
			ModuleBase nextoModule				= GetNextoModuleByName( nextoModuleName );
			IDeviceIdentification nextoModuleIdentification = GetNextoModuleIdentification( nextoModule.DeviceId );

			// The number of rack slots the module takes; the same count goes to the slot check and
			// to AddDevice.
			int slots = (int)nextoModule.Slots;
			// Runs before the device is created, so a missing rack or occupied or out-of-range
			// slots throw without changing the project.
			Guid rackUniqueId = CheckRackSlotsEmpty( nextoPlcStub, rackNumber, rackSlot, slots );
			ModuleDataBase moduleData = CreateNextoModuleFrom( nextoPlcStub, nextoModuleIdentification );
			// The rack is fetched again by unique id from the new module's own configuration, and
			// the module is placed at rackSlot spanning slots.
			GetRackData( moduleData.Configuration, rackUniqueId ).AddDevice( moduleData, rackSlot, slots );

			// Enabling the module and setting its EtherCAT address happen only after it sits in
			// the rack, inside one modify-and-save on the module object.
			Deps.EditorHelper.TryModifyAndSaveDevice( moduleData.GetObjectRef(),
				editor =>
				{
					Deps.DeviceHelper.SetDisable( editor, false );
					moduleData.UpdateEthercatAddress( editor );
				}
			);
		}


		public static IMetaObjectStub GetNextoPlcStubByName( string nextoPlcDeviceName )
		{
			// The first Nexto PLC for which HasName is true wins.
			IMetaObjectStub stub = NextoDeviceHelper.GetAllNextoPlcsDevices()
												.Where( s => s.HasName( nextoPlcDeviceName ) )
												.FirstOrDefault();
			if (stub is null)
			{
				throw new NextoDeviceToolException( "Not found a Nexto PLC device with name '" + nextoPlcDeviceName + "'." );
			}

			return stub;
		}

		public static (int rackNumber, int rackSlot) ParseCytatroSlot( string cytatroSlotValue)
		{
			// Non-numeric, null, negative or out-of-int-range input throws.
			if( ! int.TryParse(cytatroSlotValue, out int value)  ||  value < 0 )
			{
				throw new NextoDeviceToolException( "The CYTATRO slot value '" + cytatroSlotValue + "' must be an integer and greater than or equal to zero." );
			}

			// The CYTATRO value is rack * 100 + slot, so 305 gives rack 3, slot 5, and 12 gives rack
			// 0, slot 12. Slots are limited to 0..99.
			int rackNumber = value / 100;
			int rackSlot   = value % 100;
			return (rackNumber, rackSlot);
		}

		public static ModuleBase GetNextoModuleByName(string nextoModuleName)
		{
			ModuleBase module = GetNextoModules()
								.Where( d => DeviceNameCmp.Equals(d.Name, nextoModuleName) )
								.FirstOrDefault();
			if (module is null)
			{
				throw new NextoDeviceToolException( "The Nexto module '" + nextoModuleName + "' does not exist." );
			}

			return module;
		}

		public static IEnumerable<ModuleBase> GetNextoModules()
		{
			// Every ModuleBase in the builder's device list except CPUs, so passing a CPU name to
			// GetNextoModuleByName reports that the module does not exist.
			return DeviceBuilder.DeviceList
								.OfType<ModuleBase>()		//Nexto modules.
								.Where( m => m is not ICpuBase );
		}

		public static IDeviceIdentification GetNextoModuleIdentification(string deviceId)
		{
			// Takes the newest description whose identification passes IsNextoModule for this id,
			// so NX5001 is matched under its own product type.
			IDeviceIdentification nextoModuleIdentification = DeviceHelper
				.GetNewestDeviceDescription( identification => NextoDeviceHelper.IsNextoModule(identification, deviceId) )
				?.DeviceIdentification;
			if( nextoModuleIdentification is null )
			{
				throw new NextoDeviceToolException( "Not found a device description for Id '" + deviceId + "'." );
			}
			
			return nextoModuleIdentification;
		}

		public static Guid CheckRackSlotsEmpty(IMetaObjectStub referenceStub, int rackNumber, int rackSlot, int slots)
		{
			// The first rack with the given number in the reference stub's configuration;
			// containment is checked before emptiness.
			RackDataBase rackData = Configuration.GetConfigurationFrom(referenceStub)
						.GetRacks()
						.Where( r => r.Number == rackNumber )
						.FirstOrDefault();
			if( rackData is null )
			{
				throw new NextoDeviceToolException( $"Not found rack with number {rackNumber}." );
			}

			if( ! rackData.AreSlotsContained(rackSlot, slots) )
			{
				throw new NextoDeviceToolException( $"The slots are outside of the rack." );
			}
			
			if( ! rackData.AreSlotsEmpty(rackSlot, slots) )
			{
				throw new NextoDeviceToolException( $"The slots are not empty." );
			}

			// Returns the id rather than the rack so the caller can fetch the rack from the new
			// module's configuration.
			return rackData.UniqueId;
		}

		public static ModuleDataBase CreateNextoModuleFrom(IMetaObjectStub referenceStub, IDeviceIdentification deviceIdentification)
		{
			IMetaObjectStub nextoCpu = NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub);
			// The returned object is the newly added device, created under the CPU found from the
			// PLC; it is then looked up in the configuration and cast, so a non-module result
			// throws InvalidCastException.
			IDeviceObject nextoCpuDevice = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(nextoCpu.ProjectHandle, nextoCpu.ObjectGuid, deviceIdentification, null, Guid.Empty, null, -1);
			return (ModuleDataBase)Configuration.FindDevice(nextoCpuDevice.MetaObject);
		}

		public static RackDataBase GetRackData(Configuration configuration, Guid rackUniqueId)
		{
			// A null configuration, or an id that is not a rack, gives null.
			return configuration?.GetDevice(rackUniqueId)  as RackDataBase;
		}
	}
	
	/// <summary>
	/// Raised with a readable message by each lookup and validation step of NextoDeviceTool.
	/// </summary>
	public class NextoDeviceToolException : Exception
	{
		public NextoDeviceToolException() { }

		public NextoDeviceToolException( string message ) : base( message ) { }

		public NextoDeviceToolException( string message, Exception innerException ) : base( message, innerException ) { }
	}
}
