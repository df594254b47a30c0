using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices;
using Evsatro.Devices.Wizard.NetworkChoices;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Wizard.NetworkChoices;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Wizard page for the CPU's own Ethernet interfaces: one network item each, NET 1 to NET n,
    /// choosing how the net is used and its failure mode.
    /// </summary>
    public partial class CpuNetsConfigurationControl : UserControl, IWizardPage
    {
        private static readonly List<NetOption> Options = new List<NetOption> { NetOption.Single, NetOption.Redundant, NetOption.Switch, NetOption.Disable };
        private readonly List<NetworkItem> _items = new List<NetworkItem>();
        private IDeviceIdentification _plcIdentification;

        public CpuNetsConfigurationControl()
        {
            InitializeComponent();
        }

        public static Guid WizardPageId => new Guid("{8F4E7B1D-2C96-4A53-B0E8-5D3F9A7C2E14}");

        public bool IsHiddenPage { get; set; }

        public bool HasError => false;

        public bool IsPageEmpty => _items.Count == 0;

        /// <summary>Gets or sets the PLC; setting it lays out one item per Ethernet interface of its CPU.</summary>
        public IDeviceIdentification PlcIdentification
        {
            get => _plcIdentification;
            set
            {
                _plcIdentification = value;
                var cpu = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(value, false);
                var count = cpu == null ? 0 : CoDeSysDeviceHelper.CountEthernets(cpu);
                if (count != _items.Count)
                {
                    LoadItems(count);
                }
            }
        }

        /// <summary>Gets the use chosen for each net, NET 1 first.</summary>
        public List<NetOption> NetTypes => _items.Select(item => item.NetOption).ToList();

        /// <summary>Gets the failure mode chosen for each net, NET 1 first.</summary>
        public List<bool> NetFailureModes => _items.Select(item => item.FailureMode).ToList();

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
        }

        private void LoadItems(int count)
        {
            netsPanel.SuspendLayout();
            netsPanel.Controls.Clear();
            _items.Clear();
            for (int i = 0; i < count; i++)
            {
                var item = new NetworkItem { NETName = i + 1 };
                item.FillNetworkOptions(Options);
                item.SelectNetworkType(NetOption.Single);
                item.FailureModeEnable = true;
                _items.Add(item);
                netsPanel.Controls.Add(item);
            }

            netsPanel.ResumeLayout();
        }
    }
}
