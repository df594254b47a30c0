using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    partial class RtdInputsControl
    {
        ///<summary>Erforderlich für Designerunterstützung - niemals Inhalt dieser Methode mit dem Codeeditor ändern.</summary>
        private System.ComponentModel.IContainer components;

        ///<summary>Designerunterstützung - Ändern sie nicht diesen Methodeninhalt mit dem Codeeditor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RtdInputsControl));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.rtdInputsGroup = new System.Windows.Forms.GroupBox();
            this.rtdInputLayout = new System.Windows.Forms.TableLayoutPanel();
            this.temperatureUnitLabel = new System.Windows.Forms.Label();
            this.temperatureUnitCombo = new System.Windows.Forms.ComboBox();
            this.rtdInputParametersLayout = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.rtdInputsGroup.SuspendLayout();
            this.rtdInputLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.rtdInputsGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // rtdInputsGroup
            // 
            resources.ApplyResources(this.rtdInputsGroup, "rtdInputsGroup");
            this.rtdInputsGroup.Controls.Add(this.rtdInputLayout);
            this.rtdInputsGroup.Name = "rtdInputsGroup";
            this.rtdInputsGroup.TabStop = false;
            // 
            // rtdInputLayout
            // 
            resources.ApplyResources(this.rtdInputLayout, "rtdInputLayout");
            this.rtdInputLayout.Controls.Add(this.temperatureUnitLabel, 0, 0);
            this.rtdInputLayout.Controls.Add(this.temperatureUnitCombo, 1, 0);
            this.rtdInputLayout.Controls.Add(this.rtdInputParametersLayout, 0, 2);
            this.rtdInputLayout.Name = "rtdInputLayout";
            // 
            // temperatureUnitLabel
            // 
            resources.ApplyResources(this.temperatureUnitLabel, "temperatureUnitLabel");
            this.temperatureUnitLabel.Name = "temperatureUnitLabel";
            // 
            // temperatureUnitCombo
            // 
            resources.ApplyResources(this.temperatureUnitCombo, "temperatureUnitCombo");
            this.temperatureUnitCombo.FormattingEnabled = true;
            this.temperatureUnitCombo.Name = "temperatureUnitCombo";
            // 
            // rtdInputParametersLayout
            // 
            resources.ApplyResources(this.rtdInputParametersLayout, "rtdInputParametersLayout");
            this.rtdInputLayout.SetColumnSpan(this.rtdInputParametersLayout, 2);
            this.rtdInputParametersLayout.Name = "rtdInputParametersLayout";
            // 
            // RtdInputsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "RtdInputsControl";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.rtdInputsGroup.ResumeLayout(false);
            this.rtdInputsGroup.PerformLayout();
            this.rtdInputLayout.ResumeLayout(false);
            this.rtdInputLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CodeBaseUI.Loader.FormParameterLoader _loader;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private TableLayoutPanel mainLayout;
        private GroupBox rtdInputsGroup;
        private System.Windows.Forms.TableLayoutPanel rtdInputParametersLayout;
        private System.Windows.Forms.Label temperatureUnitLabel;
        private System.Windows.Forms.ComboBox temperatureUnitCombo;
        private System.Windows.Forms.TableLayoutPanel rtdInputLayout;
    }
}
