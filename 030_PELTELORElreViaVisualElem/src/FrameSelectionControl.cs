/*
 * Lets the user choose whether a frame selection is configured locally or globally, using two
 * radio buttons that decide which of two child editors sits in a single panel. The unshown child
 * stays alive while detached, so its state survives switching. Setting the calling object can
 * force global mode and lock out the local choice. The position-offset members pass through to the
 * global editor and do nothing in local mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElem
{
	public class FrameSelectionControl : UserControl, IInputActionControl
	{
		private GroupBox groupBox1;
		private RadioButton _rbLocal;
		private Panel _pnConfiguration;
		private RadioButton _rbGlobally;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameSelectionControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._rbGlobally = new System.Windows.Forms.RadioButton();
			this._rbLocal = new System.Windows.Forms.RadioButton();
			this._pnConfiguration = new System.Windows.Forms.Panel();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._rbGlobally);
			this.groupBox1.Controls.Add(this._rbLocal);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _rbGlobally
			// 
			resources.ApplyResources(this._rbGlobally, "_rbGlobally");
			this._rbGlobally.Name = "_rbGlobally";
			this._rbGlobally.CheckedChanged += new System.EventHandler(this.SelectionTypeCheckedChanged);
			// 
			// _rbLocal
			// 
			this._rbLocal.Checked = true;
			resources.ApplyResources(this._rbLocal, "_rbLocal");
			this._rbLocal.Name = "_rbLocal";
			this._rbLocal.TabStop = true;
			this._rbLocal.CheckedChanged += new System.EventHandler(this.SelectionTypeCheckedChanged);
			// 
			// _pnConfiguration
			// 
			resources.ApplyResources(this._pnConfiguration, "_pnConfiguration");
			this._pnConfiguration.Name = "_pnConfiguration";
			// 
			// FrameSelectionControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this._pnConfiguration);
			this.Controls.Add(this.groupBox1);
			this.Name = "FrameSelectionControl";
			resources.ApplyResources(this, "$this");
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The detached child is outside the control tree and misses the automatic scaling, so it
		/// is scaled here to keep both editors the same size when the user switches.
		/// </summary>
		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified) {
			base.ScaleControl(factor, specified);
			if (!_pnConfiguration.Controls.Contains(_localSelection)) {
				_localSelection.Scale(factor);
			}
			if (!_pnConfiguration.Controls.Contains(_globalSelection)) {
				_globalSelection.Scale(factor);
			}
		}
		/// <summary>
		/// Field initializers run before the constructor body, so both children exist when the
		/// constructor first fills the panel.
		/// </summary>
		private FrameSelectionGloballyControl _globalSelection = new FrameSelectionGloballyControl();
		private FrameSelectionLocallyControl _localSelection = new FrameSelectionLocallyControl();

		public FrameSelectionControl()
		{
			InitializeComponent();
			// The shown control follows the radio buttons from the start.
			UpdateShownControl();
		}

		public void InitializeIntellisense(int nProjectHandle, Guid gdOwningObj)
		{
			_globalSelection.InitializeIntellisense(nProjectHandle, gdOwningObj);
		}

		public FrameSelectionGloballyControl GlobalSelection
		{
			get { return this._globalSelection; }
		}

		public FrameSelectionLocallyControl LocalSelection
		{
			get { return this._localSelection; }
		}

		public FrameSelectionConfigurationType ConfigurationType
		{
			get 
			{ 
				if(this._rbLocal.Checked)
					return FrameSelectionConfigurationType.Locally;
				return FrameSelectionConfigurationType.Globally;
			}
			// UpdateShownControl is called explicitly because assigning an already-checked radio
			// button raises no CheckedChanged event.
			set
			{
				if(value == FrameSelectionConfigurationType.Locally)
					_rbLocal.Checked = true;
				else
					_rbGlobally.Checked = true;

				UpdateShownControl();
			}
		}

		public Guid CallingObject
		{
			set
			{
				this._globalSelection.CallingObject = value;
				OnCallingObjectSet(value);
			}
		}

		/// <summary>
		/// Clears the panel and adds the child that matches the checked radio button; the previous
		/// child is only removed, not disposed.
		/// </summary>
		private void UpdateShownControl()
		{
			Control newSelectionTypeControl = null;
			if(ConfigurationType == FrameSelectionConfigurationType.Locally)
				newSelectionTypeControl = _localSelection;
			else
				newSelectionTypeControl = _globalSelection;

			this._pnConfiguration.Controls.Clear();
			this._pnConfiguration.Controls.Add(newSelectionTypeControl);
		}

		private void SelectionTypeCheckedChanged(object sender, EventArgs e)
		{
			UpdateShownControl();
		}

		private void OnCallingObjectSet(Guid gdObject)
		{
			// An empty GUID leaves the mode unchanged. When the visualisation has no frame, the
			// control switches to global and disables the local button.
			if(gdObject != Guid.Empty)
			{
				if(!InputUtilities.IsVisuContainingAFrame(APEnvironment.Engine.Projects.PrimaryProject.Handle, gdObject))
				{
                    ConfigurationType = FrameSelectionConfigurationType.Globally;
					this._rbLocal.Enabled = false;
				}
			}
		}

		#region IInputActionControl-Members

		/// <summary>
		/// Both rectangles are ignored. Each call moves the control to (20,30), adds 20 pixels to
		/// its width and height, and shifts the group box and panel by 10 to leave a margin inside
		/// the border, so repeated calls keep growing it.
		/// </summary>
		public void InitializeBounds(Rectangle nodeBounds, Rectangle viewBounds)
		{
            Location = new Point(20, 30);
            this.Size = new Size(this.Size.Width + 20, this.Size.Height + 20);
            groupBox1.Location = new Point(groupBox1.Location.X + 10, groupBox1.Location.Y + 10);
            _pnConfiguration.Location = new Point(_pnConfiguration.Location.X + 10, _pnConfiguration.Location.Y + 10);

            
            BorderStyle = BorderStyle.FixedSingle;
		}

		public void SetPositionOffset(long lPositionOffset, Control control)
		{
			if (_rbLocal.Checked)
				return;

			Focus();
			_globalSelection.Focus();
			_globalSelection.SetPositionOffset(lPositionOffset, control);
		}

		public long GetPositionOffset(Control control)
		{
			if (_rbLocal.Checked)
				return 0;
			else
				return _globalSelection.GetPositionOffset(control);
		}

		#endregion
	}
}
