using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.Devices.Wizard.NetworkChoices;
using Evsatro.Resources;

namespace Evsatro.Forms.Wizard.NetworkChoices
{
	/// <summary>
	///     Represents a class to store network resource properties.
	///     Please define a global type for each value (0, 1, 2, ...) in the dropbox and give it a label.
	///     Here the following options are available
	///		0=blank;
	///		1=disable; // If choiced, chipset cannot be selected.
	///		2=single;
	///		3=redondancy;
	///		4=switch;
	///		5=already defined, when CPU already exist in the Device Tree.
	/// </summary>
	public partial class NetworkItem : UserControl
	{
		/// <summary>
		///     Occurs when OnSelectedTypeChanged is invoked.
		/// </summary>
		public event EventHandler OnSelectedTypeChangedEventHandler;

		/// <summary>
		/// One shared instance, because NetOptionEntry has no Equals override and Contains and
		/// Remove match by reference.
		/// </summary>
		private readonly NetOptionEntry alreadyDefined = new NetOptionEntry(NetOption.AlreadyDefined);

		private int _netName;
		private bool _isAlreadyDefined;

		/// <summary>
		///     Initializes a new instance of the <see cref="NetworkItem"/> class.
		/// </summary>
		public NetworkItem()
		{
			InitializeComponent();

			// In the designer the runtime setup is skipped so the form can be edited.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				return;
			}

			comboBox.Items?.Clear();
			
			// The failure-mode box stays hidden and disabled until FailureModeEnable is set.
			checkBox.Visible = false;
			checkBox.Enabled = false;
		}

		/// <summary>
		///     Gets or sets the failure mode option in the radio button.
		///		Disable this option will force value hide and FailureMode to False.
		/// </summary>
		public bool FailureModeEnable
		{
			get => checkBox.Enabled;

			set
			{
				checkBox.Enabled = value;
				checkBox.Visible = value;

				if (value == false)
				{
					// Enabled is already false here, so the FailureMode setter clears the check.
					FailureMode = false;
				}
			}
		}

		/// <summary>
		///     Gets or sets a value indicating whether the failure mode is enabled.
		/// </summary>
		public bool FailureMode
		{
			// A checked box counts only while it is enabled.
			get => checkBox.Enabled && checkBox.Checked;

			set => checkBox.Checked = checkBox.Enabled && value;
		}

		/// <summary>
		///     Gets or sets a value indicating whether the target is already defined in the DeviceTree.
		/// </summary>
		public bool IsAlreadyDefined
		{
			get => _isAlreadyDefined;

			set
			{
				_isAlreadyDefined = value;

				if (_isAlreadyDefined)
				{
					if (comboBox.Items?.Contains(alreadyDefined) == false)
					{
						comboBox.Items.Add(alreadyDefined);
					}

					// The combo is locked on this entry so the user cannot pick another type for
					// an existing net.
					comboBox.SelectedItem = alreadyDefined;
					comboBox.Enabled = false;
				}
				else
				{
					if (comboBox.Items?.Contains(alreadyDefined) == true)
					{
						comboBox.Items.Remove(alreadyDefined);
						// Removing the selected entry leaves no selection, so the first option, if
						// any, is selected again.
						if (comboBox.Items.Count > 0)
						{
							comboBox.SelectedIndex = 0;
						}
					}

					comboBox.Enabled = true;
				}
			}
		}

		/// <summary>
		///     Gets the net option.
		/// </summary>
		public NetOption NetOption
		{
			get
			{
				if (comboBox.SelectedItem is NetOptionEntry opt)
				{
					return opt.GetValue();
				}

				// No selection reads as Blank, including after SelectNetworkType finds no match.
				return NetOption.Blank;
			}
		}

		/// <summary>
		///     Gets or sets the net resource name.
		/// </summary>
		public int NETName
		{
			get => _netName;

			set
			{
				_netName = value;
				netName.Text = string.Format(CultureInfo.InvariantCulture, Strings.CpuNetName, value);
			}
		}

		/// <summary>
		///     Fills the list of options for the net resource.
		/// </summary>
		/// <param name="netOptions">
		/// The option list to be used.
		/// </param>
		public void FillNetworkOptions(System.Collections.Generic.List<NetOption> netOptions)
		{
			comboBox.Items?.Clear();

			foreach (var netOption in netOptions)
			{
				comboBox.Items.Add(new NetOptionEntry(netOption));
			}
		}

		/// <summary>
		///     Selects the network type for the net resource.
		/// </summary>
		/// <param name="netOption">
		/// The option selected to be used.
		/// </param>
		public void SelectNetworkType(NetOption netOption)
		{
			// An empty list leaves the current selection untouched.
			if (comboBox.Items?.Count > 0) // We need to test this because ADO load manage wizard in an another way than the common way.
			{
				foreach (var item in comboBox.Items)
				{
					if (item is NetOptionEntry e && e.GetValue() == netOption)
					{
						comboBox.SelectedItem = item;
						return;
					}
				}

				// An option not offered clears the selection, which NetOption reports as Blank.
				comboBox.SelectedItem = null;
			}
		}

		private void OnSelectedTypeChanged(object sender, EventArgs e)
		{
			var value = NetOption;
			// Disable and AlreadyDefined hide the box, and other options show it only if enabled.
			// Only visibility changes, so FailureMode can still read true while hidden.
			checkBox.Visible = value == NetOption.Disable ||
				value == NetOption.AlreadyDefined
					? false
					: FailureModeEnable;

			if (OnSelectedTypeChangedEventHandler != null)
			{
				OnSelectedTypeChangedEventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Wraps a NetOption so the combo shows a localized label through ToString.
		/// </summary>
		private class NetOptionEntry
		{
			private NetOption value;

			public NetOptionEntry(NetOption netOption)
			{
				value = netOption;
			}

			public NetOption GetValue()
			{
				return value;
			}

			public override string ToString()
			{
				switch (value)
				{
					case NetOption.Blank:
						return Strings.CpuNetOption_Blank;

					case NetOption.Disable:
						return Strings.CpuNetOption_Disable;

					case NetOption.Single:
						return Strings.CpuNetOption_Single;

					case NetOption.Redundant:
						return Strings.CpuNetOption_Redundant;

					case NetOption.Switch:
						return Strings.CpuNetOption_Switch;

					case NetOption.AlreadyDefined:
						return Strings.CpuNetOption_AlreadyDefined;

					default:
						// An option without a label throws when the combo draws it.
						throw new InvalidOperationException("Unkown type.");
				}
			}
		}
	}
}
