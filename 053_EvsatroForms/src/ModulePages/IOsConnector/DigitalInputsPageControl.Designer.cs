namespace Evsatro.Forms.ModulePages.IOsConnector
{
    public partial class DigitalInputsPageControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox digitalInputFilterGB;
        private System.Windows.Forms.TableLayoutPanel digitalInputFilterGBLayout;
        private System.Windows.Forms.ComboBox digitalInput00Control;
        private System.Windows.Forms.Label digitalInput00Label;
        private System.Windows.Forms.Label digitalInput04Label;
        private System.Windows.Forms.Label digitalInput03Label;
        private System.Windows.Forms.Label digitalInput02Label;
        private System.Windows.Forms.Label digitalInput01Label;
        private System.Windows.Forms.ComboBox digitalInput04Control;
        private System.Windows.Forms.ComboBox digitalInput03Control;
        private System.Windows.Forms.ComboBox digitalInput02Control;
        private System.Windows.Forms.ComboBox digitalInput01Control;
        private System.Windows.Forms.ComboBox digitalInput05Control;
        private System.Windows.Forms.ComboBox digitalInput06Control;
        private System.Windows.Forms.ComboBox digitalInput07Control;
        private System.Windows.Forms.ComboBox digitalInput08Control;
        private System.Windows.Forms.ComboBox digitalInput09Control;
        private System.Windows.Forms.Label digitalInput09Label;
        private System.Windows.Forms.Label digitalInput08Label;
        private System.Windows.Forms.Label digitalInput07Label;
        private System.Windows.Forms.Label digitalInput06Label;
        private System.Windows.Forms.Label digitalInput05Label;
        private System.Windows.Forms.Label fastInput03Label;
        private System.Windows.Forms.Label fastInput02Label;
        private System.Windows.Forms.ComboBox fastInput03Control;
        private System.Windows.Forms.ComboBox fastInput02Control;
        private System.Windows.Forms.ComboBox fastInput01Control;
        private System.Windows.Forms.ComboBox fastInput00Control;
        private System.Windows.Forms.Label fastInput01Label;
        private System.Windows.Forms.Label fastInput00Label;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label filterTimeLabel;
        private UtilityUI.Controls.NumericUpDownExtended filterTimeControl;
        private System.Windows.Forms.ComboBox digitalInput15Control;
        private System.Windows.Forms.ComboBox digitalInput13Control;
        private System.Windows.Forms.ComboBox digitalInput10Control;
        private System.Windows.Forms.ComboBox digitalInput11Control;
        private System.Windows.Forms.ComboBox digitalInput14Control;
        private System.Windows.Forms.ComboBox digitalInput12Control;
        private System.Windows.Forms.Label digitalInput14Label;
        private System.Windows.Forms.Label digitalInput15Label;
        private System.Windows.Forms.Label digitalInput13Label;
        private System.Windows.Forms.Label digitalInput12Label;
        private System.Windows.Forms.Label digitalInput11Label;
        private System.Windows.Forms.Label digitalInput10Label;
        private System.Windows.Forms.Label filterNote0Label;
        private System.Windows.Forms.TableLayoutPanel filterNotesLayout;
        private System.Windows.Forms.Label filterNote1Label;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalInputsPageControl));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.digitalInputFilterGB = new System.Windows.Forms.GroupBox();
            this.digitalInputFilterGBLayout = new System.Windows.Forms.TableLayoutPanel();
            this.digitalInput15Control = new System.Windows.Forms.ComboBox();
            this.digitalInput13Control = new System.Windows.Forms.ComboBox();
            this.digitalInput10Control = new System.Windows.Forms.ComboBox();
            this.digitalInput11Control = new System.Windows.Forms.ComboBox();
            this.digitalInput14Control = new System.Windows.Forms.ComboBox();
            this.digitalInput12Control = new System.Windows.Forms.ComboBox();
            this.digitalInput14Label = new System.Windows.Forms.Label();
            this.digitalInput15Label = new System.Windows.Forms.Label();
            this.digitalInput13Label = new System.Windows.Forms.Label();
            this.digitalInput12Label = new System.Windows.Forms.Label();
            this.digitalInput11Label = new System.Windows.Forms.Label();
            this.digitalInput10Label = new System.Windows.Forms.Label();
            this.fastInput03Label = new System.Windows.Forms.Label();
            this.fastInput02Label = new System.Windows.Forms.Label();
            this.fastInput03Control = new System.Windows.Forms.ComboBox();
            this.fastInput02Control = new System.Windows.Forms.ComboBox();
            this.fastInput01Control = new System.Windows.Forms.ComboBox();
            this.fastInput00Control = new System.Windows.Forms.ComboBox();
            this.fastInput01Label = new System.Windows.Forms.Label();
            this.fastInput00Label = new System.Windows.Forms.Label();
            this.digitalInput05Control = new System.Windows.Forms.ComboBox();
            this.digitalInput06Control = new System.Windows.Forms.ComboBox();
            this.digitalInput07Control = new System.Windows.Forms.ComboBox();
            this.digitalInput08Control = new System.Windows.Forms.ComboBox();
            this.digitalInput09Control = new System.Windows.Forms.ComboBox();
            this.digitalInput09Label = new System.Windows.Forms.Label();
            this.digitalInput08Label = new System.Windows.Forms.Label();
            this.digitalInput07Label = new System.Windows.Forms.Label();
            this.digitalInput06Label = new System.Windows.Forms.Label();
            this.digitalInput05Label = new System.Windows.Forms.Label();
            this.digitalInput04Control = new System.Windows.Forms.ComboBox();
            this.digitalInput03Control = new System.Windows.Forms.ComboBox();
            this.digitalInput02Control = new System.Windows.Forms.ComboBox();
            this.digitalInput01Control = new System.Windows.Forms.ComboBox();
            this.digitalInput04Label = new System.Windows.Forms.Label();
            this.digitalInput03Label = new System.Windows.Forms.Label();
            this.digitalInput02Label = new System.Windows.Forms.Label();
            this.digitalInput01Label = new System.Windows.Forms.Label();
            this.digitalInput00Control = new System.Windows.Forms.ComboBox();
            this.digitalInput00Label = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.filterTimeLabel = new System.Windows.Forms.Label();
            this.filterNote0Label = new System.Windows.Forms.Label();
            this.filterNotesLayout = new System.Windows.Forms.TableLayoutPanel();
            this.filterNote1Label = new System.Windows.Forms.Label();
            this.filterTimeControl = new UtilityUI.Controls.NumericUpDownExtended();
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
            this.mainLayout.SuspendLayout();
            this.digitalInputFilterGB.SuspendLayout();
            this.digitalInputFilterGBLayout.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.filterNotesLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.filterTimeControl).BeginInit();
            this.SuspendLayout();
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // mainLayout
            //
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.digitalInputFilterGB, 0, 0);
            this.mainLayout.Name = "mainLayout";
            //
            // digitalInputFilterGB
            //
            resources.ApplyResources(this.digitalInputFilterGB, "digitalInputFilterGB");
            this.digitalInputFilterGB.Controls.Add(this.digitalInputFilterGBLayout);
            this.digitalInputFilterGB.Name = "digitalInputFilterGB";
            this.digitalInputFilterGB.TabStop = false;
            //
            // digitalInputFilterGBLayout
            //
            resources.ApplyResources(this.digitalInputFilterGBLayout, "digitalInputFilterGBLayout");
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput15Control, 3, 8);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput13Control, 3, 6);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput10Control, 3, 3);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput11Control, 3, 4);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput14Control, 3, 7);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput12Control, 3, 5);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput14Label, 2, 7);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput15Label, 2, 8);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput13Label, 2, 6);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput12Label, 2, 5);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput11Label, 2, 4);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput10Label, 2, 3);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput03Label, 2, 11);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput02Label, 2, 10);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput03Control, 3, 11);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput02Control, 3, 10);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput01Control, 1, 11);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput00Control, 1, 10);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput01Label, 0, 11);
            this.digitalInputFilterGBLayout.Controls.Add(this.fastInput00Label, 0, 10);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput05Control, 1, 6);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput06Control, 1, 7);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput07Control, 1, 8);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput08Control, 3, 1);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput09Control, 3, 2);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput09Label, 2, 2);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput08Label, 2, 1);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput07Label, 0, 8);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput06Label, 0, 7);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput05Label, 0, 6);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput04Control, 1, 5);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput03Control, 1, 4);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput02Control, 1, 3);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput01Control, 1, 2);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput04Label, 0, 5);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput03Label, 0, 4);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput02Label, 0, 3);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput01Label, 0, 2);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput00Control, 1, 1);
            this.digitalInputFilterGBLayout.Controls.Add(this.digitalInput00Label, 0, 1);
            this.digitalInputFilterGBLayout.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.digitalInputFilterGBLayout.Name = "digitalInputFilterGBLayout";
            //
            // digitalInput15Control
            //
            resources.ApplyResources(this.digitalInput15Control, "digitalInput15Control");
            this.digitalInput15Control.FormattingEnabled = true;
            this.digitalInput15Control.Name = "digitalInput15Control";
            //
            // digitalInput13Control
            //
            resources.ApplyResources(this.digitalInput13Control, "digitalInput13Control");
            this.digitalInput13Control.FormattingEnabled = true;
            this.digitalInput13Control.Name = "digitalInput13Control";
            //
            // digitalInput10Control
            //
            resources.ApplyResources(this.digitalInput10Control, "digitalInput10Control");
            this.digitalInput10Control.FormattingEnabled = true;
            this.digitalInput10Control.Name = "digitalInput10Control";
            //
            // digitalInput11Control
            //
            resources.ApplyResources(this.digitalInput11Control, "digitalInput11Control");
            this.digitalInput11Control.FormattingEnabled = true;
            this.digitalInput11Control.Name = "digitalInput11Control";
            //
            // digitalInput14Control
            //
            resources.ApplyResources(this.digitalInput14Control, "digitalInput14Control");
            this.digitalInput14Control.FormattingEnabled = true;
            this.digitalInput14Control.Name = "digitalInput14Control";
            //
            // digitalInput12Control
            //
            resources.ApplyResources(this.digitalInput12Control, "digitalInput12Control");
            this.digitalInput12Control.FormattingEnabled = true;
            this.digitalInput12Control.Name = "digitalInput12Control";
            //
            // digitalInput14Label
            //
            resources.ApplyResources(this.digitalInput14Label, "digitalInput14Label");
            this.digitalInput14Label.Name = "digitalInput14Label";
            //
            // digitalInput15Label
            //
            resources.ApplyResources(this.digitalInput15Label, "digitalInput15Label");
            this.digitalInput15Label.Name = "digitalInput15Label";
            //
            // digitalInput13Label
            //
            resources.ApplyResources(this.digitalInput13Label, "digitalInput13Label");
            this.digitalInput13Label.Name = "digitalInput13Label";
            //
            // digitalInput12Label
            //
            resources.ApplyResources(this.digitalInput12Label, "digitalInput12Label");
            this.digitalInput12Label.Name = "digitalInput12Label";
            //
            // digitalInput11Label
            //
            resources.ApplyResources(this.digitalInput11Label, "digitalInput11Label");
            this.digitalInput11Label.Name = "digitalInput11Label";
            //
            // digitalInput10Label
            //
            resources.ApplyResources(this.digitalInput10Label, "digitalInput10Label");
            this.digitalInput10Label.Name = "digitalInput10Label";
            //
            // fastInput03Label
            //
            resources.ApplyResources(this.fastInput03Label, "fastInput03Label");
            this.fastInput03Label.Name = "fastInput03Label";
            //
            // fastInput02Label
            //
            resources.ApplyResources(this.fastInput02Label, "fastInput02Label");
            this.fastInput02Label.Name = "fastInput02Label";
            //
            // fastInput03Control
            //
            resources.ApplyResources(this.fastInput03Control, "fastInput03Control");
            this.fastInput03Control.FormattingEnabled = true;
            this.fastInput03Control.Name = "fastInput03Control";
            //
            // fastInput02Control
            //
            resources.ApplyResources(this.fastInput02Control, "fastInput02Control");
            this.fastInput02Control.FormattingEnabled = true;
            this.fastInput02Control.Name = "fastInput02Control";
            //
            // fastInput01Control
            //
            resources.ApplyResources(this.fastInput01Control, "fastInput01Control");
            this.fastInput01Control.FormattingEnabled = true;
            this.fastInput01Control.Name = "fastInput01Control";
            //
            // fastInput00Control
            //
            resources.ApplyResources(this.fastInput00Control, "fastInput00Control");
            this.fastInput00Control.FormattingEnabled = true;
            this.fastInput00Control.Name = "fastInput00Control";
            //
            // fastInput01Label
            //
            resources.ApplyResources(this.fastInput01Label, "fastInput01Label");
            this.fastInput01Label.Name = "fastInput01Label";
            //
            // fastInput00Label
            //
            resources.ApplyResources(this.fastInput00Label, "fastInput00Label");
            this.fastInput00Label.Name = "fastInput00Label";
            //
            // digitalInput05Control
            //
            resources.ApplyResources(this.digitalInput05Control, "digitalInput05Control");
            this.digitalInput05Control.FormattingEnabled = true;
            this.digitalInput05Control.Name = "digitalInput05Control";
            //
            // digitalInput06Control
            //
            resources.ApplyResources(this.digitalInput06Control, "digitalInput06Control");
            this.digitalInput06Control.FormattingEnabled = true;
            this.digitalInput06Control.Name = "digitalInput06Control";
            //
            // digitalInput07Control
            //
            resources.ApplyResources(this.digitalInput07Control, "digitalInput07Control");
            this.digitalInput07Control.FormattingEnabled = true;
            this.digitalInput07Control.Name = "digitalInput07Control";
            //
            // digitalInput08Control
            //
            resources.ApplyResources(this.digitalInput08Control, "digitalInput08Control");
            this.digitalInput08Control.FormattingEnabled = true;
            this.digitalInput08Control.Name = "digitalInput08Control";
            //
            // digitalInput09Control
            //
            resources.ApplyResources(this.digitalInput09Control, "digitalInput09Control");
            this.digitalInput09Control.FormattingEnabled = true;
            this.digitalInput09Control.Name = "digitalInput09Control";
            //
            // digitalInput09Label
            //
            resources.ApplyResources(this.digitalInput09Label, "digitalInput09Label");
            this.digitalInput09Label.Name = "digitalInput09Label";
            //
            // digitalInput08Label
            //
            resources.ApplyResources(this.digitalInput08Label, "digitalInput08Label");
            this.digitalInput08Label.Name = "digitalInput08Label";
            //
            // digitalInput07Label
            //
            resources.ApplyResources(this.digitalInput07Label, "digitalInput07Label");
            this.digitalInput07Label.Name = "digitalInput07Label";
            //
            // digitalInput06Label
            //
            resources.ApplyResources(this.digitalInput06Label, "digitalInput06Label");
            this.digitalInput06Label.Name = "digitalInput06Label";
            //
            // digitalInput05Label
            //
            resources.ApplyResources(this.digitalInput05Label, "digitalInput05Label");
            this.digitalInput05Label.Name = "digitalInput05Label";
            //
            // digitalInput04Control
            //
            resources.ApplyResources(this.digitalInput04Control, "digitalInput04Control");
            this.digitalInput04Control.FormattingEnabled = true;
            this.digitalInput04Control.Name = "digitalInput04Control";
            //
            // digitalInput03Control
            //
            resources.ApplyResources(this.digitalInput03Control, "digitalInput03Control");
            this.digitalInput03Control.FormattingEnabled = true;
            this.digitalInput03Control.Name = "digitalInput03Control";
            //
            // digitalInput02Control
            //
            resources.ApplyResources(this.digitalInput02Control, "digitalInput02Control");
            this.digitalInput02Control.FormattingEnabled = true;
            this.digitalInput02Control.Name = "digitalInput02Control";
            //
            // digitalInput01Control
            //
            resources.ApplyResources(this.digitalInput01Control, "digitalInput01Control");
            this.digitalInput01Control.FormattingEnabled = true;
            this.digitalInput01Control.Name = "digitalInput01Control";
            //
            // digitalInput04Label
            //
            resources.ApplyResources(this.digitalInput04Label, "digitalInput04Label");
            this.digitalInput04Label.Name = "digitalInput04Label";
            //
            // digitalInput03Label
            //
            resources.ApplyResources(this.digitalInput03Label, "digitalInput03Label");
            this.digitalInput03Label.Name = "digitalInput03Label";
            //
            // digitalInput02Label
            //
            resources.ApplyResources(this.digitalInput02Label, "digitalInput02Label");
            this.digitalInput02Label.Name = "digitalInput02Label";
            //
            // digitalInput01Label
            //
            resources.ApplyResources(this.digitalInput01Label, "digitalInput01Label");
            this.digitalInput01Label.Name = "digitalInput01Label";
            //
            // digitalInput00Control
            //
            resources.ApplyResources(this.digitalInput00Control, "digitalInput00Control");
            this.digitalInput00Control.FormattingEnabled = true;
            this.digitalInput00Control.Name = "digitalInput00Control";
            //
            // digitalInput00Label
            //
            resources.ApplyResources(this.digitalInput00Label, "digitalInput00Label");
            this.digitalInput00Label.Name = "digitalInput00Label";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.digitalInputFilterGBLayout.SetColumnSpan(this.tableLayoutPanel1, 4);
            this.tableLayoutPanel1.Controls.Add(this.filterTimeControl, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.filterTimeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.filterNotesLayout, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // filterTimeLabel
            //
            resources.ApplyResources(this.filterTimeLabel, "filterTimeLabel");
            this.filterTimeLabel.Name = "filterTimeLabel";
            //
            // filterNote0Label
            //
            resources.ApplyResources(this.filterNote0Label, "filterNote0Label");
            this.filterNote0Label.Name = "filterNote0Label";
            //
            // filterNotesLayout
            //
            resources.ApplyResources(this.filterNotesLayout, "filterNotesLayout");
            this.filterNotesLayout.Controls.Add(this.filterNote0Label, 0, 0);
            this.filterNotesLayout.Controls.Add(this.filterNote1Label, 0, 1);
            this.filterNotesLayout.Name = "filterNotesLayout";
            //
            // filterNote1Label
            //
            resources.ApplyResources(this.filterNote1Label, "filterNote1Label");
            this.filterNote1Label.Name = "filterNote1Label";
            //
            // filterTimeControl
            //
            resources.ApplyResources(this.filterTimeControl, "filterTimeControl");
            this.filterTimeControl.Name = "filterTimeControl";
            //
            // DigitalInputsPageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "DigitalInputsPageControl";
            ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.digitalInputFilterGB.ResumeLayout(false);
            this.digitalInputFilterGB.PerformLayout();
            this.digitalInputFilterGBLayout.ResumeLayout(false);
            this.digitalInputFilterGBLayout.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.filterNotesLayout.ResumeLayout(false);
            this.filterNotesLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.filterTimeControl).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
