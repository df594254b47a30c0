/*
 * Edits the visual property of a visual object as a page inside an editor. Initialize must run
 * first, because every read and write goes through the stored editor. Reload copies the stored
 * size, size mode, usage type, internal flag and opaque flag into the controls while
 * _bDuringReload keeps the change handlers from writing back. Afterwards each handler writes one
 * change to the object from GetObjectToModify, creating and attaching a VisualProperty if none
 * exists. When no modifiable object is returned, the handler calls Reload so the controls show the
 * stored state again. A change of usage type also makes the object refresh its language model
 * guids.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Utilities.Extensions;
using PELTELOR.ElreVia.Core.Extensions;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Plc;
using PELTELOR.ElreVia.Core.Props;
using PELTELOR.ElreVia.Core.View;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.VisualObject
{
	public class VisualPropertiesControl : System.Windows.Forms.UserControl, IPropertiesEditorView
	{
		public VisualPropertiesControl()
		{
			InitializeComponent();
		}

		#region IPropertiesEditorView Members

		public Control Control
		{
			get { return this; }
		}

		/// <summary>
		/// Every other member dereferences _editor, so calling them before this throws
		/// NullReferenceException.
		/// </summary>
		public void Initialize(IEditor editor)
		{
			if (editor == null)
			{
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
			get
			{
				return _editor.ObjectGuid;
			}
		}

		/// <summary>
		/// Set while Reload assigns Checked and Text, which raise the same events as user input;
		/// the handlers test it so loading does not write values back. It is reset in finally even
		/// if Reload throws.
		/// </summary>
		private bool _bDuringReload;
		public void Reload()
		{
			try
			{
				_bDuringReload = true;
				
				IMetaObject m = GetObjectToRead();
				// The assert exists only in debug builds; in release a null object throws at
				// GetProperty.
				Debug.Assert(m != null);
				// A missing property, or one of another type, yields null and leads to the
				// defaults branch.
				VisualProperty p = m.GetProperty(VisualProperty.Guid) as VisualProperty;

				string stVisuSizeWidth, stVisuSizeHeight;
				if (p != null)
				{
					stVisuSizeWidth = p.Size.Width.ToString();
					stVisuSizeHeight = p.Size.Height.ToString();

					// Reload checks the include-background box only for this mode and never
					// unchecks it. It only ever disables the box; the size radio handlers are what
					// enable it.
					if (p.VisuSizeMode == VisualVisuSizeMode.AutoIncludeBckGrnd)
					{
						_rbAutoVisuSize.Checked = true;
						_cbIncludeBackgroundImage.Checked = true;
					}
					else if (p.VisuSizeMode == VisualVisuSizeMode.Auto)
						_rbAutoVisuSize.Checked = true;
					else
						_rbSpecifiedVisuSize.Checked = true;

					if (!_rbAutoVisuSize.Checked)
						_cbIncludeBackgroundImage.Enabled = false;
					
					// Every usage type other than Visu and Dialog is shown as NumKeyPad.
					if (p.UsageType == VisualUsageType.Visu)
						_rbTypeVisu.Checked = true;
					else if (p.UsageType == VisualUsageType.Dialog)
						_rbTypeDialog.Checked = true;
					else
						_rbTypeNumKeyPad.Checked = true;

					_cbInternalUsage.Checked = p.Internal;
					_cbDialogOpaque.Checked = p.DialogIsOpaque;
					// A numeric keypad shows as opaque unless the user has set the flag
					// explicitly, which matches the rule in UpdateUsageType.
					if (p.UsageType == VisualUsageType.NumKeyPad && !p.DialogIsOpaqueIsSet)
						_cbDialogOpaque.Checked = true;
				}
				else
				{
					// With no stored property the control shows the VisualProperty defaults,
					// automatic size and the Visu type.
					stVisuSizeWidth = VisualProperty.DefaultWidth.ToString();
					stVisuSizeHeight = VisualProperty.DefaultHeight.ToString();
					_rbAutoVisuSize.Checked = true;
					_rbTypeVisu.Checked = true;
					_cbInternalUsage.Checked = false;
					_cbDialogOpaque.Checked = false;
				}
				// The text is set inside the guard, so the TextChanged handlers do not store it
				// again.
				_tbWidth.Text = stVisuSizeWidth;
				_tbHeight.Text = stVisuSizeHeight;
			}
			finally
			{
				_bDuringReload = false;
			}
		}

		public void SetObject(int nProjectHandle, Guid objectGuid)
		{
			
		}

		public int ProjectHandle
		{
			get { return _editor.ProjectHandle; }
		}

		public void Save(bool bCommit)
		{
		}

		public IMetaObject GetObjectToModify()
		{
			return _editor.GetObjectToModify();
		}

		#endregion
		
		/// <summary>
		/// Example: "12a" shows the error and leaves the stored width unchanged; "800" clears the
		/// error and stores 800. Any text that int.TryParse accepts, including "-5", is stored as
		/// is.
		/// </summary>
		private void _tbWidth_TextChanged(object sender, System.EventArgs e)
		{
			if (!_bDuringReload)
			{
				int nUserDefinedVisuSizeWidth = 0;
				if (!int.TryParse(_tbWidth.Text, out nUserDefinedVisuSizeWidth))
				{
					_errorProvider.SetError(_tbWidth, Strings.ValueMustBeNumeric);
				}
				else
				{
					_errorProvider.SetError(_tbWidth, string.Empty);
					IMetaObject metaObj = GetObjectToModify();
					if (metaObj != null)
					{
						VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
						if (visProp == null)
						{
							visProp = new VisualProperty();
							metaObj.AddProperty(visProp);
						}
						visProp.Width = nUserDefinedVisuSizeWidth;
					}
					else
					{
						// No modifiable object was returned, so Reload restores the stored width
						// and the edit is lost.
						Reload();
					}
				}
			}
		}

		/// <summary>
		/// Same steps as the width handler, applied to Height.
		/// </summary>
		private void _tbHeight_TextChanged(object sender, System.EventArgs e)
		{
			if (!_bDuringReload)
			{
				int nUserDefinedVisuSizeHeight = 0;
				if (!int.TryParse(_tbHeight.Text, out nUserDefinedVisuSizeHeight))
				{
					_errorProvider.SetError(_tbHeight, Strings.ValueMustBeNumeric);
				}
				else
				{
					_errorProvider.SetError(_tbHeight, string.Empty);
					IMetaObject metaObj = GetObjectToModify();
					if (metaObj != null)
					{
						VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
						if (visProp == null)
						{
							visProp = new VisualProperty();
							metaObj.AddProperty(visProp);
						}
						visProp.Height = nUserDefinedVisuSizeHeight;
					}
					else
					{
						Reload();
					}
				}
			}
		}

		/// <summary>
		/// Convenience method to add a visual generator message and update messages in editor
		/// </summary>
		/// <param name="gdObj">the Guid of the objcet to show the error for</param>
		/// <param name="iProjectHandle">the project to show the error for</param>
		/// <param name="stText">the message text</param>
		/// <param name="sev">Severity</param>
		private void AddMessageStorageMessage(Guid gdObj, int iProjectHandle, string stText, Severity sev)
		{
			VisualMessage r = new VisualMessage(gdObj, iProjectHandle, stText, sev);
			Common.AddVisualMessage(r);
		}

		/// <summary>
		/// Stores AutoIncludeBckGrnd when checked and Auto when cleared.
		/// </summary>
		private void _cbIncludeBackgroundImage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					if (_cbIncludeBackgroundImage.Checked)
						visProp.VisuSizeMode = VisualVisuSizeMode.AutoIncludeBckGrnd;
					else
						visProp.VisuSizeMode = VisualVisuSizeMode.Auto;
				}
				else
				{
					Reload();
				}
			}
		}

		/// <summary>
		/// Called by the three type radio handlers. It reads the radios, defaulting to Visu, and
		/// stores the resulting usage type.
		/// </summary>
		private void UpdateUsageType()
		{
			if (!_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					VisualUsageType type = VisualUsageType.Visu;
					if (_rbTypeDialog.Checked)
						type = VisualUsageType.Dialog;
					else if (_rbTypeNumKeyPad.Checked)
						type = VisualUsageType.NumKeyPad;
					// While the user has not set the opaque flag, the checkbox follows the type:
					// checked for NumKeyPad, cleared otherwise. If this changes the box, its
					// CheckedChanged handler runs, because the guard is off, and stores the value
					// with DialogIsOpaqueIsSet = true.
					if (type == VisualUsageType.NumKeyPad && !visProp.DialogIsOpaqueIsSet)
						_cbDialogOpaque.Checked = true;
					else if (!visProp.DialogIsOpaqueIsSet)
						_cbDialogOpaque.Checked = false;

					// The old type is kept so the language model guids are refreshed only on a
					// real change; the cast requires the object to implement IVisualObject3.
					VisualUsageType oldType = visProp.UsageType;
					visProp.UsageType = type;
					if (oldType != type)
					{
						IVisualObject3 visualObject = (IVisualObject3)metaObj.Object;
						visualObject.UpdateLanguageModelGuids();
					}
				}
				else
				{
					Reload();
				}
			}
		}

		/// <summary>
		/// A radio switch raises CheckedChanged on both the cleared and the checked button. Testing
		/// Checked runs the update once, for the checked one.
		/// </summary>
		private void _rbTypeVisu_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_rbTypeVisu.Checked)
				UpdateUsageType();
		}

		private void _rbTypeDialog_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_rbTypeDialog.Checked)
				UpdateUsageType();
		}

		private void _rbTypeNumKeyPad_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_rbTypeNumKeyPad.Checked)
				UpdateUsageType();
		}

		/// <summary>
		/// Acts only when this button becomes checked. The mode is Specified unless the auto button
		/// and the include box are also checked. It then clears the auto button and disables the
		/// include box.
		/// </summary>
		private void _rbSpecifiedVisuSize_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_rbSpecifiedVisuSize.Checked && !_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					VisualVisuSizeMode sizeMode = VisualVisuSizeMode.Auto;
					if (_rbAutoVisuSize.Checked && _cbIncludeBackgroundImage.Checked)
						sizeMode = VisualVisuSizeMode.AutoIncludeBckGrnd;
					else if (_rbSpecifiedVisuSize.Checked)
						sizeMode = VisualVisuSizeMode.Specified;
					visProp.VisuSizeMode = sizeMode;
					if (_rbSpecifiedVisuSize.Checked)
					{
						_rbAutoVisuSize.Checked = false;
						_cbIncludeBackgroundImage.Enabled = false;
					}
					else
					{
						_rbAutoVisuSize.Checked = true;
						_cbIncludeBackgroundImage.Enabled = true;
					}
				}
				else
				{
					Reload();
				}
			}
		}

		/// <summary>
		/// Stores AutoIncludeBckGrnd when the include box is checked and Auto otherwise. It clears
		/// the specified button, whose handler then returns at once because that button is no
		/// longer checked, and enables the include box.
		/// </summary>
		private void _rbAutoVisuSize_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_rbAutoVisuSize.Checked && !_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					VisualVisuSizeMode sizeMode = VisualVisuSizeMode.Auto;
					if (_rbAutoVisuSize.Checked && _cbIncludeBackgroundImage.Checked)
						sizeMode = VisualVisuSizeMode.AutoIncludeBckGrnd;
					else if (_rbSpecifiedVisuSize.Checked)
						sizeMode = VisualVisuSizeMode.Specified;
					visProp.VisuSizeMode = sizeMode;
					_rbSpecifiedVisuSize.Checked = !_rbAutoVisuSize.Checked;
					_cbIncludeBackgroundImage.Enabled = true;
				}
				else
				{
					Reload();
				}
			}
		}

		/// <summary>
		/// Stores the internal flag directly from the checkbox.
		/// </summary>
		private void _cbInternalUsage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					visProp.Internal = _cbInternalUsage.Checked;
				}
				else
				{
					Reload();
				}
			}
		}

		private void _cbDialogOpaque_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_bDuringReload)
			{
				IMetaObject metaObj = GetObjectToModify();
				if (metaObj != null)
				{
					VisualProperty visProp = metaObj.GetProperty(VisualProperty.Guid) as VisualProperty;
					if (visProp == null)
					{
						visProp = new VisualProperty();
						metaObj.AddProperty(visProp);
					}
					visProp.DialogIsOpaque = _cbDialogOpaque.Checked;
					// Marks the choice as explicit, so later usage-type changes stop overriding
					// the opaque flag here and in Reload.
					visProp.DialogIsOpaqueIsSet = true;
				}
				else
				{
					Reload();
				}
			}
		}
		#region Windows Form Designer generated code
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox _tbWidth;
		private System.Windows.Forms.TextBox _tbHeight;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Assigned by Initialize; it is not created by the designer code.
		/// </summary>
		private IEditor _editor;
		private System.Windows.Forms.CheckBox _cbIncludeBackgroundImage;
		private System.Windows.Forms.GroupBox _gbVisuType;
		private System.Windows.Forms.RadioButton _rbTypeNumKeyPad;
		private System.Windows.Forms.RadioButton _rbTypeDialog;
		private System.Windows.Forms.RadioButton _rbTypeVisu;
		private System.Windows.Forms.RadioButton _rbSpecifiedVisuSize;
		private System.Windows.Forms.RadioButton _rbAutoVisuSize;
		private System.Windows.Forms.CheckBox _cbInternalUsage;
		private System.Windows.Forms.ErrorProvider _errorProvider;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox _cbDialogOpaque;

		/// <summary>
		/// Builds the layout from the resource file and attaches each input control's change event
		/// to its handler above.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualPropertiesControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._tbHeight = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._tbWidth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._cbIncludeBackgroundImage = new System.Windows.Forms.CheckBox();
            this._gbVisuType = new System.Windows.Forms.GroupBox();
            this._rbTypeNumKeyPad = new System.Windows.Forms.RadioButton();
            this._rbTypeDialog = new System.Windows.Forms.RadioButton();
            this._rbTypeVisu = new System.Windows.Forms.RadioButton();
            this._rbSpecifiedVisuSize = new System.Windows.Forms.RadioButton();
            this._rbAutoVisuSize = new System.Windows.Forms.RadioButton();
            this._cbInternalUsage = new System.Windows.Forms.CheckBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._cbDialogOpaque = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this._gbVisuType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._tbHeight);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this._tbWidth);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _tbHeight
            // 
            resources.ApplyResources(this._tbHeight, "_tbHeight");
            this._tbHeight.Name = "_tbHeight";
            this._tbHeight.TextChanged += new System.EventHandler(this._tbHeight_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _tbWidth
            // 
            resources.ApplyResources(this._tbWidth, "_tbWidth");
            this._tbWidth.Name = "_tbWidth";
            this._tbWidth.TextChanged += new System.EventHandler(this._tbWidth_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _cbIncludeBackgroundImage
            // 
            resources.ApplyResources(this._cbIncludeBackgroundImage, "_cbIncludeBackgroundImage");
            this._cbIncludeBackgroundImage.Name = "_cbIncludeBackgroundImage";
            this._cbIncludeBackgroundImage.UseVisualStyleBackColor = true;
            this._cbIncludeBackgroundImage.CheckedChanged += new System.EventHandler(this._cbIncludeBackgroundImage_CheckedChanged);
            // 
            // _gbVisuType
            // 
            this._gbVisuType.Controls.Add(this._rbTypeNumKeyPad);
            this._gbVisuType.Controls.Add(this._rbTypeDialog);
            this._gbVisuType.Controls.Add(this._rbTypeVisu);
            resources.ApplyResources(this._gbVisuType, "_gbVisuType");
            this._gbVisuType.Name = "_gbVisuType";
            this._gbVisuType.TabStop = false;
            // 
            // _rbTypeNumKeyPad
            // 
            resources.ApplyResources(this._rbTypeNumKeyPad, "_rbTypeNumKeyPad");
            this._rbTypeNumKeyPad.Name = "_rbTypeNumKeyPad";
            this._rbTypeNumKeyPad.TabStop = true;
            this._rbTypeNumKeyPad.UseVisualStyleBackColor = true;
            this._rbTypeNumKeyPad.CheckedChanged += new System.EventHandler(this._rbTypeNumKeyPad_CheckedChanged);
            // 
            // _rbTypeDialog
            // 
            resources.ApplyResources(this._rbTypeDialog, "_rbTypeDialog");
            this._rbTypeDialog.Name = "_rbTypeDialog";
            this._rbTypeDialog.TabStop = true;
            this._rbTypeDialog.UseVisualStyleBackColor = true;
            this._rbTypeDialog.CheckedChanged += new System.EventHandler(this._rbTypeDialog_CheckedChanged);
            // 
            // _rbTypeVisu
            // 
            resources.ApplyResources(this._rbTypeVisu, "_rbTypeVisu");
            this._rbTypeVisu.Name = "_rbTypeVisu";
            this._rbTypeVisu.TabStop = true;
            this._rbTypeVisu.UseVisualStyleBackColor = true;
            this._rbTypeVisu.CheckedChanged += new System.EventHandler(this._rbTypeVisu_CheckedChanged);
            // 
            // _rbSpecifiedVisuSize
            // 
            resources.ApplyResources(this._rbSpecifiedVisuSize, "_rbSpecifiedVisuSize");
            this._rbSpecifiedVisuSize.Name = "_rbSpecifiedVisuSize";
            this._rbSpecifiedVisuSize.TabStop = true;
            this._rbSpecifiedVisuSize.UseVisualStyleBackColor = true;
            this._rbSpecifiedVisuSize.CheckedChanged += new System.EventHandler(this._rbSpecifiedVisuSize_CheckedChanged);
            // 
            // _rbAutoVisuSize
            // 
            resources.ApplyResources(this._rbAutoVisuSize, "_rbAutoVisuSize");
            this._rbAutoVisuSize.Name = "_rbAutoVisuSize";
            this._rbAutoVisuSize.TabStop = true;
            this._rbAutoVisuSize.UseVisualStyleBackColor = true;
            this._rbAutoVisuSize.CheckedChanged += new System.EventHandler(this._rbAutoVisuSize_CheckedChanged);
            // 
            // _cbInternalUsage
            // 
            resources.ApplyResources(this._cbInternalUsage, "_cbInternalUsage");
            this._cbInternalUsage.Name = "_cbInternalUsage";
            this._cbInternalUsage.UseVisualStyleBackColor = true;
            this._cbInternalUsage.CheckedChanged += new System.EventHandler(this._cbInternalUsage_CheckedChanged);
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _cbDialogOpaque
            // 
            resources.ApplyResources(this._cbDialogOpaque, "_cbDialogOpaque");
            this._cbDialogOpaque.Name = "_cbDialogOpaque";
            this._cbDialogOpaque.UseVisualStyleBackColor = true;
            this._cbDialogOpaque.CheckedChanged += new System.EventHandler(this._cbDialogOpaque_CheckedChanged);
            // 
            // VisualPropertiesControl
            // 
            this.Controls.Add(this._cbDialogOpaque);
            this.Controls.Add(this._cbInternalUsage);
            this.Controls.Add(this._rbAutoVisuSize);
            this.Controls.Add(this._rbSpecifiedVisuSize);
            this.Controls.Add(this._gbVisuType);
            this.Controls.Add(this._cbIncludeBackgroundImage);
            this.Controls.Add(this.groupBox1);
            resources.ApplyResources(this, "$this");
            this.Name = "VisualPropertiesControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._gbVisuType.ResumeLayout(false);
            this._gbVisuType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
