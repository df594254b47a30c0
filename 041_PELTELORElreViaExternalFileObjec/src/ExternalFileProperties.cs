/*
 * Shows and edits how an external file object keeps its file: linked only, linked and embedded, or
 * embedded and frozen, plus the reload policy used when linked and embedded. Initialize stores the
 * editor that every later call goes through, so it must run before Reload, Save, SetDirty or any
 * event handler. Reload reads the object and fills the radio buttons and read-only text boxes for
 * the linked file and the embedded data. Save writes the choices back to a modifiable object only
 * on commit. While Reload runs, a flag stops the change handlers so that its own control updates
 * do not request the modifiable object; user changes do request it.
 */
#region Using directives

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.PInvoke;

using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace PELTELOR.ElreVia.ExternalFileObject
{
	[AssociatedOnlineHelpTopicAttribute("elrevia.chm::/_cds_obj_external_file.htm")]	// Online help with ELREVIA 2.3
	[AssociatedOnlineHelpTopicAttribute("core.frame.overview.chm::/external_file.htm")]	// Online help with ELREVIA 3
	public class ExternalFileProperties : System.Windows.Forms.UserControl, IPropertiesEditorView, IEditor
	{
		#region ctor/dtor

		/// <summary>
		/// Public parameterless constructor required since we're a control that is loaded via the view factory.
		/// </summary>
		public ExternalFileProperties()
		{
			// Creates every control and wires its handler; the GUI fields are null until this has
			// run.
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);	
			// With the designer default (link only checked) the reload policy group starts
			// disabled until Reload or the user selects link and embed.
			UpdateControlStates();
		}
		#endregion

		#region Member

		/// <summary>Shell flag: the object name is a file system path</summary>
		private const uint SHOP_FILEPATH = 2;
		/// <summary>The editor to work with</summary>
		private IEditor _editor;
		/// <summary>During reload data</summary>
		private bool _bDuringReload = false;
		/// <summary>Absolute path of linked file</summary>
		private string _stAbsolutePath;

		#region GUI contol elements

		private System.Windows.Forms.GroupBox _modeGroupBox;
		private System.Windows.Forms.RadioButton _linkAndEmbedRadioButton;
		private System.Windows.Forms.RadioButton _embedRadioButton;
		private System.Windows.Forms.RadioButton _linkRadioButton;
		private System.Windows.Forms.GroupBox _updateGroupBox;
		private System.Windows.Forms.RadioButton _noReloadRadioButton;
		private System.Windows.Forms.RadioButton _promptReloadRadioButton;
		private System.Windows.Forms.RadioButton _autoReloadRadioButton;
		private System.Windows.Forms.GroupBox _linkedFileGroupBox;
		private System.Windows.Forms.Label _linkLocationLabel;
		private System.Windows.Forms.TextBox _linkLocationTextBox;
		private System.Windows.Forms.Label _linkSizeLabel;
		private System.Windows.Forms.TextBox _linkSizeTextBox;
		private System.Windows.Forms.Label _linkChangedLabel;
		private System.Windows.Forms.TextBox _linkChangedTextBox;
		private System.Windows.Forms.Button _linkPropertiesButton;
		private System.Windows.Forms.GroupBox _embeddedFileGroupBox;
		private System.Windows.Forms.TextBox _embeddedChangedTextBox;
		private System.Windows.Forms.Label _embeddedChangedLabel;
		private System.Windows.Forms.TextBox _embeddedSizeTextBox;
		private System.Windows.Forms.Label _embeddedSizeLabel;
		private System.Windows.Forms.Label _differenceLabel;
		private System.Windows.Forms.Label _linkNameLabel;
		private System.Windows.Forms.TextBox _linkNameTextBox;
		private System.Windows.Forms.CheckBox _updateCheckBox;
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.Container components;
		#endregion

		#endregion

		#region Helper functions

		/// <summary>
		/// Gets the filesize and returns it as string.
		/// </summary>
		/// <returns>Given filesize in B or KB or MB or GB</returns>
		private string GetFileSizeText(string stFilePath)
		{
			try
			{
				// Any failure here, such as a missing file or a bad path, is caught below and
				// shown as the exception message in angle brackets instead of a size.
				FileInfo fileInfo = new FileInfo(stFilePath);
				long nFileSize = fileInfo.Length;
				return GetFileSizeText(nFileSize);
			}
			catch(Exception exc)
			{
				return string.Format("<{0}>", exc.Message);
			}
		}

		private string GetFileSizeText(long nFileSize)
		{
			//10,365 KB (10,612,818 bytes)
			string stText;
			// The limits are 1024, 1024² and 1024³ bytes; for example 2048 bytes takes the KB
			// branch with 2048 / 1024f = 2.0 and the raw 2048 passed as the second format
			// argument. The divisions use float so the fraction survives, and the B pattern gets
			// only the byte count.
			if (nFileSize < 1024)
			{
				stText = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "B_Pattern"), nFileSize);
			}
			else if (nFileSize < 1048576)
			{
				stText = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "KB_Pattern"), nFileSize / (float)1024, nFileSize);
			}
			else if (nFileSize < 1073741824)
			{
				stText = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "MB_Pattern"), nFileSize / (float)1048576, nFileSize);
			}
			else
			{
				stText = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "GB_Pattern"), nFileSize / (float)1073741824, nFileSize);
			}
			return stText;
		}

		private string GetFileChangedText(string stFilePath)
		{
			try
			{
				// As with the size, an unreadable file yields its exception message in angle
				// brackets rather than a date.
				FileInfo fileInfo = new FileInfo(stFilePath);
				DateTime dtChanged = fileInfo.LastWriteTime;
				return GetFileChangedText(dtChanged);
			}
			catch(Exception exc)
			{
				return string.Format("<{0}>", exc.Message);
			}
		}

		private string GetFileChangedText(DateTime dtChanged)
		{
			//"Sunday, April 20, 2003 2:29:48 PM"
			string stText = dtChanged.ToString("F");
			return stText;
		}

		private void UpdateControlStates()
		{
			// The reload policy only matters in link and embed mode, because Save reads those
			// three buttons only in that branch.
			_updateGroupBox.Enabled = _linkAndEmbedRadioButton.Checked;
		}

		private void SetDirty()
		{
			// The returned object is discarded; the call is made only to request the modifiable
			// object from the editor.
			_editor.GetObjectToModify();
		}

		#endregion
		#region Methods of Component Designer
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ExternalFileProperties));
			this._modeGroupBox = new System.Windows.Forms.GroupBox();
			this._linkAndEmbedRadioButton = new System.Windows.Forms.RadioButton();
			this._embedRadioButton = new System.Windows.Forms.RadioButton();
			this._linkRadioButton = new System.Windows.Forms.RadioButton();
			this._updateGroupBox = new System.Windows.Forms.GroupBox();
			this._noReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._promptReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._autoReloadRadioButton = new System.Windows.Forms.RadioButton();
			this._linkedFileGroupBox = new System.Windows.Forms.GroupBox();
			this._linkNameTextBox = new System.Windows.Forms.TextBox();
			this._linkNameLabel = new System.Windows.Forms.Label();
			this._linkChangedTextBox = new System.Windows.Forms.TextBox();
			this._linkChangedLabel = new System.Windows.Forms.Label();
			this._linkSizeTextBox = new System.Windows.Forms.TextBox();
			this._linkSizeLabel = new System.Windows.Forms.Label();
			this._linkLocationTextBox = new System.Windows.Forms.TextBox();
			this._linkLocationLabel = new System.Windows.Forms.Label();
			this._linkPropertiesButton = new System.Windows.Forms.Button();
			this._embeddedFileGroupBox = new System.Windows.Forms.GroupBox();
			this._updateCheckBox = new System.Windows.Forms.CheckBox();
			this._differenceLabel = new System.Windows.Forms.Label();
			this._embeddedChangedTextBox = new System.Windows.Forms.TextBox();
			this._embeddedChangedLabel = new System.Windows.Forms.Label();
			this._embeddedSizeTextBox = new System.Windows.Forms.TextBox();
			this._embeddedSizeLabel = new System.Windows.Forms.Label();
			this._modeGroupBox.SuspendLayout();
			this._updateGroupBox.SuspendLayout();
			this._linkedFileGroupBox.SuspendLayout();
			this._embeddedFileGroupBox.SuspendLayout();
			this.SuspendLayout();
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
			this._noReloadRadioButton.CheckedChanged += new System.EventHandler(this.OnNoReloadRadioButtonCheckedChanged);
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
			this._promptReloadRadioButton.CheckedChanged += new System.EventHandler(this.OnPromptReloadRadioButtonCheckedChanged);
			//
			// _autoReloadRadioButton
			//
			this._autoReloadRadioButton.AccessibleDescription = null;
			this._autoReloadRadioButton.AccessibleName = null;
			resources.ApplyResources(this._autoReloadRadioButton, "_autoReloadRadioButton");
			this._autoReloadRadioButton.BackgroundImage = null;
			this._autoReloadRadioButton.Font = null;
			this._autoReloadRadioButton.Name = "_autoReloadRadioButton";
			this._autoReloadRadioButton.CheckedChanged += new System.EventHandler(this.OnAutoReloadRadioButtonCheckedChanged);
			//
			// _linkedFileGroupBox
			//
			this._linkedFileGroupBox.AccessibleDescription = null;
			this._linkedFileGroupBox.AccessibleName = null;
			resources.ApplyResources(this._linkedFileGroupBox, "_linkedFileGroupBox");
			this._linkedFileGroupBox.BackgroundImage = null;
			this._linkedFileGroupBox.Controls.Add(this._linkNameTextBox);
			this._linkedFileGroupBox.Controls.Add(this._linkNameLabel);
			this._linkedFileGroupBox.Controls.Add(this._linkChangedTextBox);
			this._linkedFileGroupBox.Controls.Add(this._linkChangedLabel);
			this._linkedFileGroupBox.Controls.Add(this._linkSizeTextBox);
			this._linkedFileGroupBox.Controls.Add(this._linkSizeLabel);
			this._linkedFileGroupBox.Controls.Add(this._linkLocationTextBox);
			this._linkedFileGroupBox.Controls.Add(this._linkLocationLabel);
			this._linkedFileGroupBox.Controls.Add(this._linkPropertiesButton);
			this._linkedFileGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this._linkedFileGroupBox.Font = null;
			this._linkedFileGroupBox.Name = "_linkedFileGroupBox";
			this._linkedFileGroupBox.TabStop = false;
			//
			// _linkNameTextBox
			//
			this._linkNameTextBox.AccessibleDescription = null;
			this._linkNameTextBox.AccessibleName = null;
			resources.ApplyResources(this._linkNameTextBox, "_linkNameTextBox");
			this._linkNameTextBox.BackgroundImage = null;
			this._linkNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._linkNameTextBox.Font = null;
			this._linkNameTextBox.Name = "_linkNameTextBox";
			this._linkNameTextBox.ReadOnly = true;
			//
			// _linkNameLabel
			//
			this._linkNameLabel.AccessibleDescription = null;
			this._linkNameLabel.AccessibleName = null;
			resources.ApplyResources(this._linkNameLabel, "_linkNameLabel");
			this._linkNameLabel.Font = null;
			this._linkNameLabel.Name = "_linkNameLabel";
			//
			// _linkChangedTextBox
			//
			this._linkChangedTextBox.AccessibleDescription = null;
			this._linkChangedTextBox.AccessibleName = null;
			resources.ApplyResources(this._linkChangedTextBox, "_linkChangedTextBox");
			this._linkChangedTextBox.BackgroundImage = null;
			this._linkChangedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._linkChangedTextBox.Font = null;
			this._linkChangedTextBox.Name = "_linkChangedTextBox";
			this._linkChangedTextBox.ReadOnly = true;
			//
			// _linkChangedLabel
			//
			this._linkChangedLabel.AccessibleDescription = null;
			this._linkChangedLabel.AccessibleName = null;
			resources.ApplyResources(this._linkChangedLabel, "_linkChangedLabel");
			this._linkChangedLabel.Font = null;
			this._linkChangedLabel.Name = "_linkChangedLabel";
			//
			// _linkSizeTextBox
			//
			this._linkSizeTextBox.AccessibleDescription = null;
			this._linkSizeTextBox.AccessibleName = null;
			resources.ApplyResources(this._linkSizeTextBox, "_linkSizeTextBox");
			this._linkSizeTextBox.BackgroundImage = null;
			this._linkSizeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._linkSizeTextBox.Font = null;
			this._linkSizeTextBox.Name = "_linkSizeTextBox";
			this._linkSizeTextBox.ReadOnly = true;
			//
			// _linkSizeLabel
			//
			this._linkSizeLabel.AccessibleDescription = null;
			this._linkSizeLabel.AccessibleName = null;
			resources.ApplyResources(this._linkSizeLabel, "_linkSizeLabel");
			this._linkSizeLabel.Font = null;
			this._linkSizeLabel.Name = "_linkSizeLabel";
			//
			// _linkLocationTextBox
			//
			this._linkLocationTextBox.AccessibleDescription = null;
			this._linkLocationTextBox.AccessibleName = null;
			resources.ApplyResources(this._linkLocationTextBox, "_linkLocationTextBox");
			this._linkLocationTextBox.BackgroundImage = null;
			this._linkLocationTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._linkLocationTextBox.Font = null;
			this._linkLocationTextBox.Name = "_linkLocationTextBox";
			this._linkLocationTextBox.ReadOnly = true;
			//
			// _linkLocationLabel
			//
			this._linkLocationLabel.AccessibleDescription = null;
			this._linkLocationLabel.AccessibleName = null;
			resources.ApplyResources(this._linkLocationLabel, "_linkLocationLabel");
			this._linkLocationLabel.Font = null;
			this._linkLocationLabel.Name = "_linkLocationLabel";
			//
			// _linkPropertiesButton
			//
			this._linkPropertiesButton.AccessibleDescription = null;
			this._linkPropertiesButton.AccessibleName = null;
			resources.ApplyResources(this._linkPropertiesButton, "_linkPropertiesButton");
			this._linkPropertiesButton.BackgroundImage = null;
			this._linkPropertiesButton.Font = null;
			this._linkPropertiesButton.Name = "_linkPropertiesButton";
			this._linkPropertiesButton.Click += new System.EventHandler(this.OnLinkPropertiesButtonClick);
			//
			// _embeddedFileGroupBox
			//
			this._embeddedFileGroupBox.AccessibleDescription = null;
			this._embeddedFileGroupBox.AccessibleName = null;
			resources.ApplyResources(this._embeddedFileGroupBox, "_embeddedFileGroupBox");
			this._embeddedFileGroupBox.BackgroundImage = null;
			this._embeddedFileGroupBox.Controls.Add(this._updateCheckBox);
			this._embeddedFileGroupBox.Controls.Add(this._differenceLabel);
			this._embeddedFileGroupBox.Controls.Add(this._embeddedChangedTextBox);
			this._embeddedFileGroupBox.Controls.Add(this._embeddedChangedLabel);
			this._embeddedFileGroupBox.Controls.Add(this._embeddedSizeTextBox);
			this._embeddedFileGroupBox.Controls.Add(this._embeddedSizeLabel);
			this._embeddedFileGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this._embeddedFileGroupBox.Font = null;
			this._embeddedFileGroupBox.Name = "_embeddedFileGroupBox";
			this._embeddedFileGroupBox.TabStop = false;
			//
			// _updateCheckBox
			//
			this._updateCheckBox.AccessibleDescription = null;
			this._updateCheckBox.AccessibleName = null;
			resources.ApplyResources(this._updateCheckBox, "_updateCheckBox");
			this._updateCheckBox.BackgroundImage = null;
			this._updateCheckBox.Font = null;
			this._updateCheckBox.Name = "_updateCheckBox";
			this._updateCheckBox.CheckedChanged += new System.EventHandler(this.OnUpdateCheckBoxCheckedChanged);
			//
			// _differenceLabel
			//
			this._differenceLabel.AccessibleDescription = null;
			this._differenceLabel.AccessibleName = null;
			resources.ApplyResources(this._differenceLabel, "_differenceLabel");
			this._differenceLabel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this._differenceLabel.Name = "_differenceLabel";
			//
			// _embeddedChangedTextBox
			//
			this._embeddedChangedTextBox.AccessibleDescription = null;
			this._embeddedChangedTextBox.AccessibleName = null;
			resources.ApplyResources(this._embeddedChangedTextBox, "_embeddedChangedTextBox");
			this._embeddedChangedTextBox.BackgroundImage = null;
			this._embeddedChangedTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._embeddedChangedTextBox.Font = null;
			this._embeddedChangedTextBox.Name = "_embeddedChangedTextBox";
			this._embeddedChangedTextBox.ReadOnly = true;
			//
			// _embeddedChangedLabel
			//
			this._embeddedChangedLabel.AccessibleDescription = null;
			this._embeddedChangedLabel.AccessibleName = null;
			resources.ApplyResources(this._embeddedChangedLabel, "_embeddedChangedLabel");
			this._embeddedChangedLabel.Font = null;
			this._embeddedChangedLabel.Name = "_embeddedChangedLabel";
			//
			// _embeddedSizeTextBox
			//
			this._embeddedSizeTextBox.AccessibleDescription = null;
			this._embeddedSizeTextBox.AccessibleName = null;
			resources.ApplyResources(this._embeddedSizeTextBox, "_embeddedSizeTextBox");
			this._embeddedSizeTextBox.BackgroundImage = null;
			this._embeddedSizeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._embeddedSizeTextBox.Font = null;
			this._embeddedSizeTextBox.Name = "_embeddedSizeTextBox";
			this._embeddedSizeTextBox.ReadOnly = true;
			//
			// _embeddedSizeLabel
			//
			this._embeddedSizeLabel.AccessibleDescription = null;
			this._embeddedSizeLabel.AccessibleName = null;
			resources.ApplyResources(this._embeddedSizeLabel, "_embeddedSizeLabel");
			this._embeddedSizeLabel.Font = null;
			this._embeddedSizeLabel.Name = "_embeddedSizeLabel";
			//
			// ExternalFileProperties
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this._linkedFileGroupBox);
			this.Controls.Add(this._modeGroupBox);
			this.Controls.Add(this._updateGroupBox);
			this.Controls.Add(this._embeddedFileGroupBox);
			this.Name = "ExternalFileProperties";
			this._modeGroupBox.ResumeLayout(false);
			this._updateGroupBox.ResumeLayout(false);
			this._linkedFileGroupBox.ResumeLayout(false);
			this._linkedFileGroupBox.PerformLayout();
			this._embeddedFileGroupBox.ResumeLayout(false);
			this._embeddedFileGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region IPropertiesEditorView Members

		public Control Control
		{
			get { return this; }
		}

		public void Initialize(IEditor editor)
		{
			if (editor == null)
			{
				// A null editor is rejected here, since every other member dereferences it without
				// a check.
				throw new ArgumentNullException("editor");
			}
			_editor = editor;
		}

		public IMetaObject GetObjectToRead()
		{
			return _editor.GetObjectToRead();
		}

		public Guid ObjectGuid
		{
			get { return _editor.ObjectGuid; }
		}

		public void Reload()
		{
			try
			{
				// Set before any control is touched and cleared in finally, so an exception cannot
				// leave the handlers permanently muted.
				_bDuringReload = true;
				IMetaObject metaObject = GetObjectToRead();
				Debug.Assert(metaObject != null);
				// The cast throws if the meta object does not hold an IExternalFileObject.
				IExternalFileObject externalFileObject = (IExternalFileObject)metaObject.Object;
				Debug.Assert(externalFileObject != null);
				Debug.Assert(externalFileObject.FileReference != null);

				// Mode
				if (externalFileObject.FileReference.Embedded)
				{
					// Embedded and frozen maps to embed only, embedded and not frozen to link and
					// embed, and not embedded to link only.
					if (externalFileObject.FileReference.Frozen)
					{
						_embedRadioButton.Checked = true;
					}
					else
					{
						_linkAndEmbedRadioButton.Checked = true;
					}
				}
				else
				{
					_linkRadioButton.Checked = true;
				}

				// Called explicitly because the CheckedChanged handlers skip it while the reload
				// flag is set.
				UpdateControlStates();

				// AutoReload
				switch (externalFileObject.FileReference.AutoUpdateMode)
				{
					case AutoUpdateMode.Auto:
						{
							_autoReloadRadioButton.Checked = true;
							break;
						}
					case AutoUpdateMode.Prompt:
						{
							_promptReloadRadioButton.Checked = true;
							break;
						}
					case AutoUpdateMode.No:
					// Any mode value not listed is shown as no reload.
					default:
						{
							_noReloadRadioButton.Checked = true;
							break;
						}
				}

				if (externalFileObject.FileReference.Frozen)
				{
					// A frozen reference has no link to show, so the whole linked file group is
					// disabled and its fields are not filled.
					_linkedFileGroupBox.Enabled = false;
				}
				else
				{
					string stRelativePath = externalFileObject.FileReference.RelativePath;
					string stAbsolutePath = externalFileObject.FileReference.GetAbsolutePath(true);
					// Kept for the properties button; it stays as it was when the reference is
					// frozen and can be null when no absolute path resolves.
					_stAbsolutePath = stAbsolutePath;
					// LinkName
					if (stRelativePath != null)
					{
						_linkNameTextBox.Text = Path.GetFileName(stRelativePath);
					}
					// LinkLocation, LinkSize and LinkChanged
					if (stAbsolutePath != null)
					{
						_linkLocationTextBox.Text = Path.GetDirectoryName(stAbsolutePath);
						_linkSizeTextBox.Text = GetFileSizeText(stAbsolutePath);
						_linkChangedTextBox.Text = GetFileChangedText(stAbsolutePath);
					}
					else
					{
						// Without an absolute path the button is disabled, so its click handler is
						// not reached for that state.
						_linkPropertiesButton.Enabled = false;
					}
				}

				if (externalFileObject.FileReference.Embedded)
				{
					byte[] physicalData = externalFileObject.FileReference.GetPhysicalData();
					// FileSize
					_embeddedSizeTextBox.Text = GetFileSizeText(physicalData != null ? physicalData.Length : 0);
					// LastModification
					_embeddedChangedTextBox.Text = GetFileChangedText(externalFileObject.FileReference.LastModification);
					if (!externalFileObject.FileReference.Frozen)
					{
						string stText;
						bool bEnabled;
						// The comparison result decides both the label text and whether the user
						// may tick the update box.
						if (externalFileObject.FileReference.NeedUpdate())
						{
							stText =
								APEnvironment.Engine.ResourceManager.GetString(
									typeof (Strings), "LinkEmbedDifferent");
							bEnabled = true;
						}
						else
						{
							stText =
								APEnvironment.Engine.ResourceManager.GetString(
									typeof (Strings), "LinkEmbedEqual");
							bEnabled = false;
						}
						_differenceLabel.Text = stText;
						_updateCheckBox.Enabled = bEnabled;
					}
				}
				else
				{
					// Not embedded: the embedded group is disabled and its text boxes are left
					// unchanged.
					_embeddedFileGroupBox.Enabled = false;
				}
			}
			finally
			{
				_bDuringReload = false;
			}
		}

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			// nothing to do here
		}

		public int ProjectHandle
		{
			get { return _editor.ProjectHandle; }
		}

		public void Save(bool bCommit)
		{
			IMetaObject metaObject = GetObjectToRead();
			Debug.Assert(metaObject != null);
			bool bModified = metaObject.IsToModify;
			// Writes happen only when committing and the object read is flagged IsToModify; the
			// non-short-circuit & evaluates both operands.
			if (bCommit & bModified)
			{
				IMetaObject metaObjectToModify =  GetObjectToModify();
				if (metaObjectToModify == null)
				{
					// If no modifiable object is available the save returns without changing
					// anything.
					return;
				}
				IExternalFileObject externalFileObject = (IExternalFileObject)metaObjectToModify.Object;
				Debug.Assert(externalFileObject != null);
				Debug.Assert(externalFileObject.FileReference != null);

				if (_updateCheckBox.Checked)
				{
					// The update is applied before the mode settings below, whatever mode is
					// chosen.
					externalFileObject.FileReference.Update();
				}
				if (_linkRadioButton.Checked)
				{
					externalFileObject.FileReference.Embedded = false;
					// Link only always stores no reload, whatever reload button is checked.
					externalFileObject.FileReference.AutoUpdateMode = AutoUpdateMode.No;
				}
				else if (_linkAndEmbedRadioButton.Checked)
				{
					externalFileObject.FileReference.Embedded = true;
					if (_autoReloadRadioButton.Checked)
					{
						externalFileObject.FileReference.AutoUpdateMode = AutoUpdateMode.Auto;
					}
					else if (_promptReloadRadioButton.Checked)
					{
						externalFileObject.FileReference.AutoUpdateMode = AutoUpdateMode.Prompt;
					}
					else if (_noReloadRadioButton.Checked)
					{
						externalFileObject.FileReference.AutoUpdateMode = AutoUpdateMode.No;
					}
					else
					{
						Debug.Fail("Unknown AutoUpdateMode.");
					}
				}
				else if (_embedRadioButton.Checked)
				{
					externalFileObject.FileReference.Embedded = true;
					// Embed only freezes the reference and forces no reload.
					externalFileObject.FileReference.Freeze();
					externalFileObject.FileReference.AutoUpdateMode = AutoUpdateMode.No;
				}

			}
		}


		#endregion
		#region IEditor Members

		/// <summary>
		/// Passes straight through to the editor given to Initialize; SetDirty and Save rely on it.
		/// </summary>
		public IMetaObject GetObjectToModify()
		{
			return _editor.GetObjectToModify();
		}

		#endregion
		#region OnEvents

		private void OnLinkPropertiesButtonClick(object sender, EventArgs e)
		{
			Stream s = null;
			try
			{
				// Opening the file first means an unreadable or missing file, or a null path,
				// raises an exception that is shown through the message service instead of opening
				// the shell dialog.
				s = AuthFile.OpenRead(_stAbsolutePath);
				// SHOP_FILEPATH tells the shell call that the string is a file system path.
				Shell32.SHObjectProperties(Handle, SHOP_FILEPATH, _stAbsolutePath, null);
			}
			catch (Exception exc)
			{
				APEnvironment.Engine.MessageService.Error(exc.Message);
			}
			finally
			{
				if (s != null)
				{
					// The stream is only probed, never read, and is closed whether or not the
					// dialog call succeeded.
					s.Close();
				}
			}
		}

		private void OnLinkRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			// All seven change handlers share this body: ignored during Reload, otherwise they
			// refresh the reload group and request the modifiable object.
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnLinkAndEmbedRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnEmbedRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnAutoReloadRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnPromptReloadRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnNoReloadRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			// A radio button raises CheckedChanged both when checked and when unchecked, so one
			// click can run two handlers; each just repeats the same idempotent work.
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		private void OnUpdateCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			// Ticking or clearing the update box only marks the change; the update itself runs in
			// Save on commit.
			if (!_bDuringReload)
			{
				UpdateControlStates();
				SetDirty();
			}
		}

		#endregion

	}
}
