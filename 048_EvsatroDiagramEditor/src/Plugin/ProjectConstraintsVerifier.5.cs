/*
 * Checks a device project for configuration conflicts around redundant communication modules and
 * Ethernet settings, and reports each conflict through NotifyError, usually linking the offending
 * device with SetMessageData. The two redundancy checks follow the same path. First they collect
 * modules whose first connector has Redundancy set to "1". Then they look for each module's
 * partner: another module of the matching kind whose Slots value equals the module's own Slots
 * plus the Slots of a newly constructed NX5001 or NX5000. Finally they compare the pair's
 * backplane placement, card type, addresses and sub-objects. The Profibus check runs only in the
 * Advanced and Professional license operation modes, while the Ethernet checks also cover missing
 * NX5000 slaves and DHCP conflicting with NIC teaming or Modbus TCP head CPUs. Each method reads
 * the project afresh from the handle it is given.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ProjectConfiguration;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;

namespace Evsatro.DiagramEditor.Plugin;

public partial class ProjectConstraintsVerifier : IVerifier
{
    /// <summary>
    /// Validates every redundant NX5001 module and its partner Profibus master. Most errors are
    /// keyed to the CPU device's object guid, and SetMessageData then links them to the module
    /// concerned. Checking goes on after an error, so one module can collect several messages.
    /// </summary>
    private void VerifyRedundancyProfibus(int projectHandle)
    {
        // Set together with each addition to nx5001List, so it is true exactly when the list is
        // non-empty; it serves only the early return below.
        var redundancyExists = false;
        var nx5001List = new List<IDeviceObject>();

        foreach (var deviceObject in projectHandle.FindAllObjects<IDeviceObject>())
        {
            // Skips anything that is not an NX5001 or whose first connector's Redundancy value is
            // not exactly the string "1".
            if (deviceObject.DeviceIdentification.Id != NX5001.DeviceIdentificationId ||
                ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Redundancy, deviceObject.Connectors[0])
                    .Value != "1") continue;

            redundancyExists = true;
            nx5001List.Add(deviceObject);
        }

        // With no redundant NX5001, nothing is reported, not even the license error below.
        if (!redundancyExists) return;

        // Only the Advanced and Professional operation modes run the pair checks. Any other mode
        // reports one error with Guid.Empty and no linked device, however many redundant modules
        // exist.
        if (SoftwareInformation.Instance.License.ProductCode.OperationMode == "Advanced" ||
            SoftwareInformation.Instance.License.ProductCode
                .OperationMode == "Professional")
        {
            foreach (var nx5001 in nx5001List)
            {
                // Despite the name, this is the first connector itself; all five parameters below
                // are read from it.
                var connectorParameterGuids = nx5001.Connectors[0];

                var slots =
                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Slots, connectorParameterGuids);

                var rackAdrMain =
                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid
                        .RackAdrMain, connectorParameterGuids);

                var redundancy =
                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid
                        .Redundancy, connectorParameterGuids);

                var rackAdrRed =
                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid
                        .RackAdrRed, connectorParameterGuids);

                var slotRed =
                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid
                        .SlotRed, connectorParameterGuids);

                // Repeats the collection filter on the same connector and parameter, so listed
                // modules pass it.
                if (redundancy.Value == "1")
                {
                    // The cast requires FindDevice to return a ModuleDataBase; any other type
                    // throws InvalidCastException, and a null result fails at the RackSlot read.
                    var module = (ModuleDataBase)Configuration
                        .FindDevice(nx5001.MetaObject.ObjectGuid, nx5001.MetaObject.ProjectHandle);

                    // A disabled module, or one whose RackSlot is 0, gets the backplane message,
                    // but the partner search still runs for it.
                    if (nx5001.Disable || module.RackSlot == 0)
                    {
                        var msg = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.ProjectConstraintsVerifier_Profius_Backplane,
                            nx5001.MetaObject.Name);

                        var message = NotifyError(nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject.ObjectGuid,
                            msg);

                        SetMessageData(message, nx5001);
                    }

                    // The partner search sets foundArea and targetDeviceObject together; the null
                    // check further down therefore only guards the nullable type.
                    IDeviceObject? targetDeviceObject = null;
                    var foundArea = false;

                    // Scans the whole project once per redundant module, so the cost grows with
                    // redundant modules times devices.
                    foreach (var objByType in nx5001.MetaObject.ProjectHandle.FindAllObjects<IDeviceObject>())
                    {
                        // Excludes the module itself and any device whose categories do not mark
                        // it as a Profibus master.
                        if (objByType.MetaObject.ObjectGuid == nx5001.MetaObject.ObjectGuid
                            || !ProfibusHelper.IsProfibusMaster(objByType.DeviceInfo.Categories)) continue;

                        var key = ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Slots,
                            objByType.Connectors[0]);

                        // The partner must sit exactly one NX5001 width further on: if this
                        // module's Slots were "4" and NX5001's Slots were 2, only a master with
                        // Slots "6" matches. Both values are parsed with the invariant culture,
                        // and a non-numeric value throws FormatException out of this method.
                        if (int.Parse(slots.Value, CultureInfo.InvariantCulture) + (int)new NX5001().Slots !=
                            int.Parse(key.Value, CultureInfo.InvariantCulture)) continue;

                        // The loop does not stop here, so when several masters match, the last one
                        // enumerated becomes the partner.
                        foundArea = true;
                        targetDeviceObject = objByType;
                    }

                    // With no master at the expected slot, the module is reported as lacking its
                    // second module, and the pair checks are skipped.
                    if (!foundArea)
                    {
                        var msg = string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.ProjectConstraintsVerifier_Profius_TwoModules,
                            nx5001.MetaObject.Name);

                        var message = NotifyError(nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject.ObjectGuid,
                            msg);

                        SetMessageData(message, nx5001);
                    }
                    else if (foundArea)
                        if (targetDeviceObject != null)
                        {
                            // Same cast rule as for the module itself: the partner must resolve to
                            // a ModuleDataBase.
                            var targetModule = (ModuleDataBase)Configuration.FindDevice(
                                targetDeviceObject.MetaObject.ObjectGuid,
                                targetDeviceObject.MetaObject.ProjectHandle);

                            // Backplane check for the partner. The message names the partner but
                            // is still linked to the NX5001 through SetMessageData.
                            if (targetDeviceObject.Disable || targetModule.RackSlot == 0)
                            {
                                var msg = string.Format(
                                    CultureInfo.InvariantCulture,
                                    Strings.ProjectConstraintsVerifier_Profius_Backplane,
                                    targetDeviceObject.MetaObject.Name);

                                var message =
                                    NotifyError(
                                        nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                            .ObjectGuid,
                                        msg);

                                SetMessageData(message, nx5001);
                            }
                            // The partner's parameters are read from its first connector, matching
                            // how the module's own were read.
                            var
                                slots2 =
                                    ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Slots,
                                        targetDeviceObject.Connectors[0]);

                            var rackAdrMain2 =
                                ParameterHelper.GetConnectorParameter((long)
                                    ModuleConnectorParameterGuid.RackAdrMain, targetDeviceObject.Connectors[0]);

                            var
                                redundancy2 =
                                    ParameterHelper.GetConnectorParameter((long)
                                        ModuleConnectorParameterGuid.Redundancy, targetDeviceObject.Connectors[0]);

                            var rackAdrRed2 =
                                ParameterHelper.GetConnectorParameter((long)
                                    ModuleConnectorParameterGuid.RackAdrRed, targetDeviceObject.Connectors[0]);

                            var
                                slotRed2 =
                                    ParameterHelper.GetConnectorParameter((long)
                                        ModuleConnectorParameterGuid.SlotRed, targetDeviceObject.Connectors[0]);

                            var cardType2 = ParameterHelper.GetConnectorParameter((long)
                                ModuleConnectorParameterGuid.CardType, targetDeviceObject.Connectors[0]);

                            // The detailed pair checks run only when the partner's own Redundancy
                            // is "0". A partner with "1" or any other value passes without further
                            // checks.
                            if (redundancy2.Value == "0")
                            {
                                // The partner's card type must be exactly "1"; otherwise the
                                // TwoSlots message lists both slot values and the NX5001 name.
                                if (cardType2.Value != "1")
                                {
                                    var msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                        slots.Value,
                                        slots2.Value,
                                        nx5001.MetaObject.Name);

                                    var message =
                                        NotifyError(
                                            nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                                .ObjectGuid,
                                            msg);

                                    SetMessageData(message, nx5001);
                                }
                                // The main rack address must match the module's. Each of the next
                                // three mismatches raises the same TwoSlots text separately, so a
                                // pair wrong on card type and all three addresses yields four
                                // identical messages.
                                if (rackAdrMain2.Value != rackAdrMain.Value)
                                {
                                    var msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                        slots.Value,
                                        slots2.Value,
                                        nx5001.MetaObject.Name);

                                    var message =
                                        NotifyError(
                                            nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                                .ObjectGuid,
                                            msg);

                                    SetMessageData(message, nx5001);
                                }
                                // The redundant rack address must also match between module and
                                // partner.
                                if (rackAdrRed2.Value != rackAdrRed.Value)
                                {
                                    var msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                        slots.Value,
                                        slots2.Value,
                                        nx5001.MetaObject.Name);

                                    var message =
                                        NotifyError(
                                            nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                                .ObjectGuid,
                                            msg);

                                    SetMessageData(message, nx5001);
                                }

                                // The redundant slot value must also match between module and
                                // partner.
                                if (slotRed2.Value != slotRed.Value)
                                {
                                    var msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                        slots.Value,
                                        slots2.Value,
                                        nx5001.MetaObject.Name);

                                    var message =
                                        NotifyError(
                                            nx5001.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                                .ObjectGuid,
                                            msg);

                                    SetMessageData(message, nx5001);
                                }

                                // The partner must have no sub-objects of its own. This error
                                // names the partner, uses the partner project's CPU guid and links
                                // the message to the partner rather than to the NX5001.
                                if (targetDeviceObject.MetaObject.SubObjectGuids.Length != 0)
                                {
                                    var msg =
                                        string.Format(CultureInfo.InvariantCulture,
                                            Strings.ProjectConstraintsVerifier_Profius_Right_Side,
                                            targetDeviceObject.MetaObject.Name);

                                    var message = NotifyError(
                                        targetDeviceObject.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                            .ObjectGuid,
                                        msg);

                                    SetMessageData(message, targetDeviceObject);
                                }
                            }
                        }
                }
            }
        }
        else
        {
            // A single error with an empty guid and no SetMessageData call, so no device is linked
            // to it.
            NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_BasicVersionProfibusRedundancyError);
        }
    }

    /// <summary>
    /// Ethernet counterpart of the Profibus check for modules that HasNX5000 reports. It has no
    /// license gate. Beyond the backplane checks, the partner is checked only for card type and for
    /// children under its first sub-object; rack addresses are not compared.
    /// </summary>
    private void VerifyRedundancyEthernet(int projectHandle)
    {
        var redundancyExists = false;
        var nx5000List = new List<IDeviceObject>();

        foreach (var obj in projectHandle.FindAllObjects<IDeviceObject>())
        {
            // Collects only NX5000-bearing devices whose first connector's Redundancy is exactly
            // "1".
            if (obj.HasNX5000() &&
                ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Redundancy, obj.Connectors[0]).Value == "1")
            {
                redundancyExists = true;
                nx5000List.Add(obj);
            }
        }

        // Without any redundant NX5000, the method reports nothing.
        if (!redundancyExists) return;
        foreach (var ethDevice in nx5000List)
        {
            var connectorParameterGuids = ethDevice.Connectors[0];

            var slots =
                ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Slots, connectorParameterGuids);

            var redundancy =
                ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid
                    .Redundancy, connectorParameterGuids);

            // Repeats the collection filter, so listed devices pass it.
            if (redundancy.Value != "1") continue;

            // FindDevice must yield a ModuleDataBase, or the cast throws.
            var module = (ModuleDataBase)Configuration.FindDevice(ethDevice.MetaObject.ObjectGuid,
                ethDevice.MetaObject.ProjectHandle);

            // A disabled device, or one with RackSlot 0, gets the backplane message, and the
            // partner search still follows.
            if (ethDevice.Disable || module.RackSlot == 0)
            {
                var msg = string.Format(CultureInfo.InvariantCulture,
                    Strings.ProjectConstraintsVerifier_Profius_Backplane,
                    ethDevice.MetaObject.Name);

                var message =
                    NotifyError(ethDevice.MetaObject.ProjectHandle.GetCpuDevice().MetaObject.ObjectGuid, msg);

                SetMessageData(message, ethDevice);
            }

            IDeviceObject? targetDeviceObject = null;
            var foundArea = false;
            // Partner candidates are other NX5000-bearing devices only; the device itself is
            // skipped by guid.
            foreach (IDeviceObject objByType in ethDevice.MetaObject.ProjectHandle.FindAllObjects<IDeviceObject>())
            {
                if (objByType.MetaObject.ObjectGuid == ethDevice.MetaObject.ObjectGuid
                    || !objByType.HasNX5000()) continue;
                var outSlots = ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.Slots,
                    objByType.Connectors[0]);

                // Same slot arithmetic as the Profibus check, but with NX5000's Slots. For
                // example, if this device's Slots were "3" and NX5000's Slots were 1, the partner
                // must have Slots "4". Non-numeric values throw FormatException.
                if (int.Parse(slots.Value, CultureInfo.InvariantCulture) +
                    (int)new NX5000().Slots !=
                    int.Parse(outSlots.Value, CultureInfo.InvariantCulture)) continue;
                // There is no break, so the last matching device found becomes the partner.
                foundArea = true;
                targetDeviceObject = objByType;
            }

            // No device at the expected slot means the redundant module is reported as missing its
            // second module.
            if (!foundArea)
            {
                var msg = string.Format(CultureInfo.InvariantCulture,
                    Strings.ProjectConstraintsVerifier_Profius_TwoModules,
                    ethDevice.MetaObject.Name);

                var message =
                    NotifyError(ethDevice.MetaObject.ProjectHandle.GetCpuDevice().MetaObject.ObjectGuid,
                        msg);

                SetMessageData(message, ethDevice);
            }
            else if (foundArea)
                if (targetDeviceObject != null)
                {
                    // The partner must also resolve to a ModuleDataBase.
                    var targetModule = (ModuleDataBase)Configuration.FindDevice(
                        targetDeviceObject.MetaObject.ObjectGuid,
                        targetDeviceObject.MetaObject.ProjectHandle);

                    // Partner backplane failure is reported under the partner's name but linked to
                    // ethDevice.
                    if (targetDeviceObject.Disable || targetModule.RackSlot == 0)
                    {
                        var msg = string.Format(CultureInfo.InvariantCulture,
                            Strings.ProjectConstraintsVerifier_Profius_Backplane,
                            targetDeviceObject.MetaObject.Name);

                        var message =
                            NotifyError(ethDevice.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                .ObjectGuid, msg);

                        SetMessageData(message, ethDevice);
                    }

                    var slots2 =
                        ParameterHelper.GetConnectorParameter(
                            (long)ModuleConnectorParameterGuid.Slots, targetDeviceObject.Connectors[0]);

                    var redundancy2 =
                        ParameterHelper.GetConnectorParameter(
                            (long)ModuleConnectorParameterGuid.Redundancy, targetDeviceObject.Connectors[0]);

                    var cardType2 = ParameterHelper.GetConnectorParameter((long)
                        ModuleConnectorParameterGuid.CardType, targetDeviceObject.Connectors[0]);

                    // As in the Profibus check, the partner's card type and sub-objects are
                    // checked only when its Redundancy is "0".
                    if (redundancy2.Value == "0")
                    {
                        // A partner card type other than "1" gets the TwoSlots message with both
                        // slot values.
                        if (cardType2.Value != "1")
                        {
                            var msg = string.Format(
                                CultureInfo.InvariantCulture,
                                Strings.ProjectConstraintsVerifier_Profius_TwoSlots,
                                slots.Value,
                                slots2.Value,
                                ethDevice.MetaObject.Name);

                            var message =
                                NotifyError(
                                    ethDevice.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                        .ObjectGuid,
                                    msg);

                            SetMessageData(message, ethDevice);
                        }

                        // Reads the partner's first sub-object through ObjectMgr and casts it to
                        // IExplicitConnector, then errors if that connector has any sub-objects.
                        // The partner must have at least one sub-object, since indexing an empty
                        // array throws IndexOutOfRangeException.
                        if (((IExplicitConnector)ObjectMgr.GetObjectToRead(targetDeviceObject.MetaObject.ProjectHandle,
                                targetDeviceObject.MetaObject.SubObjectGuids[0]).Object).MetaObject.SubObjectGuids.Length != 0)
                        {
                            var msg = string.Format(CultureInfo.InvariantCulture,
                                Strings.ProjectConstraintsVerifier_Profius_Right_Side,
                                targetDeviceObject.MetaObject.Name);

                            var message = NotifyError(
                                targetDeviceObject.MetaObject.ProjectHandle.GetCpuDevice().MetaObject
                                    .ObjectGuid,
                                msg);

                            SetMessageData(message, targetDeviceObject);
                        }
                    }
                }
        }
    }

    /// <summary>
    /// Reports each NX5000-bearing device with card type "0" whose first sub-object has no
    /// children. Errors are keyed to the device's own guid rather than the CPU's, and no message
    /// data is linked.
    /// </summary>
    private void VerifyEthernetSubModules(int projectHandle)
    {
        var nx5000List = new List<IDeviceObject>();

        foreach (var obj in projectHandle.FindAllObjects<IDeviceObject>())
        {
            if (!obj.HasNX5000()) continue;

            var cardType = ParameterHelper.GetConnectorParameter((long)ModuleConnectorParameterGuid.CardType, obj.Connectors[0]);
            // A missing CardType parameter skips the device, as does any value other than exactly
            // "0".
            if (cardType == null || cardType.Value != "0") continue;

            nx5000List.Add(obj);
        }

        foreach (var obj in nx5000List)
        {
            // The first sub-object is the one inspected, so a device with no sub-objects throws
            // IndexOutOfRangeException here.
            var guid = obj.MetaObject.SubObjectGuids[0];

            var slotObj = ObjectMgr.GetObjectToRead(projectHandle, guid);

            // An empty child list under that first sub-object raises the CheckEthernetSlaves
            // message with the device name.
            if (slotObj.SubObjectGuids.Length == 0)
                NotifyError(obj.MetaObject.ObjectGuid,
                    string.Format(CultureInfo.InvariantCulture,
                        Strings.ProjectConstraintsVerifier_CheckEthernetSlaves,
                        obj.MetaObject.Name));
        }
    }

    /// <summary>
    /// Checks each Ethernet connector of the project's CPU for DHCP used together with NIC teaming,
    /// or DHCP in a project that has a Modbus TCP head CPU.
    /// </summary>
    private void VerifyEthernetDhcpSettings(int projectHandle)
    {
        var cpu = projectHandle.GetCpuDevice();
        var connectors = cpu.EthernetConnectors();

        foreach (var connector in connectors)
        {
            var ethDhcp = ParameterHelper.GetConnectorParameter((long)EthernetSettings.UseDHCP, connector);
            // A missing UseDHCP parameter counts as DHCP off. bool.Parse accepts "True" or "False"
            // in any case, with surrounding whitespace, and throws FormatException on other text.
            if (ethDhcp != null && bool.Parse(ethDhcp.Value))
            {
                var teaming = ParameterHelper.GetConnectorParameter((long)EthernetSettings.NicTeaming, connector);
                // NIC teaming is checked only on DHCP-enabled connectors, under the same parse
                // rules; a missing parameter means no teaming.
                if (teaming != null && bool.Parse(teaming.Value))
                {
                    NotifyError(connector.MetaObject.ObjectGuid,
                        Strings.ProjectConstraintsVerifier_IfDHCPAndNICTeaming);
                }

                // This check does not depend on the connector, so the Modbus message repeats once
                // for every DHCP-enabled connector. The CPU name is passed along with the message
                // text.
                if (Specials.ModbusTcpHeads.Helper.HasModbusTcpHeadCpu(projectHandle))
                {
                    NotifyError(connector.MetaObject.ObjectGuid,
                        Strings.ProjectConstraintsVerifier_NoDhcpForModbusHeads, cpu.DeviceInfo.Name);
                }
            }
        }
    }
}
