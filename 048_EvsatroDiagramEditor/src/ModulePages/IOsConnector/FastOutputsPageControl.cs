/*
 * Edits eight fast-output configuration values, each shown as a combo box bound by property name
 * through a FormParameterLoader. The loader works over an adapter built from the listed binding
 * types. For XP and XF bindings, each combo box's item list is wrapped and cached. For XP bindings
 * only, the selection in outputs 00 and 02 restricts what outputs 01 and 03 may offer. The
 * loader's value-changed events are suspended while these lists are swapped. Reload re-reads
 * through the loader and then reapplies the restrictions; Save writes back through it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using CodeBaseUI.Loader;
using DeviceBinding;
using Evsatro.DiagramEditor.ModulePages;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("798172ED-6E7C-412D-BB07-C2B76D08B1A0")]
    public class FastOutputsPageControl : UserControl
    {
        /// <summary>
        /// Every type listed here is handed to the adapter factory. A type gets the cached or
        /// restricted behaviour only if it is also named in the constructor's XP/XF checks.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = 
            new ReadOnlyCollection<Type>(new Type[]
                {
                    typeof(NX3003IoFastOutputsBinding),
                    typeof(XP300IoFastOutputsBinding),
                    typeof(XP315IoFastOutputsBinding),
                    typeof(XP325IoFastOutputsBinding),
                    typeof(XP340IoFastOutputsBinding),
                    typeof(XP35xIoFastOutputsBinding),
                    typeof(XF3xxIoFastOutputsBinding),
                });

        /// <summary>
        /// Maps each combo box to its full wrapped item list, so filtered lists can be rebuilt from
        /// it later. It stays null for bindings that are neither XP nor XF. A combo box without a
        /// data source maps to null.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ComboBox, EnumerationValue[]> _fastOutputsConfigurationsValuesCache;
        private FormParameterLoader _loader;
        private bool _isNextoXp;
        private bool _isNextoXf;

        private ErrorProvider errorProvider;
        private IContainer components;
        private TableLayoutPanel mainLayout;
        private GroupBox fastOutputSettingsGB;
        private TableLayoutPanel fastOutputSettingsGBLayout;
        private ComboBox fastOutputConfig03Control;
        private ComboBox fastOutputConfig02Control;
        private ComboBox fastOutputConfig01Control;
        private Label fastOutputConfig03Label;
        private Label fastOutputConfig02Label;
        private Label fastOutputConfig01Label;
        private ComboBox fastOutputConfig00Control;
        private Label fastOutputConfig00Label;
        private Label fastOutputConfig04Label;
        private ComboBox fastOutputConfig04Control;
        private Label fastOutputConfig05Label;
        private ComboBox fastOutputConfig05Control;
        private Label fastOutputConfig06Label;
        private ComboBox fastOutputConfig06Control;
        private Label fastOutputConfig07Label;
        private ComboBox fastOutputConfig07Control;

        public FastOutputsPageControl(IConnectorEditorFrame deviceEditorFrame)
        {
            InitializeComponent();

            // The loader needs errorProvider, so InitializeComponent must already have run.
            _loader = new FormParameterLoader(AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray()), deviceEditorFrame.Editor, errorProvider);

            // Property names come from FormatConfigurationPropertyName, e.g. offset 5 gives
            // "FO05Configuration".
            _loader.LoadControl(FormatConfigurationPropertyName(0), fastOutputConfig00Control, fastOutputConfig00Label);
            _loader.LoadControl(FormatConfigurationPropertyName(1), fastOutputConfig01Control, fastOutputConfig01Label);
            _loader.LoadControl(FormatConfigurationPropertyName(2), fastOutputConfig02Control, fastOutputConfig02Label);
            _loader.LoadControl(FormatConfigurationPropertyName(3), fastOutputConfig03Control, fastOutputConfig03Label);
            _loader.LoadControl(FormatConfigurationPropertyName(4), fastOutputConfig04Control, fastOutputConfig04Label);
            _loader.LoadControl(FormatConfigurationPropertyName(5), fastOutputConfig05Control, fastOutputConfig05Label);
            _loader.LoadControl(FormatConfigurationPropertyName(6), fastOutputConfig06Control, fastOutputConfig06Label);
            _loader.LoadControl(FormatConfigurationPropertyName(7), fastOutputConfig07Control, fastOutputConfig07Label);

            // DeviceBinding is read from the loader, so these flags can only be set after the
            // loader exists. The XF flag enables caching, but the dependent-list handlers act only
            // on the XP flag.
            _isNextoXp = _loader.DeviceBinding is XP300IoFastOutputsBinding
                || _loader.DeviceBinding is XP315IoFastOutputsBinding
                || _loader.DeviceBinding is XP325IoFastOutputsBinding
                || _loader.DeviceBinding is XP340IoFastOutputsBinding
                || _loader.DeviceBinding is XP35xIoFastOutputsBinding;

            _isNextoXf = _loader.DeviceBinding is XF3xxIoFastOutputsBinding;

            if (_isNextoXp || _isNextoXf)
            {
                _loader.IsSuspendValueChangedEvents = true;

                // Building the cache also replaces each combo box's data source with the wrapped
                // values, keeping the current selection where possible.
                this._fastOutputsConfigurationsValuesCache = 
                    new[]
                    {
                        fastOutputConfig00Control,
                        fastOutputConfig01Control,
                        fastOutputConfig02Control,
                        fastOutputConfig03Control,
                        fastOutputConfig04Control,
                        fastOutputConfig05Control,
                        fastOutputConfig06Control,
                        fastOutputConfig07Control,
                    }.ToDictionary(comboBox => comboBox, GetEnumerationValues);

                // Applies the initial restrictions. Any SelectedValueChanged raised before this
                // point returned early, because the cache was still null.
                OnFastOutputConfig00ControlSelectedValueChanged(null, null);
                OnFastOutputConfig02ControlSelectedValueChanged(null, null);

                _loader.IsSuspendValueChangedEvents = false;
            }

            EnumerationValue[] GetEnumerationValues(ComboBox comboBox)
            {
                if (comboBox.DataSource == null)
                {
                    return null;
                }

                // The existing data source is cast to IEnumerationValue[], and each item is
                // wrapped.
                var result = ((IEnumerationValue[])comboBox.DataSource).Select(enumValue => new EnumerationValue(enumValue)).ToArray();

                UpdateDataSource(comboBox, result);

                return result;
            }
        }

        private static void UpdateDataSource(ComboBox comboBox, EnumerationValue[] dataSource)
        {
            // The old selection is read before the list is replaced. A null SelectedValue converts
            // to 0.
            var selected = Convert.ToInt32(comboBox.SelectedValue);
            
            comboBox.DataSource = dataSource;
            comboBox.SelectedValue = selected;
            // A combo box with one choice or none is disabled.
            comboBox.Enabled = comboBox.Items.Count > 1;
            
            // If the old value is missing from the new list, the index is left at -1 and falls
            // back to the first item. For example, a dependent box set to 1 and given only {0}
            // ends on 0.
            if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        private void UpdateDataSource(ComboBox comboBox, params int[] valuesIndexes)
        {
            // Filters the cached full list, not the current one, so values removed earlier come
            // back once they are allowed again.
            var dataSource = _fastOutputsConfigurationsValuesCache[comboBox].Where(item => valuesIndexes.Contains(item.Value)).ToArray();

            UpdateDataSource(comboBox, dataSource);
        }

        private void OnFastOutputConfig00ControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (_isNextoXp)
            {
                UpdateDependentComboBoxValues(fastOutputConfig00Control, fastOutputConfig01Control);
            }
        }

        private void OnFastOutputConfig02ControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (_isNextoXp)
            {
                UpdateDependentComboBoxValues(fastOutputConfig02Control, fastOutputConfig03Control);
            }
        }

        // Update the (fastOutputConfigXXControlSelectedValueChanged) dependent (fastOutputConfigYYControl > even/odd) combobox
        private void UpdateDependentComboBoxValues(ComboBox controlComboBox, ComboBox dependentComboBox)
        {
            // Skipped while the loader is reloading, before the cache exists, or when nothing is
            // selected.
            if (_loader.IsReloading || _fastOutputsConfigurationsValuesCache == null || controlComboBox.SelectedValue == null)
            {
                return;
            }

            int value = Convert.ToInt32(controlComboBox.SelectedValue, CultureInfo.InvariantCulture);

            // Controller value 0 or 1 lets the dependent box offer 0 and 1, and value 2 leaves
            // only 0. Any other value leaves the dependent list as it is.
            switch (value)
            {
                case 0:
                    UpdateDataSource(dependentComboBox, 0, 1);
                    break;

                case 1:
                    UpdateDataSource(dependentComboBox, 0, 1);
                    break;

                case 2:
                    UpdateDataSource(dependentComboBox, 0);
                    break;
            }
        }

        /// <summary>
        /// Handlers raised inside _loader.Reload return early through IsReloading, so the
        /// restrictions are reapplied here once it finishes.
        /// </summary>
        public void Reload()
        {
            _loader.Reload();
            if (_isNextoXp)
            {
                _loader.IsSuspendValueChangedEvents = true;
                OnFastOutputConfig00ControlSelectedValueChanged(null, null);
                OnFastOutputConfig02ControlSelectedValueChanged(null, null);
                _loader.IsSuspendValueChangedEvents = false;
            }
        }

        public void Save(IConnector connector)
        {
            // Writes the values through the loader.
            _loader.Save();
        }

        private static string FormatConfigurationPropertyName(long fastOutputOffset)
        {
            // For example, offset 7 gives "FO07Configuration".
            return string.Format(CultureInfo.InvariantCulture, "FO{0:D2}Configuration", fastOutputOffset);
        }

        /// <summary>
        /// Only outputs 00 and 02 get SelectedValueChanged handlers, because they are the
        /// controlling boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(FastOutputsPageControl));
            this.errorProvider = new ErrorProvider(this.components);
            this.mainLayout = new TableLayoutPanel();
            this.fastOutputSettingsGB = new GroupBox();
            this.fastOutputSettingsGBLayout = new TableLayoutPanel();
            this.fastOutputConfig00Label = new Label();
            this.fastOutputConfig00Control = new ComboBox();
            this.fastOutputConfig01Label = new Label();
            this.fastOutputConfig01Control = new ComboBox();
            this.fastOutputConfig02Label = new Label();
            this.fastOutputConfig02Control = new ComboBox();
            this.fastOutputConfig03Label = new Label();
            this.fastOutputConfig03Control = new ComboBox();
            this.fastOutputConfig04Label = new Label();
            this.fastOutputConfig04Control = new ComboBox();
            this.fastOutputConfig05Label = new Label();
            this.fastOutputConfig05Control = new ComboBox();
            this.fastOutputConfig06Label = new Label();
            this.fastOutputConfig06Control = new ComboBox();
            this.fastOutputConfig07Label = new Label();
            this.fastOutputConfig07Control = new ComboBox();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.mainLayout.SuspendLayout();
            this.fastOutputSettingsGB.SuspendLayout();
            this.fastOutputSettingsGBLayout.SuspendLayout();
            this.SuspendLayout();

            // errorProvider
            this.errorProvider.ContainerControl = this;

            // mainLayout
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.fastOutputSettingsGB, 0, 0);
            this.mainLayout.Name = "mainLayout";

            // fastOutputSettingsGB
            resources.ApplyResources(this.fastOutputSettingsGB, "fastOutputSettingsGB");
            this.fastOutputSettingsGB.Controls.Add(this.fastOutputSettingsGBLayout);
            this.fastOutputSettingsGB.Name = "fastOutputSettingsGB";
            this.fastOutputSettingsGB.TabStop = false;

            // fastOutputSettingsGBLayout
            resources.ApplyResources(this.fastOutputSettingsGBLayout, "fastOutputSettingsGBLayout");
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig00Label, 0, 0);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig00Control, 1, 0);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig01Label, 0, 1);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig01Control, 1, 1);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig02Label, 0, 2);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig02Control, 1, 2);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig03Label, 0, 3);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig03Control, 1, 3);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig04Label, 0, 4);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig04Control, 1, 4);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig05Label, 0, 5);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig05Control, 1, 5);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig06Label, 0, 6);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig06Control, 1, 6);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig07Label, 0, 7);
            this.fastOutputSettingsGBLayout.Controls.Add(this.fastOutputConfig07Control, 1, 7);
            this.fastOutputSettingsGBLayout.Name = "fastOutputSettingsGBLayout";

            // fastOutputConfig00Label
            resources.ApplyResources(this.fastOutputConfig00Label, "fastOutputConfig00Label");
            this.fastOutputConfig00Label.Name = "fastOutputConfig00Label";

            // fastOutputConfig00Control
            resources.ApplyResources(this.fastOutputConfig00Control, "fastOutputConfig00Control");
            this.fastOutputConfig00Control.FormattingEnabled = true;
            this.fastOutputConfig00Control.Name = "fastOutputConfig00Control";
            this.fastOutputConfig00Control.SelectedValueChanged += new EventHandler(this.OnFastOutputConfig00ControlSelectedValueChanged);

            // fastOutputConfig01Label
            resources.ApplyResources(this.fastOutputConfig01Label, "fastOutputConfig01Label");
            this.fastOutputConfig01Label.Name = "fastOutputConfig01Label";

            // fastOutputConfig01Control
            resources.ApplyResources(this.fastOutputConfig01Control, "fastOutputConfig01Control");
            this.fastOutputConfig01Control.FormattingEnabled = true;
            this.fastOutputConfig01Control.Name = "fastOutputConfig01Control";

            // fastOutputConfig02Label
            resources.ApplyResources(this.fastOutputConfig02Label, "fastOutputConfig02Label");
            this.fastOutputConfig02Label.Name = "fastOutputConfig02Label";

            // fastOutputConfig02Control
            resources.ApplyResources(this.fastOutputConfig02Control, "fastOutputConfig02Control");
            this.fastOutputConfig02Control.FormattingEnabled = true;
            this.fastOutputConfig02Control.Name = "fastOutputConfig02Control";
            this.fastOutputConfig02Control.SelectedValueChanged += new EventHandler(this.OnFastOutputConfig02ControlSelectedValueChanged);

            // fastOutputConfig03Label
            resources.ApplyResources(this.fastOutputConfig03Label, "fastOutputConfig03Label");
            this.fastOutputConfig03Label.Name = "fastOutputConfig03Label";

            // fastOutputConfig03Control
            resources.ApplyResources(this.fastOutputConfig03Control, "fastOutputConfig03Control");
            this.fastOutputConfig03Control.FormattingEnabled = true;
            this.fastOutputConfig03Control.Name = "fastOutputConfig03Control";

            // fastOutputConfig04Label
            resources.ApplyResources(this.fastOutputConfig04Label, "fastOutputConfig04Label");
            this.fastOutputConfig04Label.Name = "fastOutputConfig04Label";

            // fastOutputConfig04Control
            resources.ApplyResources(this.fastOutputConfig04Control, "fastOutputConfig04Control");
            this.fastOutputConfig04Control.FormattingEnabled = true;
            this.fastOutputConfig04Control.Name = "fastOutputConfig04Control";

            // fastOutputConfig05Label
            resources.ApplyResources(this.fastOutputConfig05Label, "fastOutputConfig05Label");
            this.fastOutputConfig05Label.Name = "fastOutputConfig05Label";

            // fastOutputConfig05Control
            resources.ApplyResources(this.fastOutputConfig05Control, "fastOutputConfig05Control");
            this.fastOutputConfig05Control.FormattingEnabled = true;
            this.fastOutputConfig05Control.Name = "fastOutputConfig05Control";

            // fastOutputConfig06Label
            resources.ApplyResources(this.fastOutputConfig06Label, "fastOutputConfig06Label");
            this.fastOutputConfig06Label.Name = "fastOutputConfig06Label";

            // fastOutputConfig06Control
            resources.ApplyResources(this.fastOutputConfig06Control, "fastOutputConfig06Control");
            this.fastOutputConfig06Control.FormattingEnabled = true;
            this.fastOutputConfig06Control.Name = "fastOutputConfig06Control";

            // fastOutputConfig07Label
            resources.ApplyResources(this.fastOutputConfig07Label, "fastOutputConfig07Label");
            this.fastOutputConfig07Label.Name = "fastOutputConfig07Label";

            // fastOutputConfig07Control
            resources.ApplyResources(this.fastOutputConfig07Control, "fastOutputConfig07Control");
            this.fastOutputConfig07Control.FormattingEnabled = true;
            this.fastOutputConfig07Control.Name = "fastOutputConfig07Control";

            // FastOutputsPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.mainLayout);
            this.Name = "FastOutputsPageControl";
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.fastOutputSettingsGB.ResumeLayout(false);
            this.fastOutputSettingsGB.PerformLayout();
            this.fastOutputSettingsGBLayout.ResumeLayout(false);
            this.fastOutputSettingsGBLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // mandatory for the type to be comparable in ComboBoxes
        private class EnumerationValue
        {
            public EnumerationValue(IEnumerationValue enumerationValue)
            {
                // Value is read by reflection from the runtime type's public Value property and
                // converted to int. VisibleName is copied, and ToString returns it as the item
                // text.
                Value = Convert.ToInt32(enumerationValue.GetType().GetProperty("Value").GetValue(enumerationValue, null));
                VisibleName = enumerationValue.VisibleName;
            }

            public int Value { get; private set; }

            public string VisibleName { get; private set; }

            public override string ToString()
            {
                return this.VisibleName;
            }
        }
    }
}
