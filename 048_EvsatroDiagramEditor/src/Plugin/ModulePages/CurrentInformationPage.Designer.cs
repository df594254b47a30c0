namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
	partial class CurrentInformationPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurrentInformationPage));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mainPanel.Name = "mainPanel";
			// 
			// CurrentInformationPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mainPanel);
			this.Name = "CurrentInformationPage";
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel mainPanel;
	}
}
