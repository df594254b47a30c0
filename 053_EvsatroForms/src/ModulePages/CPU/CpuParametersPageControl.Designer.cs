namespace Evsatro.Forms.ModulePages.CPU
{
    public partial class CpuParametersPageControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxTcpIP;
        private System.Windows.Forms.TableLayoutPanel groupBoxTcpIPLayout;
        private System.Windows.Forms.Label labelInitialTimeout;
        private System.Windows.Forms.Label labelAckDelay;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudInitialTimeout;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudAckDelay;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBoxCPUParameters;
        private System.Windows.Forms.TableLayoutPanel groupBoxCPUParametersLayout;
        private System.Windows.Forms.ComboBox comboBoxHotSwap;
        private System.Windows.Forms.Label labelHotSwap;
        private System.Windows.Forms.Label labelStartAppAfterWatchdog;
        private System.Windows.Forms.ComboBox comboBoxStartAppAfterWatchdog;
        private System.Windows.Forms.CheckBox cbWatchDog;
        private System.Windows.Forms.GroupBox projectParamGroup;
        private System.Windows.Forms.TableLayoutPanel projectParamLayout;
        private System.Windows.Forms.CheckBox cbConsistRetainPersistent;
        private System.Windows.Forms.CheckBox cbMessagePerTask;
        private System.Windows.Forms.Button buttonMemoryCard;
        private System.Windows.Forms.CheckBox cbGenerateFbInit;
        private System.Windows.Forms.GroupBox groupBoxCANTermination;
        private System.Windows.Forms.TableLayoutPanel groupBoxCANTerminationLayout;
        private System.Windows.Forms.CheckBox cbCANTermination;
        private System.Windows.Forms.GroupBox groupBoxRetain;
        private System.Windows.Forms.TableLayoutPanel groupBoxRetainLayout;
        private System.Windows.Forms.Label labelRetainMarkerOffset;
        private System.Windows.Forms.Label labelRetainMarkerLength;
        private System.Windows.Forms.Label labelRetainRange;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudRetainMarkerOffset;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudRetainMarkerLength;
        private System.Windows.Forms.GroupBox groupBoxDiagnostics;
        private System.Windows.Forms.TableLayoutPanel groupBoxDiagnosticsLayout;
        private System.Windows.Forms.Label labelDiagMarkerOffsetSize;
        private System.Windows.Forms.Label labelDiagMarkerOffset;
        private System.Windows.Forms.Label labelDiagMarkerRange;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudDiagMarkerOffset;
        private System.Windows.Forms.TextBox diagMarkerSizeText;
        private System.Windows.Forms.GroupBox persistentGroup;
        private System.Windows.Forms.TableLayoutPanel persistentLayout;
        private System.Windows.Forms.Label labelPersistentMarkerOffset;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudPersistentMarkerOffset;
        private System.Windows.Forms.Label labelPersistentMarkerLength;
        private System.Windows.Forms.Label labelPersistentRange;
        private Evsatro.Forms.Controls.NumericUpDownExtended nudPersistentMarkerLength;
        private System.Windows.Forms.GroupBox groupBoxIOMappings;
        private System.Windows.Forms.TableLayoutPanel groupBoxIOMappingsLayout;
        private System.Windows.Forms.CheckBox cbIOMappings;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuParametersPageControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxCPUParameters = new System.Windows.Forms.GroupBox();
            this.groupBoxCPUParametersLayout = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxHotSwap = new System.Windows.Forms.ComboBox();
            this.labelHotSwap = new System.Windows.Forms.Label();
            this.labelStartAppAfterWatchdog = new System.Windows.Forms.Label();
            this.comboBoxStartAppAfterWatchdog = new System.Windows.Forms.ComboBox();
            this.groupBoxTcpIP = new System.Windows.Forms.GroupBox();
            this.groupBoxTcpIPLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelInitialTimeout = new System.Windows.Forms.Label();
            this.labelAckDelay = new System.Windows.Forms.Label();
            this.nudInitialTimeout = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.nudAckDelay = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.projectParamGroup = new System.Windows.Forms.GroupBox();
            this.projectParamLayout = new System.Windows.Forms.TableLayoutPanel();
            this.cbConsistRetainPersistent = new System.Windows.Forms.CheckBox();
            this.cbWatchDog = new System.Windows.Forms.CheckBox();
            this.cbMessagePerTask = new System.Windows.Forms.CheckBox();
            this.cbGenerateFbInit = new System.Windows.Forms.CheckBox();
            this.buttonMemoryCard = new System.Windows.Forms.Button();
            this.groupBoxCANTermination = new System.Windows.Forms.GroupBox();
            this.groupBoxCANTerminationLayout = new System.Windows.Forms.TableLayoutPanel();
            this.cbCANTermination = new System.Windows.Forms.CheckBox();
            this.groupBoxDiagnostics = new System.Windows.Forms.GroupBox();
            this.groupBoxDiagnosticsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelDiagMarkerOffsetSize = new System.Windows.Forms.Label();
            this.labelDiagMarkerOffset = new System.Windows.Forms.Label();
            this.labelDiagMarkerRange = new System.Windows.Forms.Label();
            this.nudDiagMarkerOffset = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.diagMarkerSizeText = new System.Windows.Forms.TextBox();
            this.groupBoxRetain = new System.Windows.Forms.GroupBox();
            this.groupBoxRetainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelRetainMarkerOffset = new System.Windows.Forms.Label();
            this.labelRetainMarkerLength = new System.Windows.Forms.Label();
            this.labelRetainRange = new System.Windows.Forms.Label();
            this.nudRetainMarkerOffset = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.nudRetainMarkerLength = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.persistentGroup = new System.Windows.Forms.GroupBox();
            this.persistentLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelPersistentMarkerOffset = new System.Windows.Forms.Label();
            this.nudPersistentMarkerOffset = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.labelPersistentMarkerLength = new System.Windows.Forms.Label();
            this.labelPersistentRange = new System.Windows.Forms.Label();
            this.nudPersistentMarkerLength = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.groupBoxIOMappings = new System.Windows.Forms.GroupBox();
            this.groupBoxIOMappingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.cbIOMappings = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxCPUParameters.SuspendLayout();
            this.groupBoxCPUParametersLayout.SuspendLayout();
            this.groupBoxTcpIP.SuspendLayout();
            this.groupBoxTcpIPLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudInitialTimeout).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudAckDelay).BeginInit();
            this.projectParamGroup.SuspendLayout();
            this.projectParamLayout.SuspendLayout();
            this.groupBoxCANTermination.SuspendLayout();
            this.groupBoxCANTerminationLayout.SuspendLayout();
            this.groupBoxDiagnostics.SuspendLayout();
            this.groupBoxDiagnosticsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudDiagMarkerOffset).BeginInit();
            this.groupBoxRetain.SuspendLayout();
            this.groupBoxRetainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudRetainMarkerOffset).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudRetainMarkerLength).BeginInit();
            this.persistentGroup.SuspendLayout();
            this.persistentLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudPersistentMarkerOffset).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudPersistentMarkerLength).BeginInit();
            this.groupBoxIOMappings.SuspendLayout();
            this.groupBoxIOMappingsLayout.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxCPUParameters, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxTcpIP, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.projectParamGroup, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxCANTermination, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxDiagnostics, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxRetain, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.persistentGroup, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxIOMappings, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // groupBoxCPUParameters
            //
            resources.ApplyResources(this.groupBoxCPUParameters, "groupBoxCPUParameters");
            this.groupBoxCPUParameters.Controls.Add(this.groupBoxCPUParametersLayout);
            this.groupBoxCPUParameters.Name = "groupBoxCPUParameters";
            this.groupBoxCPUParameters.TabStop = false;
            //
            // groupBoxCPUParametersLayout
            //
            resources.ApplyResources(this.groupBoxCPUParametersLayout, "groupBoxCPUParametersLayout");
            this.groupBoxCPUParametersLayout.Controls.Add(this.comboBoxHotSwap, 0, 4);
            this.groupBoxCPUParametersLayout.Controls.Add(this.labelHotSwap, 0, 3);
            this.groupBoxCPUParametersLayout.Controls.Add(this.labelStartAppAfterWatchdog, 0, 0);
            this.groupBoxCPUParametersLayout.Controls.Add(this.comboBoxStartAppAfterWatchdog, 0, 1);
            this.groupBoxCPUParametersLayout.Name = "groupBoxCPUParametersLayout";
            //
            // comboBoxHotSwap
            //
            this.comboBoxHotSwap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHotSwap.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxHotSwap, "comboBoxHotSwap");
            this.comboBoxHotSwap.Name = "comboBoxHotSwap";
            //
            // labelHotSwap
            //
            resources.ApplyResources(this.labelHotSwap, "labelHotSwap");
            this.labelHotSwap.Name = "labelHotSwap";
            //
            // labelStartAppAfterWatchdog
            //
            resources.ApplyResources(this.labelStartAppAfterWatchdog, "labelStartAppAfterWatchdog");
            this.labelStartAppAfterWatchdog.Name = "labelStartAppAfterWatchdog";
            //
            // comboBoxStartAppAfterWatchdog
            //
            this.comboBoxStartAppAfterWatchdog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStartAppAfterWatchdog.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxStartAppAfterWatchdog, "comboBoxStartAppAfterWatchdog");
            this.comboBoxStartAppAfterWatchdog.Name = "comboBoxStartAppAfterWatchdog";
            //
            // groupBoxTcpIP
            //
            resources.ApplyResources(this.groupBoxTcpIP, "groupBoxTcpIP");
            this.groupBoxTcpIP.Controls.Add(this.groupBoxTcpIPLayout);
            this.groupBoxTcpIP.Name = "groupBoxTcpIP";
            this.groupBoxTcpIP.TabStop = false;
            //
            // groupBoxTcpIPLayout
            //
            resources.ApplyResources(this.groupBoxTcpIPLayout, "groupBoxTcpIPLayout");
            this.groupBoxTcpIPLayout.Controls.Add(this.labelInitialTimeout, 0, 0);
            this.groupBoxTcpIPLayout.Controls.Add(this.labelAckDelay, 0, 2);
            this.groupBoxTcpIPLayout.Controls.Add(this.nudInitialTimeout, 0, 1);
            this.groupBoxTcpIPLayout.Controls.Add(this.nudAckDelay, 0, 3);
            this.groupBoxTcpIPLayout.Name = "groupBoxTcpIPLayout";
            //
            // labelInitialTimeout
            //
            resources.ApplyResources(this.labelInitialTimeout, "labelInitialTimeout");
            this.labelInitialTimeout.Name = "labelInitialTimeout";
            //
            // labelAckDelay
            //
            resources.ApplyResources(this.labelAckDelay, "labelAckDelay");
            this.labelAckDelay.Name = "labelAckDelay";
            //
            // nudInitialTimeout
            //
            resources.ApplyResources(this.nudInitialTimeout, "nudInitialTimeout");
            this.nudInitialTimeout.Name = "nudInitialTimeout";
            //
            // nudAckDelay
            //
            resources.ApplyResources(this.nudAckDelay, "nudAckDelay");
            this.nudAckDelay.Name = "nudAckDelay";
            //
            // projectParamGroup
            //
            resources.ApplyResources(this.projectParamGroup, "projectParamGroup");
            this.projectParamGroup.Controls.Add(this.projectParamLayout);
            this.projectParamGroup.Name = "projectParamGroup";
            this.projectParamGroup.TabStop = false;
            //
            // projectParamLayout
            //
            resources.ApplyResources(this.projectParamLayout, "projectParamLayout");
            this.projectParamLayout.Controls.Add(this.cbConsistRetainPersistent, 0, 1);
            this.projectParamLayout.Controls.Add(this.cbWatchDog, 0, 0);
            this.projectParamLayout.Controls.Add(this.cbMessagePerTask, 0, 2);
            this.projectParamLayout.Controls.Add(this.cbGenerateFbInit, 0, 3);
            this.projectParamLayout.Controls.Add(this.buttonMemoryCard, 0, 4);
            this.projectParamLayout.Name = "projectParamLayout";
            //
            // cbConsistRetainPersistent
            //
            resources.ApplyResources(this.cbConsistRetainPersistent, "cbConsistRetainPersistent");
            this.cbConsistRetainPersistent.Name = "cbConsistRetainPersistent";
            this.cbConsistRetainPersistent.UseVisualStyleBackColor = true;
            //
            // cbWatchDog
            //
            resources.ApplyResources(this.cbWatchDog, "cbWatchDog");
            this.cbWatchDog.Name = "cbWatchDog";
            this.cbWatchDog.UseVisualStyleBackColor = true;
            //
            // cbMessagePerTask
            //
            resources.ApplyResources(this.cbMessagePerTask, "cbMessagePerTask");
            this.cbMessagePerTask.Name = "cbMessagePerTask";
            this.cbMessagePerTask.UseVisualStyleBackColor = true;
            this.cbMessagePerTask.CheckedChanged += new System.EventHandler(this.CbMessagePerTaskValueChanged);
            //
            // cbGenerateFbInit
            //
            resources.ApplyResources(this.cbGenerateFbInit, "cbGenerateFbInit");
            this.cbGenerateFbInit.Name = "cbGenerateFbInit";
            this.cbGenerateFbInit.UseVisualStyleBackColor = true;
            //
            // buttonMemoryCard
            //
            resources.ApplyResources(this.buttonMemoryCard, "buttonMemoryCard");
            this.buttonMemoryCard.Name = "buttonMemoryCard";
            this.buttonMemoryCard.UseVisualStyleBackColor = true;
            this.buttonMemoryCard.Click += new System.EventHandler(this.ButtonAdvanced_Click);
            //
            // groupBoxCANTermination
            //
            resources.ApplyResources(this.groupBoxCANTermination, "groupBoxCANTermination");
            this.groupBoxCANTermination.Controls.Add(this.groupBoxCANTerminationLayout);
            this.groupBoxCANTermination.Name = "groupBoxCANTermination";
            this.groupBoxCANTermination.TabStop = false;
            //
            // groupBoxCANTerminationLayout
            //
            resources.ApplyResources(this.groupBoxCANTerminationLayout, "groupBoxCANTerminationLayout");
            this.groupBoxCANTerminationLayout.Controls.Add(this.cbCANTermination, 0, 0);
            this.groupBoxCANTerminationLayout.Name = "groupBoxCANTerminationLayout";
            //
            // cbCANTermination
            //
            resources.ApplyResources(this.cbCANTermination, "cbCANTermination");
            this.cbCANTermination.Name = "cbCANTermination";
            this.cbCANTermination.UseVisualStyleBackColor = true;
            //
            // groupBoxDiagnostics
            //
            resources.ApplyResources(this.groupBoxDiagnostics, "groupBoxDiagnostics");
            this.groupBoxDiagnostics.Controls.Add(this.groupBoxDiagnosticsLayout);
            this.groupBoxDiagnostics.Name = "groupBoxDiagnostics";
            this.groupBoxDiagnostics.TabStop = false;
            //
            // groupBoxDiagnosticsLayout
            //
            resources.ApplyResources(this.groupBoxDiagnosticsLayout, "groupBoxDiagnosticsLayout");
            this.groupBoxDiagnosticsLayout.Controls.Add(this.labelDiagMarkerOffsetSize, 0, 2);
            this.groupBoxDiagnosticsLayout.Controls.Add(this.labelDiagMarkerOffset, 0, 0);
            this.groupBoxDiagnosticsLayout.Controls.Add(this.labelDiagMarkerRange, 0, 4);
            this.groupBoxDiagnosticsLayout.Controls.Add(this.nudDiagMarkerOffset, 0, 1);
            this.groupBoxDiagnosticsLayout.Controls.Add(this.diagMarkerSizeText, 0, 3);
            this.groupBoxDiagnosticsLayout.Name = "groupBoxDiagnosticsLayout";
            //
            // labelDiagMarkerOffsetSize
            //
            resources.ApplyResources(this.labelDiagMarkerOffsetSize, "labelDiagMarkerOffsetSize");
            this.labelDiagMarkerOffsetSize.Name = "labelDiagMarkerOffsetSize";
            //
            // labelDiagMarkerOffset
            //
            resources.ApplyResources(this.labelDiagMarkerOffset, "labelDiagMarkerOffset");
            this.labelDiagMarkerOffset.Name = "labelDiagMarkerOffset";
            //
            // labelDiagMarkerRange
            //
            resources.ApplyResources(this.labelDiagMarkerRange, "labelDiagMarkerRange");
            this.labelDiagMarkerRange.Name = "labelDiagMarkerRange";
            //
            // nudDiagMarkerOffset
            //
            resources.ApplyResources(this.nudDiagMarkerOffset, "nudDiagMarkerOffset");
            this.nudDiagMarkerOffset.Name = "nudDiagMarkerOffset";
            //
            // diagMarkerSizeText
            //
            resources.ApplyResources(this.diagMarkerSizeText, "diagMarkerSizeText");
            this.diagMarkerSizeText.Name = "diagMarkerSizeText";
            //
            // groupBoxRetain
            //
            resources.ApplyResources(this.groupBoxRetain, "groupBoxRetain");
            this.groupBoxRetain.Controls.Add(this.groupBoxRetainLayout);
            this.groupBoxRetain.Name = "groupBoxRetain";
            this.groupBoxRetain.TabStop = false;
            //
            // groupBoxRetainLayout
            //
            resources.ApplyResources(this.groupBoxRetainLayout, "groupBoxRetainLayout");
            this.groupBoxRetainLayout.Controls.Add(this.labelRetainMarkerOffset, 0, 0);
            this.groupBoxRetainLayout.Controls.Add(this.labelRetainMarkerLength, 0, 2);
            this.groupBoxRetainLayout.Controls.Add(this.labelRetainRange, 0, 4);
            this.groupBoxRetainLayout.Controls.Add(this.nudRetainMarkerOffset, 0, 1);
            this.groupBoxRetainLayout.Controls.Add(this.nudRetainMarkerLength, 0, 3);
            this.groupBoxRetainLayout.Name = "groupBoxRetainLayout";
            //
            // labelRetainMarkerOffset
            //
            resources.ApplyResources(this.labelRetainMarkerOffset, "labelRetainMarkerOffset");
            this.labelRetainMarkerOffset.Name = "labelRetainMarkerOffset";
            //
            // labelRetainMarkerLength
            //
            resources.ApplyResources(this.labelRetainMarkerLength, "labelRetainMarkerLength");
            this.labelRetainMarkerLength.Name = "labelRetainMarkerLength";
            //
            // labelRetainRange
            //
            resources.ApplyResources(this.labelRetainRange, "labelRetainRange");
            this.labelRetainRange.Name = "labelRetainRange";
            //
            // nudRetainMarkerOffset
            //
            resources.ApplyResources(this.nudRetainMarkerOffset, "nudRetainMarkerOffset");
            this.nudRetainMarkerOffset.Name = "nudRetainMarkerOffset";
            //
            // nudRetainMarkerLength
            //
            resources.ApplyResources(this.nudRetainMarkerLength, "nudRetainMarkerLength");
            this.nudRetainMarkerLength.Name = "nudRetainMarkerLength";
            //
            // persistentGroup
            //
            resources.ApplyResources(this.persistentGroup, "persistentGroup");
            this.persistentGroup.Controls.Add(this.persistentLayout);
            this.persistentGroup.Name = "persistentGroup";
            this.persistentGroup.TabStop = false;
            //
            // persistentLayout
            //
            resources.ApplyResources(this.persistentLayout, "persistentLayout");
            this.persistentLayout.Controls.Add(this.labelPersistentMarkerOffset, 0, 0);
            this.persistentLayout.Controls.Add(this.nudPersistentMarkerOffset, 0, 1);
            this.persistentLayout.Controls.Add(this.labelPersistentMarkerLength, 0, 2);
            this.persistentLayout.Controls.Add(this.labelPersistentRange, 0, 4);
            this.persistentLayout.Controls.Add(this.nudPersistentMarkerLength, 0, 3);
            this.persistentLayout.Name = "persistentLayout";
            //
            // labelPersistentMarkerOffset
            //
            resources.ApplyResources(this.labelPersistentMarkerOffset, "labelPersistentMarkerOffset");
            this.labelPersistentMarkerOffset.Name = "labelPersistentMarkerOffset";
            //
            // nudPersistentMarkerOffset
            //
            resources.ApplyResources(this.nudPersistentMarkerOffset, "nudPersistentMarkerOffset");
            this.nudPersistentMarkerOffset.Name = "nudPersistentMarkerOffset";
            //
            // labelPersistentMarkerLength
            //
            resources.ApplyResources(this.labelPersistentMarkerLength, "labelPersistentMarkerLength");
            this.labelPersistentMarkerLength.Name = "labelPersistentMarkerLength";
            //
            // labelPersistentRange
            //
            resources.ApplyResources(this.labelPersistentRange, "labelPersistentRange");
            this.labelPersistentRange.Name = "labelPersistentRange";
            //
            // nudPersistentMarkerLength
            //
            resources.ApplyResources(this.nudPersistentMarkerLength, "nudPersistentMarkerLength");
            this.nudPersistentMarkerLength.Name = "nudPersistentMarkerLength";
            //
            // groupBoxIOMappings
            //
            resources.ApplyResources(this.groupBoxIOMappings, "groupBoxIOMappings");
            this.groupBoxIOMappings.Controls.Add(this.groupBoxIOMappingsLayout);
            this.groupBoxIOMappings.Name = "groupBoxIOMappings";
            this.groupBoxIOMappings.TabStop = false;
            //
            // groupBoxIOMappingsLayout
            //
            resources.ApplyResources(this.groupBoxIOMappingsLayout, "groupBoxIOMappingsLayout");
            this.groupBoxIOMappingsLayout.Controls.Add(this.cbIOMappings, 0, 0);
            this.groupBoxIOMappingsLayout.Name = "groupBoxIOMappingsLayout";
            //
            // cbIOMappings
            //
            resources.ApplyResources(this.cbIOMappings, "cbIOMappings");
            this.cbIOMappings.Name = "cbIOMappings";
            this.cbIOMappings.UseVisualStyleBackColor = true;
            //
            // CpuParametersPageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CpuParametersPageControl";
            this.Load += new System.EventHandler(this.CpuParametersPageControl_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxCPUParameters.ResumeLayout(false);
            this.groupBoxCPUParameters.PerformLayout();
            this.groupBoxCPUParametersLayout.ResumeLayout(false);
            this.groupBoxCPUParametersLayout.PerformLayout();
            this.groupBoxTcpIP.ResumeLayout(false);
            this.groupBoxTcpIP.PerformLayout();
            this.groupBoxTcpIPLayout.ResumeLayout(false);
            this.groupBoxTcpIPLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudInitialTimeout).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudAckDelay).EndInit();
            this.projectParamGroup.ResumeLayout(false);
            this.projectParamGroup.PerformLayout();
            this.projectParamLayout.ResumeLayout(false);
            this.projectParamLayout.PerformLayout();
            this.groupBoxCANTermination.ResumeLayout(false);
            this.groupBoxCANTermination.PerformLayout();
            this.groupBoxCANTerminationLayout.ResumeLayout(false);
            this.groupBoxCANTerminationLayout.PerformLayout();
            this.groupBoxDiagnostics.ResumeLayout(false);
            this.groupBoxDiagnostics.PerformLayout();
            this.groupBoxDiagnosticsLayout.ResumeLayout(false);
            this.groupBoxDiagnosticsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudDiagMarkerOffset).EndInit();
            this.groupBoxRetain.ResumeLayout(false);
            this.groupBoxRetain.PerformLayout();
            this.groupBoxRetainLayout.ResumeLayout(false);
            this.groupBoxRetainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudRetainMarkerOffset).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudRetainMarkerLength).EndInit();
            this.persistentGroup.ResumeLayout(false);
            this.persistentGroup.PerformLayout();
            this.persistentLayout.ResumeLayout(false);
            this.persistentLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudPersistentMarkerOffset).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudPersistentMarkerLength).EndInit();
            this.groupBoxIOMappings.ResumeLayout(false);
            this.groupBoxIOMappings.PerformLayout();
            this.groupBoxIOMappingsLayout.ResumeLayout(false);
            this.groupBoxIOMappingsLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
