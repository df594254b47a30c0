/*
 * Works out the next free IEC input and output addresses of a project and fixes the address of an
 * automatically mapped channel when it is added. GetNextIECAddress asks a per-device cache to
 * process the project; each device's entry comes from GetNextIECAddressFromDevice, and the entries
 * are folded into the highest input and output, which are kept in the static GreaterIoAddress.
 * OnObjectAdded raises the static inAllocation flag while it rewrites a parameter's mapping. The
 * lookup helpers reach the object manager through SystemInstances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Device;
using CodeObject;
using CodeBase.Objects;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{

    #region [Class] AllocationChannel

	/// <summary>
	/// Allocates IEC addresses for the channels of the devices.
	/// </summary>
	[TypeGuid("{ADAF9589-B067-45F6-A0C4-984D237FDA12}"), SystemInterface("_3S.ElreVia.Ethercat.AllocationChannel")]
	public class AllocationChannel
	{

		#region [Methods] GetConnectorParameter(long, IConnector)

		/// <summary>
		/// Gives null when the connector or its host parameter set is null, or when the parameter
		/// found is not an IParameter6.
		/// </summary>
		private static IParameter6 GetConnectorParameter(long lparameterId, IConnector connector)
		{
			return (
				   (connector == null)
				|| (connector.HostParameterSet == null)
				)
				? null
				: connector.HostParameterSet.GetParameter(lparameterId) as IParameter6
				;
		}

		#endregion

		#region [Methods] GetConnector(IDeviceObject, int)

		/// <summary>
		/// Gives the first connector, in the device's enumeration order, whose ModuleType equals
		/// moduleType, or null when the device is null or no connector matches.
		/// </summary>
		private static IConnector GetConnector(IDeviceObject deviceObject, int moduleType)
		{
			if (deviceObject != null)
			{
				foreach (IConnector conn in deviceObject.Connectors)
				{
					if (conn.ModuleType.Equals(moduleType))
					{
						return conn;
					}
				}
			}

			return null;
            
		}

		#endregion

		#region [Methods] GetAllObjectsAsStub(int)

		[Obsolete("Old API. Don't use. Re-evaluate the code")]
		private static IEnumerable<IMetaObjectStub> GetAllObjectsAsStub(int projectHandle)
		{
			// Yields one entry per object guid in the project; a guid the object manager does not
			// report as existing yields null instead of being skipped, so callers must filter out
			// nulls.
			foreach (var objectGuid in Evsatro.CYTATRO.SystemInstances.ObjectMgr.GetAllObjects(projectHandle))
			{
				yield return Evsatro.CYTATRO.SystemInstances.ObjectMgr.ExistsObject(projectHandle, objectGuid)
					? Evsatro.CYTATRO.SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid)
					: null
					;
			}
		}

		#endregion

		#region [Methods] FindAllObjectsAsStub<T>(int projectHandle) where T:IObject

		[Obsolete("Old API. Don't use. Re-evaluate the code.")]
		private static IEnumerable<IMetaObjectStub> FindAllObjectsAsStub<T>(int projectHandle) where T : IObject
		{
			foreach (var objectStub in GetAllObjectsAsStub(projectHandle))
			{
				// Drops the null entries from GetAllObjectsAsStub and keeps only stubs whose
				// object type is assignable to T.
				if (objectStub != null && typeof(T).IsAssignableFrom(objectStub.ObjectType))
				{
					yield return objectStub;
				}
			}
		}

        #endregion

		#region [Methods] GetMetaObject(IMetaObjectStub)

		private static IMetaObject GetMetaObject(IMetaObjectStub mos)
		{
			return Evsatro.CYTATRO.SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
		}

        #endregion

		#region [Methods] FindAllObjects<T>(int projectHandle, Predicate<T> match) where T : IObject

		[Obsolete("Old API. Don't use. Re-evaluate the code")]
		private static IEnumerable<T> FindAllObjects<T>(int projectHandle, Predicate<T> match) where T : IObject
		{
			// A null predicate becomes one that accepts everything, so passing null yields every
			// object of type T.
			match = ((match != null)
				? match
				: delegate { return true; })
				;
			foreach (var objectStub in FindAllObjectsAsStub<T>(projectHandle))
			{
				// The cast holds because FindAllObjectsAsStub has already checked that the stub's
				// object type is assignable to T.
				var objectValue = (T)GetMetaObject(objectStub).Object;
				if (match(objectValue))
				{
					yield return objectValue;
				}
			}
		}

		#endregion

		/// <summary>
		/// True while OnObjectAdded runs and set back to false at its end.
		/// </summary>
		public static bool inAllocation = false;

		/// <summary>
		/// Result of the last aggregation in GetNextIECAddress; it is returned again when the cache
		/// does not report processing.
		/// </summary>
		private static DeviceAddresses GreaterIoAddress = new DeviceAddresses();

		#region [Methods] GetCountRange(IecVariable, long)

		/// <summary>
		/// Turns a bit size into a count of units of the address's size, with integer division: 32
		/// bits gives 32 for a bit address, 4 for a byte, 2 for a word and 1 for a double word, and
		/// 12 bits at a byte address gives 1. Other sizes, or an exception from the checks, fall
		/// back to the raw bit count.
		/// </summary>
		private static int GetCountRange(IecVariable initialAddress, long sizeInBits)
		{
			try
			{
				if (initialAddress.IsBit)
				{
					return Convert.ToInt32(sizeInBits);
				}
				else if (initialAddress.IsByte)
				{
					return Convert.ToInt32(sizeInBits / 8);
				}
				else if (initialAddress.IsWord)
				{
					return Convert.ToInt32(sizeInBits / 16);
				}
				else if (initialAddress.IsDWord)
				{
					return Convert.ToInt32(sizeInBits / 32);
				}
				else
				{
					return Convert.ToInt32(sizeInBits);
				}
			}
			catch
			{
				return Convert.ToInt32(sizeInBits);
			}

		}

        #endregion

		#region [Methods] GetNextIECAddress(int)

		/// <summary>
		/// Gets the next IEC address that can be allocated for the project, reading all the devices of the present project.
		/// </summary>
		/// <param name="projectHandle"> Identifier of the project. </param>
		/// <returns> 
		/// A DeviceAddresses struct that have the next Input and Output availables addresses for allocation,
		/// considering all devices of the project.
		/// </returns>
		[Obsolete("Old API. Don't use. This method will be rewritten in branch 'feature_multitarget_2'. Consult the multi-target team for more information.")]
		public static DeviceAddresses GetNextIECAddress(int projectHandle)
		{
			// Only when ProcessDevices returns true are the cached device entries folded again;
			// otherwise the earlier GreaterIoAddress is reused unchanged.
			if(DevicesIoAddressCache.ProcessDevices(projectHandle))
			{
				string inputDeviceName  = null;
				string outputDeviceName = null;
				// The fold starts from %IB0/%QB0 and picks input and output separately, replacing
				// only on a strictly greater Address, so on a tie the earlier entry wins; two
				// devices whose next inputs are at addresses 4 and 10 give the one at 10.
				GreaterIoAddress = 
				DevicesIoAddressCache
					.Infos
					.Aggregate
					(
						new DeviceAddresses(),
						(greaterIoAddress, nextMeta) =>	
						{
							var nextAddress = nextMeta.Info;
							if (nextAddress.Input.Address > greaterIoAddress.Input.Address)
							{
								greaterIoAddress.Input = nextAddress.Input;
								inputDeviceName = nextMeta.Name;
							}
							if (nextAddress.Output.Address > greaterIoAddress.Output.Address)
							{
								greaterIoAddress.Output = nextAddress.Output;
								outputDeviceName = nextMeta.Name;
							}
							return greaterIoAddress;
						}
						
					);
			}
			// A new DeviceAddresses with new IecVariable values is returned, so callers that
			// assign its properties leave the stored result unchanged.
			return new DeviceAddresses(GreaterIoAddress);
		}


		#endregion

		#region [Methods] GetNextIECAddressFromDevice(IMetaObjectStub)

		/// <summary>
		/// Get the next IEC address of a device.
		/// </summary>
		/// <param name="deviceStub"> IMetaObjectStub of the device. </param>
		/// <returns> The next input and output IEC addresses after the device. </returns>
		private static DeviceAddresses GetNextIECAddressFromDevice(IMetaObjectStub deviceStub)
		{
			DeviceAddresses ioAddress = new DeviceAddresses();

			var ident = deviceStub.GetDeviceIdentification();

			// A device that any allocation service marks as ignored gives %IB0/%QB0, which never
			// beats the fold's starting value under the strict comparison.
			if (AP.CreateAddressAllocations().Any((srv) => srv.IsIgnoreForReadingAddress(ident)))
			{
				return ioAddress;
			}

			var deviceObj = deviceStub.To<IDeviceObject>(false);
			var deviceId = ident.Id;

			foreach (IConnector conn in deviceObj.Connectors.Cast<IConnector>())
			{
				foreach (IParameter param in conn.HostParameterSet.Cast<IParameter>())
				{
					//OUTPUT CHANNEL
					if (param.ChannelType == ChannelType.Output)
					{
						// Count is in units of the mapped address's size and End is Start advanced
						// by Count - 1; a 32-bit parameter at a byte address gives Count 4, so End
						// is Start advanced by 3.
						IecVariableRange paramRange = new IecVariableRange(
							new IecVariable(param.IoMapping.IecAddress),
							GetCountRange(new IecVariable(param.IoMapping.IecAddress), param.GetBitSize()));

						// The candidate moves only for ranges that end at or past it and below the
						// upper limit, and only for manually mapped outputs; since it becomes End
						// + 1, it never moves backwards.
						if (paramRange.End.Address >= ioAddress.Output.Address
							&& paramRange.End.Address < 81920) //Upper address limit (allocation domain of IO process). 0x14000
						{
							if (!param.IoMapping.AutomaticIecAddress)
							{
								ioAddress.Output = paramRange.End + 1;
							}
						}
					}
					//INPUT CHANNEL
					if (param.ChannelType == ChannelType.Input)
					{
						IecVariableRange paramRange = new IecVariableRange(
							param.IoMapping.IecAddress,
							GetCountRange(new IecVariable(param.IoMapping.IecAddress), param.GetBitSize()));

						if (paramRange.End.Address >= ioAddress.Input.Address && paramRange.End.Address < 81920)
						{
							// For inputs, automatically mapped addresses also count on the two
							// listed device ids.
							if (!param.IoMapping.AutomaticIecAddress || deviceId == "00CE 4000" || deviceId == "0755 4000")
							{
								ioAddress.Input = paramRange.End + 1;
							}

						}
					}
				}
			}
			// The result is the address just after the highest qualifying input and output
			// channel, or %IB0/%QB0 when no channel qualifies.
			return ioAddress;
		}

		#endregion

		/// <summary>
		/// An automatically mapped channel gets a fixed address of its own size, built from
		/// newBaseIecAddress, and loses its automatic flag. The old address is used when it is
		/// nonzero, has the new address's base type and the new address lies above the current one;
		/// otherwise the new address is used when it is above the current one or the current one
		/// lies past ModbusEndAddress; otherwise the current address is kept. With current address
		/// 4 and new address 8, an old address of 6 wins, while an old address of 0 gives the new
		/// address.
		/// </summary>
		public static void OnObjectAdded(IParameter param, IConnector conn, IecVariable oldIecAddress, IecVariable newBaseIecAddress)
		{
			inAllocation = true;

			// Without an owning device object, nothing changes apart from the flag being raised
			// and lowered.
			IDeviceObject deviceObj = conn.GetDeviceObject();
			if (deviceObj != null)
			{
				int projectHandle = ((IObject)deviceObj).MetaObject.ProjectHandle;

				// INPUT
				if (param != null && param.ChannelType == ChannelType.Input && param.IoMapping.AutomaticIecAddress) 
				{
					var address = new IecVariable(param.IoMapping.IecAddress);
					var newIecAddress = IecVariable.Create(newBaseIecAddress, address.Size);

					// Every branch below leaves the parameter manually mapped, whichever address
					// it ends up with.
					param.IoMapping.AutomaticIecAddress = false;

					if (oldIecAddress.Address != 0 && oldIecAddress.BaseType.Equals(newIecAddress.BaseType) && newIecAddress.Address > address.Address)
					{
						param.IoMapping.IecAddress = oldIecAddress.ToString();
					}
					else if (newIecAddress.Address > address.Address)
					{
						param.IoMapping.IecAddress = newIecAddress.ToString();
					}
					else if (address.Address > EthercatProcessDataSimplePage.ModbusEndAddress)
					{
						param.IoMapping.IecAddress = newIecAddress.ToString();
					}
					else
					{
						param.IoMapping.IecAddress = address.ToString();
					}
				}

				// OUTPUT
				if (param != null && param.ChannelType == ChannelType.Output && param.IoMapping.AutomaticIecAddress) 
				{
					// The selection is the same as in the input branch above, applied to output
					// channels.
					var address = new IecVariable(param.IoMapping.IecAddress);
					var newIecAddress = IecVariable.Create(newBaseIecAddress, address.Size);

					param.IoMapping.AutomaticIecAddress = false;

					if (oldIecAddress.Address != 0 && oldIecAddress.BaseType.Equals(newIecAddress.BaseType) && newIecAddress.Address > address.Address)
					{
						param.IoMapping.IecAddress = oldIecAddress.ToString();
					}
					else if (newIecAddress.Address > address.Address)
					{
						param.IoMapping.IecAddress = newIecAddress.ToString();
					}
					else if (address.Address > EthercatProcessDataSimplePage.ModbusEndAddress)
					{
						param.IoMapping.IecAddress = newIecAddress.ToString();
					}
					else
					{
						param.IoMapping.IecAddress = address.ToString();
					}
				}
			}

			inAllocation = false;
		}

		//Manager for the cache of IO address for devices 
		private static readonly DeviceCacheManager<DeviceAddresses> DevicesIoAddressCache =
		    new DeviceCacheManager<DeviceAddresses>(GetNextIECAddressFromDevice);
	}
    #endregion
}
