/*
 * Assigns IEC input and output addresses to device channels when a device under a PLC is added,
 * modified or plugged. OnAllSystemInstancesAvailable subscribes to those events, and each one goes
 * through CheckForIoMappingUpdate, which filters by wizard rules, bus type and mapping blockers.
 * UpdateIoMappings then edits the device. MapLocationFactory scans the other devices below the
 * same PLC for the highest fixed address in each location, and each selected channel takes the
 * next free, size-aligned address after it, which advances that MapLocation. The static
 * InAllocation flag is raised while this edit runs.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Project;
using _3S.ElreVia.Core.Reporting;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using CodeBase.Utils;
using NetExtensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using _3S.ElreVia.DeviceContracts;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Wizard;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor.AddressAllocation
{
    [TypeGuid("{e6a5f5d8-75c2-45b2-8f22-6f993e5dc427}")]
    [SystemInterface("Evsatro.DiagramEditor.AddressAllocation.ChannelAddressAllocator")]
    internal class ChannelAddressAllocator : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Static, so it is shared by every instance. UpdateIoMappings sets it before the device
        /// edit and clears it afterwards, and callers can read it through InAllocation.
        /// </summary>
        static bool inAllocation = false;
        public static bool InAllocation => inAllocation; 
     
        /// <summary>
        /// If the deviceObject supports the allocation system then returns true, otherwise false.
        /// </summary>
        public static bool IsDeviceToUpdate(IDeviceObject deviceObject)
        {
            var devIdent = deviceObject.DeviceIdentification;

            var isModbusDevice = ModbusHelper.IsModbus(deviceObject);

            var isCanopenDevice = devIdent.IsDevice(Devicer.CanopenCoDeSys);
            var isProfibusDevice = devIdent.IsDevice(Devicer.ProfibusCoDeSys);
            var isProfinetDevice = devIdent.IsDevice(Devicer.ProfinetIOController);
            var isEtherNetIP = EthernetIPHelper.IsEthernetIPAdapterLocalOrRemote(deviceObject.DeviceInfo.Categories);

            // The device is blocked if any registered blocker accepts its identification.
            var isInManualMappingBlacklist = AP.ManualMappingBlockers.Where((mappingBlocker) => mappingBlocker.ShouldBlockManualMapping(devIdent)).Any();

            // The device qualifies only when none of the bus checks and no blocker matched.
            return !(isModbusDevice | isCanopenDevice | isProfibusDevice | isProfinetDevice | isEtherNetIP | isInManualMappingBlacklist);
        }

        /// <summary>
        /// Returns true if the IecAddress could be involved in the Address Allocation system.
        /// </summary>
        public static bool IsValidForUpdating(IecVariable iecVariable)
        {
            bool HasValidAddress()
            {
                // The bound is exclusive, so an end address of exactly 0x14000 is rejected.
                return iecVariable.EndAddress < 0x14000;
            }

            bool HasValidLocation(char loc)
            {
                // Only the input (I) and output (Q) locations take part; any other location is
                // refused.
                return loc == 'I' || loc == 'Q';
            }

            iecVariable.RequireArgNotNull(nameof(iecVariable));
            return HasValidAddress() && HasValidLocation(iecVariable.Location); 
        }

        /// <summary>
        /// Returns the next iec variable based on the <paramref name="lastIecVariable"/>.
        /// </summary>
        /// <param name="lastIecVariable">The IEC address.</param>
        /// <param name="nextIecVariableBase">An IEC variable that will serve as basis to the returning value.</param>
        /// <exception cref="InvalidOperationException"><paramref name="lastIecVariable"/> and <paramref name="nextIecVariableBase"/> must have the same location.</exception>
        public static IecVariable GetNextIecVariable(IecVariable lastIecVariable, IecVariable nextIecVariableBase)
        {
            nextIecVariableBase.RequireArgNotNull(nameof(nextIecVariableBase));
            var nextLocation = nextIecVariableBase.Location;
            var nextSize = nextIecVariableBase.Size;
            var nextIsBit = nextIecVariableBase.IsBit;

            // With no previous variable, allocation starts at address 0, or at 0.0 for a bit
            // variable, keeping the base's location and size.
            if (lastIecVariable == null)
            {
                if (!nextIsBit)
                {
                    return new IecVariable(nextLocation, nextSize, 0);
                }
                else
                {
                    return new IecVariable(nextLocation, nextSize, 0, 0);
                }
            }

            if (lastIecVariable.Location != nextIecVariableBase.Location)
            {
                throw new InvalidOperationException("The arguments must have the same location.");
            }

            var sizeIsEqual = lastIecVariable.Size == nextSize;
            // When the last variable is a bit and the next one is not, the copy is switched to
            // byte size first, so the increment steps a whole byte rather than one bit.
            var shouldConvertToByteSize = lastIecVariable.Size == 'X' && !nextIsBit;

            IecVariable next = new IecVariable(lastIecVariable);
            if (shouldConvertToByteSize)
            {
                next.ChangeSize('B');
            }

            // This steps one unit past the last variable in its current size. The copy is then
            // converted to the requested size if that differs, and finally aligned.
            next += 1;

            if (!sizeIsEqual)
            {
                next.ChangeSize(nextSize);
            }

            return ResolveAddressGranularity(next);
        }

        /// <summary>
        /// Word-sized and larger variables are aligned upward so that Address is a multiple of
        /// their byte size. Byte and bit variables are returned unchanged.
        /// </summary>
        public static IecVariable ResolveAddressGranularity(IecVariable variable)
        {
            variable.RequireArgNotNull(nameof(variable));

            var size = variable.Size;

            if (size == 'B' || size == 'X')
            {
                return variable;
            }

            var byteSize = variable.SizeInBytes();

            // Worked example: Address 6 with SizeInBytes 4 gives a rest of 2, so 2 is added in
            // byte units before the original size is restored.
            var addressRest = variable.Address % byteSize;
            if (addressRest != 0)
            {
                var initialSize = variable.Size;
                variable.ChangeSize('B');
                variable += byteSize - addressRest;
                variable.ChangeSize(initialSize);
            }
           
            return variable;
        }

        /// <summary>
        /// Returns null when the device has no PLC above it. Otherwise it gathers every device
        /// object below that PLC in the same project, optionally leaving out the device itself,
        /// drops Modbus device ids, and hands the rest to MapLocationFactory.
        /// </summary>
        public static MapLocation GetHigherIecVariableFrom(IMetaObjectStub deviceAddedStub, bool ignoreHimself)
        {
            var plcDeviceStub = deviceAddedStub.GetPlcDeviceFrom();

            if (plcDeviceStub == null)
            {
                return null;
            }

            var projectHandle = plcDeviceStub.ProjectHandle;

            return MapLocationFactory.GetHigherIecVariable((from objectGuid in AP.ObjectMgr.GetAllObjects(projectHandle)
                                                            where !ignoreHimself || objectGuid != deviceAddedStub.ObjectGuid
                                                            select Stubber.ToStub(projectHandle, objectGuid)).WhereIsOfType<IDeviceObject>().WhereAreDescendantsOf(plcDeviceStub)
                                                           .Select((deviceStub) => new { deviceStub, deviceId = deviceStub.GetDeviceIdentification().Id })
                                                           .Where((a) => !DevicesBase.ModbusDataBase.IsModbusDeviceId(a.deviceId))
                                                           .Select((a) => a.deviceStub.To<IDeviceObject>()));
        }

        public void OnAllSystemInstancesAvailable()
        {
            // Additions and plugs pass false, which lets a paste readdress every I/O channel,
            // while modifications pass true so only automatic channels are touched.
            AP.ObjectMgr.ObjectAdded += (s, e) => CheckForIoMappingUpdate(e.ProjectHandle, e.ObjectGuid, false);
            AP.ObjectMgr.ObjectModified += (s, e) => CheckForIoMappingUpdate(e.ProjectHandle, e.ObjectGuid, true);
            AP.DeviceMgr.DevicePlugged += (OnDevicePlugged);
        }

        private static void OnDevicePlugged(object sender, DeviceEventArgs e)
        {
            // Plug events without a device identification are ignored.
            if (e.DeviceIdentification != null)
            {
                CheckForIoMappingUpdate(e.ProjectHandle, e.ObjectGuid, false);
            }
        }

        private static void CheckForIoMappingUpdate(int projectHandle, Guid objectGuid, bool onlyAutomaticIecAddress)
        {
            var objectStub = Stubber.ToStub(projectHandle, objectGuid);
            // Objects that are not devices, or that lack the required PLC device, are ignored.
            if ((!objectStub.IsType<IDeviceObject>()) || (!objectStub.HasNextoPlcDevice()))
            {
                return;
            }

            var deviceObject = objectStub.To<IDeviceObject>();

            // In wizard mode, allocation runs only for Ethernet, general-purpose I/O, power-supply
            // or machine-to-machine modules, and only while cluster redundancy is off.
            if (BehavioralHooks.Singleton.IsWizard)
            {
                // Inside this branch IsWizard is true, so the saved options decide the value, and
                // it falls back to false when no options are saved.
                var wizard = !BehavioralHooks.Singleton.IsWizard ? objectStub.IsClusterRedundantEnabledFrom() : BehavioralHooks.SavedOptions?.IsClusterRedundancyEnable ?? false;

                var devInfo = deviceObject.DeviceInfo.Categories;

                var module = Configuration.FindDevice(objectStub) as ModuleDataBase;

                var isM2m = devInfo.IsDescendetCategory(DeviceCategories.MachineToMachine);
                var isEth = devInfo.IsDescendetCategory(DeviceCategories.Ethernet);
                var isGpio = devInfo.IsDescendetCategory(DeviceCategories.DeviceCategory_General_Purpose_I_O);

                // module is null when FindDevice finds nothing or returns something other than a
                // ModuleDataBase.
                var isPowerSupply = module != null && module is IPowerSupply;

                var belongsToSpecialCategoryToChangeBehaviorInWizard = isEth || isGpio|| isPowerSupply || isM2m;

                if(wizard || !belongsToSpecialCategoryToChangeBehaviorInWizard)
                {
                    return;
                }
            }

            if (IsDeviceToUpdate(deviceObject))
            {
                UpdateIoMappings(objectStub, onlyAutomaticIecAddress);
            }
        }

        /// <summary>
        /// Updates the IoMappings Iec Address to a new container.
        /// The new container is based on the Iec Address using the bits, ex. %QX20.3, should consider the next is %QB21.
        /// </summary>
        /// <param name="deviceAddedStub">Used to search for the target devices.</param>
        private static void UpdateIoMappings(IMetaObjectStub deviceAddedStub, bool onlyAutomaticIecAddress)
        {
            deviceAddedStub.RequireArgNotNull(nameof(deviceAddedStub));
            inAllocation = true;


            AP.ObjectHelper.Editor.TryModifyAndSaveDevice(deviceAddedStub, (editor) =>
            {
                var deviceObject = editor.GetObject();
                var isPasting = CoDeSysDeviceHelper.IsPasting;
                // When pasting a newly added or plugged device, fixed addresses are replaced as
                // well; otherwise only channels marked for automatic addressing are selected.
                var ignoreAutomaticIecAddress = isPasting && !onlyAutomaticIecAddress;
                // Only pure Input and Output channels are reassigned here, sorted by Id so that
                // addresses follow channel order.
                var orderedParameters = from param in DeviceUtil.GetIoParameters(deviceObject).Where((param) => param.IoMapping.AutomaticIecAddress | ignoreAutomaticIecAddress)
                                        where param.ChannelType == ChannelType.Output || param.ChannelType == ChannelType.Input
                                        orderby param.Id
                                        select param;

                // When pasting, the device's own channels are left out of the scan, so their
                // copied addresses do not count as occupied.
                MapLocation maploc = GetHigherIecVariableFrom(deviceAddedStub, isPasting);
                foreach (IParameter parameter in orderedParameters)
                {
                    // Each successful UpdateParameter advances maploc, so channels receive
                    // consecutive addresses. A channel that would end out of range keeps its
                    // address and leaves maploc unchanged.
                    UpdateParameter(parameter, maploc);
                }
            });

            inAllocation = false;
        }

        /// <summary>
        /// The current address supplies the location and size, GetNextIecVariable finds the start
        /// after maploc's highest variable, and the parameter's bit size fixes the end of the
        /// range. Returns false with no changes if that end fails IsValidForUpdating.
        /// </summary>
        public static bool UpdateParameter(IParameter parameter, MapLocation maploc)
        {
            parameter.RequireArgNotNull(nameof(parameter));
            maploc.RequireArgNotNull(nameof(maploc));
            var ioMapping = parameter.IoMapping;

            var parameterAddress = new IecVariable(ioMapping.IecAddress);
            var nextIecVariable = GetNextIecVariable(maploc.GetIecVariable(parameterAddress), parameterAddress);

            var nextIecVariableRange = nextIecVariable.GetIecVariableRangeFromBits(parameter.GetBitSize());


            if (!IsValidForUpdating(nextIecVariableRange.End))
            {
                return false;
            }

            // Clearing the flag makes later MapLocationFactory scans treat this channel as
            // occupied.
            ioMapping.AutomaticIecAddress = false;
            ioMapping.IecAddress = nextIecVariable.ToString();
            // The range end, not the start, is recorded, so the next channel begins after the
            // whole span of this one.
            maploc.Update(nextIecVariableRange.End);

            return true;
        }
    }

    /// <summary>
    /// For each location, finds the highest end address used by fixed I/O channels of the given
    /// devices.
    /// </summary>
    internal static class MapLocationFactory
    {
        internal static MapLocation GetHigherIecVariable(IEnumerable<IDeviceObject> devices)
        {
            devices.RequireArgNotNull(nameof(devices));
            var parameterDevices = devices.SelectMany(DeviceUtil.GetIoParameters).Where(IsValidParameter);
            // An empty sequence yields a fresh, unmodified MapLocation.
            return parameterDevices.Aggregate(new MapLocation(), UpdateMapLocation);
        }

        internal static bool IsValidParameter(IParameter parameter)
        {
            parameter.RequireArgNotNull(nameof(parameter));
            // Channels still marked for automatic addressing are not counted as occupied.
            if (parameter.IoMapping.AutomaticIecAddress)
            {
                return false;
            }
            var channelType = parameter.ChannelType;
            // Unlike UpdateIoMappings, this check also counts Output_and_Input channels as
            // occupying addresses.
            if (channelType == ChannelType.Output || channelType == ChannelType.Input || channelType == ChannelType.Output_and_Input)
            {
                return true;
            }
            return false;
        }

        internal static MapLocation UpdateMapLocation(MapLocation maploc, IParameter parameter)
        {
            maploc.RequireArgNotNull(nameof(maploc));
            parameter.RequireArgNotNull(nameof(parameter));

            // The check is repeated so the method is also correct when used outside
            // GetHigherIecVariable.
            if (!IsValidParameter(parameter))
            {
                return maploc;
            }

            var addressVar = parameter.GetIecVariableRange().End;
            var previousVar = maploc.GetIecVariable(addressVar);

            // The stored variable is replaced when none exists yet for this location or the new
            // end is higher.
            if (previousVar == null || IsGreaterThen(addressVar, previousVar))
            {
                maploc.Update(addressVar);
            }

            return maploc;

            // Addresses are compared first, and bit index only breaks a tie between two bit
            // variables. For example, 5.7 beats 5.2, but a bit at address 5 does not replace a
            // byte at address 5.
            bool IsGreaterThen(IecVariable addressA, IecVariable addressB)
            {
                if (addressA.Address > addressB.Address)
                {
                    return true;
                }
                if ((addressA.Address == addressB.Address) && addressA.IsBit && addressB.IsBit && (addressA.Bit > addressB.Bit))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
