/*
 * Shows the RTD input settings of an I/O connector: a single TemperatureUnit parameter, and below
 * it a grid with the type and filter of each of two channels. The frame constructor runs the
 * designer layout and creates a FormParameterLoader over the editor. It binds TemperatureUnit to
 * the combo box and its label, then has Helper.BuildTable fill the grid. Reload and Save pass
 * straight through to that loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Constants;
using _3S.ElreVia.Core.Ioc;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObjectIDEIntegration;
using Evsatro.Forms.Properties;
using Evsatro.Resources;
using _3SResources = _3S.ElreVia.Resources.Generic.Global.Resources;
using _3S.ElreVia.DeviceObjectView.Options;
using _3S.ElreVia.DiagnosisObjectIDEIntegration.Lists;
using _3S.ElreVia.ObjectManagement.Templates.Parameters;
using _3S.ElreVia.Utilities;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings;
using _3S.ElreVia.FunctionHelp;
using _3S.ElreVia.DeviceObjectView;
using Evsatro.Forms.ModulePages.OPXConnector;
using _3S.ElreVia.ObjectManagement.Templates;

namespace Evsatro.Forms.ModulePages.IOsConnector
{
    [TypeGuid("BF65C51A-A0A3-4369-AA3E-FFB03808ED30")]
    public class RtdInputsControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        private CodeBaseUI.Loader.FormParameterLoader _loader;
        private ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox rtdInputsGroup;
        private TableLayoutPanel rtdInputLayout;
        private Label temperatureUnitLabel;
        private ComboBox temperatureUnitCombo;
        private TableLayoutPanel rtdInputParametersLayout;

        /// <summary>
        /// Gives two channels for each supported binding type. The constructor indexes this with
        /// the loader's binding type, which throws KeyNotFoundException for a type not listed.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Dictionary<Type, int> ChannelsCount = new Dictionary<Type, int>()
        {
            { typeof(XP315IoRtdInputsBinding), 2 },
            { typeof(XP325IoRtdInputsBinding), 2 },
            { typeof(XP340IoRtdInputsBinding), 2 }
        };

        /// <summary>
        /// Follows the keys of ChannelsCount, so the adapter is given exactly the types that have a
        /// channel count.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = ChannelsCount.Keys
           .Cast<Type>()
           .ToArray()
           .AsReadOnly();

        /// <summary>
        /// Builds only the designer layout. _loader stays null until the frame constructor sets it.
        /// </summary>
        public RtdInputsControl()
        {
            InitializeComponent();
        }

        public RtdInputsControl(IConnectorEditorFrame deviceEditorFrame)
            : this()
        {
            // Runs after this(), so the combo box, label and errorProvider already exist when the
            // loader uses them.
            _loader = new CodeBaseUI.Loader.FormParameterLoader(new CodeBase.DeviceBinding.DeviceAdapter(BindingsTypes.ToArray()), deviceEditorFrame.Editor, errorProvider);

            // Every binding type loads TemperatureUnit into the same combo box and label.
            if (_loader.DeviceBinding is XP315IoRtdInputsBinding)
            {
                _loader.LoadControl("TemperatureUnit", temperatureUnitCombo, temperatureUnitLabel);
            }
            else if (_loader.DeviceBinding is XP340IoRtdInputsBinding)
            {
                _loader.LoadControl("TemperatureUnit", temperatureUnitCombo, temperatureUnitLabel);
            }
            else
            {
                _loader.LoadControl("TemperatureUnit", temperatureUnitCombo, temperatureUnitLabel);
            }

            // Fills rtdInputParametersLayout rather than rtdInputLayout, leaving the unit row
            // untouched. Channel 1 reads InputTypeR01 and InputFilterR01.
            Helper.BuildTable(
                ChannelsCount[_loader.DeviceBindingType],
                _loader,
                rtdInputParametersLayout,
                "InputTypeR{0:D2}",
                "InputFilterR{0:D2}"
                );
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            _loader.Reload();
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Save(IConnector connector)
        {
            _loader.Save();
        }

        public String GetOnlineHelpKeyword()
        {
            return null;
        }

        public String GetOnlineHelpUrl()
        {
            // Topic path inside a compiled help file. GetOnlineHelpKeyword supplies no keyword.
            return "Veltebex.IntegratedIO.chm::/Integrated IO/RTD_Input_Integrated_IO.htm";
        }

        /// <summary>
        /// Puts the unit label and combo box in row 0 of rtdInputLayout, and the parameter grid in
        /// row 2 spanning both columns, so the per-channel table sits under the unit selector.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(RtdInputsControl));
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout = new TableLayoutPanel();
            this.rtdInputsGroup = new GroupBox();
            this.rtdInputLayout = new TableLayoutPanel();
            this.temperatureUnitLabel = new Label();
            this.temperatureUnitCombo = new ComboBox();
            this.rtdInputParametersLayout = new TableLayoutPanel();
            ((ISupportInitialize)this.errorProvider).BeginInit();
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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "RtdInputsControl";
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.rtdInputsGroup.ResumeLayout(false);
            this.rtdInputsGroup.PerformLayout();
            this.rtdInputLayout.ResumeLayout(false);
            this.rtdInputLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
