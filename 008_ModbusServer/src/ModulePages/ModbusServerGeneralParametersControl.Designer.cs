namespace Modbus.Server.ModulePages
{
    partial class ModbusServerGeneralParametersControl
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusServerGeneralParametersControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.serverSettingGb = new System.Windows.Forms.GroupBox();
            this.serverSettingLayout = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.filtersBtn = new System.Windows.Forms.Button();
            this.advancedBtn = new System.Windows.Forms.Button();
            this.parametersLayout = new System.Windows.Forms.TableLayoutPanel();
            this.tcpPortLabel = new System.Windows.Forms.Label();
            this.protocolLabel = new System.Windows.Forms.Label();
            this.tcpPortNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.protocolCombo = new System.Windows.Forms.ComboBox();
            this.slaveAddressLabel = new System.Windows.Forms.Label();
            this.slaveAddressNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.mappingsGb = new System.Windows.Forms.GroupBox();
            this.mappingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.mappingsGrid = new CodeBase.Grid.DeviceDataGrid();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.serverSettingGb.SuspendLayout();
            this.serverSettingLayout.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            this.parametersLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPortNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.slaveAddressNud)).BeginInit();
            this.mappingsGb.SuspendLayout();
            this.mappingsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.serverSettingGb, 0, 0);
            this.mainLayout.Controls.Add(this.mappingsGb, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // serverSettingGb
            // 
            resources.ApplyResources(this.serverSettingGb, "serverSettingGb");
            this.serverSettingGb.Controls.Add(this.serverSettingLayout);
            this.serverSettingGb.Name = "serverSettingGb";
            this.serverSettingGb.TabStop = false;
            // 
            // serverSettingLayout
            // 
            resources.ApplyResources(this.serverSettingLayout, "serverSettingLayout");
            this.serverSettingLayout.Controls.Add(this.buttonsLayout, 0, 0);
            this.serverSettingLayout.Controls.Add(this.parametersLayout, 0, 0);
            this.serverSettingLayout.Name = "serverSettingLayout";
            // 
            // buttonsLayout
            // 
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.filtersBtn);
            this.buttonsLayout.Controls.Add(this.advancedBtn);
            this.buttonsLayout.Name = "buttonsLayout";
            // 
            // filtersBtn
            // 
            resources.ApplyResources(this.filtersBtn, "filtersBtn");
            this.filtersBtn.Name = "filtersBtn";
            this.filtersBtn.UseVisualStyleBackColor = true;
            this.filtersBtn.Click += new System.EventHandler(this.OnFiltersBtnClick);
            // 
            // advancedBtn
            // 
            resources.ApplyResources(this.advancedBtn, "advancedBtn");
            this.advancedBtn.Name = "advancedBtn";
            this.advancedBtn.UseVisualStyleBackColor = true;
            this.advancedBtn.Click += new System.EventHandler(this.OnAdvancedBtnClick);
            // 
            // parametersLayout
            // 
            resources.ApplyResources(this.parametersLayout, "parametersLayout");
            this.parametersLayout.Controls.Add(this.tcpPortLabel, 0, 0);
            this.parametersLayout.Controls.Add(this.protocolLabel, 0, 1);
            this.parametersLayout.Controls.Add(this.tcpPortNud, 1, 0);
            this.parametersLayout.Controls.Add(this.protocolCombo, 1, 1);
            this.parametersLayout.Controls.Add(this.slaveAddressLabel, 0, 2);
            this.parametersLayout.Controls.Add(this.slaveAddressNud, 1, 2);
            this.parametersLayout.Name = "parametersLayout";
            // 
            // tcpPortLabel
            // 
            resources.ApplyResources(this.tcpPortLabel, "tcpPortLabel");
            this.tcpPortLabel.Name = "tcpPortLabel";
            // 
            // protocolLabel
            // 
            resources.ApplyResources(this.protocolLabel, "protocolLabel");
            this.protocolLabel.Name = "protocolLabel";
            // 
            // tcpPortNud
            // 
            resources.ApplyResources(this.tcpPortNud, "tcpPortNud");
            this.tcpPortNud.Name = "tcpPortNud";
            // 
            // protocolCombo
            // 
            resources.ApplyResources(this.protocolCombo, "protocolCombo");
            this.protocolCombo.FormattingEnabled = true;
            this.protocolCombo.Name = "protocolCombo";
            // 
            // slaveAddressLabel
            // 
            resources.ApplyResources(this.slaveAddressLabel, "slaveAddressLabel");
            this.slaveAddressLabel.Name = "slaveAddressLabel";
            // 
            // slaveAddressNud
            // 
            resources.ApplyResources(this.slaveAddressNud, "slaveAddressNud");
            this.slaveAddressNud.Name = "slaveAddressNud";
            // 
            // mappingsGb
            // 
            resources.ApplyResources(this.mappingsGb, "mappingsGb");
            this.mappingsGb.Controls.Add(this.mappingsLayout);
            this.mappingsGb.Name = "mappingsGb";
            this.mappingsGb.TabStop = false;
            // 
            // mappingsLayout
            // 
            resources.ApplyResources(this.mappingsLayout, "mappingsLayout");
            this.mappingsLayout.Controls.Add(this.mappingsGrid, 0, 0);
            this.mappingsLayout.Name = "mappingsLayout";
            // 
            // mappingsGrid
            // 
            this.mappingsGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.mappingsGrid, "mappingsGrid");
            this.mappingsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mappingsGrid.Name = "mappingsGrid";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ModbusServerGeneralParametersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "ModbusServerGeneralParametersControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.serverSettingGb.ResumeLayout(false);
            this.serverSettingGb.PerformLayout();
            this.serverSettingLayout.ResumeLayout(false);
            this.serverSettingLayout.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.parametersLayout.ResumeLayout(false);
            this.parametersLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tcpPortNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.slaveAddressNud)).EndInit();
            this.mappingsGb.ResumeLayout(false);
            this.mappingsGb.PerformLayout();
            this.mappingsLayout.ResumeLayout(false);
            this.mappingsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mappingsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox mappingsGb;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox serverSettingGb;
        private System.Windows.Forms.TableLayoutPanel serverSettingLayout;
        private System.Windows.Forms.FlowLayoutPanel buttonsLayout;
        private System.Windows.Forms.Button filtersBtn;
        private System.Windows.Forms.Button advancedBtn;
        private System.Windows.Forms.TableLayoutPanel parametersLayout;
        private System.Windows.Forms.Label tcpPortLabel;
        private System.Windows.Forms.Label protocolLabel;
        private UtilityUI.Controls.NumericUpDownExtended tcpPortNud;
        private System.Windows.Forms.ComboBox protocolCombo;
        private System.Windows.Forms.Label slaveAddressLabel;
        private UtilityUI.Controls.NumericUpDownExtended slaveAddressNud;
        private System.Windows.Forms.TableLayoutPanel mappingsLayout;
        private CodeBase.Grid.DeviceDataGrid mappingsGrid;
    }
}
