/*
 * Checks before compile that the diagnostic area of each PLC device lies in the correct part of
 * the Q output memory. The check runs only when a high-performance PLC has cluster redundancy
 * enabled. VerifyDiagnosticAddressesInRedundancy builds two byte ranges: the redundant one comes
 * from the redundant-area provider, and the non-redundant one is derived from the output size that
 * GetMemoryTotalSize reads from target settings. For each device, the redundancy constraints
 * choose which range applies. If the device's DiagInfo range does not fit inside it, an error
 * names the device and the expected bounds.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CdsObjectsHelper.Verifications;
using CodeObject;
using static Evsatro.DiagramEditor.AP;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Modules.Modbus;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor.Verifications.DiagnosticAddresses
{
  using IVerifyContext = CdsObjectsHelper.Verifications.IVerifyContext;
  [TypeGuid("{203D2053-F07A-4432-930F-F6A8FBA84777}")]
  public sealed class DiagnosticAddressesVerifier : IOnBeforeCompileVerifier
  {
    public void VerifyBeforeCompile(IVerifyContext context)
    {
      VerifyDiagnosticAddressesInRedundancy(context);
    }

    private void VerifyDiagnosticAddressesInRedundancy(IVerifyContext context)
    {
      var referenceStub = context.Finder.ReferenceStub;
      var isPLCSeries310 = CoDeSysDeviceHelper.IsHighPerformancePlc(referenceStub);
      var isClusterRedundancyEnabled = Deps.RedundancyHelper.IsClusterRedundancyEnabledFrom(referenceStub);

      // If either condition is false, the method returns without adding any message.
      if (!isPLCSeries310 || !isClusterRedundancyEnabled)
      {
        return;
      }

      var redundantAreaAddress = Deps.RedundantAreaAddressProvider.GetRedundantAreaAddress(referenceStub);
      var redundancyQMemoryLimit = redundantAreaAddress.RedundancyQMemoryLimit;
      // The non-redundant range starts at the redundancy limit and ends at the output size minus
      // that limit. For example, an output size of 1000 and a limit of 400 give the byte range 400
      // to 600.
      var maximumQMemoryPosition = GetMemoryTotalSize(referenceStub) - redundancyQMemoryLimit;
      var redundantAreaRange = redundantAreaAddress.RedundancyQMemoryOffsetDiag;
      var nonRedundantAreaRange = new IecVariableRange('Q', 'B', redundancyQMemoryLimit, maximumQMemoryPosition);

      foreach (var device in referenceStub.GetPlcDevicesFrom())
      {
        IecVariableRange diagInfoRange;
        var deviceData = Configuration.FindDevice(device);
        // Devices with no configuration data or no diagnostic range are skipped.
        if (deviceData?.DiagInfo == null)
        {
          continue;
        }

        diagInfoRange = deviceData.DiagInfo;

        // Modbus mapping data whose IsModbusDevice is false is skipped, even though it carries a
        // diagnostic range.
        if (deviceData is ModbusMappingData modbusDeviceData && !modbusDeviceData.IsModbusDevice)
        {
          continue;
        }

        var shouldAllocateInRedundantArea = Deps.RedundantDeviceConstraints.ShouldAllocateInRedundantArea(device);
        var rangeToCompare = shouldAllocateInRedundantArea ? redundantAreaRange : nonRedundantAreaRange;
        if (!IsContainedInRange(rangeToCompare, diagInfoRange))
        {
          var error = shouldAllocateInRedundantArea ? Strings.DiagnosticsOutsideRedundantArea_Error : Strings.DiagnosticsOutsideNonRedundantArea_Error;
          // The message receives the device name and the start and end of the range the device was
          // expected to fit in.
          context.Messager.Add(ObjectRef.ToObjectRef(device), Severity.Error, error, device.Name, rangeToCompare.Start, rangeToCompare.End);
        }
      }

      // Both ends are inclusive. With an allowed range of 400 to 600, a diagnostic range of 400 to
      // 600 passes and 399 to 600 fails.
      bool IsContainedInRange(IecVariableRange rangeA, IecVariableRange rangeB)
      {
        return rangeB.Start >= rangeA.Start && rangeB.End <= rangeA.End;
      }
    }

    /// <summary>
    /// Looks up the PLC's target settings by its device identification and returns the integer
    /// "memory-layout\output-size" setting from them.
    /// </summary>
    private int GetMemoryTotalSize(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub)
    {
      var plcDeviceStub = AP.NextoSystem.GetTargetDeviceFrom(referenceStub);
      var plcDeviceIdentification = plcDeviceStub.GetDeviceIdentification();
      var targetSettings = Deps.TargetSettingsManager.Settings.GetTargetSettingsById(plcDeviceIdentification);
      return AP.TargetSettingsProvider.GetSetting("memory-layout\\output-size").GetIntValue(targetSettings);
    }
  }
}
