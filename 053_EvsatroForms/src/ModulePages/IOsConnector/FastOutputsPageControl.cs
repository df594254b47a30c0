/*
 * Binds four fast-output configuration combo boxes to device properties through one
 * FormParameterLoader, which also handles reloading, saving and position selection for the page.
 * For the four XP binding types, each box's data source is swapped for a cached copy of its
 * choices. The value in box 00 then limits what box 01 offers, and box 02 limits box 03. These
 * dependency handlers run once at construction and again after every Reload, with the loader's
 * value-changed events suspended, and they do nothing while the loader is reloading.
 */
namespace Evsatro.Forms.ModulePages.IOsConnector
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.Core.SystemEvents;
    using _3S.ElreVia.Core.SystemEvents.FileEvents;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.CoreUI;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    using CodeBase.DeviceBinding;

    using CodeBaseUI.Loader;

    using Evsatro.Devices.ModuleBindings.CPUs;

    [TypeGuid("798172ED-6E7C-412D-BB07-C2B76D08B1A0")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "TODO: Fix and remove thiw when possible")]
    public partial class FastOutputsPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Binding types handed to DeviceAdapter in the constructor; only the four XP types among
        /// them turn on the dependent-choice logic.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(new Type[]
        {
            typeof(NX3003IoFastOutputsBinding),
            typeof(XP300IoFastOutputsBinding),
            typeof(XP315IoFastOutputsBinding),
            typeof(XP325IoFastOutputsBinding),
            typeof(XP340IoFastOutputsBinding),
        });

        /// <summary>
        /// Full choice list per combo box, captured once; filtering always starts from this list,
        /// so a narrowed box can widen again later. It stays null for non-XP bindings, which the
        /// handlers check.
        /// </summary>
        private readonly Dictionary<ComboBox, EnumerationValue[]> _fastOutputsConfigurationsValuesCache;
        private FormParameterLoader _loader;
        private bool _isNextoXp;

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        public FastOutputsPageControl(IConnectorEditorFrame deviceEditorFrame)
        {
            // Controls must exist before LoadControl can bind them.
            this.InitializeComponent();

            DeviceAdapter deviceAdapter = new DeviceAdapter(BindingsTypes.ToArray());
            this._loader = new FormParameterLoader(deviceAdapter, deviceEditorFrame.Editor, this.errorProvider, null, false, false);

            // The property name comes from the box index, e.g. 0 gives "FO00Configuration".
            this._loader.LoadControl(FormatConfigurationPropertyName(0), this.fastOutputConfig00Control, this.fastOutputConfig00Label);
            this._loader.LoadControl(FormatConfigurationPropertyName(1), this.fastOutputConfig01Control, this.fastOutputConfig01Label);
            this._loader.LoadControl(FormatConfigurationPropertyName(2), this.fastOutputConfig02Control, this.fastOutputConfig02Label);
            this._loader.LoadControl(FormatConfigurationPropertyName(3), this.fastOutputConfig03Control, this.fastOutputConfig03Label);

            this._isNextoXp = this._loader.DeviceBinding is XP300IoFastOutputsBinding
                              || this._loader.DeviceBinding is XP315IoFastOutputsBinding
                              || this._loader.DeviceBinding is XP325IoFastOutputsBinding
                              || this._loader.DeviceBinding is XP340IoFastOutputsBinding;
            if (this._isNextoXp)
            {
                // The flag stays set while data sources are swapped and the handlers are forced
                // below, and is cleared at the end of the block.
                this._loader.IsSuspendValueChangedEvents = true;

                this._fastOutputsConfigurationsValuesCache = new[]
                {
                    this.fastOutputConfig00Control,
                    this.fastOutputConfig01Control,
                    this.fastOutputConfig02Control,
                    this.fastOutputConfig03Control,
                } .ToDictionary(
                    comboBox => comboBox,
                    comboBox =>
                    {
                        // The loader-assigned source must be an IEnumerationValue[] or this cast
                        // throws; each entry is copied into an EnumerationValue with an int Value,
                        // and the box is rebound to the copy with its current selection kept.
                        EnumerationValue[] dataSource = ((IEnumerationValue[])comboBox.DataSource).Select(
                            enumValue => new EnumerationValue(enumValue)).ToArray();
                        UpdateDataSource(comboBox, dataSource);
                        return dataSource;
                    });

                // Null sender and args are passed because the handlers only read the boxes; these
                // calls apply the restrictions that match the values just loaded.
                this.OnFastOutputConfig00ControlSelectedValueChanged(null, null);
                this.OnFastOutputConfig02ControlSelectedValueChanged(null, null);

                this._loader.IsSuspendValueChangedEvents = false;
            }
        }

        /// <summary>
        /// Flattens an IEnumerationValue into an int Value, read by reflection from a public
        /// property named "Value" (enum values convert through Convert.ToInt32), so items can be
        /// filtered by number; ToString supplies the display text.
        /// </summary>
        private class EnumerationValue
        {
            public EnumerationValue(IEnumerationValue enumerationValue)
            {
                this.Value = Convert.ToInt32(enumerationValue.GetType().GetProperty("Value").GetValue(enumerationValue, null));
                this.VisibleName = enumerationValue.VisibleName;
            }

            public int Value { get; private set; }

            public string VisibleName { get; private set; }

            public override string ToString()
            {
                return this.VisibleName;
            }
        }

        /// <summary>
        /// Rebinds a box while trying to keep its value: an unmatched or null selection (null
        /// converts to 0) leaves index -1, so the first item is picked instead. A box with one or
        /// no items is disabled.
        /// </summary>
        private static void UpdateDataSource(ComboBox comboBox, EnumerationValue[] dataSource)
        {
            int currentValue = Convert.ToInt32(comboBox.SelectedValue);
            comboBox.DataSource = dataSource;
            comboBox.SelectedValue = currentValue;
            comboBox.Enabled = comboBox.Items.Count > 1;
            if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The given numbers are matched against each cached item's Value, not its position; for
        /// example {0} keeps only the entry whose Value is 0.
        /// </summary>
        private void UpdateDataSource(ComboBox comboBox, params int[] valuesIndexes)
        {
            EnumerationValue[] dataSource = this._fastOutputsConfigurationsValuesCache[comboBox].Where(item => valuesIndexes.Contains(item.Value)).ToArray();
            UpdateDataSource(comboBox, dataSource);
        }

        /// <summary>
        /// Value 0 or 1 in box 00 lets box 01 offer 0 and 1; value 2 leaves only 0, so box 01 is
        /// forced to 0 and disabled. Any other value leaves box 01 as it is.
        /// </summary>
        private void OnFastOutputConfig00ControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!this._loader.IsReloading && this._isNextoXp)
            {
                if (this.fastOutputConfig00Control.SelectedValue != null && this._fastOutputsConfigurationsValuesCache != null)
                {
                    int currentSelectedValue = Convert.ToInt32(this.fastOutputConfig00Control.SelectedValue);
                    switch (currentSelectedValue)
                    {
                        case 0:
                        case 1:
                            this.UpdateDataSource(this.fastOutputConfig01Control, new int[] { 0, 1 });
                            break;

                        case 2:
                            this.UpdateDataSource(this.fastOutputConfig01Control, new int[] { 0 });
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the box 00 handler, applied from box 02 to box 03.
        /// </summary>
        private void OnFastOutputConfig02ControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!this._loader.IsReloading && this._isNextoXp)
            {
                if (this.fastOutputConfig02Control.SelectedValue != null && this._fastOutputsConfigurationsValuesCache != null)
                {
                    int currentSelectedValue = Convert.ToInt32(this.fastOutputConfig02Control.SelectedValue);
                    switch (currentSelectedValue)
                    {
                        case 0:
                        case 1:
                            this.UpdateDataSource(this.fastOutputConfig03Control, new int[] { 0, 1 });
                            break;

                        case 2:
                            this.UpdateDataSource(this.fastOutputConfig03Control, new int[] { 0 });
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The handlers skip their work while IsReloading is set, so the restrictions are applied
        /// again here after the loader has finished reloading.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            this._loader.Reload();
            if (this._isNextoXp)
            {
                this._loader.IsSuspendValueChangedEvents = true;
                this.OnFastOutputConfig00ControlSelectedValueChanged(null, null);
                this.OnFastOutputConfig02ControlSelectedValueChanged(null, null);
                this._loader.IsSuspendValueChangedEvents = false;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Save(IConnector connector)
        {
            this._loader.Save(false, false);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            return this._loader.CanSelect(position);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            this._loader.Select(position);
        }

        /// <summary>
        /// No keyword is given; help is reached through the URL below.
        /// </summary>
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            return "Veltebex.IntegratedIO.chm::/Integrated IO/Fast_Output_Integrated_IO.htm";
        }

        /// <summary>
        /// Returns true as soon as any open view's runtime type name is exactly "DiffView", and
        /// false if there is no such view.
        /// </summary>
        private static bool VerifyInDiffView()
        {
            foreach (IView view in SystemInstances.Engine.Frame.GetViews())
            {
                if (view.GetType().Name.Equals("DiffView"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// D2 pads to at least two digits, so 3 gives "FO03Configuration" and 12 gives
        /// "FO12Configuration", whatever the current culture.
        /// </summary>
        private static string FormatConfigurationPropertyName(long fastOutputOffset)
        {
            return string.Format(CultureInfo.InvariantCulture, "FO{0:D2}Configuration", fastOutputOffset);
        }
    }
}
