/*
 * Assigns IEC input and output addresses to the channels of a device just added to a project, in a
 * static handler with the shape of an object-added event handler. OnObjectAdded first uses the
 * project, the device categories, the wizard state and the redundancy setting to decide whether
 * the device is addressed at all. It then takes one of three paths: cursor-based sequential
 * addressing for ordinary and EthernetIP devices, one-by-one addressing for CANopen devices, or
 * IncrementAddressCANopenRemoteDevice when isParentCANopenMaster is set. Every path reads channels
 * from a read copy of the object, writes addresses into a copy from GetObjectToModify and stores
 * that copy with SetObject. InAllocation is true while this work runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Application;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Project;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Resources;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Plugin;
using Evsatro.DiagramEditor.Plugin.Project;
using _3S.ElreVia.Core.Online;
using CommandIds = _3S.ElreVia.DeviceObject.CommandIds;
using Evsatro.Utilities.IecVar;
namespace Evsatro.Devices
{
    /// <summary>
    /// All members are static; the only state is the shared allocation flag, which is not kept per
    /// project.
    /// </summary>
    [TypeGuid("{861FDE48-F749-4845-B95E-706142255B31}")]
    [SystemInterface("AllocationChannel")]
    public class AllocationChannel
    {
        /// <summary>
        /// Set to true once the project check in OnObjectAdded passes, and set back to false on
        /// both normal exits of that method.
        /// </summary>
        private static bool _inAllocation = false;

        /// <summary>
        /// Read-only view of the flag, true only while OnObjectAdded is processing an added object.
        /// </summary>
        public static bool InAllocation { get { return _inAllocation; } }

        /// <summary>
        /// The sender is not used. The object is left unchanged when the project check fails, when
        /// it is not an IDeviceObject, when processIECAddress stays false, or when its device
        /// identification type is 65.
        /// </summary>
        public static void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            // Projects that fail this check get no addressing, and the allocation flag is never
            // raised for them.
            if (CoDeSysDeviceHelper.HasNextoPlcDevice(e.ProjectHandle) == false)
            {
                return;
            }

            _inAllocation = true;

            // The read copy supplies the connectors and channel types in every path; the writable
            // copy is fetched separately before any change is made.
            IMetaObject metaObjectRead = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

            IDeviceObject deviceObjectRead = metaObjectRead.Object as IDeviceObject;

            if (deviceObjectRead != null)
            {
                // In the wizard the saved wizard options decide cluster redundancy; otherwise the
                // project setting is queried.
                bool isClusterRedundant = BehavioralHooks.Singleton.IsWizard ? BehavioralHooks.Singleton.SavedOptions.IsClusterRedundancyEnable : RedundancyHelper.IsClusterRedundantEnabled(e.ProjectHandle);
                // Each of these flags is set by IsDescendetCategory testing the device's category
                // list against a fixed category number.
                bool isPLCDevice   = DeviceCategories.IsDescendetCategory(deviceObjectRead.DeviceInfo.Categories, 41000);
                bool isFieldbusDev = DeviceCategories.IsDescendetCategory(deviceObjectRead.DeviceInfo.Categories, 32);
                bool isINDev       = DeviceCategories.IsDescendetCategory(deviceObjectRead.DeviceInfo.Categories, 45000);
                bool isCANopenDev  = DeviceCategories.IsDescendetCategory(deviceObjectRead.DeviceInfo.Categories, 36);
                // isEthernetIPDev covers both EthernetIP adapters and scanner submodules.
                bool isEthernetIPDev = EthernetIPHelper.IsEthernetIPAdapter(deviceObjectRead.DeviceInfo.Categories) || EthernetIPHelper.IsEthernetIPScannerSubmodule(deviceObjectRead.DeviceInfo.Categories);
                // The configuration lookup may return null or something that is not a
                // ModuleDataBase; both give false here.
                bool isPowerSupply = ((DeviceData.Configuration.FindDevice(metaObjectRead) as ModuleDataBase) is IPowerSupply);
                bool processIECAddress = false;
                // Example: in the wizard a fieldbus device is addressed only while cluster
                // redundancy is off, whereas PLC devices and power supplies are addressed either
                // way. Outside the wizard every device except a Modbus one is addressed.
                if (BehavioralHooks.Singleton.IsWizard)
                {
                    if ((!isClusterRedundant && (isFieldbusDev || isINDev)) || isPowerSupply || isPLCDevice)
                    {
                        processIECAddress = true;
                    }
                }
                else
                {
                    processIECAddress = !ModbusHelper.IsModbus(deviceObjectRead);
                }
                if (processIECAddress)
                {
                    bool isParentCANopenMaster = false;
                    // The stub's properties are scanned for an IDeviceProperty; if several are
                    // present, the identification of the last one is used.
                    IMetaObjectStub metaObjctStb = SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
                    if (typeof(IDeviceObject).IsAssignableFrom(metaObjctStb.ObjectType))
                    {
                        IDeviceIdentification deviceIdentification = null;
                        foreach (IObjectProperty objectProperty in metaObjctStb.Properties)
                        {
                            IDeviceProperty deviceProperty = objectProperty as IDeviceProperty;
                            if (deviceProperty != null)
                            {
                                deviceIdentification = deviceProperty.DeviceIdentification;
                            }
                        }


                        // Type 65 ends the handler early, so the allocation flag is cleared here;
                        // the final reset at the end of the method is not reached.
                        if ((deviceIdentification != null) && (deviceIdentification.Type == 65))
                        {
                            _inAllocation = false;
                            return;
                        }
                        // Type 18 sends devices that are neither CANopen nor EthernetIP to
                        // IncrementAddressCANopenRemoteDevice below.
                        if ((deviceIdentification != null) && (deviceIdentification.Type == 18))
                        {
                            isParentCANopenMaster = true;
                        }
                    }
                    if (isCANopenDev == false)
                    {
                        if ((isParentCANopenMaster == true) && (isEthernetIPDev == false))
                        {
                            IncrementAddressCANopenRemoteDevice(e.ProjectHandle, e.ObjectGuid, metaObjectRead.Object as IDeviceObject);
                        }
                        else
                        {
                            // %IB0 and %QB0 are input byte 0 and output byte 0 in IEC notation.
                            // These start values are never written to a channel: each cursor is
                            // replaced by the first address GetNextIECAddress returns in its
                            // direction before it is used for an assignment.
                            IecVariable curInVarIndex = new IecVariable("%IB0");
                            IecVariable curOutVarIndex = new IecVariable("%QB0");
                            // Addresses are written into this writable copy; each read channel is
                            // matched to its target by connector module type and parameter id.
                            IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid);
                            bool isChanged = false;

                            // inDirection and outDirection record whether the cursor for that
                            // direction has been seeded; bNewDevIEC_In and bNewDevIEC_Out are
                            // cleared once a pasted channel has been readdressed.
                            bool inDirection = false;
                            bool outDirection = false;
                            bool bNewDevIEC_In = true;
                            bool bNewDevIEC_Out = true;
                            foreach (IConnector conn in (metaObjectRead.Object as IDeviceObject).Connectors)
                            {
                                foreach (IParameter parameter in conn.HostParameterSet)
                                {
                                    bool inC = parameter.ChannelType == ChannelType.Input;
                                    bool outC = parameter.ChannelType == ChannelType.Output;
                                    // Only input and output channels are addressed; channels of
                                    // any other type are passed over.
                                    if (inC || outC)
                                    {
                                        IParameter foundTargetParam = ParameterHelper.GetConnectorParameter(parameter.Id, ParameterHelper.GetConnector(metaObject.Object as IDeviceObject, conn.ModuleType));

                                        // The target's current address supplies the size and base
                                        // type used for the new address.
                                        IecVariable currIECVar = new IecVariable(foundTargetParam.IoMapping.IecAddress);

                                        if (isEthernetIPDev == false)
                                        {
                                            // This branch takes channels with automatic
                                            // addressing. During a paste that is not a cut, or
                                            // during a redo, it also takes every channel after the
                                            // first readdressed pasted channel of this device,
                                            // whatever its direction.
                                            if (parameter.IoMapping.AutomaticIecAddress || ((bNewDevIEC_In == false || bNewDevIEC_Out == false) && ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)))
                                            {
                                                // When the channel's base type differs from that of
                                                // its direction's cursor, the cursor is resized to
                                                // the channel's size before it is used.
                                                if (inC && !curInVarIndex.BaseType.Equals(currIECVar.BaseType))
                                                {
                                                    curInVarIndex.ChangeSize(currIECVar.Size);
                                                }
                                                else if (outC && !curOutVarIndex.BaseType.Equals(currIECVar.BaseType))
                                                {
                                                    curOutVarIndex.ChangeSize(currIECVar.Size);
                                                }

                                                foundTargetParam.IoMapping.AutomaticIecAddress = false;
                                                isChanged = true;
                                                // The first channel in a direction takes an address
                                                // from GetNextIECAddress and seeds the cursor one
                                                // past it; later channels take the cursor's value
                                                // and advance it. For two automatic inputs, if the
                                                // first receives address A, the second receives A +
                                                // 1 and the cursor moves on to A + 2.
                                                if (inC && inDirection)
                                                {
                                                    foundTargetParam.IoMapping.IecAddress = ((IecVariable)curInVarIndex).ToString();
                                                    curInVarIndex++;
                                                }
                                                else if (inC && !inDirection)
                                                {
                                                    foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                                    curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                    inDirection = true;
                                                }
                                                else if (outC && outDirection)
                                                {
                                                    foundTargetParam.IoMapping.IecAddress = ((IecVariable)curOutVarIndex).ToString();
                                                    curOutVarIndex++;
                                                }
                                                else if (outC && !outDirection)
                                                {
                                                    foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                                    curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                    outDirection = true;
                                                }
                                                // A channel handled here skips the paste and
                                                // EthernetIP steps below.
                                                continue;
                                            }
                                        }

                                        if (isEthernetIPDev == false)
                                        {

                                            // Manual addresses of non-EthernetIP devices change
                                            // only during a paste that is not a cut, or during a
                                            // redo. The new address is requested with the object's
                                            // guid instead of Guid.Empty, and the direction's
                                            // cursor is seeded one past it. Outside those
                                            // operations a manual address is kept as it is.
                                            if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                                            {
                                                string currentAddress = foundTargetParam.IoMapping.IecAddress;
                                                string nextAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, metaObject.ObjectGuid);
                                                foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, metaObject.ObjectGuid);
                                                isChanged = (currentAddress == nextAddress); // if paste in multi-selection (Special Paste), variable are created only if needed
                                                if (inC)
                                                {
                                                    // Clearing either flag makes the sequential branch
                                                    // above take every later channel of this device,
                                                    // inputs and outputs alike.
                                                    bNewDevIEC_In = false;
                                                    curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                    inDirection = true;
                                                }
                                                else
                                                {
                                                    bNewDevIEC_Out = false;
                                                    curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                    outDirection = true;
                                                }
                                            }
                                        }
                                        // For EthernetIP devices the automatic flag is not
                                        // consulted: every input and output channel is readdressed
                                        // in order from the cursors on every call.
                                        if (isEthernetIPDev == true)
                                        {
                                            if (inC && !curInVarIndex.BaseType.Equals(currIECVar.BaseType))
                                            {
                                                // A bit-sized cursor meeting a byte channel is
                                                // resized to the channel's size and also advanced by
                                                // one.
                                                if (curInVarIndex.IsBit && currIECVar.IsByte)
                                                {
                                                    curInVarIndex.ChangeSize(currIECVar.Size);
                                                    curInVarIndex += 1;
                                                }
                                                else
                                                {
                                                    curInVarIndex.ChangeSize(currIECVar.Size);
                                                }
                                            }
                                            else if (outC && !curOutVarIndex.BaseType.Equals(currIECVar.BaseType))
                                            {
                                                if (curOutVarIndex.IsBit && currIECVar.IsByte)
                                                {
                                                    curOutVarIndex.ChangeSize(currIECVar.Size);
                                                    curOutVarIndex += 1;
                                                }
                                                else
                                                {
                                                    curOutVarIndex.ChangeSize(currIECVar.Size);
                                                }
                                            }



                                            foundTargetParam.IoMapping.AutomaticIecAddress = false;
                                            isChanged = true;
                                            // Here the cursor is rebuilt from the stored address
                                            // plus one, rather than incremented in place.
                                            if (inC && inDirection)
                                            {
                                                foundTargetParam.IoMapping.IecAddress = ((IecVariable)curInVarIndex).ToString();
                                                curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                            }
                                            else if (inC && !inDirection)
                                            {
                                                foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                                curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                inDirection = true;
                                            }
                                            else if (outC && outDirection)
                                            {
                                                foundTargetParam.IoMapping.IecAddress = ((IecVariable)curOutVarIndex).ToString();
                                                curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                            }
                                            else if (outC && !outDirection)
                                            {
                                                foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                                curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                                outDirection = true;
                                            }
                                        }
                                    }
                                }
                            }
                            inDirection = false;
                            outDirection = false;
                            // The writable copy is stored once for the whole device, after all of
                            // its channels have been processed.
                            SystemInstances.ObjectMgr.SetObject(metaObject, isChanged, null);
                        }
                    }

                    else if (isCANopenDev == true)
                    {
                        // CANopen devices use no cursors: each channel gets its own address from
                        // GetNextIECAddress, and the writable object is fetched and stored once
                        // per input or output channel.
                        foreach (IConnector conn in (metaObjectRead.Object as IDeviceObject).Connectors)
                        {
                            foreach (IParameter parameter in conn.HostParameterSet)
                            {
                                bool inC = parameter.ChannelType == ChannelType.Input;
                                bool outC = parameter.ChannelType == ChannelType.Output;
                                if (inC || outC)
                                {
                                    IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid);
                                    bool isChanged = false;
                                    IParameter foundTargetParam = ParameterHelper.GetConnectorParameter(parameter.Id, ParameterHelper.GetConnector(metaObject.Object as IDeviceObject, conn.ModuleType));

                                    IecVariable currIECVar = new IecVariable(foundTargetParam.IoMapping.IecAddress);

                                    // An automatic channel gets a new address and loses its
                                    // automatic flag on every add; a manual channel is readdressed
                                    // only in the paste or redo case below, using the object's
                                    // guid.
                                    if (parameter.IoMapping.AutomaticIecAddress)
                                    {
                                        foundTargetParam.IoMapping.AutomaticIecAddress = false;
                                        foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                        isChanged = true;
                                    }
                                    else if (isCANopenDev == true) // if the parameter has already an IECAddress then use the getNext address
                                    {
                                        if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                                        {
                                            foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, metaObject.ObjectGuid);
                                            isChanged = true;
                                        }
                                    }
                                    SystemInstances.ObjectMgr.SetObject(metaObject, isChanged, null);
                                }
                            }
                        }
                    }
                }
            }
            // This line is also reached when the object is not a device or needs no addressing, so
            // the flag is cleared on every path past the project check that ends normally.
            _inAllocation = false;
        }

        /// <summary>
        /// Readdresses the channels of a device for which isParentCANopenMaster was set. Channels
        /// change only during a paste that is not a cut, or during a redo; otherwise no target is
        /// touched and the object is stored with isChanged false. Example during a paste: a first
        /// input with a manual address takes the address GetNextIECAddress returns for this object,
        /// say A. A following input then finds keepAddress cleared and receives A + 1 from the
        /// cursor.
        /// </summary>
        private static void IncrementAddressCANopenRemoteDevice(int projectHandle, System.Guid objectGuid, IDeviceObject deviceObjectRead)
        {
            
            // inDirection and outDirection stay true until a channel of that direction is
            // readdressed from a manual address; inDirection2 and outDirection2 record that the
            // direction's cursor has been seeded.
            bool inDirection = true;
            bool outDirection = true;
            bool inDirection2 = false;
            bool outDirection2= false;
            // Once set, keepAddress stays true for later channels of both directions until the
            // paste or redo branch at the end of the loop body clears it.
            bool keepAddress = false;

            IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, objectGuid);
            IecVariable curInVarIndex = new IecVariable("%IB0");
            IecVariable curOutVarIndex = new IecVariable("%QB0");

            bool isChanged = false;
            foreach (IConnector conn in deviceObjectRead.Connectors)
            {
                foreach (IParameter parameter in conn.HostParameterSet)
                {
                    bool inC = parameter.ChannelType == ChannelType.Input;
                    bool outC = parameter.ChannelType == ChannelType.Output;
                    if (inC || outC)
                    {
                    
                        if (inC == true)
                        {
                            // A manual address met before its direction has been readdressed sets
                            // keepAddress, so that channel is readdressed with the object's guid
                            // rather than given a sequential address.
                            if ((inDirection == true) && (inDirection2 == false) && (parameter.IoMapping.AutomaticIecAddress == false))
                            {
                                keepAddress = true;
                            }
                        }
                        else if (outC == true)
                        {
                            if ((outDirection == true) && (outDirection2 == false) && (parameter.IoMapping.AutomaticIecAddress == false))
                            {
                                keepAddress = true;
                            }
                        }

                        IParameter foundTargetParam = ParameterHelper.GetConnectorParameter(parameter.Id, ParameterHelper.GetConnector(metaObject.Object as IDeviceObject, conn.ModuleType));

                        IecVariable currIECVar = new IecVariable(foundTargetParam.IoMapping.IecAddress);

                        // With keepAddress clear, a paste or redo hands out sequential addresses
                        // just as the cursor path in OnObjectAdded does, then moves on to the next
                        // channel.
                        if (keepAddress == false)
                        {
                            if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                            {
                                if (inC && !curInVarIndex.BaseType.Equals(currIECVar.BaseType))
                                {
                                    curInVarIndex.ChangeSize(currIECVar.Size);
                                }
                                else if (outC && !curOutVarIndex.BaseType.Equals(currIECVar.BaseType))
                                {
                                    curOutVarIndex.ChangeSize(currIECVar.Size);
                                }
                                foundTargetParam.IoMapping.AutomaticIecAddress = false;
                                isChanged = true;

                                if (inC && inDirection2)
                                {
                                    foundTargetParam.IoMapping.IecAddress = ((IecVariable)curInVarIndex).ToString();
                                    curInVarIndex++;
                                }
                                else if (inC && !inDirection2)
                                {
                                    foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                    curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                    inDirection2 = true;
                                }
                                else if (outC && outDirection2)
                                {
                                    foundTargetParam.IoMapping.IecAddress = ((IecVariable)curOutVarIndex).ToString();
                                    curOutVarIndex++;
                                }
                                else if (outC && !outDirection2)
                                {
                                    foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, Guid.Empty);
                                    curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                    outDirection2 = true;
                                }
                                continue;
                            }
                        }

                        // This runs only when keepAddress is set during a paste or redo, because
                        // the sequential branch above continues the loop in the other case. The
                        // direction is then marked as readdressed, and its cursor is seeded one
                        // past the new address.
                        if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                        {
                            keepAddress = false;
                            string currentAddress = foundTargetParam.IoMapping.IecAddress;
                            string nextAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, metaObject.ObjectGuid);
                            foundTargetParam.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(inC, currIECVar.Size, metaObject.ObjectGuid);
                            isChanged = (currentAddress == nextAddress);
                            if (inC)
                            {
                                inDirection = false;
                                curInVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                inDirection2 = true;
                            }
                            else
                            {
                                outDirection = false;
                                curOutVarIndex = new IecVariable(foundTargetParam.IoMapping.IecAddress) + 1;
                                outDirection2 = true;
                            }
                        }
                        
                    }
                }
            }

            inDirection2 = false;
            outDirection2 = false;
            // Stored once for the whole device, after all channels.
            SystemInstances.ObjectMgr.SetObject(metaObject, isChanged, null);
        }
    }
}
