/*
 * Checks Profibus head devices before compile when cluster redundancy is enabled. Heads are all
 * devices whose identification matches type 33. Each head goes through three independent checks,
 * and each check can add its own message. A warning is added when DPV1 is enabled but the device
 * does not support it under redundancy. An error is added when a PO5065 or PO5064 with DPV1 has
 * master fault disabled. Another error is added when the watchdog time computed from Fact1 and
 * Fact2 is below 2000.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Verifications;
using CodeBase.Extensions;
using CodeObject;
using System.Collections.Generic;
using System.Linq;
using Evsatro.DiagramEditor;
using static Evsatro.DiagramEditor.AP;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.ProfibusReflections;

namespace Evsatro.DiagramEditor.Verifications.Profibus.ProfibusHeadsVerifier
{
  using IVerifyContext = CdsObjectsHelper.Verifications.IVerifyContext;
  [TypeGuid("{2A8F5CBE-AAA9-4716-B930-9286E78A7FA3}")]
  public sealed class ProfibusHeadsVerifier : IOnBeforeCompileVerifier
  {
    public void VerifyBeforeCompile(IVerifyContext context)
    {
      // Without cluster redundancy, no head is examined.
      if (!Deps.RedundancyHelper.IsClusterRedundancyEnabledFrom(context.Finder.ReferenceStub))
      {
        return;
      }

      List<IDeviceObject> profibusHeads = GetProfibusHeads(context);
      if (profibusHeads.Count <= 0)
      {
        return;
      }

      foreach (IDeviceObject profibusHead in profibusHeads)
      {
        VerifyDPV1InRedundantProjects(profibusHead, context);
        VerifyProfibusMasterFaultInPo506x(profibusHead, context);
        VerifyMinimumWatchdog(profibusHead, context);
      }
    }

    private void VerifyDPV1InRedundantProjects(IDeviceObject profibusHead, IVerifyContext context)
    {
      // This produces a warning, not an error, so compilation is not blocked by it.
      var isDpv1Enabled = ProfibusHelper.GetProfibusDpv1Status(profibusHead);
      var isDpv1Supported = ProfibusHelper.IsDpv1RedundancySupportedFromDevice(profibusHead);
      if (isDpv1Enabled && !isDpv1Supported)
      {
        context.Messager.Add(ObjectRef.ToObjectRef(profibusHead), Severity.Warning, Strings.DPV1_NotSupported, profibusHead.MetaObject.Name);
      }
    }

    private void VerifyProfibusMasterFaultInPo506x(IDeviceObject profibusHead, IVerifyContext context)
    {
      // This check applies only to PO5065 and PO5064 heads that have DPV1 enabled.
      if (!ProfibusHelper.IsPO5065OrPO5064(profibusHead.DeviceIdentification))
      {
        return;
      }

      if (!ProfibusHelper.GetProfibusDpv1Status(profibusHead))
      {
        return;
      }

      if (ProfibusHelper.ProfibusMasterFaultIsDisabled(profibusHead))
      {
        context.Messager.Add(ObjectRef.ToObjectRef(profibusHead), Severity.Error, Strings.MasterFaultSustainTimeDisabledError, profibusHead.MetaObject.Name, profibusHead.DeviceIdentification.Id);
      }
    }

    private void VerifyMinimumWatchdog(IDeviceObject profibusHead, IVerifyContext context)
    {
      // Heads for which the helper does not enforce a minimum watchdog are skipped.
      if (!ProfibusHelper.ShouldEnforceMinProfibusWatchdogTime(profibusHead.ToStub()))
      {
        return;
      }

      var connector = profibusHead.Connectors.GetConnector("Common.DP");
      var parameter = connector.HostParameterSet.GetParameter(SlaveParams.SlavePrmData.Id);

      // Both factors are read as text sub-elements of the slave parameter data.
      var fact1Parsed = int.TryParse(parameter.SubElements[SlavePrmDataComponents.Fact1.Name].Value, out var fact1);
      var fact2Parsed = int.TryParse(parameter.SubElements[SlavePrmDataComponents.Fact2.Name].Value, out var fact2);

      // If either factor is not an integer, the watchdog check is silently skipped.
      if (fact1Parsed && fact2Parsed)
      {
        var actualWatchdogTime = ProfibusHelper.GetWatchdogTime(fact1, fact2);
        // A computed time of exactly 2000 passes; only smaller values are reported.
        if (actualWatchdogTime < 2000)
        {
          context.Messager.Add(ObjectRef.ToObjectRef(profibusHead), Severity.Error, Strings.MinRedundantProfibusWdTimeForMultiNetworkError, profibusHead.MetaObject.Name, profibusHead.DeviceIdentification.Id);
        }
      }
    }

    private List<IDeviceObject> GetProfibusHeads(IVerifyContext context)
    {
      // Every device stub is converted to a device object before its identification is tested.
      return context.Finder.GetAllDevices().Select(stub => stub.To<IDeviceObject>(false))
                                           .Where(dev => dev.DeviceIdentification.IsDevice(33))
                                           .ToList();
    }
  }
}
