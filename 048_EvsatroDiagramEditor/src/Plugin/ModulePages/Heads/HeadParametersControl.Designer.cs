namespace Evsatro.DiagramEditor.Plugin.ModulePages.Heads
{
    partial class HeadParametersControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeadParametersControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.headParametersGroup = new System.Windows.Forms.GroupBox();
            this.headParametersLayout = new System.Windows.Forms.TableLayoutPanel();
            this.hotSwapModeLabel = new System.Windows.Forms.Label();
            this.hotSwapModeCombo = new System.Windows.Forms.ComboBox();
            this.stopApplicationIfNoConnections = new System.Windows.Forms.CheckBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.headParametersGroup.SuspendLayout();
            this.headParametersLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // mainLayout
            //
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.headParametersGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            //
            // headParametersGroup
            //
            resources.ApplyResources(this.headParametersGroup, "headParametersGroup");
            this.headParametersGroup.Controls.Add(this.headParametersLayout);
            this.headParametersGroup.Name = "headParametersGroup";
            this.headParametersGroup.TabStop = false;
            //
            // headParametersLayout
            //
            resources.ApplyResources(this.headParametersLayout, "headParametersLayout");
            this.headParametersLayout.Controls.Add(this.hotSwapModeLabel, 0, 0);
            this.headParametersLayout.Controls.Add(this.hotSwapModeCombo, 0, 1);
            this.headParametersLayout.Controls.Add(this.stopApplicationIfNoConnections, 0, 3);
            this.headParametersLayout.Name = "headParametersLayout";
            //
            // hotSwapModeLabel
            //
            resources.ApplyResources(this.hotSwapModeLabel, "hotSwapModeLabel");
            this.hotSwapModeLabel.Name = "hotSwapModeLabel";
            //
            // hotSwapModeCombo
            //
            resources.ApplyResources(this.hotSwapModeCombo, "hotSwapModeCombo");
            this.hotSwapModeCombo.FormattingEnabled = true;
            this.hotSwapModeCombo.Name = "hotSwapModeCombo";
            //
            // stopApplicationIfNoConnections
            //
            resources.ApplyResources(this.stopApplicationIfNoConnections, "stopApplicationIfNoConnections");
            this.headParametersLayout.SetColumnSpan(this.stopApplicationIfNoConnections, 2);
            this.stopApplicationIfNoConnections.Name = "stopApplicationIfNoConnections";
            this.stopApplicationIfNoConnections.UseVisualStyleBackColor = true;
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // HeadParametersControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "HeadParametersControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.headParametersGroup.ResumeLayout(false);
            this.headParametersGroup.PerformLayout();
            this.headParametersLayout.ResumeLayout(false);
            this.headParametersLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox headParametersGroup;
        private System.Windows.Forms.TableLayoutPanel headParametersLayout;
        private System.Windows.Forms.Label hotSwapModeLabel;
        private System.Windows.Forms.ComboBox hotSwapModeCombo;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.CheckBox stopApplicationIfNoConnections;
    }
}
