using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.PInvoke;
using PELTELOR.ElreVia.RevisionControlHooks;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.ExternalFileObject
{
	/// <summary>
	/// Creates a new external file properties view, based on the selected meta object.
	/// </summary>
	[TypeGuid("{AB392B3E-DF7C-46d8-8C3C-7CE899C248FB}")]
	public class ExternalFilePropertiesFactory : IPropertiesEditorViewFactory, IEditorViewFactory
	{		
		#region IPropertiesEditorViewFactory methods

		/// <summary>
		/// Creates a new external file properties view, based on the selected meta object.
		/// </summary>
		/// <param name="mos">The selected external file meta object.</param>
		/// <returns>A new external file properties view.</returns>
		public IPropertiesEditorView Create(IMetaObjectStub mos)
		{
			// The view does not depend on the stub, so each call returns a fresh, unconfigured
			// view.
			return new ExternalFileProperties();
		}

		#endregion

		#region IViewFactory implementation

		/// <summary>
		/// Determines whether this factory accepts the object type.
		/// </summary>
		/// <param name="objectType">Type of the object.</param>
		/// <param name="embeddedObjectTypes">The embedded object types of the object.</param>
		/// <returns>True if the factory accepts the object type, false otherwise.</returns>
		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			// A null type is rejected here, because IsAssignableFrom returns false for it anyway
			// and calling through null would throw.
			if (objectType == null)
				return false;

			return typeof(IExternalFileObject).IsAssignableFrom(objectType);
		}

		/// <summary>
		/// Gets the large icon.
		/// </summary>
		/// <value>The large icon.</value>
		public Icon LargeIcon
		{
			get
			{
				// There is no separate large icon, so the small one is used at both sizes.
				return this.SmallIcon;
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExternalFilePropertiesFactory_Description");
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExternalFilePropertiesFactory_Name");
			}
		}

		/// <summary>
		/// Gets the small icon.
		/// </summary>
		/// <value>The small icon.</value>
		public Icon SmallIcon
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.ExternalFileObject.Resources.ExternalFileSmall.ico");
			}
		}

		#endregion
	}
	
	/// <summary>
	/// Represents the default settings page of a user control containing the a user
	/// interface for creating new external file objects.
	/// </summary>
	[AssociatedOnlineHelpTopic("elrevia.chm::/_cds_obj_external_file.htm")]
	[AssociatedOnlineHelpTopic("core.frame.overview.chm::/external_file.htm")]
	public class ExternalFileWizardPage : System.Windows.Forms.UserControl, PELTELOR.ElreVia.Core.Views.IValidateableControl
	{
		/// <summary>
		/// The external file name text box.
		/// </summary>
		private System.Windows.Forms.TextBox _nameTextBox;
		/// <summary>
		/// The external file name label.
		/// </summary>
		private System.Windows.Forms.Label _nameLabel;
		/// <summary>
		/// The external file location label.
		/// </summary>
		private System.Windows.Forms.Label _filePathLabel;
		/// <summary>
		/// The external file location text box.
		/// </summary>
		private System.Windows.Forms.TextBox _filePathTextBox;
		/// <summary>
		/// The external file location browse button.
		/// </summary>
		private System.Windows.Forms.Button _browseFilePathButton;
		/// <summary>
		/// The external file properties button.
		/// </summary>
		private System.Windows.Forms.Button _propertiesButton;
		/// <summary>
		/// The external file location open file dialog.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog _openFileDialog;
		/// <summary>
		/// The link radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _linkRadioButton;
		/// <summary>
		/// The link and embed radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _linkAndEmbedRadioButton;
		/// <summary>
		/// The embed radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _embedRadioButton;
		/// <summary>
		/// The mode group box.
		/// </summary>
		private System.Windows.Forms.GroupBox _modeGroupBox;
		/// <summary>
		/// The update group box.
		/// </summary>
		private System.Windows.Forms.GroupBox _updateGroupBox;
		/// <summary>
		/// The auto reload radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _autoReloadRadioButton;
		/// <summary>
		/// The prompt reload radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _promptReloadRadioButton;
		/// <summary>
		/// The no reload radio button.
		/// </summary>
		private System.Windows.Forms.RadioButton _noReloadRadioButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates a new instance of the <see cref="ExternalFileWizardPage"/> class.
		/// </summary>
		public ExternalFileWizardPage()
		{
			InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// Gets the object name control.
		/// </summary>
		/// <value>The location name control.</value>
		public System.Windows.Forms.Control ObjectNameControl
		{
			get
			{
				return this._nameTextBox;
			}
		}

		/// <summary>
		/// Gets the location of the external file.
		/// </summary>
		/// <value>The location of the external file.</value>
		public string FilePath
		{
			get
			{
				return this._filePathTextBox.Text;
			}
		}

		/// <summary>
		/// Gets the external file reference mode.
		/// </summary>
		/// <value>The reference mode.</value>
		public ReferenceMode ReferenceMode
		{
			get
			{
				// Falls back to Link if no button is checked. Debug.Fail only reports this in
				// debug builds.
				if (this._linkRadioButton.Checked)
					return ReferenceMode.Link;
				else if (this._linkAndEmbedRadioButton.Checked)
					return ReferenceMode.LinkAndEmbed;
				else if (this._embedRadioButton.Checked)
					return ReferenceMode.Embed;

				System.Diagnostics.Debug.Fail("Unknown ReferenceMode.");
				return ReferenceMode.Link;
			}
		}

		/// <summary>
		/// Gets the external file auto update mode.
		/// </summary>
		/// <value>The auto update mode.</value>
		public AutoUpdateMode AutoUpdateMode
		{
			get
			{
				// A reload policy only applies to link-and-embed. The other modes always report
				// NoReload, whatever the reload buttons show.
				if (this.ReferenceMode == ReferenceMode.LinkAndEmbed)
				{
					if (this._autoReloadRadioButton.Checked)
						return AutoUpdateMode.AutoReload;
					else if (this._promptReloadRadioButton.Checked)
						return AutoUpdateMode.PromptReload;
					else if (this._noReloadRadioButton.Checked)
						return AutoUpdateMode.NoReload;

					System.Diagnostics.Debug.Fail("Unknown AutoUpdateMode.");
					// This matches the designer's default check of the prompt option.
					return AutoUpdateMode.PromptReload;
				}
			
				return AutoUpdateMode.NoReload;
			}
		}

		#endregion

		#region IValidateableControl implementation

		/// <summary>
		/// Checks the validity of the user's input.
		/// </summary>
		/// <param name="stMessage">Message to display, if the data is not valid.</param>
		/// <param name="failedControl">The control that does contain invalid data.</param>
		/// <returns>True if input is valid, false otherwise.</returns>
		public bool Validate(ref string stMessage, ref System.Windows.Forms.Control failedControl)
		{
			Stream stream = null;

			try
			{
				// The file only counts as valid if it can be opened for reading. The stream is
				// opened only to test this, and the finally block closes it.
				stream = PELTELOR.ElreVia.Utilities.AuthFile.OpenRead(this._filePathTextBox.Text);

				return true;
			}
			catch (Exception ex)
			{
				// The exception text is shown to the user, and focus goes back to the path box.
				stMessage = ex.Message;
				failedControl = this._filePathTextBox;
				return false;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// OnLoad override.
		/// </summary>
		/// <param name="e">The EventArgs.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// This runs once on load, so the enabled states match the designer's defaults (Link
			// checked) before any change events fire.
			UpdateControlStates();
		}

		/// <summary>
		/// Updates the control states.
		/// </summary>
		void UpdateControlStates()
		{
			// The reload options are only editable for link-and-embed, which is the only mode
			// where AutoUpdateMode reads them.
			this._updateGroupBox.Enabled = (this._linkAndEmbedRadioButton.Checked);
			// A path that is empty or only whitespace disables Properties, since there is no file
			// to show.
			this._propertiesButton.Enabled = (this._filePathTextBox.Text.Trim().Length > 0);
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalFileWizardPage));
			this._nameTextBox = new System.Windows.Forms.TextBox();
			this._nameLabel = new System.Windows.Forms.Label();
			this._filePathLabel = new System.Windows.Forms.Label();
			this._filePathTextBox = new System.Windows.Forms.TextBox();
			this._browseFilePathButton = new System.Windows.Forms.Button();
			this._propertiesButton = new System.Windows.Forms.Button();
			this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this._linkRadioButton = new System.Windows.Forms.RadioButton();
			this._linkAndEmbedRadioButton = new System.Windows.Forms.RadioButton();
			this._embedRadioButton = new System.Windows.Forms.RadioButton();
			this._modeGroupBox = new System.Windows.Forms.GroupBox();
			this._updateGroupBox = new System.Windows.Forms.GroupBox();
			this._noReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._promptReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._autoReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._modeGroupBox.SuspendLayout();
			this._updateGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _nameTextBox
			// 
			this._nameTextBox.AccessibleDescription = null;
			this._nameTextBox.AccessibleName = null;
			resources.ApplyResources(this._nameTextBox, "_nameTextBox");
			this._nameTextBox.BackgroundImage = null;
			this._nameTextBox.Font = null;
			this._nameTextBox.Name = "_nameTextBox";
			// 
			// _nameLabel
			// 
			this._nameLabel.AccessibleDescription = null;
			this._nameLabel.AccessibleName = null;
			resources.ApplyResources(this._nameLabel, "_nameLabel");
			this._nameLabel.Font = null;
			this._nameLabel.Name = "_nameLabel";
			// 
			// _filePathLabel
			// 
			this._filePathLabel.AccessibleDescription = null;
			this._filePathLabel.AccessibleName = null;
			resources.ApplyResources(this._filePathLabel, "_filePathLabel");
			this._filePathLabel.Font = null;
			this._filePathLabel.Name = "_filePathLabel";
			// 
			// _filePathTextBox
			// 
			this._filePathTextBox.AccessibleDescription = null;
			this._filePathTextBox.AccessibleName = null;
			resources.ApplyResources(this._filePathTextBox, "_filePathTextBox");
			this._filePathTextBox.BackgroundImage = null;
			this._filePathTextBox.Font = null;
			this._filePathTextBox.Name = "_filePathTextBox";
			this._filePathTextBox.TextChanged += new System.EventHandler(this.OnFilePathTextBoxTextChanged);
			// 
			// _browseFilePathButton
			// 
			this._browseFilePathButton.AccessibleDescription = null;
			this._browseFilePathButton.AccessibleName = null;
			resources.ApplyResources(this._browseFilePathButton, "_browseFilePathButton");
			this._browseFilePathButton.BackgroundImage = null;
			this._browseFilePathButton.Font = null;
			this._browseFilePathButton.Name = "_browseFilePathButton";
			this._browseFilePathButton.Click += new System.EventHandler(this.OnBrowseFilePathButtonClick);
			// 
			// _propertiesButton
			// 
			this._propertiesButton.AccessibleDescription = null;
			this._propertiesButton.AccessibleName = null;
			resources.ApplyResources(this._propertiesButton, "_propertiesButton");
			this._propertiesButton.BackgroundImage = null;
			this._propertiesButton.Font = null;
			this._propertiesButton.Name = "_propertiesButton";
			this._propertiesButton.Click += new System.EventHandler(this.OnPropertiesButtonClick);
			// 
			// _openFileDialog
			// 
			resources.ApplyResources(this._openFileDialog, "_openFileDialog");
			// 
			// _linkRadioButton
			// 
			this._linkRadioButton.AccessibleDescription = null;
			this._linkRadioButton.AccessibleName = null;
			resources.ApplyResources(this._linkRadioButton, "_linkRadioButton");
			this._linkRadioButton.BackgroundImage = null;
			this._linkRadioButton.Checked = true;
			this._linkRadioButton.Font = null;
			this._linkRadioButton.Name = "_linkRadioButton";
			this._linkRadioButton.TabStop = true;
			this._linkRadioButton.CheckedChanged += new System.EventHandler(this.OnLinkRadioButtonCheckedChanged);
			// 
			// _linkAndEmbedRadioButton
			// 
			this._linkAndEmbedRadioButton.AccessibleDescription = null;
			this._linkAndEmbedRadioButton.AccessibleName = null;
			resources.ApplyResources(this._linkAndEmbedRadioButton, "_linkAndEmbedRadioButton");
			this._linkAndEmbedRadioButton.BackgroundImage = null;
			this._linkAndEmbedRadioButton.Font = null;
			this._linkAndEmbedRadioButton.Name = "_linkAndEmbedRadioButton";
			this._linkAndEmbedRadioButton.CheckedChanged += new System.EventHandler(this.OnLinkAndEmbedRadioButtonCheckedChanged);
			// 
			// _embedRadioButton
			// 
			this._embedRadioButton.AccessibleDescription = null;
			this._embedRadioButton.AccessibleName = null;
			resources.ApplyResources(this._embedRadioButton, "_embedRadioButton");
			this._embedRadioButton.BackgroundImage = null;
			this._embedRadioButton.Font = null;
			this._embedRadioButton.Name = "_embedRadioButton";
			this._embedRadioButton.CheckedChanged += new System.EventHandler(this.OnEmbedRadioButtonCheckedChanged);
			// 
			// _modeGroupBox
			// 
			this._modeGroupBox.AccessibleDescription = null;
			this._modeGroupBox.AccessibleName = null;
			resources.ApplyResources(this._modeGroupBox, "_modeGroupBox");
			this._modeGroupBox.BackgroundImage = null;
			this._modeGroupBox.Controls.Add(this._linkAndEmbedRadioButton);
			this._modeGroupBox.Controls.Add(this._embedRadioButton);
			this._modeGroupBox.Controls.Add(this._linkRadioButton);
			this._modeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this._modeGroupBox.Font = null;
			this._modeGroupBox.Name = "_modeGroupBox";
			this._modeGroupBox.TabStop = false;
			// 
			// _updateGroupBox
			// 
			this._updateGroupBox.AccessibleDescription = null;
			this._updateGroupBox.AccessibleName = null;
			resources.ApplyResources(this._updateGroupBox, "_updateGroupBox");
			this._updateGroupBox.BackgroundImage = null;
			this._updateGroupBox.Controls.Add(this._noReloadRadioButton);
			this._updateGroupBox.Controls.Add(this._promptReloadRadioButton);
			this._updateGroupBox.Controls.Add(this._autoReloadRadioButton);
			this._updateGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this._updateGroupBox.Font = null;
			this._updateGroupBox.Name = "_updateGroupBox";
			this._updateGroupBox.TabStop = false;
			// 
			// _noReloadRadioButton
			// 
			this._noReloadRadioButton.AccessibleDescription = null;
			this._noReloadRadioButton.AccessibleName = null;
			resources.ApplyResources(this._noReloadRadioButton, "_noReloadRadioButton");
			this._noReloadRadioButton.BackgroundImage = null;
			this._noReloadRadioButton.Font = null;
			this._noReloadRadioButton.Name = "_noReloadRadioButton";
			// 
			// _promptReloadRadioButton
			// 
			this._promptReloadRadioButton.AccessibleDescription = null;
			this._promptReloadRadioButton.AccessibleName = null;
			resources.ApplyResources(this._promptReloadRadioButton, "_promptReloadRadioButton");
			this._promptReloadRadioButton.BackgroundImage = null;
			this._promptReloadRadioButton.Checked = true;
			this._promptReloadRadioButton.Font = null;
			this._promptReloadRadioButton.Name = "_promptReloadRadioButton";
			this._promptReloadRadioButton.TabStop = true;
			// 
			// _autoReloadRadioButton
			// 
			this._autoReloadRadioButton.AccessibleDescription = null;
			this._autoReloadRadioButton.AccessibleName = null;
			resources.ApplyResources(this._autoReloadRadioButton, "_autoReloadRadioButton");
			this._autoReloadRadioButton.BackgroundImage = null;
			this._autoReloadRadioButton.Font = null;
			this._autoReloadRadioButton.Name = "_autoReloadRadioButton";
			// 
			// ExternalFileWizardPage
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this._modeGroupBox);
			this.Controls.Add(this._propertiesButton);
			this.Controls.Add(this._browseFilePathButton);
			this.Controls.Add(this._filePathTextBox);
			this.Controls.Add(this._filePathLabel);
			this.Controls.Add(this._nameTextBox);
			this.Controls.Add(this._nameLabel);
			this.Controls.Add(this._updateGroupBox);
			this.Name = "ExternalFileWizardPage";
			this._modeGroupBox.ResumeLayout(false);
			this._updateGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Called when the file path text has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnFilePathTextBoxTextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Invalid path characters make GetFileNameWithoutExtension throw. That is ignored,
				// so typing never fails, and the name is simply left as it was. Note that every
				// edit to the path overwrites whatever name the user typed.
				this._nameTextBox.Text = System.IO.Path.GetFileNameWithoutExtension(this._filePathTextBox.Text);
			}
			catch
			{
			}
			UpdateControlStates();
		}

		/// <summary>
		/// Called when the embed check box checked state has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnEmbeddedCheckBoxCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlStates();
		}

		/// <summary>
		/// Called when the browse file path button has been clicked.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnBrowseFilePathButtonClick(object sender, System.EventArgs e)
		{
			try
			{
				// Seeding the dialog with text that isn't a valid file name can throw. The catch
				// then reopens the dialog with an empty name.
				this._openFileDialog.FileName = this._filePathTextBox.Text;
				
				if (this._openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					this._filePathTextBox.Text = this._openFileDialog.FileName;
			}
			catch
			{
				this._openFileDialog.FileName = string.Empty;
				
				if (this._openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					this._filePathTextBox.Text = this._openFileDialog.FileName;
			}
		}

		/// <summary>
		/// Called when the properties button has been clicked.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnPropertiesButtonClick(object sender, System.EventArgs e)
		{
			Stream stream = null;

			try
			{
				// The file is opened first so that a missing or unreadable file gives an error
				// message instead of the shell properties dialog.
				stream = PELTELOR.ElreVia.Utilities.AuthFile.OpenRead(this._filePathTextBox.Text);

				// Opens the shell's property sheet for the file path, passing 2 as the object
				// type.
				Shell32.SHObjectProperties(this.Handle, 2, this._filePathTextBox.Text, null);
			}
			catch (Exception ex)
			{
				APEnvironment.Engine.MessageService.Error(ex.Message);
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Called when the link radio button checked state has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnLinkRadioButtonCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlStates();
		}

		/// <summary>
		/// Called when the link and embed radio button checked state has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnLinkAndEmbedRadioButtonCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlStates();
		}

		/// <summary>
		/// Called when the embed radio button checked state has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnEmbedRadioButtonCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlStates();
		}

		#endregion	
	}

	/// <summary>
	/// Implements the <see cref="IFeatureSettingProvider"/> interface for external file objects.
	/// </summary>
	[TypeGuid("{4336DC5F-6DAE-4611-B254-062B17780451}")]
	public class ExternalFileFeatureSettingProvider : IFeatureSettingProvider
	{
		#region Static fields

		/// <summary>
		/// Static field for GUID_OBJECTTYPESGROUPPROVIDER.
		/// </summary>
		private static readonly Guid GUID_OBJECTTYPESGROUPPROVIDER = new Guid("{9F8DD862-5ACD-45e3-BC9E-44A56F3A2C2B}");		
		#endregion

		#region IFeatureSettingProvider Interface

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get { return "external-file"; }
		}

		/// <summary>
		/// Gets the group provider.
		/// </summary>
		/// <value>The group provider.</value>
		public Guid GroupProvider
		{
			get { return GUID_OBJECTTYPESGROUPPROVIDER; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExternalFileFeatureSettingProvider_Name"); }
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ExternalFileFeatureSettingProvider_Description"); }
		}

		/// <summary>
		/// Gets the access.
		/// </summary>
		/// <value>The access.</value>
		public FeatureSettingAccess Access
		{
			get { return FeatureSettingAccess.ReadWrite; }
		}

		/// <summary>
		/// Gets the default value.
		/// </summary>
		/// <value>The default value.</value>
		public bool DefaultValue
		{
			// The feature is off until it is turned on in the settings.
			get { return false; }
		}

		/// <summary>
		/// Hooks the before set.
		/// </summary>
		/// <param name="bValue">if set to <c>true</c> [b value].</param>
		/// <returns></returns>
		public bool HookBeforeSet(bool bValue)
		{
			// The value passes through unchanged, so setting it is never vetoed or altered.
			return bValue;
		}

		/// <summary>
		/// Hooks the after set.
		/// </summary>
		/// <param name="bValue">if set to <c>true</c> [b value].</param>
		public void HookAfterSet(bool bValue)
		{
		}

		/// <summary>
		/// Hooks the get.
		/// </summary>
		/// <param name="bValue">if set to <c>true</c> [b value].</param>
		/// <returns></returns>
		public bool HookGet(bool bValue)
		{
			return bValue;
		}
		#endregion
	}

	/// <summary>
	/// Implements the <see cref="IRcsSelectionVerificationHook"/> interface for external file objects.
	/// </summary>
	[TypeGuid("202374DE-8303-429C-86FC-C2470E7FCBF3")]
	public class ExternalFileObjectSelectionVerificationHook : PELTELOR.ElreVia.RevisionControlHooks.IRcsSelectionVerificationHook
	{
		public const bool SVN_402_SUPPORTS_UPDATE = true;

		#region IRcsSelectionVerificationHook Members

		public void VerifySelection(RevisionControlHooks.IRcsSelectionVerificationArgs args)
		{
			if (args.Action == PELTELOR.ElreVia.RevisionControlHooks.RcsSelectionVerificationAction.Commit
				|| args.Action == PELTELOR.ElreVia.RevisionControlHooks.RcsSelectionVerificationAction.Add)
			{
				// For Commit and Add, only dirty partners are pulled in, because non-remote
				// matching is used.
				foreach (var pair in ExtendSelection(
					args.UserWantsToSelect.Concat(args.HooksWantToSelect), false))
				{
					args.RequestSelection(
						pair.Key,
						pair.Value,
						Strings.SvnSelectionResolutionHook_ExternalFile);
				}
				// Deselection mirrors selection, so an external file and its embedded copy are
				// dropped together.
				foreach (var pair in ExtendSelection(
					args.UserWantsToDeSelect.Concat(args.HooksWantToDeSelect), false))
				{
					args.RequestDeSelection(
						pair.Key,
						pair.Value,
						Strings.SvnSelectionResolutionHook_ExternalFile);
				}
			}
			else if (args.Action == PELTELOR.ElreVia.RevisionControlHooks.RcsSelectionVerificationAction.Update)
			{
				// This cast assumes that Update actions always come with URL and revision
				// arguments. Any other args type throws InvalidCastException here.
				var args2 = (RevisionControlHooks.IRcsSelectionVerificationArgsWithUrlAndRevision)args;
				foreach (var pair in ExtendSelection(
					args.UserWantsToSelect.Concat(args.HooksWantToSelect), true))
				{
					// Prefers the partner's own base revision and falls back to the selected
					// node's base revision when the partner has none.
					var revisionID = pair.Key.BaseRevisionID;
					if (string.IsNullOrEmpty(revisionID))
						revisionID = pair.Value.BaseRevisionID;
					args2.RequestSelection(
						pair.Key,
						pair.Value,
						Strings.SvnSelectionResolutionHook_ExternalFile,
						pair.Key.Url,
						revisionID);
				}
			}
			else if (args.Action == PELTELOR.ElreVia.RevisionControlHooks.RcsSelectionVerificationAction.ExtractBaseVersion)
			{
				// For ExtractBaseVersion, partners are paired regardless of dirty state, the same
				// as for Update.
				foreach (var pair in ExtendSelection(
					args.UserWantsToSelect.Concat(args.HooksWantToSelect), true))
				{
					args.RequestSelection(
						pair.Key,
						pair.Value,
						Strings.SvnSelectionResolutionHook_ExternalFile);
				}
			}
		}

		/// <summary>
		/// Pairs each selected external file with its embedded file, and each selected embedded
		/// file with the external file that names it. The pair is (partner, selected node), which
		/// the callers pass on to the selection requests. With bRemote false, a partner is only
		/// paired when it is dirty. With bRemote true, the dirty check is skipped.
		/// </summary>
		static IEnumerable<KeyValuePair<PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode, PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode>> ExtendSelection(IEnumerable<PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode> selection, bool bRemote)
		{
			var res = new List<KeyValuePair<PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode, PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode>>();
			foreach (PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode node in selection)
			{
				try
				{
					if (!node.NodeType.HasFlag(PELTELOR.ElreVia.RevisionControlHooks.VirtualProjectNodeType.Object))
						continue;

					// Some nodes carry their object data only in a partial node, so that is used
					// as a fallback. Nodes with neither are skipped.
					PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualObjectDataNode odn = node as PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualObjectDataNode ?? node.PartialObjectDataNode;
					if (odn == null)
						continue;

					// The base type is used when the node has no current object, for example when
					// the object exists only in the base revision.
					var objectType = odn.ObjectType ?? odn.BaseObjectType;
					if (objectType == null)
						continue;

					// This branch ends with continue, so a type that implements both this and
					// IEmbeddedFileObject is only handled as an external file.
					if (typeof(ExternalFileObject).IsAssignableFrom(objectType))
					{
						// if ExternalFile is added to VC or is CO, look up reference to embedded file (embedded file is always contained in the external file)
						var efo = (odn.Object ?? odn.BaseObject) as ExternalFileObject;
						if (efo == null)
							continue;
						var fileId = efo.FileId;
						if (string.IsNullOrEmpty(fileId))
							continue;
						var p = node.RootNode;
						if (p == null)
							continue; // node deleted?
						foreach (var child in p.ChildNodes)
						{
							if (!child.NodeType.HasFlag(PELTELOR.ElreVia.RevisionControlHooks.VirtualProjectNodeType.Object))
								continue;
							var child_odn = child as PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualObjectDataNode ?? child.PartialObjectDataNode;
							if (child_odn == null)
								continue;
							var child_objectType = child_odn.ObjectType ?? child_odn.BaseObjectType;
							if (child_objectType == null)
								continue;
							if (!typeof(IEmbeddedFileObject).IsAssignableFrom(child_objectType))
								continue;
							// embedded file name is equal to filename saved in the external file
							if (string.Compare(fileId, child_odn.Name, StringComparison.OrdinalIgnoreCase) != 0)
								continue;

							// For commits we have to make sure that these files are also covered
							// by the DataNode provided by the VersionControl
							if (!bRemote && !child.IsDirty)
								continue;

							// Only the first embedded file whose name matches is paired, even if
							// several match.
							res.Add(new KeyValuePair<IRcsVirtualProjectNode, IRcsVirtualProjectNode>(child_odn, node));
							break;
						}
						continue;
					}
					if (typeof(IEmbeddedFileObject).IsAssignableFrom(objectType))
					{
						var p = node.RootNode;
						if (p == null)
							continue; // node deleted?
						var fileId = odn.Name;
						if (string.IsNullOrEmpty(fileId))
							continue;
						// This is a breadth-first walk from the root. It only descends through
						// folders, devices, applications and PLC logic objects, so external files
						// nested under any other object type are not found.
						var q = new Queue<PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualProjectNode>(p.ChildNodes);
						while (q.Count > 0)
						{
							var child = q.Dequeue();
							if (!child.NodeType.HasFlag(PELTELOR.ElreVia.RevisionControlHooks.VirtualProjectNodeType.Object))
								continue;
							var child_odn = child as PELTELOR.ElreVia.RevisionControlHooks.IRcsVirtualObjectDataNode ?? child.PartialObjectDataNode;
							if (child_odn == null)
								continue;
							var child_objectType = child_odn.ObjectType ?? child_odn.BaseObjectType;
							if (child_objectType == null)
								continue;
							if (typeof(PELTELOR.ElreVia.Core.Objects.IFolderObject).IsAssignableFrom(child_objectType)
								|| typeof(_3S.ElreVia.DeviceObject.IDeviceObject).IsAssignableFrom(child_objectType) // Device has RemovableStorage subnode
								|| typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(child_objectType) // Application has ExternalFile subnodes
								|| typeof(PELTELOR.ElreVia.PlcLogicObject.IPlcLogicObject).IsAssignableFrom(child_objectType)) // PLCLogic has symconf subnodes
							{
								foreach (var grandchild in child_odn.ChildNodes)
									q.Enqueue(grandchild);
								continue;
							}
							if (typeof(ExternalFileObject).IsAssignableFrom(child_objectType))
							{
								// if ExternalFile is added to VC or is CO, look up reference to embedded file (embedded file is always contained in the external file)
								var efo = (child_odn.Object ?? child_odn.BaseObject) as ExternalFileObject;
								if (efo == null)
									continue;
								// For commits we have to make sure that these files are also covered
								// by the DataNode provided by the VersionControl
								if (!bRemote && !child_odn.IsDirty)
									continue;
								var child_fileId = efo.FileId;
								if (string.IsNullOrEmpty(child_fileId))
									continue;
								// embedded file name is equal to filename saved in the external file
								if (string.Compare(fileId, child_fileId, StringComparison.OrdinalIgnoreCase) != 0)
									continue;
								// found!
								res.Add(new KeyValuePair<IRcsVirtualProjectNode, IRcsVirtualProjectNode>(child_odn, node));
								// Stops at the first external file whose FileId matches, so each
								// embedded file gets at most one partner.
								break;
							}
						}
						continue;
					}
				}
				catch (Exception ex)
				{
					// A failure on one node is traced and skipped, so the remaining nodes are
					// still paired.
					System.Diagnostics.Trace.WriteLine("ExternalFileObjectSelectionVerificationHook: " + ex);
				}
			}
			return res;
		}
		#endregion
	}
}
