/*
 * Wizard page that hosts a single TasksControl and hands each call on to it: loading wizard
 * objects, reloading languages, updating control state and setting the default language, each with
 * the two redundancy flags. The page reports no errors of its own and counts as empty when the
 * task control holds no objects. Programs are collected from the task control only while the page
 * is not hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CodeBase.Customization;
using _3S.ElreVia.ImplementationObject;
using Evsatro.Forms.BaseForms.Wizard;

namespace Evsatro.Forms.Wizard
{
	public class FreeTaskProgramControl : UserControl, IWizardPage, IProgramWizardPage
	{
		bool _isUsedPage = false;
		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel2;
		private Label label1;
		private GroupBox groupBox1;
		private Evsatro.Forms.Controls.TasksControl tasksControl;

		public FreeTaskProgramControl()
		{
			InitializeComponent();
		}

		public static Guid WizardPageId => new Guid("{8EA15F58-CEF9-486e-ADFD-3E10C97CD3C0}");



		public bool IsHiddenPage
		{
			// Set from outside the page; it decides whether AddProgramsToList contributes
			// anything.
			get { return _isUsedPage; }
			set { _isUsedPage = value; }
		}

		public bool HasError => false;

		public bool IsPageEmpty => !tasksControl.HasObjects;


		public void LoadObjects(IEnumerable<IWizardObject> wizardObjects, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
		{
			tasksControl.LoadWizardObjects(wizardObjects, isClusterRedundantEnabled, isCpuRedundancyEnabled);
		}

		public void ReloadLanguages(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
		{
			tasksControl.ReloadLanguages(isClusterRedundantEnabled, isCpuRedundancyEnabled);
		}

		/// <summary>
		/// Adds entries to the caller's dictionary of wizard objects and implementation factories;
		/// a hidden page leaves the dictionary untouched.
		/// </summary>
		public void AddProgramsToList(Dictionary<IWizardObject, IImplementationObjectFactory> programs)
		{
			if (IsHiddenPage)
			{
				return; // The user never visited this page and we don't know which programs were selected -> ignore
			}

			tasksControl.AddProgramsToList(programs);
		}

		public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
		{
			tasksControl.UpdateControlsState(isClusterRedundantEnabled, isCpuRedundancyEnabled);
		}

		public void SetDefaultLanguage(Guid languageGuid, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
		{
			tasksControl.SetDefaultLanguage(languageGuid, isClusterRedundantEnabled, isCpuRedundancyEnabled);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeTaskProgramControl));
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tasksControl = new Evsatro.Forms.Controls.TasksControl();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.tasksControl);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// tasksControl
			// 
			resources.ApplyResources(this.tasksControl, "tasksControl");
			this.tasksControl.Name = "tasksControl";
			// 
			// FreeTaskProgramControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel2);
			this.MinimumSize = new System.Drawing.Size(0, 370);
			this.Name = "FreeTaskProgramControl";
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
