/*
 * Wizard page that asks for the PID object's name. The factory reads its properties to build batch
 * arguments: a new implementation factory instance on each read, a fixed function block level, no
 * method factory, and interface text built from the name box. Example: the name "Pid1" gives
 * "PROGRAM Pid1\nVAR\nEND_VAR\n".
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.POUObject;

namespace Veltebex.PIDControl {
	public class PIDControlWizardPageControl : UserControl {
		readonly Guid _ImplementationObjectFactoryId = new Guid("{cc393387-a21c-4f68-a3e3-84c36951965d}");

		private System.ComponentModel.IContainer components;
		private TextBox textBoxName;
		private Label label1;

		#region Construction
		public PIDControlWizardPageControl() {
			InitializeComponent();
			InitializeComponentLocaleInfo();
		}
		
		void InitializeComponentLocaleInfo() {
		}
		#endregion
		#region PidControlWizardPageControl Members
		public IImplementationObjectFactory ImplementationObjectFactory { 
			get {
				return ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(_ImplementationObjectFactoryId);
			}
		}
		
		public POULevel Level {
			get {
				return POULevel.FunctionBlock;
			}
		}
		public IImplementationObjectFactory MethodImplementationObjectFactory {
			get  {
				return null;
			}
		}
		public Control ObjectNameControl {
			get {
				return this.textBoxName;
			}
		}
		public Control WizardPage {
			get  {
				return this;
			}
		}
		
		public string InterfaceText { 
			get {
				// The name is inserted as typed, with no trimming or checks.
				return $"PROGRAM {textBoxName.Text}\nVAR\nEND_VAR\n";
			}
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.textBoxName = new TextBox();
			this.label1 = new Label();
			this.SuspendLayout();
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(3, 31);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(237, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = Properties.Resources.NameLabel_Text;
			// 
			// PIDControlWizardPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxName);
			this.Name = "PIDControlWizardPageControl";
			this.Size = new System.Drawing.Size(243, 290);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
