using System;
using System.Linq;
using CodeBase.Enuns;
using CodeObject;
using Utility.Xml;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;

namespace Evsatro.DiagramEditor.Diagnostic {
  public static class DiagnosticAddressFinder {
    /// <summary>
    /// Bytes added past the start of the standard range when no existing diagnostics fall inside
    /// it.
    /// </summary>
    const int MemoryGap = 2000;

    /// <summary>
    /// Finds the next free diagnostic address where the next variable can be assigned.
    /// The default QB5009 (in configuration's cpu) and QB8000 (used by ECDev870 and EDC300, 
    /// both called as switch with prefix '870') addresses will be not considered as free.
    /// The devices with QB8000 start address are located in the last bytes of the address space.
    /// At least 2000 bytes of unallocated memory space must separate the areas 
    /// used for diagnostics from the rest.
    /// </summary>
    public static int FindNextFreeAddress(DeviceDataBase deviceData) {
      var moduleIsOutputSwitch = Evsatro.Devices.DeviceCategories.HasCategory(deviceData.DeviceObject.DeviceInfo.Categories, 
                                                                          (int)DeviceType.PLC_device_output_switch);
      // Output switch modules always use their own fixed diagnostic start address.
      if (moduleIsOutputSwitch) {
        return deviceData.DiagInfo.Start.Address;
      }

      IMetaObjectStub deviceStub = Stubber.ToStub(deviceData.DeviceObject);
      //Retrieve the range that should be used as reference
      IecVariableRange range;
      // Redundant allocation never inserts the gap; only the standard range does.
      if (ShouldAllocateInRedundantArea(deviceStub))
      {
        var redundancyRange = GetRedundantDiagnosticsRange(deviceStub);
        return FindNextFreeAddressInRange(deviceData, redundancyRange);
      }
      else
      {
        range = GetStandardDiagnosticsRange(deviceData);
        return FindNextFreeAddressInRange(deviceData, range, insertGap:true);
      }
    }

    private static bool ShouldAllocateInRedundantArea(IMetaObjectStub devStub)
    {
      bool isRedundancyActive = false;
      if (BehavioralHooks.Singleton.IsWizard)
      {
        var redundancyInfo = AP.Deps.TargetWizardMonitor.WizardXmlProvider.WizardXml;
        isRedundancyActive = redundancyInfo.GetAttributeEnumByXPath("Nexto/Redundancy/@Type", default(RedundancyInfoEnum)) == RedundancyInfoEnum.ClusterRedundant;
      }
      else
      {
        isRedundancyActive = AP.Deps.RedundancyHelper.IsClusterRedundancyEnabledFrom(devStub);
      }
      bool shouldAllocate = AP.Deps.RedundantDeviceConstraints.ShouldAllocateInRedundantArea(devStub);
      return isRedundancyActive && shouldAllocate;
    }

    private static IecVariableRange GetRedundantDiagnosticsRange(IMetaObjectStub referenceStub)
    {
      return AP.Deps.RedundantAreaAddressProvider.GetRedundantAreaAddress(referenceStub).RedundancyQMemoryOffsetDiag;
    }

    private static IecVariableRange GetStandardDiagnosticsRange(DeviceDataBase deviceData)
    {
       // The standard range starts one byte after the output switch's diagnostics, or at the
       // start of the output area when there is no switch. SingleOrDefault throws when there are
       // several switches.
       int startAddress = deviceData.Configuration.GetDevicesByCategory((int)DeviceType.PLC_device_output_switch).SingleOrDefault()?.DiagInfo.EndAddress+1 ?? 0;
      // This value is the output size minus the start, used as the range end.
      int endAddress = deviceData.Configuration.Target.OutputSize - startAddress;
      return new IecVariableRange('Q', 'B', startAddress, endAddress);
    }

    private static int FindNextFreeAddressInRange(DeviceDataBase deviceData,
                                                  IecVariableRange variableRange,
                                                  bool insertGap = false)
    {
      int defaultStartAddress = variableRange.Start.Address;

      int nextFreeAddress = defaultStartAddress;
      var addressIsInRange = false;


      // The result ends up beyond the highest diagnostics end of every device that falls inside
      // the range; CPUs and devices without diagnostics are skipped.
      foreach (DeviceDataBase otherDevice in deviceData.Configuration) {
        var noDiagInfo = otherDevice.DiagInfoSize == 0 || otherDevice.DiagInfo == null;
        if (noDiagInfo || otherDevice is CpuDataBase)
          continue;

        //Some target/protocol combinations defines which address ranges should be used for diagnostics.
        //E.g. Nexto guarantee, that variables with diagnostics are allocated on QVar[0..4999,8000..65534] area.
        if (variableRange.Contains(otherDevice.DiagInfo.End)) {
          addressIsInRange = true;
          nextFreeAddress = GetHigherAddress(otherDevice, nextFreeAddress);
        }
      }

      // Example: a start of 100 with no devices in range gives 2100.
      if (insertGap && !addressIsInRange)
        nextFreeAddress += MemoryGap;

      return nextFreeAddress;
    }

    private static int GetHigherAddress(DeviceDataBase device, int address) {
      var startAddress = device.DiagInfo.Start.Address;
      var endAddress = device.DiagInfo.End.Address;

      // Profibus masters reserve only their internal diagnostic size from their start, not their
      // full declared end.
      if (ProfibusHelper.IsProfibusMaster(device.DeviceObject.DeviceInfo.Categories)) {
        int profibusMasterDiagSize = ProfibusHelper.GetInternalDiagnosticsSizeMaster(device.DeviceObject);
        return Math.Max(address, startAddress + profibusMasterDiagSize);
      }

      // Never moves backwards; the candidate only grows.
      return Math.Max(address, endAddress + 1);
    }
  }
}
