/*
 * Wizard page for choosing how many PROFIBUS and Ethernet expansion modules to add, checked
 * against the free space in the rack. The device descriptions for both modules are resolved
 * lazily. A missing description hides that choice, and the page is empty when both are missing.
 * Free space is RackSlots minus the CPU, an external power supply and a redundancy module, then
 * minus each choice's modules in turn, PROFIBUS first. A choice that overruns the space gets an
 * ErrorProvider message. CheckSlotsUse runs when RackSlots is set, on UpdateControlsState and on
 * every module count change, so set the sizes, PlcIdentification and redundancy flags before
 * RackSlots.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using Key;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Wizard;
using Evsatro.Devices.Wizard.NetworkChoices;
using Evsatro.DiagramEditor.Wizard;
using NetworkType = Evsatro.DiagramEditor.Wizard.NetworkType;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Wizard.NetworkChoices;
using Strings=Evsatro.Resources.Strings;

namespace Evsatro.Forms.Wizard
{
  public class NetworkExpansionConfigurationControl : UserControl, IWizardPage, IHardwareConfig
  {
    private bool _hasError;
    private bool _hasProfibusModule;
    private bool _hasEthernetModule;
    private int _rackSlots;
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private Label label1;
    private NetworkChoice profibusNetwork;
    private NetworkChoice ethNetwork;
    private ErrorProvider errorProvider;
    /// <summary>
    /// Resolved on first use to the newest matching device description, or null when none is found;
    /// that null hides the matching choice.
    /// </summary>
    private readonly Lazy<IDeviceDescription> lazyEthernetDevDesc = new Lazy<IDeviceDescription>(() => CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, NX5000.DeviceIdentificationId));
    private readonly Lazy<IDeviceDescription> lazyProfibusDevDesc = new Lazy<IDeviceDescription>(() => CoDeSysDeviceHelper.GetNewestDeviceDescription(32, NX5001.DeviceIdentificationId));

    public NetworkExpansionConfigurationControl()
    {
      InitializeComponent();
      // In the designer, no license or device lookups are made.
      if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
        return;
      // In Lite mode both choices are disabled; PROFIBUS is then also hidden, while Ethernet stays
      // visible but disabled.
      if (Key.SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
      {
        profibusNetwork.Enabled = false;
        ethNetwork.Enabled = false;
      }
      profibusNetwork.NetName = NetworkName.ProfibusNetwork;
      ethNetwork.NetName = NetworkName.EthNetwork;
      _hasProfibusModule = ProfibusDevDesc != null;
      _hasEthernetModule = EthernetDevDesc != null;
      profibusNetwork.Visible = _hasProfibusModule && profibusNetwork.Enabled;
      ethNetwork.Visible = _hasEthernetModule;
    }

    public static Guid WizardPageId
    {
      get
      {
        return new Guid("{8A901F34-6A5F-4765-AE17-A06AFC80666F}");
      }
    }

    public bool IsHiddenPage { get; set; }

    public bool IsPageEmpty
    {
      get
      {
        return !_hasProfibusModule && !_hasEthernetModule;
      }
    }

    public bool HasError
    {
      get
      {
        // A hidden page never reports an error, even if its last slot check failed.
        return _hasError && !IsHiddenPage;
      }
    }

    public bool IsClusterRedundancyEnabled { get; set; }

    public bool IsCpuWithInternalPowerSupply { get; set; }

    public IDeviceIdentification PlcIdentification { get; set; }

    public int ProfibusNetworkCount
    {
      get { return profibusNetwork?.NetworkNumber ?? 0; }
    }

    public int RackSlots
    {
      get { return _rackSlots; }
      set
      {
        // Setting the rack size rechecks slot use immediately, using whatever sizes and flags are
        // set at that moment.
        _rackSlots = value;
        CheckSlotsUse();
      }
    }

    public int CpuSlotSize { get; set; } = 0;

    public int PowerSupplySlotSize { get; set; } = 0;

    /// <summary>
    /// Each size property passes its own name to GetSlotSize through CallerMemberName. For example,
    /// EthernetSlotSize looks up the key "EthernetSlotSize" and gets 2.
    /// </summary>
    private static int RedundantSlotSize => GetSlotSize();

    private static int EthernetSlotSize => GetSlotSize();

    private static int ProfibusSlotSize => GetSlotSize();

    private IDeviceDescription EthernetDevDesc => lazyEthernetDevDesc.Value;

    private IDeviceDescription ProfibusDevDesc => lazyProfibusDevDesc.Value;

    /// <summary>
    /// Keys come from nameof on the size properties; a key that does not match a property name
    /// makes GetSlotSize throw KeyNotFoundException.
    /// </summary>
    private static readonly Lazy<Dictionary<string, int>> LazySlotSizeByModule = new Lazy<Dictionary<string, int>>(
      () =>
      new Dictionary<string, int>
      {
        [nameof(RedundantSlotSize)] = (int)((ModuleBase)new NX4010()).Slots,
        [nameof(EthernetSlotSize)] = 2,
        [nameof(ProfibusSlotSize)] = (int)((ModuleBase)new NX5001()).Slots,
      });

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
    {
      profibusNetwork.UpdateControls(PlcIdentification, isClusterRedundantEnabled);
      ethNetwork.UpdateControls(PlcIdentification, isClusterRedundantEnabled);

      CheckSlotsUse();

      // Reserves rack slots in RackController for each selected module, using that module's
      // identification and slot size.
      for (int i = 0; i < profibusNetwork.ModulesNumber; i++)
      {
        RackController.SetUsedSlot(ProfibusDevDesc.DeviceIdentification, ProfibusSlotSize);
      }

      for (int i = 0; i < ethNetwork.ModulesNumber; i++)
      {
        RackController.SetUsedSlot(EthernetDevDesc.DeviceIdentification, EthernetSlotSize);
      }
    }

    public void AddModules(List<WizardModule> newModules)
    {
      if (IsHiddenPage)
        return;
      // PROFIBUS modules are added only when that choice is enabled; Ethernet modules are always
      // attempted.
      if (profibusNetwork.Enabled)
      {
        AddModules(newModules, profibusNetwork.ModulesNumber, profibusNetwork.NetworkTypes, ProfibusDevDesc);
      }
      AddModules(newModules, ethNetwork.ModulesNumber, ethNetwork.NetworkTypes, EthernetDevDesc);
    }

    private static void AddModules(List<WizardModule> newModules, int count, IEnumerable<NetworkType> networkTypes,
      IDeviceDescription devdesc)
    {
      List<NetworkType> networkTypesList = new List<NetworkType>(networkTypes);
      // A null description adds nothing. NetworkTypes is indexed by position, so it needs at least
      // count entries.
      for (int i = 0; i < count && devdesc != null; i++)
      {
        newModules.Add(new WizardModule(devdesc, networkTypesList[i]));
      }
    }

    private static int GetSlotSize([CallerMemberName] string propertyName = null) => LazySlotSizeByModule.Value[propertyName];

    /// <summary>
    /// Subtracts this choice's modules from the free space and passes the balance on to the next
    /// check. For example, with 5 free slots and a module size of 2, three modules leave -1 and
    /// flag an error. A choice with zero modules never shows an error, but a negative balance from
    /// an earlier choice also flags a later choice that has modules.
    /// </summary>
    private static (int slotsFree, bool hasError) CheckModule(int slotsFree, NetworkChoice netChoice, int moduleSlotSize, string errorMessage, ErrorProvider errorProvider)
    {
      slotsFree -= netChoice.ModulesNumber * moduleSlotSize;
      var hasError = false;
      if (slotsFree < 0 && netChoice.ModulesNumber > 0)
      {
        netChoice.SetError(errorMessage, errorProvider);
        hasError = true;
      }
      else
      {
        netChoice.SetError(String.Empty, errorProvider);
      }

      return (slotsFree, hasError);
    }

    private bool CheckSlotsUse()
    {
      var freeSlotSize = _rackSlots - StartSlotsSizeUsed();
      (freeSlotSize, var profibusHasError) = CheckModule(freeSlotSize, profibusNetwork, ProfibusSlotSize, Strings.RedundancyConfigurationControl_Profibus, errorProvider);
      (freeSlotSize, var ethHasError) = CheckModule(freeSlotSize, ethNetwork, EthernetSlotSize, Strings.RedundancyConfigurationControl_Ethernet, errorProvider);
      _hasError = profibusHasError || ethHasError;
      return _hasError;
    }

    private int StartSlotsSizeUsed()
    {
      // The power supply is counted only when it is not internal. The redundancy module is counted
      // only with cluster redundancy on and a PLC id other than "160E A035", including a null id.
      // For example, CPU 2 plus an external supply of 1 uses 3 before any redundancy module.
      return CpuSlotSize + (PowerSupplySlotSize * (IsCpuWithInternalPowerSupply ? 0 : 1)) +
             (RedundantSlotSize * (PlcIdentification?.Id != "160E A035" && IsClusterRedundancyEnabled ? 1 : 0));
    }

    private void OnModulesNumberChange(object sender, EventArgs e)
    {
      CheckSlotsUse();
      // Refreshes the wizard buttons so that a change in HasError takes effect immediately.
      this.GetWizardControl(this)?.UpdatePrevNextButtons();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkExpansionConfigurationControl));
      tableLayoutPanel1 = new TableLayoutPanel();
      label1 = new Label();
      profibusNetwork = new NetworkChoice(NetworkName.ProfibusNetwork);
      ethNetwork = new NetworkChoice(NetworkName.EthNetwork);
      errorProvider = new ErrorProvider(components);
      tableLayoutPanel1.SuspendLayout();
      ((ISupportInitialize)errorProvider).BeginInit();
      SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tableLayoutPanel1.ColumnCount = 3;
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel1.Controls.Add(label1, 0, 0);
      tableLayoutPanel1.Controls.Add(profibusNetwork, 0, 2);
      tableLayoutPanel1.Controls.Add(ethNetwork, 0, 3);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 5;
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.Size = new Size(600, 500);
      tableLayoutPanel1.TabIndex = 0;
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.AutoSize = true;
      tableLayoutPanel1.SetColumnSpan(label1, 2);
      label1.Dock = DockStyle.Fill;
      label1.ImeMode = ImeMode.NoControl;
      label1.Location = new Point(3, 0);
      label1.Name = "label1";
      label1.Size = new Size(555, 13);
      label1.TabIndex = 1;
      // 
      // profibusNetwork
      // 
      resources.ApplyResources(profibusNetwork, "profibusNetwork");
      profibusNetwork.AutoSize = true;
      profibusNetwork.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      profibusNetwork.Dock = DockStyle.Fill;
      profibusNetwork.Location = new Point(3, 36);
      profibusNetwork.MaximumNetworkNumber = 6;
      profibusNetwork.MinimumNetworkNumber = 0;
      profibusNetwork.Name = "profibusNetwork";
      profibusNetwork.Network1 = NetworkType.Blank;
      profibusNetwork.Network2 = NetworkType.Blank;
      profibusNetwork.Network3 = NetworkType.Blank;
      profibusNetwork.Network4 = NetworkType.Blank;
      profibusNetwork.Network5 = NetworkType.Blank;
      profibusNetwork.Network6 = NetworkType.Blank;
      profibusNetwork.NetworkName = Strings.WizardForm_ProfibusNetworkConfig;
      profibusNetwork.NetworkNumber = 0;
      profibusNetwork.Padding = new Padding(3);
      profibusNetwork.PlcIdentification = null;
      profibusNetwork.Size = new Size(496, 213);
      profibusNetwork.TabIndex = 2;
      profibusNetwork.ModulesNumberChange += OnModulesNumberChange;
      // 
      // ethNetwork
      // 
      resources.ApplyResources(ethNetwork, "ethNetwork");
      ethNetwork.AutoSize = true;
      ethNetwork.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      ethNetwork.Dock = DockStyle.Fill;
      ethNetwork.Location = new Point(3, 255);
      ethNetwork.MaximumNetworkNumber = 6;
      ethNetwork.MinimumNetworkNumber = 0;
      ethNetwork.Name = "ethNetwork";
      ethNetwork.Network1 = NetworkType.Blank;
      ethNetwork.Network2 = NetworkType.Blank;
      ethNetwork.Network3 = NetworkType.Blank;
      ethNetwork.Network4 = NetworkType.Blank;
      ethNetwork.Network5 = NetworkType.Blank;
      ethNetwork.Network6 = NetworkType.Blank;
      ethNetwork.NetworkName = Strings.WizardForm_EthernetNetworkConfig;
      ethNetwork.NetworkNumber = 0;
      ethNetwork.Padding = new Padding(3);
      ethNetwork.PlcIdentification = null;
      ethNetwork.Size = new Size(496, 213);
      ethNetwork.TabIndex = 3;
      ethNetwork.ModulesNumberChange += OnModulesNumberChange;
      // 
      // errorProvider
      // 
      errorProvider.ContainerControl = this;
      // 
      // NetworkExpansionConfigurationControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Controls.Add(tableLayoutPanel1);
      MinimumSize = new Size(600, 500);
      Name = "NetworkExpansionConfigurationControl";
      Size = new Size(600, 500);
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ((ISupportInitialize)errorProvider).EndInit();
      ResumeLayout(false);
    }
  }
}
