namespace Evsatro.Forms.Wizard.NetworkChoices
{
    partial class NetworkChoice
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkChoice));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.chooseTypeNet4Combo = new System.Windows.Forms.ComboBox();
            this.chooseTypeNet4Label = new System.Windows.Forms.Label();
            this.chooseTypeNet3Combo = new System.Windows.Forms.ComboBox();
            this.chooseTypeNet3Label = new System.Windows.Forms.Label();
            this.chooseNumberNetsLabel = new System.Windows.Forms.Label();
            this.chooseTypeNet1Label = new System.Windows.Forms.Label();
            this.chooseTypeNet2Label = new System.Windows.Forms.Label();
            this.chooseNumberNetsNud = new Evsatro.Utilities.StrictNumericUpDown();
            this.chooseTypeNet1Combo = new System.Windows.Forms.ComboBox();
            this.chooseTypeNet2Combo = new System.Windows.Forms.ComboBox();
            this.networkGroup = new System.Windows.Forms.GroupBox();
            this.chooseTypeNet5Label = new System.Windows.Forms.Label();
            this.chooseTypeNet6Label = new System.Windows.Forms.Label();
            this.chooseTypeNet5Combo = new System.Windows.Forms.ComboBox();
            this.chooseTypeNet6Combo = new System.Windows.Forms.ComboBox();
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chooseNumberNetsNud)).BeginInit();
            this.networkGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.chooseTypeNet6Combo, 2, 7);
            this.mainLayout.Controls.Add(this.chooseTypeNet5Combo, 2, 6);
            this.mainLayout.Controls.Add(this.chooseTypeNet6Label, 0, 7);
            this.mainLayout.Controls.Add(this.chooseTypeNet5Label, 0, 6);
            this.mainLayout.Controls.Add(this.chooseTypeNet4Combo, 2, 5);
            this.mainLayout.Controls.Add(this.chooseTypeNet4Label, 0, 5);
            this.mainLayout.Controls.Add(this.chooseTypeNet3Combo, 2, 4);
            this.mainLayout.Controls.Add(this.chooseTypeNet3Label, 0, 4);
            this.mainLayout.Controls.Add(this.chooseNumberNetsLabel, 0, 0);
            this.mainLayout.Controls.Add(this.chooseTypeNet1Label, 0, 1);
            this.mainLayout.Controls.Add(this.chooseTypeNet2Label, 0, 2);
            this.mainLayout.Controls.Add(this.chooseNumberNetsNud, 2, 0);
            this.mainLayout.Controls.Add(this.chooseTypeNet1Combo, 2, 1);
            this.mainLayout.Controls.Add(this.chooseTypeNet2Combo, 2, 2);
            this.mainLayout.Name = "mainLayout";
            // 
            // chooseTypeNet4Combo
            // 
            resources.ApplyResources(this.chooseTypeNet4Combo, "chooseTypeNet4Combo");
            this.chooseTypeNet4Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet4Combo.FormattingEnabled = true;
            this.chooseTypeNet4Combo.Name = "chooseTypeNet4Combo";
            this.chooseTypeNet4Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // chooseTypeNet4Label
            // 
            resources.ApplyResources(this.chooseTypeNet4Label, "chooseTypeNet4Label");
            this.chooseTypeNet4Label.Name = "chooseTypeNet4Label";
            // 
            // chooseTypeNet3Combo
            // 
            resources.ApplyResources(this.chooseTypeNet3Combo, "chooseTypeNet3Combo");
            this.chooseTypeNet3Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet3Combo.FormattingEnabled = true;
            this.chooseTypeNet3Combo.Name = "chooseTypeNet3Combo";
            this.chooseTypeNet3Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // chooseTypeNet3Label
            // 
            resources.ApplyResources(this.chooseTypeNet3Label, "chooseTypeNet3Label");
            this.chooseTypeNet3Label.Name = "chooseTypeNet3Label";
            // 
            // chooseNumberNetsLabel
            // 
            resources.ApplyResources(this.chooseNumberNetsLabel, "chooseNumberNetsLabel");
            this.chooseNumberNetsLabel.Name = "chooseNumberNetsLabel";
            // 
            // chooseTypeNet1Label
            // 
            resources.ApplyResources(this.chooseTypeNet1Label, "chooseTypeNet1Label");
            this.chooseTypeNet1Label.Name = "chooseTypeNet1Label";
            // 
            // chooseTypeNet2Label
            // 
            resources.ApplyResources(this.chooseTypeNet2Label, "chooseTypeNet2Label");
            this.chooseTypeNet2Label.Name = "chooseTypeNet2Label";
            // 
            // chooseNumberNetsNud
            // 
            resources.ApplyResources(this.chooseNumberNetsNud, "chooseNumberNetsNud");
            this.chooseNumberNetsNud.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.chooseNumberNetsNud.Name = "chooseNumberNetsNud";
            // 
            // chooseTypeNet1Combo
            // 
            resources.ApplyResources(this.chooseTypeNet1Combo, "chooseTypeNet1Combo");
            this.chooseTypeNet1Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet1Combo.FormattingEnabled = true;
            this.chooseTypeNet1Combo.Name = "chooseTypeNet1Combo";
            this.chooseTypeNet1Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // chooseTypeNet2Combo
            // 
            resources.ApplyResources(this.chooseTypeNet2Combo, "chooseTypeNet2Combo");
            this.chooseTypeNet2Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet2Combo.FormattingEnabled = true;
            this.chooseTypeNet2Combo.Name = "chooseTypeNet2Combo";
            this.chooseTypeNet2Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // networkGroup
            // 
            resources.ApplyResources(this.networkGroup, "networkGroup");
            this.networkGroup.Controls.Add(this.mainLayout);
            this.networkGroup.Name = "networkGroup";
            this.networkGroup.TabStop = false;
            // 
            // chooseTypeNet5Label
            // 
            resources.ApplyResources(this.chooseTypeNet5Label, "chooseTypeNet5Label");
            this.chooseTypeNet5Label.Name = "chooseTypeNet5Label";
            // 
            // chooseTypeNet6Label
            // 
            resources.ApplyResources(this.chooseTypeNet6Label, "chooseTypeNet6Label");
            this.chooseTypeNet6Label.Name = "chooseTypeNet6Label";
            // 
            // chooseTypeNet5Combo
            // 
            resources.ApplyResources(this.chooseTypeNet5Combo, "chooseTypeNet5Combo");
            this.chooseTypeNet5Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet5Combo.FormattingEnabled = true;
            this.chooseTypeNet5Combo.Name = "chooseTypeNet5Combo";
            this.chooseTypeNet5Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // chooseTypeNet6Combo
            // 
            resources.ApplyResources(this.chooseTypeNet6Combo, "chooseTypeNet6Combo");
            this.chooseTypeNet6Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.chooseTypeNet6Combo.FormattingEnabled = true;
            this.chooseTypeNet6Combo.Name = "chooseTypeNet6Combo";
            this.chooseTypeNet6Combo.SelectedIndexChanged += new System.EventHandler(this.OnNetSelectedIndexChanged);
            // 
            // NetworkChoice
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.networkGroup);
            this.Name = "NetworkChoice";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chooseNumberNetsNud)).EndInit();
            this.networkGroup.ResumeLayout(false);
            this.networkGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.Label chooseNumberNetsLabel;
        private System.Windows.Forms.Label chooseTypeNet1Label;
        private System.Windows.Forms.Label chooseTypeNet2Label;
        private System.Windows.Forms.ComboBox chooseTypeNet1Combo;
        private System.Windows.Forms.ComboBox chooseTypeNet2Combo;
        private System.Windows.Forms.GroupBox networkGroup;
        private System.Windows.Forms.Label chooseTypeNet3Label;
        private System.Windows.Forms.ComboBox chooseTypeNet4Combo;
        private System.Windows.Forms.Label chooseTypeNet4Label;
        private System.Windows.Forms.ComboBox chooseTypeNet3Combo;
        private Evsatro.Utilities.StrictNumericUpDown chooseNumberNetsNud;
        private System.Windows.Forms.ComboBox chooseTypeNet6Combo;
        private System.Windows.Forms.ComboBox chooseTypeNet5Combo;
        private System.Windows.Forms.Label chooseTypeNet6Label;
        private System.Windows.Forms.Label chooseTypeNet5Label;
    }
}
