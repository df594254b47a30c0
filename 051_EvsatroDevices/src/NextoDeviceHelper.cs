/*
 * Classifies device identifications and project stubs as Nexto PLC, CPU, Ethernet-capable or I/O
 * modules, and walks the project tree from any reference stub to the owning Nexto PLC, its bus,
 * its modules and their explicit connectors. Most checks call Devicer.IsDevice with product-type
 * numbers or the looks under AP.NextoSystem. The stub overloads resolve the stub's device
 * identification first and then reuse the identification overloads. Module enumeration runs from
 * the PLC to the bus, through the bus's children, then into the children of the first CPU found
 * there, and the connector queries build on AP.NextoSystem's module list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;


namespace Evsatro.Devices
{
	public static class NextoDeviceHelper
	{
		/// <summary>
		/// Read once when the type is initialized; IsNextoModule compares against it to switch this
		/// one module to a different product type.
		/// </summary>
		private static readonly string NX5001DeviceId = NX5001.DeviceIdentificationId;

		/// <summary>
		/// Matches devices of product type 40064 among the direct children of the PLC that owns the
		/// reference stub; GetNextoBusDeviceFrom takes the first match.
		/// </summary>
		[Obsolete("Use INextoSet.")]
		public static DeviceLook NextoBus { get; } = new DeviceLook(
			devIdent => Devicer.IsDevice(devIdent, 40064),
			refStub => Finder.GetPlcDeviceFrom(refStub).GetChildren() );


		[Obsolete("Use INextoSet.")]
		public static bool IsNextoPlcDevice( IMetaObjectStub stub )
		{
			return IsNextoPlcDevice( Devicer.GetDeviceIdentification(stub) );
		}

		[Obsolete("Use INextoSet.")]
		public static bool IsNextoPlcDevice(IDeviceIdentification deviceIdentification)
		{
			return AP.NextoSystem.Looks.Target.IsDevice(deviceIdentification);
		}

		[Obsolete("Use INextoSet.")]
		public static bool IsNextoCpuModule(this IDeviceIdentification deviceIdentification)
		{
			return AP.NextoSystem.Looks.Cpu.IsDevice(deviceIdentification);
		}

		[Obsolete("Use INextoSet.")]
		public static bool IsNextoCpuModule( IMetaObjectStub stub )
		{
			return IsNextoCpuModule( Devicer.GetDeviceIdentification(stub) );
		}

		/// <summary>
		/// True for any CPU module and for the NX5000 module; every other identification gives
		/// false.
		/// </summary>
		public static bool IsNextoEthModule(this IDeviceIdentification deviceIdentification)
        {
			if (IsNextoCpuModule(deviceIdentification)) return true;

			if (NextoModule.NX5000.IsDevice(deviceIdentification)) return true;

			return false;
		}

		/// <summary>
		/// Accepts product type 40065 with any id, or the NX5001 id under product type 32 through
		/// the two-argument overload.
		/// </summary>
		[Obsolete("Use INextoSet.")]
		public static bool IsNextoModule( IDeviceIdentification deviceIdentification )
		{
			return Devicer.IsDevice(deviceIdentification, 40065) ||
				IsNextoModule( deviceIdentification, NX5001DeviceId	);
		}

		/// <summary>
		/// The NX5001 id, compared ignoring case, is checked under product type 32 and any other id
		/// under 40065; Devicer.IsDevice must match both product type and id.
		/// </summary>
		public static bool IsNextoModule(IDeviceIdentification deviceIdentification, string deviceId)
		{
			var productType = string.Equals(deviceId, NX5001DeviceId, System.StringComparison.OrdinalIgnoreCase)
								? 32
								: 40065;
			return Devicer.IsDevice(deviceIdentification, productType, deviceId);
		}

		[Obsolete("Use INextoSet.")]
		public static bool IsNextoModule( IMetaObjectStub stub )
		{
			return IsNextoModule( Devicer.GetDeviceIdentification(stub) );
		}

		[Obsolete("Use INextoSet.")]
		public static IDeviceIdentification GetNextoPlcDeviceIdentificationFrom( IMetaObjectStub referenceStub )
		{
			// A null reference returns null at once instead of being passed to the PLC finder.
			if( null == referenceStub )
			{
				return null;
			}

			return Devicer.GetDeviceIdentification( GetNextoPlcDeviceFrom(referenceStub) );
		}

		[Obsolete("Use INextoSet.")]
		public static IMetaObjectStub GetNextoPlcDeviceFrom( this IMetaObjectStub referenceStub )
		{
			// The PLC found above the reference stub is returned only if it is a Nexto target, so
			// a non-Nexto PLC yields null.
			IMetaObjectStub plcDevice = Finder.GetPlcDeviceFrom(referenceStub);
			if( ! IsNextoPlcDevice(plcDevice) )
			{
				return null;
			}

			return plcDevice;
		}

		[Obsolete("Use INextoSet.")]
		public static IMetaObjectStub GetNextoCpuDeviceFrom( this IMetaObjectStub referenceStub )
		{
			return AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
		}

		public static IEnumerable<IMetaObjectStub> GetAllNextoPlcsDevices()
		{
			// Runs every PLC in the project through the Nexto target check, dropping the others.
			return Finder.GetAllPlcsDevices().Where( IsNextoPlcDevice );
		}

		[Obsolete("Use INextoSet.")]
		public static IMetaObjectStub GetNextoBusDeviceFrom( IMetaObjectStub referenceStub )
		{
			return NextoBus.GetDevicesFrom( referenceStub ).FirstOrDefault();
		}

		[Obsolete("Use INextoSet.")]
		public static IEnumerable<IMetaObjectStub> GetNextoModulesFrom( IMetaObjectStub referenceStub )
		{
			return  GetNextoModulesFrom( referenceStub, IsNextoModule );
		}

		/// <summary>
		/// Being an iterator, nothing runs until enumeration; a null reference or a null predicate
		/// gives an empty sequence.
		/// </summary>
		[Obsolete("Use INextoSet.")]
		public static IEnumerable<IMetaObjectStub> GetNextoModulesFrom(IMetaObjectStub referenceStub, System.Func<IMetaObjectStub, bool> matchModule)
		{
			if (referenceStub is not null)
			{
				if (matchModule is null)
				{
					yield break;
				}

				//Nexto modules.
				var busDeviceStub = GetNextoBusDeviceFrom(referenceStub);
				if (busDeviceStub is null)
				{
					yield break;
				}

				// Only the first CPU child is kept, so if the bus holds several CPUs only the
				// first one's children are searched.
				IMetaObjectStub nextoCpu = null;
				foreach (var childStub in busDeviceStub.GetChildren())
				{
					// Matching is separate from the CPU check, so one child can be both yielded
					// and chosen as the CPU.
					if (matchModule(childStub)) yield return childStub;

					if (IsNextoCpuModule(childStub) && nextoCpu is null)
					{
						nextoCpu = childStub;
					}
				}

				// With no CPU on the bus, only the matching bus children are returned.
				if (nextoCpu is null)
				{
					yield break;
				}

				//Nexto decentralized modules.
				IEnumerable<IMetaObjectStub> nextoDecentralizedModules = nextoCpu.GetChildren().WhereMatch(matchModule);
				foreach (var nextoDecentralizedModule in nextoDecentralizedModules)
				{ 
					yield return nextoDecentralizedModule;
				}
			}
		}

		public static IEnumerable<IMetaObjectStub> GetExplicitConnectorsFrom(IMetaObjectStub referenceStub)
        {
			// The CPU is put in front of the module list and duplicates are removed with
			// StubEqualityComparer, so the CPU's connectors come first and a CPU also listed among
			// the modules is not counted twice; the result selector passes each connector through
			// unchanged.
			return AP.NextoSystem.GetModulesFrom(referenceStub).Prepend(AP.NextoSystem.GetCpuDeviceFrom(referenceStub))
					.Distinct(new StubEqualityComparer())
					.SelectMany(deviceStub =>
					{
						return Devicer.GetExplicitConnectors(deviceStub);
					}, (deviceStub, connectorStub) => 
					{
						return connectorStub;
					});
        }

		public static IEnumerable<IMetaObjectStub> GetExplicitConnectorChildrenFrom(IMetaObjectStub referenceStub)
		{
			// Flattens one level: the direct children of each explicit connector, in connector
			// order.
			return GetExplicitConnectorsFrom(referenceStub).SelectMany(explicitConnStub => explicitConnStub.GetChildren());
		}

		public static IEnumerable<IMetaObjectStub> GetEthConnectorsFrom(this IMetaObjectStub referenceStub)
        {
			// Keeps only connectors that EthernetHelper classifies as Ethernet, in the same order
			// as GetExplicitConnectorsFrom.
			return GetExplicitConnectorsFrom(referenceStub).Where(EthernetHelper.IsEthernetConnector);
		}

		public static bool HasNextoPlcDevice( this IMetaObjectStub referenceStub )
		{
			// True only when a PLC exists above the reference stub and it is a Nexto target.
			return GetNextoPlcDeviceFrom(referenceStub) is not null;
		}
	}
}
