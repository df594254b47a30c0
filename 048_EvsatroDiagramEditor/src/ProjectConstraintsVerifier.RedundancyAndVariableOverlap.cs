/*
 * Checks a project for redundancy rules and for overlapping or out-of-range IEC variable
 * addresses, and reports each finding through NotifyError or NotifyWarning, with SetMessageData
 * linking the object concerned. The redundancy checks start from the CPU device and the number of
 * NX4010 devices under it, compare redundancy subnets, and read connector parameters of NX5000
 * devices to find a partner module two slots further on. The address check gathers IecVariableRef
 * entries for one application and sorts them into a persistent/retain list and a general list.
 * Each list then goes through a pairwise overlap test and a memory-bound test on its own, so
 * entries in different lists are never compared. The _redundancyError field keeps the AL2317 error
 * from being raised again while it stays set.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Devices.Modbus;
using Evsatro.Devices.Redundancy;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Verification;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Implementa la verificación de restricciones del projecto
    /// </summary>
    public partial class ProjectConstraintsVerifier : Verifications.IVerifier, ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Metodo encargado de verificar las restricciones de la CPU redundante y de sus módulos de enlace de redundancia.
        /// </summary>
        private void VerifyRedundancyLinkDevice()
        {
            // The CPU comes from the primary project. Its stub is the key both for finding its
            // configuration data and for counting the NX4010 devices under it.
            var cpu = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
            var cpuStub = Stubber.ToStub(cpu.MetaObject);
            var cpuDevice = Configuration.FindDevice(cpuStub);
            // This one count drives both flags. Zero means no redundancy link, and more than one
            // exceeds the limit. With 2 devices both flags are true, so a redundant NX3030 gets
            // the counter error but not the missing-module error.
            var numNextos = NextoModule.NX4010.GetDevicesFrom(cpuStub).Count();

            var isRedundantProject = numNextos > 0;
            var isMoreThanOneRedundancyModule = numNextos > 1;

            // Only NX3030Data is tested for IsRedundant. Any other CPU type that has an NX4010 is
            // reported in the last branch with the same message as a non-redundant NX3030.
            if (cpuDevice is NX3030Data cpuNx3030Device)
            {
                if (cpuNx3030Device.IsRedundant) // La configuración es redundante
                {
                    // Niveles de error de redundancia
                    if(!isRedundantProject)
                    {
                        NotifyError(cpu.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_RedundantProjectWithoutNX4010);
                    }
                    // This test is independent of the one above. With 0 modules only the
                    // missing-module error fires, and with 2 or more only this one does.
                    if (isMoreThanOneRedundancyModule) 
                    {
                        NotifyError(cpu.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_RedundacyLinkCounterExceed);
                    }
                    // The parameter is read from the CPU connector that matches the CPU's module
                    // type. Its text must be accepted by bool.Parse ("True" or "False", any case);
                    // any other text raises FormatException.
                    var enableParam = ParameterHelper.GetConnectorParameter(
                        2147484932L,
                        ParameterHelper.GetConnector(cpuNx3030Device.DeviceObject, cpuNx3030Device.CPUConnectorModuleType)
                    );
                    // A missing parameter or a false value skips the AL2317 search entirely.
                    if(enableParam!=null && bool.Parse(enableParam.Value))
                    {
                        // The cast result is only counted; what matters is whether the
                        // configuration holds any AL2317Data device.
                        var devicesAL2317 = cpuNx3030Device.Configuration.GetDevicesByType(typeof(AL2317Data)).ToList().ConvertAll(deviceAL2317 => deviceAL2317 as AL2317Data);
                        // Once _redundancyError is set, later calls find the flag true and raise
                        // no second error.
                        if (devicesAL2317.Count > 0 && !_redundancyError) 
                        {
                            NotifyError(cpu.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612);
                            _redundancyError = true;
                        }   
                    }
                }
                else                                             // No es redundante
                {
                    // A non-redundant NX3030 must have no NX4010 device at all; even one raises
                    // this error.
                    if (isRedundantProject)
                    {
                        NotifyError(cpu.MetaObject.ObjectGuid, Strings.ProjectConstrainstsVerifier_NonRedundantProjectWithNX4010);
                    }
                }
            }
            else if (isRedundantProject) // El modelo no es compatible con NX-4010
            {
                // Reached for any CPU that is not NX3030Data while at least one NX4010 is present.
                NotifyError(cpu.MetaObject.ObjectGuid, Strings.ProjectConstrainstsVerifier_NonRedundantProjectWithNX4010);
            }
        }

        /// <summary>
        /// Metodo para verificar que en el proyecto esten los bloques de redundacia conectados, y la cantidad de numero de protocolos en los que se agregista la misma red.
        /// </summary>
        private void GetAllRedundacyNetworks()
        {
            var devs = new List<RedundancyOptionsDevice>();
            RedundancyOptionsDevice redundancyNX4010Device = null;
            // Each device that exposes redundancy options can hold several entries. Entries are
            // split into the NX4010 entry and all others.
            var devices = CoDeSysDeviceHelper.GetDevices<IHasRedundancyOptions>();
            foreach (var device in devices)
            {
                if (device.RedundancyOptionsDevice != null)
                {
                    foreach (var item in device.RedundancyOptionsDevice)
                    {
                        // Equals here is an ordinal, case-sensitive match. If more than one entry
                        // is named "NX4010", each overwrites the last, so only the final one is
                        // compared.
                        if (item.RedundancyDeviceName.Equals("NX4010"))
                        {
                            redundancyNX4010Device = item;
                            // The continue keeps the NX4010 entry out of devs, so it is never
                            // compared with itself.
                            continue;
                        }
                        devs.Add(item);
                    }
                }
            }
            // If no NX4010 entry was found, the loop reports nothing. Otherwise each other entry
            // whose subnet HasSameSubnet matches against the NX4010 subnet is examined.
            for (int i = 0; i < devs.Count; i++)
            {
                var rDevice = devs[i];
                if (redundancyNX4010Device != null && HasSameSubnet(rDevice.RedundancySubnet,redundancyNX4010Device.RedundancySubnet) )
                {
                    // An entry on the same subnet is still skipped when it has no child connector,
                    // since the message and the linked object both come from that connector.
                    if (rDevice.RedundancyChildConn != null)
                    {
                        // The error is filed under the NX4010 device id and names the colliding
                        // interface and device. SetMessageData then links the child connector's
                        // object.
                        var msg = NotifyError(redundancyNX4010Device.RedundancyDeviceId, string.Format(CultureInfo.InvariantCulture, Strings.PrjectConstraintVerifier_SameRedundancyLink, rDevice.RedundancyChildConn.VisibleInterfaceName, rDevice.RedundancyDeviceName));
                        SetMessageData(msg, rDevice.RedundancyChildConn.MetaObject.ObjectGuid);
                    }
                }
            }
        }


        /// <summary>
        /// Returns references from two sources. The first is device data that implements
        /// IIecVariableReferenceble and opts in through IDeviceInclusionCheck. The second is every
        /// other PLC device object of the application, read directly.
        /// </summary>
        private static IEnumerable<IecVariableRef> GetAllIecVariableRefs(Guid applicationGuid)
        {
            // Device data that does not implement IDeviceInclusionCheck counts as not included. It
            // is therefore not excluded below and is read through the device-object path.
            bool IsIncludeDevice(IIecVariableReferenceble referenceable)
            {
                return referenceable is IDeviceInclusionCheck deviceInclusionCheck && deviceInclusionCheck.IncludeDevice();
            }

            IMetaObjectStub ConvertToStub(IIecVariableReferenceble iecVarReferencable)
            {
                // Every included referenceable must also be IDeviceDataBase, or this cast throws
                // InvalidCastException.
                return ((IDeviceDataBase) iecVarReferencable).GetStub();
            }

            IDeviceObject ToDeviceObject(IMetaObjectStub stub)
            {
                return stub.To<IDeviceObject>();
            }

            // Except matches stubs through this comparer, so a PLC device whose stub equals an
            // included device-data stub is read only once, through its data.
            var comparer = new StubEqualityComparer();
            var application = Stubber.ToStub(AP.PrimaryProject.Handle, applicationGuid);
            var iecVariableReferencebles = Configuration.GetDevicesDataFrom<IIecVariableReferenceble>(application).Where(IsIncludeDevice).ToArray();
            // When no device data qualifies, the method returns at once, so the plain PLC devices
            // are not read either.
            if (iecVariableReferencebles.Length == 0)
            {
                return Enumerable.Empty<IecVariableRef>();
            }
            // SelectMany and Concat are deferred, so the variables are only read when the caller
            // enumerates the result.
            var allIecVariableRefs = iecVariableReferencebles.SelectMany(x => x.GetAllIecVariables());
            var excluded = iecVariableReferencebles.Select(ConvertToStub);
            var others = application.GetPlcDevicesFrom()
                .Except(excluded, comparer)
                .Select(ToDeviceObject)
                // ReSharper disable once ArgumentsStyleNamedExpression
                .SelectMany(deviceObject => deviceObject.GetAllIecVariables());
            return allIecVariableRefs.Concat(others);
        }

        private void VerifyIecVariableOverlapping(Guid applicationGuid)
        {
            // The deferred sequence is enumerated exactly once, by this loop.
            var allRefs = GetAllIecVariableRefs(applicationGuid);
            var allModbusRefs = new List<IecVariableRef>();
            var allPersistentRetainRefs = new List<IecVariableRef>();
            foreach (var iecRef in allRefs)
            {
                var modbusObjectId = iecRef.ObjectIdModbus;
                // The mapping starts as a fresh ModbusMappingData instead of null. If no
                // configuration is found, the loop never runs and this instance goes to the type
                // test. If configurations exist but none holds mapping data, the as-cast leaves
                // null.
                ModbusMappingData modbusMappingPDO = new ModbusMappingData();
                foreach (Configuration configuration in Configuration.FindConfigurationsForDevice(modbusObjectId, AP.Deps.Engine.Projects.PrimaryProject.Handle, null))
                {
                    modbusMappingPDO = configuration.GetDevice(modbusObjectId) as ModbusMappingData;
                    if (modbusMappingPDO != null) break;
                }

                // Only entries mapped as integer input, by both data type and function type, get a
                // rebuilt range.
                if (modbusMappingPDO != null
                    && modbusMappingPDO.DataType == ModbusDataType.IntegerInput
                    && modbusMappingPDO.FunctionType == ModbusFunctionType.IntegerInput)
                {
                    // The rebuilt reference keeps every other field of the original. Its range is
                    // built only from the start variable's location, size and address with a fixed
                    // last argument of 2, so the original range's end is not used.
                    var iecVariable = IecVariable.SafeAdd(iecRef.Range.Start, 0);
                    var modbusIecRef = new IecVariableRef(
                        new IecVariableRange(
                            iecVariable.Location,
                            iecVariable.Size,
                            iecVariable.Address,
                            2),
                        iecRef.Access,
                        iecRef.ShareRead,
                        iecRef.ShareWrite,
                        iecRef.ObjectId,
                        iecRef.ObjectIdModbus,
                        iecRef.ObjectName,
                        iecRef.FieldName);
                    // Persistent and retain fields are matched against resource strings and go to
                    // their own list, so they are compared only with each other.
                    if (modbusIecRef.FieldName == Strings.CpuDataBase_Persistent || modbusIecRef.FieldName == Strings.CpuDataBase_Retain)
                    {
                        allPersistentRetainRefs.Add(modbusIecRef);
                    }
                    else
                    {
                        allModbusRefs.Add(modbusIecRef);
                    }
                }
                else
                {
                    if (iecRef.FieldName == Strings.CpuDataBase_Persistent || iecRef.FieldName == Strings.CpuDataBase_Retain)
                    {
                        allPersistentRetainRefs.Add(iecRef);
                    }
                    else
                    {
                        // By default the reference is kept unchanged.
                        var range = iecRef;
                        var device = CoDeSysDeviceHelper.GetDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle, iecRef.ObjectId);
                        // For the diagnostics field of a device that reports a positive internal
                        // diagnostics size, the range is rebuilt. It keeps the same start and
                        // takes that size, so the overlap and memory tests cover the whole
                        // diagnostics area. If the device is not found, the original range stays.
                        if(device!=null && iecRef.FieldName == DiagIecVarFildName && device.GetInternalDiagnosticsSize()>0)
                        {
                            range = new IecVariableRef(
                                new IecVariableRange(
                                    iecRef.Range.Start,
                                    device.GetInternalDiagnosticsSize()),
                                iecRef.Access,
                                iecRef.ShareRead,
                                iecRef.ShareWrite,
                                iecRef.ObjectId,
                                iecRef.ObjectIdModbus,
                                iecRef.ObjectName,
                                iecRef.FieldName);
                        }
                        allModbusRefs.Add(range);
                    }
                }
            }
            // The two lists are checked separately. A persistent field overlapping a general one
            // is never reported.
            VerifyOverlap(allPersistentRetainRefs);
            VerifyOverlap(allModbusRefs);
        }

        /// <summary>
        /// Every unordered pair is tested once (j starts after i), and messages are filed under the
        /// first entry's object. A second pass then checks each entry alone against the target
        /// memory size.
        /// </summary>
        private void VerifyOverlap(List<IecVariableRef> iecRefList)
        {
            for (var i = 0; i < iecRefList.Count; i++)
            {
                var iecRef = iecRefList[i];
                var isOverlappingConflict = false;
                var isNonConflictingAccess = false;

                for (var j = i + 1; j < iecRefList.Count; j++)
                {
                    var nextIecRef = iecRefList[j];
                    // Both flags are cleared for each pair, so results never carry over from one
                    // pair to the next.
                    isNonConflictingAccess = false;
                    isOverlappingConflict = false;

                    // If either range is null, the pair is skipped without any message.
                    if (nextIecRef.Range != null && iecRef.Range != null && iecRef.Range.Intersect(nextIecRef.Range))
                    {
                        string message;
                        // When both entries use the same field name, the shorter message is used,
                        // which names the field once.
                        if (iecRef.FieldName.Equals(nextIecRef.FieldName))
                        {
                            message = string.Format(
                                      CultureInfo.InvariantCulture,
                                      Strings.AddressOverlappingSameField_ProjectConstraintsVerifier,
                                      iecRef.FieldName,
                                      iecRef.ObjectName,
                                      nextIecRef.ObjectName,
                                      iecRef.Range,
                                      nextIecRef.Range);
                        }
                        else
                        {
                            message = string.Format(
                                      CultureInfo.InvariantCulture,
                                      Strings.AddressOverlapping_ProjectConstraintsVerifier,
                                      iecRef.FieldName,
                                      iecRef.ObjectName,
                                      nextIecRef.FieldName,
                                      nextIecRef.ObjectName,
                                      iecRef.Range,
                                      nextIecRef.Range);
                        }


                        // Four tests follow. Each side's access is checked against the other
                        // side's sharing option for that access. ExclusiveWrite sets
                        // isNonConflictingAccess, Share sets isOverlappingConflict, and any other
                        // option sets neither. If neither flag is set, the pair produces no
                        // message.
                        if (iecRef.Access.Equals(Access.Write))
                        {
                            switch (nextIecRef.ShareWrite)
                            {
                                case ShareOption.ExclusiveWrite: isNonConflictingAccess = true; break;
                                case ShareOption.Share: isOverlappingConflict = true; break;
                            }
                        }
                        if (iecRef.Access.Equals(Access.Read))
                        {
                            switch (nextIecRef.ShareRead)
                            {
                                case ShareOption.ExclusiveWrite: isNonConflictingAccess = true; break;
                                case ShareOption.Share: isOverlappingConflict = true; break;
                            }
                        }

                        // Example: the first entry writes and the second shares writes, which sets
                        // the overlap flag. If the second reads and the first has ShareRead of
                        // ExclusiveWrite, the other flag is also set. Only an error results,
                        // because the warning below needs that flag to be false.
                        if (nextIecRef.Access.Equals(Access.Write))
                        {
                            switch (iecRef.ShareWrite)
                            {
                                case ShareOption.ExclusiveWrite: isNonConflictingAccess = true; break;
                                case ShareOption.Share: isOverlappingConflict = true; break;
                            }
                        }
                        if (nextIecRef.Access.Equals(Access.Read))
                        {
                            switch (iecRef.ShareRead)
                            {
                                case ShareOption.ExclusiveWrite: isNonConflictingAccess = true; break;
                                case ShareOption.Share: isOverlappingConflict = true; break;
                            }
                        }

                        // This branch resolves both objects only to choose the wording of the
                        // error. An error is raised in every path.
                        if (isNonConflictingAccess)
                        {
                            var deviceInfo = AP.Deps.ObjectMgr
                                .GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, iecRef.ObjectId);

                            var deviceInfo2 = AP.Deps.ObjectMgr
                                .GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, nextIecRef.ObjectId);

                            // The second object is checked for null on its own, so an
                            // unresolved second object only leaves out its Profibus test.
                            if(deviceInfo!=null){
                                // If either object is a Profibus module, a generic Profibus module
                                // or a Profibus slave, the Profibus note is appended after the
                                // base message, separated by a space. The first object's Object
                                // must cast to IDeviceObject.
                                if (ProfibusHelper.IsProfibusModule(((IDeviceObject)deviceInfo.Object).DeviceInfo.Categories) ||
                                    ProfibusHelper.IsProfibusGenericModule((IDeviceObject)deviceInfo.Object) ||
                                    (deviceInfo2 != null && (ProfibusHelper.IsProfibusModule(((IDeviceObject)deviceInfo2.Object).DeviceInfo.Categories) ||
                                    ProfibusHelper.IsProfibusGenericModule((IDeviceObject)deviceInfo2.Object))) ||
                                    ProfibusHelper.IsProfibusSlave(((IDeviceObject)deviceInfo.Object).DeviceInfo.Categories) ||
                                    (deviceInfo2 != null && ProfibusHelper.IsProfibusSlave(((IDeviceObject)deviceInfo2.Object).DeviceInfo.Categories)))
                                {
                                    var message1 = NotifyError(iecRef.ObjectId, string.Format(CultureInfo.InvariantCulture, "{0} {1}", message, Strings.ProjectConstraintsVerifier_ProfibusOverlappingMessage));
                                    SetMessageData(message1, iecRef.ObjectIdModbus);
                                }
                                else
                                {
                                    var message2 = NotifyError(iecRef.ObjectId, message);
                                    SetMessageData(message2, iecRef.ObjectIdModbus);
                                }
                            }
                            else
                            {
                                // If the first object cannot be resolved, the plain message is
                                // used without any Profibus test, even when the second object is
                                // Profibus.
                                var message2 = NotifyError(iecRef.ObjectId, message);
                                SetMessageData(message2, iecRef.ObjectIdModbus);
                            }
                        }

                        // A warning is raised only when the pair shares access and nothing set the
                        // exclusive flag, so one pair never gets both an error and a warning.
                        if (isOverlappingConflict && !isNonConflictingAccess)
                        {
                            var message1 = NotifyWarning(iecRef.ObjectId, message);
                            SetMessageData(message1, iecRef.ObjectIdModbus);
                        }
                    }
                }
            }

            // This pass runs for every entry that has a range, whether or not it overlapped, so
            // one reference can get both an overlap message and a memory message.
            foreach (var iecRef in iecRefList)
            {
                if (iecRef.Range != null)
                {
                    // The memory size is looked up by the location of the range's last variable.
                    var memorySize = GetMemorySize(iecRef.Range.End.Location);
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.MemoryExceedsOnTargetDevice_ProjectConstraintsVerifier,
                        iecRef.FieldName,
                        iecRef.ObjectName,
                        memorySize.ToString(CultureInfo.InvariantCulture),
                        iecRef.Range);
                    // An end variable wider than a byte is re-expressed in bytes. A byte variable
                    // at the same address, with the end's size in bytes, forms a range whose end
                    // address is tested. This way the last byte the variable occupies is checked.
                    if (!iecRef.Range.End.BaseType.Equals("BIT") && !iecRef.Range.End.BaseType.Equals("BYTE"))
                    {
                        var rangeSize = new IecVariableRange(new IecVariable(iecRef.Range.End.Location, 'B', iecRef.Range.End.Address), iecRef.Range.End.SizeInBytes());
                        // The test is >=, so memorySize is the first invalid address: with a size
                        // of 100, address 99 passes and 100 fails.
                        if (rangeSize.End.Address >= memorySize)
                        {
                            var message1 = NotifyError(iecRef.ObjectId, message);
                            SetMessageData(message1, iecRef.ObjectIdModbus);
                        }
                    }
                    else
                    {
                        // BIT and BYTE ends are compared directly by their own address.
                        if (iecRef.Range.End.Address >= memorySize)
                        {
                            var message1 = NotifyError(iecRef.ObjectId, message);
                            SetMessageData(message1, iecRef.ObjectIdModbus);
                        }
                    }
                }
            }
        }

        private void VerifyRedundancyEthernet(Int32 projectHandle)
        {
            // The first pass keeps only NX5000 devices whose parameter on connector 0 is "1".
            // redundantProject is true exactly when that list is non-empty.
            var redundantProject = false;
            var nx5000List = new List<_3S.ElreVia.DeviceObject.IDeviceObject>();
            var deviceObjects = ObjectMgrHelper.FindAllObjects<_3S.ElreVia.DeviceObject.IDeviceObject>(projectHandle);
            foreach (var deviceObject in deviceObjects)
            {
                if (CoDeSysDeviceHelper.IsNX5000(deviceObject))
                {
                    var paramRed = ParameterHelper.GetConnectorParameter(2147483654L,
                        deviceObject.Connectors[0]);
                    if (paramRed.Value == "1")
                    {
                        redundantProject = true;
                        nx5000List.Add(deviceObject);
                    }
                }
            }
            if (redundantProject)
            {
                foreach (var device in nx5000List)
                {
                    var paramSlot = ParameterHelper.GetConnectorParameter(1074855936L,
                        device.Connectors[0]);
                    var paramInRed = ParameterHelper.GetConnectorParameter(2147483654L,
                        device.Connectors[0]);

                    // Every list entry was selected with this value already, so this test holds
                    // for each device unless the parameter changes between reads.
                    if (paramInRed.Value == "1")
                    {
                        var moduleData = (ModuleDataBase)Configuration.FindDevice(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle);
                        // A disabled module or one in rack slot 0 gets an error filed under the
                        // CPU and linked to the module.
                        if (Convert.ToBoolean(device.Disable) || moduleData.RackSlot == 0)
                        {
                            var warningMessage = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_Profius_Backplane,
                                device.MetaObject.Name);
                            var message = NotifyError(
                                CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle).MetaObject.ObjectGuid,
                                warningMessage);
                            SetMessageData(message, device);
                        }
                        _3S.ElreVia.DeviceObject.IDeviceObject deviceNextNoEnable = null;
                        bool enableNextModule = false;
                        // Scans every other NX5000 for one whose slot parameter equals this
                        // device's slot plus 2; slot 3, for example, pairs with slot 5. If several
                        // match, the last one found is kept. Both values are parsed as invariant
                        // integers, and text that is not an integer raises FormatException.
                        foreach (var nextDevice in ObjectMgrHelper.FindAllObjects<_3S.ElreVia.DeviceObject.IDeviceObject>(device.MetaObject.ProjectHandle))
                        {
                            if (nextDevice.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid && CoDeSysDeviceHelper.IsNX5000(nextDevice))
                            {
                                var paramNextRed = ParameterHelper.GetConnectorParameter(1074855936L,
                                    nextDevice.Connectors[0]);
                                if (int.Parse(paramSlot.Value, CultureInfo.InvariantCulture) + 2
                                    == int.Parse(paramNextRed.Value, CultureInfo.InvariantCulture))
                                {
                                    enableNextModule = true;
                                    deviceNextNoEnable = nextDevice;
                                }
                            }
                        }
                        // With no partner two slots on, the TwoModules error is raised for this
                        // device.
                        if (!enableNextModule)
                        {
                            var warningMessagePair = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_Profius_TwoModules,
                                device.MetaObject.Name);
                            var message = NotifyError(
                                CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle).MetaObject.ObjectGuid, warningMessagePair);
                            SetMessageData(message, device);
                        }
                        else if (enableNextModule && deviceNextNoEnable != null)
                        {
                            // The partner gets the same disabled and slot-0 test. The message
                            // names the partner, but the linked data is the first device.
                            var nextModuleData = (ModuleDataBase)Configuration.FindDevice(deviceNextNoEnable.MetaObject.ObjectGuid, deviceNextNoEnable.MetaObject.ProjectHandle);
                            if (Convert.ToBoolean(deviceNextNoEnable.Disable) || nextModuleData.RackSlot == 0)
                            {
                                var warningMessage = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_Profius_Backplane,
                                    deviceNextNoEnable.MetaObject.Name);
                                var message = NotifyError(
                                    CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle).MetaObject.ObjectGuid,
                                    warningMessage);
                                SetMessageData(message, device);
                            }
                            var paramSlotNextModule = ParameterHelper.GetConnectorParameter(1074855936L,
                            deviceNextNoEnable.Connectors[0]);

                            var paramInRedNexttModule = ParameterHelper.GetConnectorParameter(2147483654L,
                            deviceNextNoEnable.Connectors[0]);

                            var paramnextModuleToUse = ParameterHelper.GetConnectorParameter(2147483658L,
                            deviceNextNoEnable.Connectors[0]);

                            // The pairing rules apply only when the partner's value for the
                            // selection parameter is "0". A partner with "1" is in the list itself
                            // and is checked as its own device.
                            if (paramInRedNexttModule.Value == "0")
                            {
                                // The partner's parameter with the other id must be "1". Otherwise
                                // the TwoSlots error is raised, listing both slot values.
                                if (paramnextModuleToUse.Value != "1")
                                {
                                    var warningMessage = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                        paramSlot.Value, paramSlotNextModule.Value,
                                            device.MetaObject.Name);
                                    var message = NotifyError(
                                        CoDeSysDeviceHelper.GetCpuDevice(device.MetaObject.ProjectHandle).MetaObject.ObjectGuid, warningMessage);
                                    SetMessageData(message, device);
                                }
                                // The partner's first sub-object is read as an IExplicitConnector.
                                // If that connector has any sub-objects, the Right_Side error is
                                // filed for the partner. The partner must have at least one
                                // sub-object for this index to be valid.
                                if (((IExplicitConnector)AP.Deps.ObjectMgr.GetObjectToRead(deviceNextNoEnable.MetaObject.ProjectHandle, deviceNextNoEnable.MetaObject.SubObjectGuids[0]).Object).MetaObject.SubObjectGuids.Length != 0)
                                {
                                    var warningMessageEnd = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_Profius_Right_Side,
                                        ((_3S.ElreVia.Core.Objects.IObject)deviceNextNoEnable).MetaObject.Name);
                                    var message = NotifyError(
                                        CoDeSysDeviceHelper.GetCpuDevice(deviceNextNoEnable.MetaObject.ProjectHandle).MetaObject.ObjectGuid, warningMessageEnd);
                                    SetMessageData(message, deviceNextNoEnable);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void VerifyEthernetSubModules(Int32 projectHandle)
        {
            // Selects NX5000 devices whose parameter exists and equals "0"; a missing parameter
            // leaves the device out. This is the same parameter that redundancy partners are
            // required to set to "1".
            var nx5000List = new List<_3S.ElreVia.DeviceObject.IDeviceObject>();
            var deviceObjects = ObjectMgrHelper.FindAllObjects<_3S.ElreVia.DeviceObject.IDeviceObject>(projectHandle);
            foreach (var deviceObject in deviceObjects)
            {
                if (CoDeSysDeviceHelper.IsNX5000(deviceObject))
                {
                    var paramNoRed = ParameterHelper.GetConnectorParameter(2147483658L,
                        deviceObject.Connectors[0]);
                    if (paramNoRed != null && paramNoRed.Value == "0")
                    {
                        nx5000List.Add(deviceObject);
                    }
                }
            }
            foreach (var device in nx5000List)
            {
                // Each selected device must have at least one sub-object. If the first sub-object
                // has no sub-objects of its own, the CheckEthernetSlaves error is filed under the
                // device.
                var subguid = device.MetaObject.SubObjectGuids[0];
                var submodule = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, subguid);
                if (submodule.SubObjectGuids.Length == 0)
                {
                    var warningEthernet = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_CheckEthernetSlaves,
                        device.MetaObject.Name);
                    NotifyError(device.MetaObject.ObjectGuid, warningEthernet);
                }
            }

        }
    }
}
