/*
 * Dialog that hosts the project wizard. The designer builds the page controls, and LoadWizard
 * registers them by page id with a controller that drives the pages and holds the options. The
 * finish handler closes the dialog with OK only when the wizard reports no error. LoadWizard must
 * run before Options is read or set, because the controller field stays null until then.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Utilities;

namespace Evsatro.Forms.Wizard
{
	/// <summary>
	///     Implements a wizard user interface (UI).
	/// </summary>
	public partial class WizardForm : Form, IHasAssociatedOnlineHelpTopic
	{
		private WizardController _wizardController;

		/// <summary>
		///     Initializes a new instance of the <see cref="WizardForm"/> class.
		/// </summary>
		public WizardForm()
		{
			InitializeComponent();

			// The title set in the designer is used as a format string, and the product name is
			// filled into its placeholder.
			Text = string.Format(CultureInfo.InvariantCulture, Text, ProductOEMCustomization.Name);
		}

		/// <summary>
		///     Gets or sets the wizard options in the form.
		/// </summary>
		public WizardOptions Options
		{
			get => _wizardController.Options;

			set => _wizardController.Options = value;
		}

		/// <summary>
		///     Loads and initializes the wizard.
		/// </summary>
		/// <param name="plcFilter">
		/// PLC Filter object.
		/// </param>
		/// <param name="hasRedundancyEnabled">
		/// the controller redundancy support.
		/// </param>
		/// <param name="redundantProfile">
		/// The redundancy profile for the controller runtime system.
		/// </param>
		public void LoadWizard(IDeviceCatalogueFilter plcFilter, bool hasRedundancyEnabled, string redundantProfile)
		{
			// The fieldbus slave pages are keyed by the same guids passed to their constructors in
			// the designer; the other pages use their own page-id constants.
			var wizPages = new System.Collections.Generic.Dictionary<Guid, IWizardPage>
			{
				[NewProjectControl.WizardPageId] = this.newProjectControl,
				[CpuNetsConfigurationControl.WizardPageId] = this.cpuNetsControl,
				[NetworkExpansionConfigurationControl.WizardPageId] = this.networkExpansionControl,
				[NonNextoTaskProgramsControl.WizardPageId] = this.nonNextoTaskProgramsControl,
				[ProfileConfigurationControl.WizardPageId] = this.profileControl,
				[CommonTaskProgramsControl.WizardPageId] = this.commonTaskProgramsControl,
				[InterruptTaskProgramControl.WizardPageId] = this.interruptTaskProgramControl,
				[FreeTaskProgramControl.WizardPageId] = this.freeTaskProgramControl,
				[FieldbusConfigurationControl.WizardPageId] = this.fieldbusConfigurationControl,
				[FieldbusSlavesGuids.COM2Guid] = this.com2SlavesConfigurationControl,
				[FieldbusSlavesGuids.COM3Guid] = this.com3SlavesConfigurationControl,
				[FieldbusSlavesGuids.LANAGuid] = this.lanASlavesConfigurationControl,
				[FieldbusSlavesGuids.LANBGuid] = this.lanBSlavesConfigurationControl,
				[FieldbusSlavesGuids.CANBusGuid] = this.canBusSlavesConfigurationControl,
				[IOConfigurationControl.WizardPageId] = this.ioConfigurationControl
			};
			
			_wizardController =
				new WizardController(wizPages, wizardControl, redundantProfile);

			// The filter and the redundancy flag go only to the first page's PLC category list;
			// the redundancy profile goes to the controller.
			newProjectControl.FillPLCCategoryComboBox(plcFilter, hasRedundancyEnabled);
		}

		/// <inheritdoc />
		public string GetOnlineHelpKeyword()
		{
			return null;
		}

		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification =
			"The return type must be string to match interface implementation.")]
		public string GetOnlineHelpUrl()
		{
			// A fixed topic inside a compiled help file, the same for every page of the wizard.
			return "MT8500.chm::/new_project.htm";
		}

		private void WizardControl1_OnFinish(object sender, EventArgs e)
		{
			if (wizardControl.HasError)
			{
				// None keeps the modal dialog open so the user can correct the error instead of
				// leaving the wizard.
				DialogResult = DialogResult.None;
				return;
			}

			// OK is set before Close so that the caller of ShowDialog receives it.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
