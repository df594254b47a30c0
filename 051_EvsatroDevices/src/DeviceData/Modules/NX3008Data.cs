/*
 * Models a CPU module whose slot and power-budget rules depend on whether its rack has an NX8000
 * power supply connected, and which shapes the device library layout through a verifier.
 * SlotAllowed and CurrentConsumption both read Rack?.HasConnectedNX8000PowerSupply, so adding or
 * removing that supply changes where the CPU must sit and how it counts toward the budget. The
 * project-init and layout-switch Verify overloads rebuild the library layout through
 * PrepareLayout. The common-event overload adjusts blocking as devices are added or removed. The
 * compilation overload checks the slot, the task configuration and multi-rack licensing.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
  #region Namespaces.

  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Xml.Serialization;
  using _3S.ElreVia;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using Evsatro.DiagramEditor.Verifications;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.DeviceData.DevicesBase;
  using Evsatro.Devices.Verification;
  using Evsatro.Resources;
  #endregion

  [Serializable]
  public class NX3008Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents, IPowerSupply, IDeviceDataBase
  {
    #region Constructor(s).

    /// <summary>
    /// Initializes a new instance of the <see cref="NX3008Data" /> class.
    /// </summary>
    public NX3008Data()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NX3008Data" /> class.
    /// </summary>
    /// <param name="uniqueId">Unique identifier of the device.</param>
    /// <param name="configuration">PLC configuration.</param>
    public NX3008Data(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration)
    {
    }
    #endregion

    /// <summary>
    /// Constant override of the base connector module type, independent of any instance state.
    /// </summary>
    public override int CPUConnectorModuleType
    {
      get { return 63004; }
    }

    public override bool SupportNX8000
    {
      get
      {
        return true;
      }
    }

    [XmlIgnore]
    public override int SlotAllowed
    {
      get
      {
        // Returns 2 when the rack reports a connected NX8000 supply, otherwise 0. A null Rack also
        // yields 0, because the null-conditional gives null and null == true is false.
        return Rack?.HasConnectedNX8000PowerSupply == true ? 2 : 0;
      }
    }

    [XmlIgnore]
    public override int CurrentConsumption
    {
      get
      {
        // With an NX8000 supply present the CPU counts as 0. Otherwise the base value is negated,
        // so a base of 500 becomes -500. A null Rack takes the negated path.
        return Rack?.HasConnectedNX8000PowerSupply == true ? 0 : -base.CurrentConsumption;
      }
    }

    #region IVerifiableOnProjectInitOrLayoutSwitch Members.

    /// <summary>
    /// Project-init hook: the layout is prepared only when loaded is false, so nothing happens for
    /// a project that was loaded.
    /// </summary>
    public void Verify(IVerifier verifier,
      int projectHandle,
      bool loaded)
    {
      if (!loaded)
      {
        PrepareLayout(verifier);
      }
    }

    /// <summary>
    /// Layout-switch hook: always rebuilds the library layout, whatever editor view is visible.
    /// </summary>
    public void Verify(IVerifier verifier, _3S.ElreVia.Core.Views.IEditorView visibleEditorView)
    {
      PrepareLayout(verifier);
    }

    #endregion

    #region IVerifiableOnCommonEvents members.

    /// <summary>
    /// Only Added and Removed events with no Device attached are handled; any other event type
    /// leaves the library unchanged.
    /// </summary>
    public void Verify(IVerifier verifier, CommonObjectEventArgs e)
    {
      switch (e.EventType)
      {
        case CommonEventType.Added:
          if (e.Device == null)
          {
            if (e.ObjectId.Equals(UniqueId))
            {
              // Adding this CPU itself blocks band 43000 in the library.
              verifier.BlockLibraryBands(new int[] { 43000 }, true);
            }
            else if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
            {
              // A device whose identification id matches ProfibusDeviceId under ordinal comparison
              // re-evaluates blocking: the Profibus entry is blocked while the configuration holds
              // at least one Profibus.
              verifier.BlockLibraryDevices(new[] { ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
            }
          }

          break;
        case CommonEventType.Removed:
          if (e.Device == null)
          {
            if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
            {
              // On removal, the block flag is recomputed from the current Profibus count, so the
              // entry is unblocked when that count is 0.
              verifier.BlockLibraryDevices(new[] { ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
            }
            else if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
            {
              verifier.BlockLibraryDevices(new[] { ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
            }
          }

          break;
      }
    }

    #endregion

    #region IVerifiableOnCompilation Members.

    public override void Verify(IVerifier verifier, bool afterCompile)
    {
      if (afterCompile)
      {
        // After-compile calls return here without running the base verification either.
        return;
      }

      base.Verify(verifier, afterCompile);

      // Reported when the CPU has no rack or sits in a slot other than SlotAllowed. For example,
      // with an NX8000 supply connected it must be in slot 2, otherwise in slot 0. The message
      // carries the required slot and the rack number.
      if (Rack == null || RackSlot != SlotAllowed)
      {
        // Must be in the allowed slot.
        var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
        verifier.NotifyError(UniqueId, errorMessage);
      }

      DeviceHelper.VerifyHighPerformancePlcTaskConfig(this.GetStub(), IsRedundant);

      // More than one rack is an error unless the license allows bus expansion.
      if (GetNumberOfRacks() > 1 && !AP.Deps.LicenseFeatures.IsBusExpansionAllowed())
      {
        verifier.NotifyError(UniqueId, Strings.NXData_NoMultipleRacks);
      }
    }

    #endregion

    #region Private Methods.

    private void PrepareLayout(IVerifier verifier)
    {
      // The reset comes first so that blocks from earlier calls are cleared. The method then
      // blocks bands 43000 and 49200 and sets the Profibus block from the current count.
      verifier.ResetLibraryLayout();

      verifier.BlockLibraryBands(new[] { 43000, 49200 }, true);

      var numberOfRacks = GetNumberOfRacks() > 0;

      verifier.BlockLibraryDevices(new[] { ProfibusDeviceId }, GetNumberOfProfibusInConfiguration() > 0);
    }
    #endregion
  }
}
