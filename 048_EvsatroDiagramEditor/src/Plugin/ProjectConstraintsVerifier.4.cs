/*
 * Checks the primary project's device configuration for conflicts and reports each one as an error
 * or warning message. VerifyDiagVariableOverlap compares device diagnostic areas with connector
 * I/O mappings. VerifyRedundancyLinkDevice checks the NX3030/NX4010 redundancy setup, and
 * GetAllRedundacyNetworks checks options entries that share the "NX4010" subnet.
 * GetAllIecVariables sorts every included device's IEC references into a persistent/retain list
 * and a general list, then passes each list on its own to VerifyOverlap. VerifyOverlap finds
 * overlapping pairs and ranges past the target's memory size. The only state carried between calls
 * in this file is the _redundancyError flag, which suppresses a repeated AL2317 redundancy error.
 */
namespace Evsatro.DiagramEditor.Plugin
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.CoreObject.CoDeSySC;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.Cables;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.DeviceData.Modules.Modbus;
    using Evsatro.Devices.DeviceData.Modules.Profibus;
    using Evsatro.Devices.DeviceData.ProtocolTypes;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Evsatro.Devices.Redundancy;
    using Evsatro.Devices.Modbus;

    public partial class ProjectConstraintsVerifier : IVerifier
    {
        /// <summary>
        /// Reports I/O-mapped input or output parameters whose IEC range intersects a device's
        /// diagnostic area. It works in two passes over the project's devices: the first collects
        /// diagnostic areas, and the second collects host-parameter mappings. It then compares
        /// every mapping with every diagnostic area.
        /// </summary>
        private static void VerifyDiagVariableOverlap(int projectHandle)
        {
            // These are parallel lists. Index j of diagDevices and index j of
            // diagDevicesIecVariables describe the same device, and ioMappingDevices,
            // parameterTypes and ioMappingDevicesIecVariables line up the same way. Adding to one
            // list without the others would pair names with the wrong ranges.
            var diagDevicesGuids = new List<Guid>();
            var diagDevices = new List<string>();
            var diagDevicesIecVariables = new List<IecVariableRange>();
            var ioMappingDevices = new List<string>();
            var ioMappingDevicesIecVariables = new List<IecVariableRange>();
            var parameterTypes = new List<ChannelType>();

            foreach (var iDevice in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle))
            {
                var deviceData = Evsatro.Devices.DeviceData.Configuration.FindDevice(iDevice.MetaObject);

                // Only devices with a DiagInfo range and a positive DiagInfoSize count as
                // diagnostic areas, so a device whose size is zero is never compared.
                if (deviceData != null && deviceData.DiagInfo != null && deviceData.DiagInfoSize > 0)
                {
                    diagDevicesGuids.Add(iDevice.MetaObject.ObjectGuid);
                    diagDevices.Add(deviceData.MetaObject.Name);
                    diagDevicesIecVariables.Add(deviceData.DiagInfo);
                }
            }

            foreach (var iDevice in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle))
            {
                // Modbus devices are left out of the mapping pass, so their addresses are never
                // checked against diagnostic areas here.
                if (!iDevice.IsModbus())
                {
                    foreach (IConnector connector in iDevice.Connectors)
                    {
                        foreach (IParameter parameter in connector.HostParameterSet)
                        {
                            if (parameter.IoMapping != null && !string.IsNullOrEmpty(parameter.IoMapping.IecAddress))
                            {
                                var refVariable = new IecVariable(parameter.IoMapping.IecAddress);
                                // The element count is the parameter's bit size divided by the bit
                                // size of the mapped address type, cast to int. For example, a
                                // 32-bit parameter mapped to a 16-bit address covers 2 elements. A
                                // parameter smaller than one element yields 0.
                                var refVariableRange = new IecVariableRange(refVariable, (int)(parameter.GetBitSize() / refVariable.SizeInBits()));

                                // Mappings with no elements are dropped, so they cannot produce an
                                // overlap.
                                if (refVariableRange.Count > 0)
                                {
                                    ioMappingDevices.Add(iDevice.MetaObject.Name);
                                    parameterTypes.Add(parameter.ChannelType);
                                    ioMappingDevicesIecVariables.Add(refVariableRange);
                                }
                            }
                        }
                    }
                }
            }

            for (var i = 0; i < ioMappingDevices.Count; i++)
            {
                var ioMappingDevice = ioMappingDevices[i];
                var ioMappingParameterType = parameterTypes[i];
                var ioMappingRange = ioMappingDevicesIecVariables[i];

                for (var j = 0; j < diagDevices.Count; j++)
                {
                    var diagDevice = diagDevices[j];
                    var diagRange = diagDevicesIecVariables[j];

                    if (diagRange != null)
                    {
                        // Each mapping is tested against every diagnostic area. A mapping that
                        // crosses two diagnostic areas produces two separate errors.
                        if (ioMappingRange.Intersect(diagRange))
                        {
                            // Only Input and Output channel types are reported. Other channel
                            // types that intersect a diagnostic area are ignored.
                            if (ioMappingParameterType == ChannelType.Output || ioMappingParameterType == ChannelType.Input)
                            {
                                // The error carries Guid.Empty instead of a device id, so it is
                                // not tied to a project object. Device names and the range appear
                                // only in the message text.
                                NotifyError(Guid.Empty, Strings.ProjectConstraintVerifier_OverlapMapping, ioMappingDevice, ioMappingRange, diagDevice);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the redundancy link setup against the primary project's CPU. A redundant NX3030
        /// needs exactly one NX4010 in category 40000. A CPU that is not a redundant NX3030 must
        /// have no NX4010. When the station-manager connector parameter is true, AL2317 devices are
        /// not allowed.
        /// </summary>
        private void VerifyRedundancyLinkDevice()
        {
            IProject prj = SystemInstances.Engine.Projects.PrimaryProject;
            IDeviceObject device = CoDeSysDeviceHelper.GetCpuDevice(prj.Handle);
            DeviceDataBase deviceData = Evsatro.Devices.DeviceData.Configuration.FindDevice(device.MetaObject.ObjectGuid, prj.Handle);
            IDeviceObject nx4010Device = null;
            int intRedundancyLinkCounter = 0;

            // Counts every NX4010 in the category. nx4010Device keeps the last one found and is
            // used only to test whether any exists.
            foreach (IDeviceObject d in CoDeSysDeviceHelper.GetDevicesByCategory(prj.Handle, 40000))
            {
                if (d.DeviceIdentification.Id.Equals(NX4010.DeviceIdentificationId))
                {
                    nx4010Device = d;
                    intRedundancyLinkCounter++;
                }
            }

            if (device.DeviceIdentification.Id.Equals(NX3030.DeviceIdentificationId))
            {
                // The cast runs only when the CPU's identification is NX3030, so deviceData is
                // expected to be an NX3030Data at this point.
                var nx3030Device = (NX3030Data)deviceData;

                if (nx3030Device != null && nx3030Device.IsRedundant)
                {
                    if (nx4010Device == null)
                    {
                        IMessage error = NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_RedundantProjectWithoutNX4010);
                        SetMessageData(error, device.MetaObject.ObjectGuid);
                    }
                    // This check is separate from the missing-device check, so a project with two
                    // or more NX4010s gets the counter error.
                    if (intRedundancyLinkCounter > 1)
                    {
                        IMessage error = NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_RedundacyLinkCounterExceed);
                        SetMessageData(error, device.MetaObject.ObjectGuid);
                    }

                    IParameter connParam = ParameterHelper.GetConnectorParameter(2147484932L, ParameterHelper.GetConnector(deviceData.DeviceObject, nx3030Device.CPUConnectorModuleType));

                    if (connParam != null)
                    {
                        // bool.Parse accepts only "True" or "False" text, in any case. Any other
                        // value in the parameter throws here.
                        bool stationManager = bool.Parse(connParam.Value);

                        if (stationManager)
                        {
                            // Lists every AL2317 device in the CPU's configuration.
                            // GetDevicesByType already filters by AL2317Data, so the "as"
                            // conversion keeps each entry.
                            List<AL2317Data> cableRedundancyList = new List<DeviceDataBase>(nx3030Device.Configuration.GetDevicesByType(typeof(AL2317Data))).ConvertAll(
                                deviceAL2317 => deviceAL2317 as AL2317Data);

                            // _redundancyError makes this error appear at most once while the flag
                            // stays set. Once set, later runs skip the AL2317 report.
                            if (cableRedundancyList.Count > 0 && !_redundancyError)
                            {
                                IMessage error = NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612);
                                SetMessageData(error, device.MetaObject.ObjectGuid);
                                _redundancyError = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (nx4010Device != null)
                    {
                        IMessage error = NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstrainstsVerifier_NonRedundantProjectWithNX4010);
                        SetMessageData(error, device.MetaObject.ObjectGuid);
                        return;
                    }
                }
            }
            else
            {
                if (nx4010Device != null)
                {
                    IMessage error = NotifyError(device.MetaObject.ObjectGuid, Strings.ProjectConstrainstsVerifier_NonRedundantProjectWithNX4010);
                    SetMessageData(error, device.MetaObject.ObjectGuid);
                    return;
                }
            }
        }

        /// <summary>
        /// Despite its name, this method returns nothing. It finds the redundancy options entry
        /// named "NX4010" as the master and reports each other entry that sits on the same subnet
        /// and has a child connector.
        /// </summary>
        private void GetAllRedundacyNetworks()
        {
            var redundancyOptionsDevices = new List<RedundancyOptionsDevice>();
            RedundancyOptionsDevice redundacyMasterDevice = null;

            foreach (var device in CoDeSysDeviceHelper.GetDevices<IHasRedundancyOptions>(null))
            {
                if (device.RedundancyOptionsDevice != null)
                {
                    foreach (var redundancyOptionsDevice in device.RedundancyOptionsDevice)
                    {
                        // Entries named "NX4010" are kept out of the slave list. If several exist,
                        // the last one seen becomes the master.
                        if (redundancyOptionsDevice.RedundancyDeviceName.Equals("NX4010"))
                        {
                            redundacyMasterDevice = redundancyOptionsDevice; continue;
                        }

                        redundancyOptionsDevices.Add(redundancyOptionsDevice);
                    }
                }
            }

            for (int i = 0; i < redundancyOptionsDevices.Count; i++)
            {
                var redundacyOptionsSlave = redundancyOptionsDevices[i];

                // Without a master entry, nothing is reported. A slave with a null
                // RedundancyChildConn is skipped because its connector is needed both for the
                // message and for the message data.
                if (redundacyMasterDevice != null && HasSameSubnet(redundacyOptionsSlave.RedundancySubnet, redundacyMasterDevice.RedundancySubnet) && redundacyOptionsSlave.RedundancyChildConn != null)
                {
                    // The error is raised on the master's device id, while SetMessageData is given
                    // the slave connector's guid.
                    IMessage error = NotifyError(redundacyMasterDevice.RedundancyDeviceId, string.Format(CultureInfo.InvariantCulture, Strings.PrjectConstraintVerifier_SameRedundancyLink, redundacyOptionsSlave.RedundancyChildConn.VisibleInterfaceName, redundacyOptionsSlave.RedundancyDeviceName));

                    SetMessageData(error, redundacyOptionsSlave.RedundancyChildConn.MetaObject.ObjectGuid);
                }

            }
        }

        /// <summary>
        /// Gathers the IEC variable references of every device that implements
        /// IDeviceInclusionCheck and returns true from it. References go into two lists:
        /// persistent/retain fields, and all others. Each list is checked for overlaps only within
        /// itself, so a persistent reference is never compared with a general one.
        /// </summary>
        private void GetAllIecVariables()
        {
            List<IecVariableRef> refList = new List<IecVariableRef>();
            List<IecVariableRef> persistentList = new List<IecVariableRef>();

            foreach (IIecVariableReferenceble device in CoDeSysDeviceHelper.GetDevices<IIecVariableReferenceble>(null))
            {
                var inclusionCheck = device as IDeviceInclusionCheck;

                // Devices that do not implement IDeviceInclusionCheck are skipped, just like those
                // that return false.
                if (inclusionCheck != null && inclusionCheck.IncludeDevice())
                {
                    foreach (IecVariableRef iecRef in device.GetAllIecVariables())
                    {
                        Guid id = iecRef.ObjectIdModbus;
                        ModbusMappingData modbusMappingData = new ModbusMappingData();
                        // Searches the configurations that hold the reference's Modbus object id
                        // and stops at the first one whose device is ModbusMappingData.
                        foreach (Evsatro.Devices.DeviceData.Configuration config in Evsatro.Devices.DeviceData.Configuration.FindConfigurationsForDevice(id, SystemInstances.Engine.Projects.PrimaryProject.Handle))
                        {
                            modbusMappingData = config.GetDevice(id) as ModbusMappingData;
                            if (modbusMappingData != null)
                            {
                                break;
                            }
                        }
                        // A Real32 mapping read through output registers is rebuilt as a range of
                        // 2 elements starting at the original start. This replaces the reference's
                        // own element count.
                        if (modbusMappingData != null && modbusMappingData.DataType == ModbusDataType.Real32 && modbusMappingData.FunctionType == ModbusFunctionType.ReadOutputRegisters)
                        {
                            // SafeAdd with an offset of 0 yields a variable at the start position,
                            // whose location, size and address seed the new 2-element range.
                            var referenceVar = IecVariable.SafeAdd(iecRef.Range.Start, 0);
                            var ioRef = new IecVariableRef(new IecVariableRange(referenceVar.Location, referenceVar.Size, referenceVar.Address, 2), iecRef.Access, iecRef.ShareRead, iecRef.ShareWrite, iecRef.ObjectId, iecRef.ObjectIdModbus, iecRef.ObjectName, iecRef.FieldName);
                            // Rebuilt Modbus references are still sorted by field name, so a
                            // persistent or retain field still lands in the persistent list.
                            if (ioRef.FieldName == Strings.CpuDataBase_Persistent || ioRef.FieldName == Strings.CpuDataBase_Retain)
                            {
                                persistentList.Add(ioRef);
                            }
                            else
                            {
                                refList.Add(ioRef);
                            }

                        }
                        else if (iecRef.FieldName == Strings.CpuDataBase_Persistent || iecRef.FieldName == Strings.CpuDataBase_Retain)
                        {
                            persistentList.Add(iecRef);
                        }
                        else
                        {
                            IecVariableRef diagnosticIeRef = iecRef;
                            IDeviceObject device2 = CoDeSysDeviceHelper.GetDevice(SystemInstances.Engine.Projects.PrimaryProject.Handle, iecRef.ObjectId);
                            // For the diagnostic field of a device that reports a positive
                            // internal diagnostics size, the range is widened to that size from
                            // the same start. The overlap check then covers the whole internal
                            // diagnostic area.
                            if (device2 != null && iecRef.FieldName.Equals(DiagIecVarFildName) && device2.GetInternalDiagnosticsSize() > 0)
                            {
                                diagnosticIeRef = new IecVariableRef(new IecVariableRange(iecRef.Range.Start, device2.GetInternalDiagnosticsSize()), iecRef.Access, iecRef.ShareRead, iecRef.ShareWrite, iecRef.ObjectId, iecRef.ObjectIdModbus, iecRef.ObjectName, iecRef.FieldName);
                            }

                            refList.Add(diagnosticIeRef);
                        }
                    }
                }
            }

            // The two lists are verified separately, and each call also runs the memory-size check
            // on its own entries.
            VerifyOverlap(persistentList);
            VerifyOverlap(refList);
        }

        /// <summary>
        /// Compares each pair of references once and reports intersecting ranges according to their
        /// access and share options. It then reports any reference whose range ends beyond the
        /// memory size of its location.
        /// </summary>
        private void VerifyOverlap(List<IecVariableRef> iecRefList)
        {
            for (int i = 0; i < iecRefList.Count; i++)
            {
                IecVariableRef r1 = iecRefList[i];
                bool hasWriteOverlap = false;
                // Both flags are reset for every j, so each pair is judged on its own. The values
                // set before the outer loop have no effect.
                bool hasOverlapError = false; // Share overlap

                for (int j = 0; j < iecRefList.Count; j++)
                {
                    IecVariableRef r2 = iecRefList[j];
                    hasOverlapError = false;
                    hasWriteOverlap = false;

                    // The j > i test visits each unordered pair once. References with a null range
                    // are never compared.
                    if (j > i && r2.Range != null && r1.Range != null)
                    {
                        string errorMessage;
                        if (r1.FieldName.Equals(r2.FieldName))
                        {
                            // The message is built before the intersection test. The same-field
                            // format is used when both references share a field name.
                            errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.AddressOverlappingSameField_ProjectConstraintsVerifier, r1.FieldName, r1.ObjectName, r2.ObjectName, r1.Range, r2.Range);
                        }
                        else
                        {
                            errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.AddressOverlapping_ProjectConstraintsVerifier, r1.FieldName, r1.ObjectName, r2.FieldName, r2.ObjectName, r1.Range, r2.Range);
                        }

                        // Four checks follow. When one side writes or reads, the other side's
                        // ShareWrite or ShareRead decides the outcome: Exclusive sets
                        // hasWriteOverlap, None sets hasOverlapError, and any other option sets
                        // neither. Flags only turn true, so one Exclusive on either side is enough
                        // for an error.
                        if (r1.Range.Intersect(r2.Range))
                        {
                            if (r1.Access.Equals(Access.Write))
                            {
                                switch (r2.ShareWrite)
                                {
                                    case ShareOption.Exclusive:
                                        hasWriteOverlap = true;
                                        break;
                                    case ShareOption.None:
                                        {
                                            hasOverlapError = true;
                                            break;
                                        }
                                }

                            }

                            if (r1.Access.Equals(Access.Read))
                            {
                                switch (r2.ShareRead)
                                {
                                    case ShareOption.Exclusive:
                                        hasWriteOverlap = true;
                                        break;
                                    case ShareOption.None:
                                        {
                                            hasOverlapError = true;
                                            break;
                                        }
                                }

                            }

                            if (r2.Access.Equals(Access.Write))
                            {
                                switch (r1.ShareWrite)
                                {
                                    case ShareOption.Exclusive:
                                        hasWriteOverlap = true;
                                        break;
                                    case ShareOption.None:
                                        {
                                            hasOverlapError = true;
                                            break;
                                        }
                                }

                            }

                            if (r2.Access.Equals(Access.Read))
                            {
                                switch (r1.ShareRead)
                                {
                                    case ShareOption.Exclusive:
                                        hasWriteOverlap = true;
                                        break;
                                    case ShareOption.None:
                                        {
                                            hasOverlapError = true;
                                            break;
                                        }
                                }
                            }

                            // For example, say r1 writes and r2.ShareWrite is None, while r2 reads
                            // and r1.ShareRead is Exclusive. Both flags end up true, and the pair
                            // is reported only as an error, never as the warning below.
                            if (hasWriteOverlap)
                            {
                                IMetaObject mo1 = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, r1.ObjectId);
                                IMetaObject mo2 = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, r2.ObjectId);

                                // Both objects are checked for null before they are dereferenced.
                                if (mo1 != null && (((IDeviceObject)mo1.Object).DeviceInfo.Categories.IsProfibusModule() || ((IDeviceObject)mo1.Object).IsProfibusGenericModule()
                                        || (mo2 != null && (((IDeviceObject)mo2.Object).DeviceInfo.Categories.IsProfibusModule() || ((IDeviceObject)mo2.Object).IsProfibusGenericModule()))
                                        || ((IDeviceObject)mo1.Object).DeviceInfo.Categories.IsProfibusSlave() || (mo2 != null && ((IDeviceObject)mo2.Object).DeviceInfo.Categories.IsProfibusSlave())))
                                {
                                    // When either object is a Profibus module, a generic Profibus
                                    // module or a Profibus slave, the Profibus text is appended.
                                    // This still goes through NotifyError even though the variable
                                    // is named warning.
                                    var warning = NotifyError(r1.ObjectId, string.Format(CultureInfo.InvariantCulture, "{0} {1}", errorMessage, Strings.ProjectConstraintsVerifier_ProfibusOverlappingMessage));
                                    SetMessageData(warning, r1.ObjectIdModbus);
                                }
                                else
                                {
                                    // The message is attached to r1's object only, with r1's
                                    // Modbus id as its message data. r2 gets no message of its
                                    // own.
                                    var error = NotifyError(r1.ObjectId, errorMessage);
                                    SetMessageData(error, r1.ObjectIdModbus);
                                }
                            }

                            // An overlap where only None share options matched is downgraded to a
                            // warning.
                            if (hasOverlapError && !hasWriteOverlap)
                            {
                                var warning = NotifyWarning(r1.ObjectId, errorMessage);
                                SetMessageData(warning, r1.ObjectIdModbus);
                            }
                        }
                    }
                }
            }

            // The memory check uses the location of the range's last element. An end address equal
            // to the memory size already counts as exceeding it.
            foreach (var iecVarRef in iecRefList)
            {
                if (iecVarRef.Range != null)
                {
                    var maxMemorySize = GetMemorySize(iecVarRef.Range.End.Location);
                    var maxMemoryCountLocation = maxMemorySize.ToString(CultureInfo.InvariantCulture);
                    var error = string.Format(CultureInfo.InvariantCulture, Strings.MemoryExceedsOnTargetDevice_ProjectConstraintsVerifier, iecVarRef.FieldName, iecVarRef.ObjectName, maxMemoryCountLocation, iecVarRef.Range);

                    // For element types other than BIT and BYTE, the end is converted to a byte
                    // range. That range starts at a byte variable with the same Address value and
                    // spans the end element's size in bytes, and its last address is what gets
                    // compared.
                    if (!iecVarRef.Range.End.BaseType.Equals("BIT") && !iecVarRef.Range.End.BaseType.Equals("BYTE"))
                    {
                        if (new IecVariableRange(new IecVariable(iecVarRef.Range.End.Location, 'B', iecVarRef.Range.End.Address), iecVarRef.Range.End.SizeInBytes()).End.Address >= maxMemorySize)
                        {
                            var errorMessage = NotifyError(iecVarRef.ObjectId, error);
                            SetMessageData(errorMessage, iecVarRef.ObjectIdModbus);
                        }
                    }
                    else
                    {
                        // BIT and BYTE ends are compared by their own address, without conversion.
                        if (iecVarRef.Range.End.Address >= maxMemorySize)
                        {
                            var errorMessage = NotifyError(iecVarRef.ObjectId, error);
                            SetMessageData(errorMessage, iecVarRef.ObjectIdModbus);
                        }
                    }
                }
            }
        }
    }
}
