namespace Evsatro.Forms.ModulePages.CPU
{
   partial class CpuSoeAdvancedForm
   {
      /// <summary>
      /// Erforderliche Designervariable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Setzt alle verwendeten Ressourcen frei.
      /// </summary>
      /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Vom Windows Form-Designer generierter Code

      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung.
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuSoeAdvancedForm));
            this.dnp3AddressBox = new System.Windows.Forms.GroupBox();
            this.dnp3AddressLayout = new System.Windows.Forms.TableLayoutPanel();
            this.sourceAddressLabel = new System.Windows.Forms.Label();
            this.destinationAddressClient1Label = new System.Windows.Forms.Label();
            this.sourceAddressNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.destinationAddressClient1Nud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.destinationAddressClient2Label = new System.Windows.Forms.Label();
            this.destinationAddressClient2Nud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.dnp3AddressBox.SuspendLayout();
            this.dnp3AddressLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sourceAddressNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationAddressClient1Nud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationAddressClient2Nud)).BeginInit();
            this.mainLayout.SuspendLayout();
            this.buttonLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // dnp3AddressBox
            // 
            resources.ApplyResources(this.dnp3AddressBox, "dnp3AddressBox");
            this.dnp3AddressBox.Controls.Add(this.dnp3AddressLayout);
            this.dnp3AddressBox.Name = "dnp3AddressBox";
            this.dnp3AddressBox.TabStop = false;
            // 
            // dnp3AddressLayout
            // 
            resources.ApplyResources(this.dnp3AddressLayout, "dnp3AddressLayout");
            this.dnp3AddressLayout.Controls.Add(this.sourceAddressLabel, 0, 0);
            this.dnp3AddressLayout.Controls.Add(this.destinationAddressClient1Label, 0, 1);
            this.dnp3AddressLayout.Controls.Add(this.sourceAddressNud, 1, 0);
            this.dnp3AddressLayout.Controls.Add(this.destinationAddressClient1Nud, 1, 1);
            this.dnp3AddressLayout.Controls.Add(this.destinationAddressClient2Label, 0, 2);
            this.dnp3AddressLayout.Controls.Add(this.destinationAddressClient2Nud, 1, 2);
            this.dnp3AddressLayout.Name = "dnp3AddressLayout";
            // 
            // sourceAddressLabel
            // 
            resources.ApplyResources(this.sourceAddressLabel, "sourceAddressLabel");
            this.sourceAddressLabel.Name = "sourceAddressLabel";
            // 
            // destinationAddressClient1Label
            // 
            resources.ApplyResources(this.destinationAddressClient1Label, "destinationAddressClient1Label");
            this.destinationAddressClient1Label.Name = "destinationAddressClient1Label";
            // 
            // sourceAddressNud
            // 
            resources.ApplyResources(this.sourceAddressNud, "sourceAddressNud");
            this.sourceAddressNud.Name = "sourceAddressNud";
            // 
            // destinationAddressClient1Nud
            // 
            resources.ApplyResources(this.destinationAddressClient1Nud, "destinationAddressClient1Nud");
            this.destinationAddressClient1Nud.Name = "destinationAddressClient1Nud";
            // 
            // destinationAddressClient2Label
            // 
            resources.ApplyResources(this.destinationAddressClient2Label, "destinationAddressClient2Label");
            this.destinationAddressClient2Label.Name = "destinationAddressClient2Label";
            // 
            // destinationAddressClient2Nud
            // 
            resources.ApplyResources(this.destinationAddressClient2Nud, "destinationAddressClient2Nud");
            this.destinationAddressClient2Nud.Name = "destinationAddressClient2Nud";
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.buttonLayout, 0, 1);
            this.mainLayout.Controls.Add(this.dnp3AddressBox, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // buttonLayout
            // 
            resources.ApplyResources(this.buttonLayout, "buttonLayout");
            this.buttonLayout.Controls.Add(this.cancelButton);
            this.buttonLayout.Controls.Add(this.okButton);
            this.buttonLayout.Name = "buttonLayout";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CpuSoeAdvancedForm";
            this.ShowInTaskbar = false;
            this.dnp3AddressBox.ResumeLayout(false);
            this.dnp3AddressBox.PerformLayout();
            this.dnp3AddressLayout.ResumeLayout(false);
            this.dnp3AddressLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sourceAddressNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationAddressClient1Nud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.destinationAddressClient2Nud)).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.buttonLayout.ResumeLayout(false);
            this.buttonLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.GroupBox dnp3AddressBox;
      private System.Windows.Forms.TableLayoutPanel dnp3AddressLayout;
      private System.Windows.Forms.Label sourceAddressLabel;
      private System.Windows.Forms.Label destinationAddressClient1Label;
      private Evsatro.Forms.Controls.NumericUpDownExtended sourceAddressNud;
      private Evsatro.Forms.Controls.NumericUpDownExtended destinationAddressClient1Nud;
      private System.Windows.Forms.Label destinationAddressClient2Label;
      private Evsatro.Forms.Controls.NumericUpDownExtended destinationAddressClient2Nud;
      private System.Windows.Forms.TableLayoutPanel mainLayout;
      private System.Windows.Forms.FlowLayoutPanel buttonLayout;
      private System.Windows.Forms.Button cancelButton;
      private System.Windows.Forms.Button okButton;
   }
}
