namespace Evsatro.DiagramEditor.ModulePages
{
    partial class CurrentInformationPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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

        #endregion
        private System.Windows.Forms.Panel mainPanel;
    }
}
