namespace Evsatro.Forms.ModulePages.CPU
{
    public partial class CpuBusEventConfigurationControl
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
            if(disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuBusEventConfigurationControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxModules = new System.Windows.Forms.GroupBox();
            this.groupBoxModulesLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblModule = new System.Windows.Forms.Label();
            this.CbModulesIO = new System.Windows.Forms.ComboBox();
            this.groupBoxEvent = new System.Windows.Forms.GroupBox();
            this.groupBoxEventLayout = new System.Windows.Forms.TableLayoutPanel();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mainLayout.SuspendLayout();
            this.groupBoxModules.SuspendLayout();
            this.groupBoxModulesLayout.SuspendLayout();
            this.groupBoxEvent.SuspendLayout();
            this.groupBoxEventLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.groupBoxModules, 0, 0);
            this.mainLayout.Controls.Add(this.groupBoxEvent, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // groupBoxModules
            // 
            resources.ApplyResources(this.groupBoxModules, "groupBoxModules");
            this.groupBoxModules.Controls.Add(this.groupBoxModulesLayout);
            this.groupBoxModules.Name = "groupBoxModules";
            this.groupBoxModules.TabStop = false;
            // 
            // groupBoxModulesLayout
            // 
            resources.ApplyResources(this.groupBoxModulesLayout, "groupBoxModulesLayout");
            this.groupBoxModulesLayout.Controls.Add(this.lblModule, 0, 0);
            this.groupBoxModulesLayout.Controls.Add(this.CbModulesIO, 0, 1);
            this.groupBoxModulesLayout.Name = "groupBoxModulesLayout";
            // 
            // lblModule
            // 
            resources.ApplyResources(this.lblModule, "lblModule");
            this.groupBoxModulesLayout.SetColumnSpan(this.lblModule, 2);
            this.lblModule.Name = "lblModule";
            // 
            // CbModulesIO
            // 
            resources.ApplyResources(this.CbModulesIO, "CbModulesIO");
            this.CbModulesIO.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbModulesIO.DropDownWidth = 310;
            this.CbModulesIO.FormattingEnabled = true;
            this.CbModulesIO.MinimumSize = new System.Drawing.Size(350, 0);
            this.CbModulesIO.Name = "CbModulesIO";
            this.CbModulesIO.SelectedIndexChanged += new System.EventHandler(this.CbModulesIO_SelectedIndexChanged);
            // 
            // groupBoxEvent
            // 
            resources.ApplyResources(this.groupBoxEvent, "groupBoxEvent");
            this.groupBoxEvent.Controls.Add(this.groupBoxEventLayout);
            this.groupBoxEvent.Name = "groupBoxEvent";
            this.groupBoxEvent.TabStop = false;
            // 
            // groupBoxEventLayout
            // 
            resources.ApplyResources(this.groupBoxEventLayout, "groupBoxEventLayout");
            this.groupBoxEventLayout.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxEventLayout.Controls.Add(this.comboBox8, 0, 15);
            this.groupBoxEventLayout.Controls.Add(this.comboBox7, 0, 13);
            this.groupBoxEventLayout.Controls.Add(this.comboBox6, 0, 11);
            this.groupBoxEventLayout.Controls.Add(this.comboBox5, 0, 9);
            this.groupBoxEventLayout.Controls.Add(this.comboBox4, 0, 7);
            this.groupBoxEventLayout.Controls.Add(this.comboBox3, 0, 5);
            this.groupBoxEventLayout.Controls.Add(this.comboBox2, 0, 3);
            this.groupBoxEventLayout.Controls.Add(this.comboBox1, 0, 1);
            this.groupBoxEventLayout.Controls.Add(this.label8, 0, 14);
            this.groupBoxEventLayout.Controls.Add(this.label7, 0, 12);
            this.groupBoxEventLayout.Controls.Add(this.label6, 0, 10);
            this.groupBoxEventLayout.Controls.Add(this.label5, 0, 8);
            this.groupBoxEventLayout.Controls.Add(this.label4, 0, 6);
            this.groupBoxEventLayout.Controls.Add(this.label3, 0, 4);
            this.groupBoxEventLayout.Controls.Add(this.label2, 0, 2);
            this.groupBoxEventLayout.Controls.Add(this.label1, 0, 0);
            this.groupBoxEventLayout.Name = "groupBoxEventLayout";
            this.groupBoxEventLayout.Tag = "";
            // 
            // comboBox8
            // 
            resources.ApplyResources(this.comboBox8, "comboBox8");
            this.comboBox8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox8.DropDownWidth = 310;
            this.comboBox8.FormattingEnabled = true;
            this.comboBox8.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Tag = "2147483669";
            // 
            // comboBox7
            // 
            resources.ApplyResources(this.comboBox7, "comboBox7");
            this.comboBox7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox7.DropDownWidth = 310;
            this.comboBox7.FormattingEnabled = true;
            this.comboBox7.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Tag = "2147483668";
            // 
            // comboBox6
            // 
            resources.ApplyResources(this.comboBox6, "comboBox6");
            this.comboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox6.DropDownWidth = 310;
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Tag = "2147483667";
            // 
            // comboBox5
            // 
            resources.ApplyResources(this.comboBox5, "comboBox5");
            this.comboBox5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox5.DropDownWidth = 310;
            this.comboBox5.FormattingEnabled = true;
            this.comboBox5.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Tag = "2147483666";
            // 
            // comboBox4
            // 
            resources.ApplyResources(this.comboBox4, "comboBox4");
            this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox4.DropDownWidth = 310;
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Tag = "2147483665";
            // 
            // comboBox3
            // 
            resources.ApplyResources(this.comboBox3, "comboBox3");
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.DropDownWidth = 310;
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Tag = "2147483664";
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.DropDownWidth = 310;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Tag = "2147483663";
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.DropDownWidth = 310;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.MinimumSize = new System.Drawing.Size(315, 0);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Tag = "2147483662";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.groupBoxEventLayout.SetColumnSpan(this.label8, 2);
            this.label8.Name = "label8";
            this.label8.Tag = "";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.groupBoxEventLayout.SetColumnSpan(this.label7, 2);
            this.label7.Name = "label7";
            this.label7.Tag = "";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.groupBoxEventLayout.SetColumnSpan(this.label6, 2);
            this.label6.Name = "label6";
            this.label6.Tag = "";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.groupBoxEventLayout.SetColumnSpan(this.label5, 2);
            this.label5.Name = "label5";
            this.label5.Tag = "";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.groupBoxEventLayout.SetColumnSpan(this.label4, 2);
            this.label4.Name = "label4";
            this.label4.Tag = "";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.groupBoxEventLayout.SetColumnSpan(this.label3, 2);
            this.label3.Name = "label3";
            this.label3.Tag = "";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.groupBoxEventLayout.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            this.label2.Tag = "";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.groupBoxEventLayout.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            this.label1.Tag = "";
            // 
            // CpuBusEventConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "CpuBusEventConfigurationControl";
            this.TabIndexChanged += new System.EventHandler(this.CpuBusEventConfigurationControl_TabIndexChanged);
            this.VisibleChanged += new System.EventHandler(this.CpuBusEventConfigurationControl_VisibleChanged);
            this.Enter += new System.EventHandler(this.CpuBusEventConfigurationControl_Enter);
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.groupBoxModules.ResumeLayout(false);
            this.groupBoxModules.PerformLayout();
            this.groupBoxModulesLayout.ResumeLayout(false);
            this.groupBoxModulesLayout.PerformLayout();
            this.groupBoxEvent.ResumeLayout(false);
            this.groupBoxEvent.PerformLayout();
            this.groupBoxEventLayout.ResumeLayout(false);
            this.groupBoxEventLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox groupBoxEvent;
        private System.Windows.Forms.TableLayoutPanel groupBoxEventLayout;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBoxModules;
        private System.Windows.Forms.TableLayoutPanel groupBoxModulesLayout;
        private System.Windows.Forms.Label lblModule;
        private System.Windows.Forms.ComboBox CbModulesIO;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.ComboBox comboBox5;
        private System.Windows.Forms.ComboBox comboBox6;
        private System.Windows.Forms.ComboBox comboBox7;
        private System.Windows.Forms.ComboBox comboBox8;
    }
}
