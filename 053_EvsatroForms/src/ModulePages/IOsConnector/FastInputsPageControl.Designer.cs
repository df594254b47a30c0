namespace Evsatro.Forms.ModulePages.IOsConnector
{
    public partial class FastInputsPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be 
        /// disposed; otherwise, false</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastInputsPageControl));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.fastInputSettingsGB = new System.Windows.Forms.GroupBox();
            this.fastInputSettingsGBLayout = new System.Windows.Forms.TableLayoutPanel();
            this.fastInputConfig00Label = new System.Windows.Forms.Label();
            this.fastInputConfig01Label = new System.Windows.Forms.Label();
            this.fastInputConfig02Label = new System.Windows.Forms.Label();
            this.fastInputConfig03Label = new System.Windows.Forms.Label();
            this.fastInputConfig00Control = new System.Windows.Forms.ComboBox();
            this.fastInputConfig01Control = new System.Windows.Forms.ComboBox();
            this.fastInputConfig02Control = new System.Windows.Forms.ComboBox();
            this.fastInputConfig03Control = new System.Windows.Forms.ComboBox();
            this.counterInterruptSettingsGB = new System.Windows.Forms.GroupBox();
            this.counterInterruptSettingsGBLayout = new System.Windows.Forms.TableLayoutPanel();
            this.counter00InterruptLabel = new System.Windows.Forms.Label();
            this.counter01InterruptLabel = new System.Windows.Forms.Label();
            this.counter02InterruptLabel = new System.Windows.Forms.Label();
            this.counter03InterruptLabel = new System.Windows.Forms.Label();
            this.counter00InterruptControl = new System.Windows.Forms.ComboBox();
            this.counter01InterruptControl = new System.Windows.Forms.ComboBox();
            this.counter02InterruptControl = new System.Windows.Forms.ComboBox();
            this.counter03InterruptControl = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.fastInputSettingsGB.SuspendLayout();
            this.fastInputSettingsGBLayout.SuspendLayout();
            this.counterInterruptSettingsGB.SuspendLayout();
            this.counterInterruptSettingsGBLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.fastInputSettingsGB, 0, 0);
            this.mainLayout.Controls.Add(this.counterInterruptSettingsGB, 0, 9);
            this.mainLayout.Name = "mainLayout";
            // 
            // fastInputSettingsGB
            // 
            resources.ApplyResources(this.fastInputSettingsGB, "fastInputSettingsGB");
            this.fastInputSettingsGB.Controls.Add(this.fastInputSettingsGBLayout);
            this.fastInputSettingsGB.Name = "fastInputSettingsGB";
            this.fastInputSettingsGB.TabStop = false;
            // 
            // fastInputSettingsGBLayout
            // 
            resources.ApplyResources(this.fastInputSettingsGBLayout, "fastInputSettingsGBLayout");
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig00Label, 0, 0);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig01Label, 0, 1);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig02Label, 0, 2);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig03Label, 0, 3);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig00Control, 1, 0);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig01Control, 1, 1);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig02Control, 1, 2);
            this.fastInputSettingsGBLayout.Controls.Add(this.fastInputConfig03Control, 1, 3);
            this.fastInputSettingsGBLayout.Name = "fastInputSettingsGBLayout";
            // 
            // fastInputConfig00Label
            // 
            resources.ApplyResources(this.fastInputConfig00Label, "fastInputConfig00Label");
            this.fastInputConfig00Label.Name = "fastInputConfig00Label";
            // 
            // fastInputConfig01Label
            // 
            resources.ApplyResources(this.fastInputConfig01Label, "fastInputConfig01Label");
            this.fastInputConfig01Label.Name = "fastInputConfig01Label";
            // 
            // fastInputConfig02Label
            // 
            resources.ApplyResources(this.fastInputConfig02Label, "fastInputConfig02Label");
            this.fastInputConfig02Label.Name = "fastInputConfig02Label";
            // 
            // fastInputConfig03Label
            // 
            resources.ApplyResources(this.fastInputConfig03Label, "fastInputConfig03Label");
            this.fastInputConfig03Label.Name = "fastInputConfig03Label";
            // 
            // fastInputConfig00Control
            // 
            resources.ApplyResources(this.fastInputConfig00Control, "fastInputConfig00Control");
            this.fastInputConfig00Control.DropDownWidth = 340;
            this.fastInputConfig00Control.FormattingEnabled = true;
            this.fastInputConfig00Control.Name = "fastInputConfig00Control";
            this.fastInputConfig00Control.SelectedValueChanged += new System.EventHandler(this.OnFastInputConfig00ControlSelectedValueChanged);
            // 
            // fastInputConfig01Control
            // 
            resources.ApplyResources(this.fastInputConfig01Control, "fastInputConfig01Control");
            this.fastInputConfig01Control.DropDownWidth = 340;
            this.fastInputConfig01Control.FormattingEnabled = true;
            this.fastInputConfig01Control.Name = "fastInputConfig01Control";
            this.fastInputConfig01Control.SelectedValueChanged += new System.EventHandler(this.OnFastInputConfig01ControlSelectedValueChanged);
            // 
            // fastInputConfig02Control
            // 
            resources.ApplyResources(this.fastInputConfig02Control, "fastInputConfig02Control");
            this.fastInputConfig02Control.DropDownWidth = 260;
            this.fastInputConfig02Control.FormattingEnabled = true;
            this.fastInputConfig02Control.Name = "fastInputConfig02Control";
            this.fastInputConfig02Control.SelectedValueChanged += new System.EventHandler(this.OnFastInputConfig02ControlSelectedValueChanged);
            // 
            // fastInputConfig03Control
            // 
            resources.ApplyResources(this.fastInputConfig03Control, "fastInputConfig03Control");
            this.fastInputConfig03Control.DropDownWidth = 250;
            this.fastInputConfig03Control.FormattingEnabled = true;
            this.fastInputConfig03Control.Name = "fastInputConfig03Control";
            this.fastInputConfig03Control.SelectedValueChanged += new System.EventHandler(this.OnFastInputConfig03ControlSelectedValueChanged);
            // 
            // counterInterruptSettingsGB
            // 
            resources.ApplyResources(this.counterInterruptSettingsGB, "counterInterruptSettingsGB");
            this.counterInterruptSettingsGB.Controls.Add(this.counterInterruptSettingsGBLayout);
            this.counterInterruptSettingsGB.Name = "counterInterruptSettingsGB";
            this.counterInterruptSettingsGB.TabStop = false;
            // 
            // counterInterruptSettingsGBLayout
            // 
            resources.ApplyResources(this.counterInterruptSettingsGBLayout, "counterInterruptSettingsGBLayout");
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter00InterruptLabel, 0, 0);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter01InterruptLabel, 0, 1);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter02InterruptLabel, 0, 2);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter03InterruptLabel, 0, 3);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter00InterruptControl, 1, 0);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter01InterruptControl, 1, 1);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter02InterruptControl, 1, 2);
            this.counterInterruptSettingsGBLayout.Controls.Add(this.counter03InterruptControl, 1, 3);
            this.counterInterruptSettingsGBLayout.Name = "counterInterruptSettingsGBLayout";
            // 
            // counter00InterruptLabel
            // 
            resources.ApplyResources(this.counter00InterruptLabel, "counter00InterruptLabel");
            this.counter00InterruptLabel.Name = "counter00InterruptLabel";
            // 
            // counter01InterruptLabel
            // 
            resources.ApplyResources(this.counter01InterruptLabel, "counter01InterruptLabel");
            this.counter01InterruptLabel.Name = "counter01InterruptLabel";
            // 
            // counter02InterruptLabel
            // 
            resources.ApplyResources(this.counter02InterruptLabel, "counter02InterruptLabel");
            this.counter02InterruptLabel.Name = "counter02InterruptLabel";
            // 
            // counter03InterruptLabel
            // 
            resources.ApplyResources(this.counter03InterruptLabel, "counter03InterruptLabel");
            this.counter03InterruptLabel.Name = "counter03InterruptLabel";
            // 
            // counter00InterruptControl
            // 
            resources.ApplyResources(this.counter00InterruptControl, "counter00InterruptControl");
            this.counter00InterruptControl.DropDownWidth = 340;
            this.counter00InterruptControl.FormattingEnabled = true;
            this.counter00InterruptControl.Name = "counter00InterruptControl";
            this.counter00InterruptControl.SelectedValueChanged += new System.EventHandler(this.OnCounter00InterruptControlSelectedValueChanged);
            // 
            // counter01InterruptControl
            // 
            resources.ApplyResources(this.counter01InterruptControl, "counter01InterruptControl");
            this.counter01InterruptControl.DropDownWidth = 340;
            this.counter01InterruptControl.FormattingEnabled = true;
            this.counter01InterruptControl.Name = "counter01InterruptControl";
            this.counter01InterruptControl.SelectedValueChanged += new System.EventHandler(this.OnCounter01InterruptControlSelectedValueChanged);
            // 
            // counter02InterruptControl
            // 
            resources.ApplyResources(this.counter02InterruptControl, "counter02InterruptControl");
            this.counter02InterruptControl.DropDownWidth = 340;
            this.counter02InterruptControl.FormattingEnabled = true;
            this.counter02InterruptControl.Name = "counter02InterruptControl";
            this.counter02InterruptControl.SelectedValueChanged += new System.EventHandler(this.OnCounter02InterruptControlSelectedValueChanged);
            // 
            // counter03InterruptControl
            // 
            resources.ApplyResources(this.counter03InterruptControl, "counter03InterruptControl");
            this.counter03InterruptControl.DropDownWidth = 340;
            this.counter03InterruptControl.FormattingEnabled = true;
            this.counter03InterruptControl.Name = "counter03InterruptControl";
            this.counter03InterruptControl.SelectedValueChanged += new System.EventHandler(this.OnCounter03InterruptControlSelectedValueChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "FastInputsPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.fastInputSettingsGB.ResumeLayout(false);
            this.fastInputSettingsGB.PerformLayout();
            this.fastInputSettingsGBLayout.ResumeLayout(false);
            this.fastInputSettingsGBLayout.PerformLayout();
            this.counterInterruptSettingsGB.ResumeLayout(false);
            this.counterInterruptSettingsGB.PerformLayout();
            this.counterInterruptSettingsGBLayout.ResumeLayout(false);
            this.counterInterruptSettingsGBLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox fastInputSettingsGB;
        private System.Windows.Forms.TableLayoutPanel fastInputSettingsGBLayout;
        private System.Windows.Forms.ComboBox fastInputConfig03Control;
        private System.Windows.Forms.ComboBox fastInputConfig02Control;
        private System.Windows.Forms.ComboBox fastInputConfig01Control;
        private System.Windows.Forms.Label fastInputConfig03Label;
        private System.Windows.Forms.Label fastInputConfig02Label;
        private System.Windows.Forms.Label fastInputConfig01Label;
        private System.Windows.Forms.ComboBox fastInputConfig00Control;
        private System.Windows.Forms.Label fastInputConfig00Label;
        private System.Windows.Forms.GroupBox counterInterruptSettingsGB;
        private System.Windows.Forms.TableLayoutPanel counterInterruptSettingsGBLayout;
        private System.Windows.Forms.Label counter00InterruptLabel;
        private System.Windows.Forms.Label counter01InterruptLabel;
        private System.Windows.Forms.Label counter02InterruptLabel;
        private System.Windows.Forms.Label counter03InterruptLabel;
        private System.Windows.Forms.ComboBox counter00InterruptControl;
        private System.Windows.Forms.ComboBox counter01InterruptControl;
        private System.Windows.Forms.ComboBox counter02InterruptControl;
        private System.Windows.Forms.ComboBox counter03InterruptControl;
    }
}
