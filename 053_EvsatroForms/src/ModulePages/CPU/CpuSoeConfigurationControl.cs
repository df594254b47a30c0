namespace Evsatro.Forms.ModulePages.CPU
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using _3S.ElreVia;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.UserManagement;
	using Evsatro.Devices;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Forms.Controls;
	using Evsatro.Forms.Util.ParamLoader;

	/// <summary>
	/// Provides a user control to configure the SOE settings.
	/// </summary>
	public partial class CpuSoeConfigurationControl : UserControl
	{
		/// <summary>
		/// Field that contains the connector provider to use.
		/// </summary>
		private IConnectorProvider _connectorProvider;

		/// <summary>
		/// Parameter loader used to load and save parameters into the configuration device.
		/// </summary>
		private FormParameterLoader _loader;

		/// <summary>
		/// Guid.Empty means the Ethernet1 connector object has not been looked up yet. It is reset
		/// to Empty when that object no longer exists, so the next event looks it up again.
		/// </summary>
		private Guid _net1ChannelGuid = Guid.Empty;

		/// <summary>
		/// Field that saves last selected value of the Combobox to detect and confirm changes.
		/// </summary>
		private int _lastSelectedIndex;

		/// <summary>
		/// Field to recognise that a Combobox do not have the permission to change.
		/// </summary>
		private bool _isRestoringSoeEnable;

		/// <summary>
		/// Initializes a new instance of the <see cref="CpuSoeConfigurationControl"/> class.
		/// </summary>
		public CpuSoeConfigurationControl()
		{
			this.InitializeComponent();

			// This is the designer's initial index. The loader has not been attached yet, so no
			// value-changed handler has run.
			this._lastSelectedIndex = this.soeServiceCombo.SelectedIndex;
			this._loader = new FormParameterLoader(this);
			this.Disposed += this.OnCpuSoeConfigurationControlDisposed;
			// The object manager is global and outlives this control. The handler is removed in
			// the Disposed handler; otherwise the manager would keep calling into a disposed
			// control.
			AP.Deps.ObjectMgr.ObjectModified += this.OnObjectModified;
			// Clicks on empty areas of the page move focus onto the layout panel and away from the
			// input controls.
			this.Click += this.CpuSoeConfigurationControl_Click;
			this.mainLayout.Click += this.CpuSoeConfigurationControl_Click;
			this.groupsLayout.Click += this.CpuSoeConfigurationControl_Click;

			this.mainLayout.Focus();
		}

		/// <summary>
		/// Event raised when SOE service configured Enable or Disable.
		/// </summary>
		public event EventHandler SoeEnabledChange;

		/// <summary>
		/// Gets a value indicating whether SOE is enabled.
		/// </summary>
		public bool IsSoeEnabled => ComboBoxControl.GetComboBoxValue(this.soeServiceCombo) == "1";

		/// <summary>
		/// Gets a value indicating whether this Cpu SOE configuration control is being loading parameters from devices.
		/// </summary>
		public bool IsLoading => this._loader.IsLoading;

		/// <summary>
		/// Reloads the content of the control.
		/// </summary>
		/// <param name="connectorProvider">The connector to access the parameters in the device.</param>
		public void Reload(IConnectorProvider connectorProvider)
		{
			this._connectorProvider = connectorProvider;

			// Reload runs more than once, including from the refused-permission path. The loader
			// is reset before the parameters are registered again.
			this._loader.Reset();

			this._loader.New
				.Param(2147484930L, "SOE_SERVICE_ENABLE_DISABLE")
				.ParamLabel(this.soeServiceLabel)
				.ComboBox(this.soeServiceCombo)
				.ValueChanged(this.OnSoeServiceComboSelectedValueChanged);
			this._loader.New
				.Param(2147484930L, "ETHERNET_INTERFACE")
				.ParamLabel(this.ethernetInterfaceLabel)
				.ComboBox(this.ethernetInterfaceCombo);
			this._loader.New
				.Param(2147484930L, "KEEP_ALIVE_INTERVAL")
				.ParamLabel(this.keepAliveIntervalLabel)
				.NumericUpDown(this.keepAliveIntervalNud);
			this._loader.New
				.Param(2147484930L, "EVENT_QUEUE_SIZE")
				.ParamLabel(this.eventQueueSizeLabel)
				.NumericUpDown(this.eventQueueSizeNud);
			this._loader.New
				.Param(2147484930L, "Q_RETAIN_START")
				.ParamLabel(this.qStartAddressLabel)
				.NumericUpDown(this.qStartAddressNud);
			this._loader.New
				.Param(2147484930L, "Q_RETAIN_SIZE")
				.ParamLabel(this.sizeLabel)
				.NumericUpDown(this.sizeNud);
			this._loader.New
				.Param(2147484930L, "NUMBER_OF_CLIENTS")
				.ParamLabel(this.numberClientsLabel)
				.NumericUpDown(this.numberClientsNud);
			this._loader.New
				.Param(2147484930L, "PORT_CLIENT_1")
				.ParamLabel(this.tcpPortFirstClientLabel)
				.NumericUpDown(this.tcpPortFirstClientNud);
			this._loader.New
				.Param(2147484930L, "PORT_CLIENT_2")
				.ParamLabel(this.tcpPortSecondClientLabel)
				.NumericUpDown(this.tcpPortSecondClientNud);
			// This call takes the start-address and size controls registered above.
			this._loader.CreateUsedRange(this.qStartAddressNud, this.sizeNud, this.communicationAddressRangeLabel, 'Q', 'B');
			this._loader.Reload(connectorProvider);
		}

		/// <summary>
		/// Saves the content of the control.
		/// </summary>
		public void Save()
		{
			this._loader.Save();
		}

		/// <summary>
		/// Handles the <see cref="UserControl.Click"/> event when a click occurs.
		/// Focus is moved to the user control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">An EventArgs that contains no event data.</param>
		private void CpuSoeConfigurationControl_Click(object sender, EventArgs e)
		{
			this.mainLayout.Focus();
		}

		/// <summary>
		/// Handles the <see cref="System.ComponentModel.Component.Disposed"/> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		private void OnCpuSoeConfigurationControlDisposed(object sender, EventArgs e)
		{
			AP.Deps.ObjectMgr.ObjectModified -= this.OnObjectModified;
		}

		/// <summary>
		/// Callback for <see cref="IObjectManager.ObjectModified"/> event.
		/// - Updates Ethernet Interface state while changing Ethernet Settings parameters.
		/// - Reinitialize Net1 objectGuid when objects where deleted / paste by restoring.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
			// Changes to the redundancy configuration object itself are ignored here.
			if (metaObject != null && metaObject.Name == RedundancyHelper.RedundancyConfigurationObjectName)
			{
				return;
			}

			IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

			if (primaryProject != null)
			{
				int primaryProjectHandle = primaryProject.Handle;

				// The connector guid is looked up on the first event and then cached.
				if (this._net1ChannelGuid == Guid.Empty)
				{
					var device = CoDeSysDeviceHelper.GetCpuDevice(primaryProjectHandle);
					this._net1ChannelGuid = ((IObject)EthernetHelper.GetEthernetConnector(
						device,
						EthernetChannelId.Channel1))
						.MetaObject.ObjectGuid;
				}

				// A delete, or a paste by restore, can replace the connector object with one under
				// a new guid. The cache is cleared and the method runs again, so the new guid is
				// checked against this same event.
				if (!AP.Deps.ObjectMgr.ExistsObject(primaryProjectHandle, this._net1ChannelGuid))
				{
					this._net1ChannelGuid = Guid.Empty;
					this.OnObjectModified(sender, e);
				}
				else
				{
					// Only changes to the Ethernet1 connector can change the interface state.
					if (this._net1ChannelGuid == e.ObjectGuid)
					{
						this.UpdateEthernetInterfaceState();
					}
				}
			}
		}

		/// <summary>
		/// Update Ethernet Interface state to reflect the state in the configuration device.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
		private void UpdateEthernetInterfaceState()
		{
			IProject primaryProject = AP.Deps.Engine.Projects.PrimaryProject;

			if (primaryProject != null)
			{
				var ethernetConnector = EthernetHelper.GetEthernetConnector(
					CoDeSysDeviceHelper.GetCpuDevice(primaryProject.Handle),
					EthernetChannelId.Channel1);

				var redundancyConnectorParam = ParameterHelper.GetConnectorParameter(
					6L,
					ethernetConnector);
				// A missing parameter counts as redundancy off. bool.Parse accepts only "True" or
				// "False" in any casing and throws on any other text.
				bool redundancyActive = redundancyConnectorParam != null && bool.Parse(redundancyConnectorParam.Value);

				// SOE off always disables the interface. With SOE on and redundancy on, index 0
				// disables it and index 1 enables it. With SOE on and redundancy off, it is
				// enabled whatever the index.
				var enableInterface = this.IsSoeEnabled && (!redundancyActive || this.ethernetInterfaceCombo.SelectedIndex == 1);

				this.ethernetInterfaceLabel.Enabled = enableInterface;
				this.ethernetInterfaceCombo.Enabled = enableInterface;
			}
		}

		/// <summary>
		/// Update SOE configuration controls state.
		/// </summary>
		private void UpdateControlState()
		{
			bool enabled = this.IsSoeEnabled;

			this.keepAliveIntervalLabel.Enabled = enabled;
			this.keepAliveIntervalNud.Enabled = enabled;
			this.eventQueueSizeLabel.Enabled = enabled;
			this.eventQueueSizeNud.Enabled = enabled;
			this.communicationPointsBox.Enabled = enabled;
			this.clientConfigurationBox.Enabled = enabled;
			this.advancedButton.Enabled = enabled;
			this.UpdateEthernetInterfaceState();
		}

		/// <summary>
		/// Event raised when SOE service configured Enable or Disable.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The blank event data.</param>
		private void OnSoeServiceComboSelectedValueChanged(object sender, EventArgs e)
		{
			// SoeEnabledChange is not raised while the loader writes device values into the combo,
			// or while the previous index is being put back.
			if (!this._loader.IsLoading && !this._isRestoringSoeEnable)
			{
				try
				{
					if (this.SoeEnabledChange != null)
					{
						// A subscriber refuses the change by throwing
						// PermissionNotGrantedException. The combo is then returned to its
						// previous index.
						this.SoeEnabledChange(this, EventArgs.Empty);
					}
				}
				catch (PermissionNotGrantedException)
				{
					try
					{
						// Setting SelectedIndex can re-enter this handler, so the flag is raised
						// first. The finally clears it even if Reload throws.
						this._isRestoringSoeEnable = true;
						this.soeServiceCombo.SelectedIndex = this._lastSelectedIndex;
						// Reload uses the provider saved by the earlier Reload call.
						this.Reload(this._connectorProvider);
					}
					finally
					{
						this._isRestoringSoeEnable = false;
					}
				}
			}

			// This runs on every path, including loading and restoring. The stored index then
			// always matches what the combo shows.
			this._lastSelectedIndex = this.soeServiceCombo.SelectedIndex;
			this.UpdateControlState();
		}

		/// <summary>
		/// Event raised when the Advanced button is clicked.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		private void OnAdvancedButtonClick(object sender, EventArgs e)
		{
			using (var configurationForm = new CpuSoeAdvancedForm())
			{
				// A count of 2 gives true, and a count of 1 gives false.
				var haveSecondClient = this.numberClientsNud.Value > 1;
				configurationForm.Reload(this._connectorProvider, haveSecondClient);
				if (configurationForm.ShowDialog(this.ParentForm) == DialogResult.OK)
				{
					configurationForm.Save();
				}
			}
		}

		/// <summary>
		/// Event raised when the number of clients is changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Blank event data.</param>
		private void OnNumberClientsNudValueChanged(object sender, EventArgs e)
		{
			bool active = this.numberClientsNud.Value > 1;
			this.tcpPortSecondClientLabel.Enabled = active;
			this.tcpPortSecondClientNud.Enabled = active;
		}

		/// <summary>
		/// Event raised when the ethernet interface is changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Blank event data.</param>
		private void OnEthernetInterfaceComboSelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdateEthernetInterfaceState();
		}
	}
}
