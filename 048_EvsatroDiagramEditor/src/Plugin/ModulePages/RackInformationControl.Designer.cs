namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    partial class RackInformationControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RackInformationControl));
            this.lblRackName = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.slotHeaderLabel = new System.Windows.Forms.Label();
            this.deviceHeaderLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.descriptionHeaderLabel = new System.Windows.Forms.Label();
            this.nameHeaderLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.mainLayout.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRackName
            // 
            resources.ApplyResources(this.lblRackName, "lblRackName");
            this.lblRackName.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblRackName.Name = "lblRackName";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.ForeColor = System.Drawing.Color.ForestGreen;
            this.lblTotal.Name = "lblTotal";
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.slotHeaderLabel, 0, 0);
            this.mainLayout.Controls.Add(this.deviceHeaderLabel, 1, 0);
            this.mainLayout.Controls.Add(this.label3, 4, 0);
            this.mainLayout.Controls.Add(this.descriptionHeaderLabel, 3, 0);
            this.mainLayout.Controls.Add(this.nameHeaderLabel, 2, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // slotHeaderLabel
            // 
            resources.ApplyResources(this.slotHeaderLabel, "slotHeaderLabel");
            this.slotHeaderLabel.Name = "slotHeaderLabel";
            // 
            // deviceHeaderLabel
            // 
            resources.ApplyResources(this.deviceHeaderLabel, "deviceHeaderLabel");
            this.deviceHeaderLabel.Name = "deviceHeaderLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // descriptionHeaderLabel
            // 
            resources.ApplyResources(this.descriptionHeaderLabel, "descriptionHeaderLabel");
            this.descriptionHeaderLabel.Name = "descriptionHeaderLabel";
            // 
            // nameHeaderLabel
            // 
            resources.ApplyResources(this.nameHeaderLabel, "nameHeaderLabel");
            this.nameHeaderLabel.Name = "nameHeaderLabel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.mainLayout);
            this.groupBox1.Controls.Add(this.lblRackName);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lblTotal);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // RackInformationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(200, 0);
            this.Name = "RackInformationControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblRackName;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label slotHeaderLabel;
        private System.Windows.Forms.Label deviceHeaderLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label descriptionHeaderLabel;
        private System.Windows.Forms.Label nameHeaderLabel;
        private System.Windows.Forms.Label label4;
    }
}
