namespace Evsatro.Forms.ModulePages.IOsConnector
{
    public partial class FastOutputsPageControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox fastOutputSettingsGB;
        private System.Windows.Forms.TableLayoutPanel fastOutputSettingsGBLayout;
        private System.Windows.Forms.ComboBox fastOutputConfig03Control;
        private System.Windows.Forms.ComboBox fastOutputConfig02Control;
        private System.Windows.Forms.ComboBox fastOutputConfig01Control;
        private System.Windows.Forms.Label fastOutputConfig03Label;
        private System.Windows.Forms.Label fastOutputConfig02Label;
        private System.Windows.Forms.Label fastOutputConfig01Label;
        private System.Windows.Forms.ComboBox fastOutputConfig00Control;
        private System.Windows.Forms.Label fastOutputConfig00Label;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FastOutputsPageControl));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.fastOutputSettingsGB = new System.Windows.Forms.GroupBox();
            this.fastOutputSettingsGBLayout = new System.Windows.Forms.TableLayoutPanel();
            this.fastOutputConfig03Control = new System.Windows.Forms.ComboBox();
            this.fastOutputConfig02Control = new System.Windows.Forms.ComboBox();
            this.fastOutputConfig01Control = new System.Windows.Forms.ComboBox();
            this.fastOutputConfig03Label = new System.Windows.Forms.Label();
            this.fastOutputConfig02Label = new System.Windows.Forms.Label();
            this.fastOutputConfig01Label = new System.Windows.Forms.Label();
            this.fastOutputConfig00Control = new System.Windows.Forms.ComboBox();
            this.fastOutputConfig00Label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.fastOutputSettingsGB.SuspendLayout();
            this.fastOutputSettingsGBLayout.SuspendLayout();
            this.SuspendLayout();

            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;

            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.fastOutputSettingsGB, 0, 0);
            this.mainLayout.Name = "mainLayout";

            // 
            // fastOutputSettingsGB
            // 
            resources.ApplyResources(this.fastOutputSettingsGB, "fastOutputSettingsGB");
            this.fastOutputSettingsGB.Controls.Add(this.fastOutputSettingsGBLayout);
            this.fastOutputSettingsGB.Name = "fastOutputSettingsGB";
            this.fastOutputSettingsGB.TabStop = false;

            // 
            // fastOutputSettingsGBLayout
            // 
            resources.ApplyResources(this.fastOutputSettingsGBLayout, "fastOutputSettingsGBLayout");
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig03Control, 1, 3);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig02Control, 1, 2);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig01Control, 1, 1);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig03Label, 0, 3);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig02Label, 0, 2);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig01Label, 0, 1);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig00Control, 1, 0);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig00Label, 0, 0);
            this.fastOutputSettingsGBLayout.Name = "fastOutputSettingsGBLayout";

            // 
            // fastOutputConfig03Control
            // 
            resources.ApplyResources(this.fastOutputConfig03Control, "fastOutputConfig03Control");
            this.fastOutputConfig03Control.FormattingEnabled = true;
            this.fastOutputConfig03Control.Name = "fastOutputConfig03Control";

            // 
            // fastOutputConfig02Control
            // 
            resources.ApplyResources(this.fastOutputConfig02Control, "fastOutputConfig02Control");
            this.fastOutputConfig02Control.FormattingEnabled = true;
            this.fastOutputConfig02Control.Name = "fastOutputConfig02Control";
            this.fastOutputConfig02Control.SelectedValueChanged += new System.EventHandler(this.OnFastOutputConfig02ControlSelectedValueChanged);

            // 
            // fastOutputConfig01Control
            // 
            resources.ApplyResources(this.fastOutputConfig01Control, "fastOutputConfig01Control");
            this.fastOutputConfig01Control.FormattingEnabled = true;
            this.fastOutputConfig01Control.Name = "fastOutputConfig01Control";

            // 
            // fastOutputConfig03Label
            // 
            resources.ApplyResources(this.fastOutputConfig03Label, "fastOutputConfig03Label");
            this.fastOutputConfig03Label.Name = "fastOutputConfig03Label";

            // 
            // fastOutputConfig02Label
            // 
            resources.ApplyResources(this.fastOutputConfig02Label, "fastOutputConfig02Label");
            this.fastOutputConfig02Label.Name = "fastOutputConfig02Label";

            // 
            // fastOutputConfig01Label
            // 
            resources.ApplyResources(this.fastOutputConfig01Label, "fastOutputConfig01Label");
            this.fastOutputConfig01Label.Name = "fastOutputConfig01Label";

            // 
            // fastOutputConfig00Control
            // 
            resources.ApplyResources(this.fastOutputConfig00Control, "fastOutputConfig00Control");
            this.fastOutputConfig00Control.FormattingEnabled = true;
            this.fastOutputConfig00Control.Name = "fastOutputConfig00Control";
            this.fastOutputConfig00Control.SelectedValueChanged += new System.EventHandler(this.OnFastOutputConfig00ControlSelectedValueChanged);

            // 
            // fastOutputConfig00Label
            // 
            resources.ApplyResources(this.fastOutputConfig00Label, "fastOutputConfig00Label");
            this.fastOutputConfig00Label.Name = "fastOutputConfig00Label";

            // 
            // FastOutputsPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "FastOutputsPageControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.fastOutputSettingsGB.ResumeLayout(false);
            this.fastOutputSettingsGB.PerformLayout();
            this.fastOutputSettingsGBLayout.ResumeLayout(false);
            this.fastOutputSettingsGBLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
