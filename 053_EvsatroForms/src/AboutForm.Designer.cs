namespace Evsatro.Forms
{
    partial class AboutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView listBoxComponents;
        private System.Windows.Forms.ColumnHeader nameColumn;
        private System.Windows.Forms.ColumnHeader versionColumn;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblDateValue;
        private System.Windows.Forms.Label lblKeyValue;
        private System.Windows.Forms.Label lblSerialValue;
        private System.Windows.Forms.Label lblCompanyValue;
        private System.Windows.Forms.Label lblTypeValue;
        private System.Windows.Forms.Label lblVersionValue;
        private System.Windows.Forms.Label lblNETVersion;
        private System.Windows.Forms.Label lblOSVersion;
        private System.Windows.Forms.Label lblNETVersionValue;
        private System.Windows.Forms.Label lblOSVersionValue;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutLicenseInformation;
        private System.Windows.Forms.Label lblLicenseVersion;
        private System.Windows.Forms.Label lblLicenseVersionValue;
        private System.Windows.Forms.Button ShowParameters;
        private System.Windows.Forms.Button Read;
        private System.Windows.Forms.TableLayoutPanel centerConfigurateOptionsLayout;
        private System.Windows.Forms.Button optionConfigurationsButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxComponents = new System.Windows.Forms.ListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            this.versionColumn = new System.Windows.Forms.ColumnHeader();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutLicenseInformation = new System.Windows.Forms.TableLayoutPanel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblKeyValue = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblSerialValue = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblCompanyValue = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.lblTypeValue = new System.Windows.Forms.Label();
            this.lblVersionValue = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDateValue = new System.Windows.Forms.Label();
            this.lblLicenseVersion = new System.Windows.Forms.Label();
            this.lblLicenseVersionValue = new System.Windows.Forms.Label();
            this.centerConfigurateOptionsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.optionConfigurationsButton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.Read = new System.Windows.Forms.Button();
            this.ShowParameters = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblNETVersionValue = new System.Windows.Forms.Label();
            this.lblOSVersionValue = new System.Windows.Forms.Label();
            this.lblNETVersion = new System.Windows.Forms.Label();
            this.lblOSVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.imageTop)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutLicenseInformation.SuspendLayout();
            this.centerConfigurateOptionsLayout.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            // 
            // imageTop
            // 
            resources.ApplyResources(this.imageTop, "imageTop");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBoxComponents);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // listBoxComponents
            // 
            this.listBoxComponents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn,
            this.versionColumn});
            resources.ApplyResources(this.listBoxComponents, "listBoxComponents");
            this.listBoxComponents.Name = "listBoxComponents";
            this.listBoxComponents.UseCompatibleStateImageBehavior = false;
            this.listBoxComponents.View = System.Windows.Forms.View.Details;
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            // 
            // versionColumn
            // 
            resources.ApplyResources(this.versionColumn, "versionColumn");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutLicenseInformation);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // tableLayoutLicenseInformation
            // 
            resources.ApplyResources(this.tableLayoutLicenseInformation, "tableLayoutLicenseInformation");
            this.tableLayoutLicenseInformation.Controls.Add(this.lblVersion, 0, 0);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblType, 0, 1);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblKeyValue, 1, 6);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblCompany, 0, 3);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblSerialValue, 1, 5);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblSerial, 0, 5);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblCompanyValue, 1, 3);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblKey, 0, 6);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblTypeValue, 1, 1);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblVersionValue, 1, 0);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblDate, 0, 7);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblDateValue, 1, 7);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblLicenseVersion, 0, 4);
            this.tableLayoutLicenseInformation.Controls.Add(this.lblLicenseVersionValue, 1, 4);
            this.tableLayoutLicenseInformation.Controls.Add(this.centerConfigurateOptionsLayout, 1, 8);
            this.tableLayoutLicenseInformation.Name = "tableLayoutLicenseInformation";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblKeyValue
            // 
            resources.ApplyResources(this.lblKeyValue, "lblKeyValue");
            this.lblKeyValue.Name = "lblKeyValue";
            // 
            // lblCompany
            // 
            resources.ApplyResources(this.lblCompany, "lblCompany");
            this.lblCompany.Name = "lblCompany";
            // 
            // lblSerialValue
            // 
            resources.ApplyResources(this.lblSerialValue, "lblSerialValue");
            this.lblSerialValue.Name = "lblSerialValue";
            // 
            // lblSerial
            // 
            resources.ApplyResources(this.lblSerial, "lblSerial");
            this.lblSerial.Name = "lblSerial";
            // 
            // lblCompanyValue
            // 
            resources.ApplyResources(this.lblCompanyValue, "lblCompanyValue");
            this.lblCompanyValue.Name = "lblCompanyValue";
            // 
            // lblKey
            // 
            resources.ApplyResources(this.lblKey, "lblKey");
            this.lblKey.Name = "lblKey";
            // 
            // lblTypeValue
            // 
            resources.ApplyResources(this.lblTypeValue, "lblTypeValue");
            this.lblTypeValue.Name = "lblTypeValue";
            // 
            // lblVersionValue
            // 
            resources.ApplyResources(this.lblVersionValue, "lblVersionValue");
            this.lblVersionValue.Name = "lblVersionValue";
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.Name = "lblDate";
            // 
            // lblDateValue
            // 
            resources.ApplyResources(this.lblDateValue, "lblDateValue");
            this.lblDateValue.Name = "lblDateValue";
            // 
            // lblLicenseVersion
            // 
            resources.ApplyResources(this.lblLicenseVersion, "lblLicenseVersion");
            this.lblLicenseVersion.Name = "lblLicenseVersion";
            // 
            // lblLicenseVersionValue
            // 
            resources.ApplyResources(this.lblLicenseVersionValue, "lblLicenseVersionValue");
            this.lblLicenseVersionValue.Name = "lblLicenseVersionValue";
            // 
            // centerConfigurateOptionsLayout
            // 
            resources.ApplyResources(this.centerConfigurateOptionsLayout, "centerConfigurateOptionsLayout");
            this.centerConfigurateOptionsLayout.Controls.Add(this.optionConfigurationsButton, 1, 1);
            this.centerConfigurateOptionsLayout.Name = "centerConfigurateOptionsLayout";
            // 
            // optionConfigurationsButton
            // 
            resources.ApplyResources(this.optionConfigurationsButton, "optionConfigurationsButton");
            this.optionConfigurationsButton.Name = "optionConfigurationsButton";
            this.optionConfigurationsButton.UseVisualStyleBackColor = true;
            this.optionConfigurationsButton.Click += new System.EventHandler(this.OnConfigurateOptionsButtonClick);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.Read);
            this.groupBox3.Controls.Add(this.ShowParameters);
            this.groupBox3.Controls.Add(this.pictureBox1);
            this.groupBox3.Controls.Add(this.lblNETVersionValue);
            this.groupBox3.Controls.Add(this.lblOSVersionValue);
            this.groupBox3.Controls.Add(this.lblNETVersion);
            this.groupBox3.Controls.Add(this.lblOSVersion);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // Read
            // 
            resources.ApplyResources(this.Read, "Read");
            this.Read.Name = "Read";
            this.Read.UseVisualStyleBackColor = true;
            this.Read.Click += new System.EventHandler(this.Read_Click);
            // 
            // ShowParameters
            // 
            resources.ApplyResources(this.ShowParameters, "ShowParameters");
            this.ShowParameters.Name = "ShowParameters";
            this.ShowParameters.UseVisualStyleBackColor = true;
            this.ShowParameters.Click += new System.EventHandler(this.ShowParameters_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Evsatro.Forms.Properties.Resources.MyComputer;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblNETVersionValue
            // 
            resources.ApplyResources(this.lblNETVersionValue, "lblNETVersionValue");
            this.lblNETVersionValue.Name = "lblNETVersionValue";
            // 
            // lblOSVersionValue
            // 
            resources.ApplyResources(this.lblOSVersionValue, "lblOSVersionValue");
            this.lblOSVersionValue.Name = "lblOSVersionValue";
            // 
            // lblNETVersion
            // 
            resources.ApplyResources(this.lblNETVersion, "lblNETVersion");
            this.lblNETVersion.Name = "lblNETVersion";
            // 
            // lblOSVersion
            // 
            resources.ApplyResources(this.lblOSVersion, "lblOSVersion");
            this.lblOSVersion.Name = "lblOSVersion";
            // 
            // AboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Name = "AboutForm";
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.imageTop)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutLicenseInformation.ResumeLayout(false);
            this.tableLayoutLicenseInformation.PerformLayout();
            this.centerConfigurateOptionsLayout.ResumeLayout(false);
            this.centerConfigurateOptionsLayout.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
