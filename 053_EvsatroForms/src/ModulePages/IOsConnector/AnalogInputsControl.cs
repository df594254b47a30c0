/*
 * Shows the analog input parameters of an I/O connector as a grid of per-channel controls, and
 * ties each channel's open-circuit setting to its input type. The frame constructor runs the
 * designer layout, creates a FormParameterLoader over the frame's editor, and looks up the channel
 * count for the bound device type. It then has Helper.BuildTable fill the grid with three
 * parameters per channel. Reload and Save pass straight through to that loader.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Constants;
using _3S.ElreVia.Core.Ioc;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObjectIDEIntegration.Dialogs;
using _3S.ElreVia.DeviceObjectIDEIntegration.TaskDeploymentControl;
using _3S.ElreVia.DeviceObjectView;
using _3S.ElreVia.DeviceObjectView.Options;
using _3S.ElreVia.DiagnosisObjectIDEIntegration.Lists;
using _3S.ElreVia.FunctionHelp;
using _3S.ElreVia.ObjectManagement;
using _3S.ElreVia.ObjectManagement.Templates;
using _3S.ElreVia.Utilities;
using CodeBase.DeviceBinding;
using CodeBaseUI.Loader;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Forms.ModulePages.OPXConnector;
using Evsatro.Forms.Properties;
using Evsatro.Resources;
using Evsatro.Utilities;
using _3SResources = _3S.ElreVia.Resources.Generic.Global.Resources;

namespace Evsatro.Forms.ModulePages.IOsConnector
{
    [TypeGuid("270B8E54-07B2-4558-9F39-DBAD5DA94BF1")]
    public class AnalogInputsControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        private FormParameterLoader _loader;
        private ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox analogInputsGroup;
        private TableLayoutPanel analogInputLayout;

        /// <summary>
        /// Channel count for each supported binding type. The constructor indexes this with the
        /// loader's binding type, so a type missing here throws KeyNotFoundException there.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
        private static readonly Dictionary<Type, Int32> ChannelsCount = new Dictionary<Type, Int32>()
        {
            { typeof(XP315IoAnalogInputsBinding), 5 },
            { typeof(XP325IoAnalogInputsBinding), 5 },
            { typeof(XP340IoAnalogInputsBinding), 5 }
        };

        /// <summary>
        /// Built from the keys of ChannelsCount, so a type added there is also handed to the
        /// DeviceAdapter in the constructor.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = ChannelsCount.Keys
           .Cast<Type>()
           .ToArray()
           .AsReadOnly();

        /// <summary>
        /// Builds only the designer layout. _loader stays null, so Reload and Save need the frame
        /// constructor.
        /// </summary>
        public AnalogInputsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() creates errorProvider and analogInputLayout before the loader and the
        /// table builder use them.
        /// </summary>
        public AnalogInputsControl(IConnectorEditorFrame deviceEditorFrame)
            : this()
        {
             _loader = new FormParameterLoader(new DeviceAdapter(BindingsTypes.ToArray()), deviceEditorFrame.Editor, errorProvider);
            
            // Each format takes the channel number as two digits, so channel 3 reads
            // InputTypeAI03, InputFilterAI03 and InputOpenCircuitValueAI03. The callback reads the
            // controls it is handed by index, in the order of these formats.
            Helper.BuildTable(
                ChannelsCount[_loader.DeviceBindingType],
                _loader,
                analogInputLayout,
                controls =>
                {
                    DisableOpenCircuitComboboxIfNot420mA(controls);
                },
                "InputTypeAI{0:D2}",
                "InputFilterAI{0:D2}",
                "InputOpenCircuitValueAI{0:D2}"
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
            return "Veltebex.IntegratedIO.chm::/Integrated IO/Analogic_Input_Integrated_IO.htm";
        }

        /// <summary>
        /// Expects the type combo box at index 0 and the open-circuit combo box at index 2. With
        /// fewer than three controls, nothing is wired.
        /// </summary>
        private void DisableOpenCircuitComboboxIfNot420mA(IList<Control> controlsList)
        {
            if (controlsList.Count < 3)
            {
                return;
            }

            var typeCombobox = (ComboBox)controlsList[0];
            var currentSelection = (IEnumerationValue)typeCombobox.SelectedItem;
            var openCircuitCombobox = (ComboBox)controlsList[2];

            // Sets the starting state once: any type other than Current2 forces the open-circuit
            // value to "0" and disables that box.
            if (currentSelection.Identifier != "Current2")
            {
                openCircuitCombobox.SelectedValue = "0";
                openCircuitCombobox.Enabled = false;
            }

            // Later type changes toggle the box the same way. Changes raised while the loader is
            // reloading are skipped, so reloaded open-circuit values are not reset to "0".
            typeCombobox.SelectedIndexChanged += (s, e) =>
            {
                if (_loader.IsReloading)
                {
                    return;
                }

                if (((IEnumerationValue)typeCombobox.SelectedItem).Identifier == "Current2")
                {
                    openCircuitCombobox.Enabled = true;
                }
                else
                {
                    openCircuitCombobox.SelectedValue = "0";
                    openCircuitCombobox.Enabled = false;
                }
            };
        }

        /// <summary>
        /// Nests analogInputLayout in analogInputsGroup inside mainLayout, and BuildTable later
        /// fills analogInputLayout. EnablePreventFocusChange keeps focus on a control whose
        /// validation fails.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(AnalogInputsControl));
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout = new TableLayoutPanel();
            this.analogInputsGroup = new GroupBox();
            this.analogInputLayout = new TableLayoutPanel();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.mainLayout.SuspendLayout();
            this.analogInputsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.analogInputsGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";
            // 
            // analogInputsGroup
            // 
            resources.ApplyResources(this.analogInputsGroup, "analogInputsGroup");
            this.analogInputsGroup.Controls.Add(this.analogInputLayout);
            this.analogInputsGroup.Name = "analogInputsGroup";
            this.analogInputsGroup.TabStop = false;
            // 
            // analogInputLayout
            // 
            resources.ApplyResources(this.analogInputLayout, "analogInputLayout");
            this.analogInputLayout.Name = "analogInputLayout";
            // 
            // AnalogInputsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "AnalogInputsControl";
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.analogInputsGroup.ResumeLayout(false);
            this.analogInputsGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
