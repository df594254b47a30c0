/*
 * User control that lays out per-channel analog input parameters for the CPU bindings listed in
 * ChannelsCount. The editor-frame constructor builds a FormParameterLoader over an adapter made
 * from all those binding types. It then has Helper.BuildTable create one row per channel, with the
 * count looked up by the binding type the loader resolved. Each row's controls are passed to
 * DisableOpenCircuitComboboxIfNot420mA, which ties the open-circuit combobox to the selected input
 * type. Reload and Save hand off to the loader.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    using CodeBaseUI.Loader;

    using Evsatro.Devices.ModuleBindings.CPUs;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
    using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF;

    [TypeGuid("270B8E54-07B2-4558-9F39-DBAD5DA94BF1")]
    public class AnalogInputsControl : UserControl
    {
        /// <summary>
        /// Channel count per binding type. A resolved binding type missing from this table makes
        /// the lookup in the constructor throw KeyNotFoundException. Example: an XF3xx binding
        /// yields 10 rows and an NL717 binding 8.
        /// </summary>
        static readonly Dictionary<Type, int> ChannelsCount = new Dictionary<Type, int>
        {
            [typeof(XP315IoAnalogInputsBinding)] = 5,
            [typeof(XP325IoAnalogInputsBinding)] = 5,
            [typeof(XP340IoAnalogInputsBinding)] = 5,
            [typeof(XP35xIoAnalogInputsBinding)] = 5,
            [typeof(NL717IoAnalogInputsBinding)] = 8,
            [typeof(XF3xxIoAnalogInputsBinding)] = 10
        };

        /// <summary>
        /// Built from the dictionary keys, so the adapter's type list and the count table cannot
        /// drift apart. A new binding needs only a new entry in ChannelsCount.
        /// </summary>
        public static readonly System.Collections.ObjectModel.ReadOnlyCollection<Type> BindingsTypes = new System.Collections.ObjectModel.ReadOnlyCollection<Type>(ChannelsCount.Keys.Cast<Type>().ToArray());

        private FormParameterLoader _loader;
        private ErrorProvider errorProvider;
        private IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox analogInputsGroup;
        private TableLayoutPanel analogInputLayout;

        /// <summary>
        /// This constructor only builds the designer layout and leaves _loader null, so Reload and
        /// Save need the editor-frame constructor.
        /// </summary>
        public AnalogInputsControl()
        {
            InitializeComponent();
        }

        public AnalogInputsControl(IConnectorEditorFrame deviceEditorFrame)
          : this()
        {
            _loader = new FormParameterLoader(AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray()), deviceEditorFrame.Editor, errorProvider);
            // Each row gets three parameter names: type, filter and open-circuit value. The D2
            // format pads the channel number to two digits, so 3 becomes InputTypeAI03.
            Helper.BuildTable(ChannelsCount[_loader.DeviceBindingType], _loader, analogInputLayout, controls => DisableOpenCircuitComboboxIfNot420mA(controls), "InputTypeAI{0:D2}", "InputFilterAI{0:D2}", "InputOpenCircuitValueAI{0:D2}");
        }

        public void Reload()
        {
            _loader.Reload();
        }

        public void Save(IConnector connector)
        {
            _loader.Save(false, false);
        }

        private void DisableOpenCircuitComboboxIfNot420mA(IList<Control> controlsList)
        {
            // Index 2 is the open-circuit combobox, so rows with fewer than three controls get no
            // linkage.
            if (controlsList.Count < 3)
                return;

            ComboBox typeCombobox = (ComboBox)controlsList[0];
            IEnumerationValue currentSelection = (IEnumerationValue)typeCombobox.SelectedItem;
            ComboBox openCircuitCombobox = (ComboBox)controlsList[2];
            // Only the Current2 type identifier leaves the open-circuit value editable. Any other
            // type forces it to 0 and disables it.
            if (currentSelection.Identifier != "Current2")
            {
                openCircuitCombobox.SelectedValue = "0";
                openCircuitCombobox.Enabled = false;
            }

            // The handler is attached once per row when the table is built.
            typeCombobox.SelectedIndexChanged += (s, e) =>
            {
                // Skipping changes made while the loader reloads keeps open-circuit values read
                // from the device from being reset to 0 mid-load.
                if (_loader.IsReloading)
                    return;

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

        private void InitializeComponent()
        {
            this.components = new Container();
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
