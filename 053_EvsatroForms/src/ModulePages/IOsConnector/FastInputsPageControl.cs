/*
 * Builds an editor page with four fast-input configuration combo boxes and four counter-interrupt
 * combo boxes, bound to device parameters through a FormParameterLoader, and keeps the choices
 * consistent with each other. After loading, each fast-input combo's items are rewrapped as
 * EnumerationValue objects and cached in full. The SelectedValueChanged handlers then narrow later
 * fast-input combos to subsets of that cache and enable or disable the matching counter-interrupt
 * combo. NX3003-type bindings follow one rule set and every other listed binding follows a second
 * one. Per-combo flags make the cascade skip while a data source is being swapped, and remembered
 * counter values let an interrupt choice come back when its counter is re-enabled.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Evsatro._3S.CoDeSys.Core.Components;
using Evsatro._3S.CoDeSys.Core.OnlineHelp;
using Evsatro._3S.CoDeSys.DeviceEditor;
using Evsatro._3S.CoDeSys.DeviceObject;

using Evsatro.CodeBase.DeviceBinding;
using Evsatro.CodeBaseUI.Loader;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.CPUs;

namespace Evsatro.Forms.ModulePages.IOsConnector
{
	[TypeGuid("D31077F0-4DA4-42C1-894F-B49D8F13F654")]
	public partial class FastInputsPageControl : System.Windows.Forms.UserControl, IHasAssociatedOnlineHelpTopic
	{
		/// <summary>
		/// Flattens an IEnumerationValue into an int Value and its VisibleName. ToString returns
		/// the name, which is the text a ComboBox shows for an item when no DisplayMember is set.
		/// </summary>
		private class EnumerationValue
		{
			public EnumerationValue(IEnumerationValue enumerationValue)
			{
				// Value is read by reflection on the runtime type, so any implementation with a
				// public Value property works, and Convert.ToInt32 turns an enum or other numeric
				// value into an int. A type without that property makes GetProperty return null,
				// and the call then throws a NullReferenceException.
				Value = Convert.ToInt32(enumerationValue.GetType().GetProperty("Value").GetValue(enumerationValue, null));
				VisibleName = enumerationValue.VisibleName;
			}
			public int Value
			{
				get;
				private set;
			}

			public string VisibleName
			{
				get;
				private set;
			}

			public override string ToString()
			{
				return VisibleName;
			}
		}

        /// <summary>
        /// Holds the full, unfiltered option list of each fast-input combo, captured once in the
        /// constructor. Every filtered data source is a subset of it, and the default branches of
        /// the handlers restore a combo from it.
        /// </summary>
        private readonly Dictionary<System.Windows.Forms.ComboBox, EnumerationValue[]> _fastInputsConfigurationsValuesCache;
        /// <summary>
        /// Each flag is true only outside the body of the matching fast-input handler. While that
        /// handler forces counter NN to a value, the counter's own handler sees false and does not
        /// record the forced value as the user's choice.
        /// </summary>
        private bool _clickCounter00 = false;
        private bool _clickCounter01 = false;
        private bool _clickCounter02 = false;
        private bool _clickCounter03 = false;
        /// <summary>
        /// Holds the last interrupt the user picked for each counter, starting at 0, and is
        /// restored when the counter combo is re-enabled. Example on NX: pick 3 on counter 00, then
        /// switch FI00 to 0, which forces counter 00 to 0 without recording it. Switching FI00 back
        /// to 1 shows 3 again.
        /// </summary>
        private int _counter00SelectedValue;
        private int _counter01SelectedValue;
        private int _counter02SelectedValue;
        private int _counter03SelectedValue;
        /// <summary>
        /// Holds one entry per fast-input combo, set to false while UpdateDataSource replaces that
        /// combo's items so the FI01 to FI03 handlers skip their cascade. Those handlers set their
        /// entry back to true in their finally block. The FI00 handler never reads this map.
        /// </summary>
        private Dictionary<System.Windows.Forms.ComboBox, bool> _fastInputsSelectedValueChanged;
        readonly FormParameterLoader _loader;
        /// <summary>
        /// Lists the binding types handed to the DeviceAdapter. The handlers only test whether the
        /// loaded binding is assignable to NX3003IoFastInputsBinding and treat every other type
        /// with the second rule set.
        /// </summary>
        public static readonly System.Collections.ObjectModel.ReadOnlyCollection<Type> BindingsTypes = new System.Collections.ObjectModel.ReadOnlyCollection<Type>(new List<Type>
        {
            typeof(NX3003IoFastInputsBinding),
            typeof(XP300IoFastInputsBinding),
            typeof(XP315IoFastInputsBinding),
            typeof(XP325IoFastInputsBinding),
            typeof(XP340IoFastInputsBinding),
        });

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public FastInputsPageControl(IConnectorEditorFrame deviceEditorFrame)
        {
            InitializeComponent();
            // The map must be filled before any UpdateDataSource call, because SetEventFastInput
            // does nothing while the map is null or empty.
            _fastInputsSelectedValueChanged = new Dictionary<System.Windows.Forms.ComboBox, bool>();
            _fastInputsSelectedValueChanged.Add(this.fastInputConfig00Control, true);
            _fastInputsSelectedValueChanged.Add(this.fastInputConfig01Control, true);
            _fastInputsSelectedValueChanged.Add(this.fastInputConfig02Control, true);
            _fastInputsSelectedValueChanged.Add(this.fastInputConfig03Control, true);
            var dev = new DeviceAdapter(BindingsTypes.ToArray());
            _loader = new FormParameterLoader(dev, deviceEditorFrame.Editor, errorProvider);
            // Property names come from the local formatters below. For example, offset 2 gives
            // FI02Configuration and Counter02Interrupt.
            _loader.LoadControl(FormatConfigurationPropertyName(0), fastInputConfig00Control, fastInputConfig00Label);
            _loader.LoadControl(FormatConfigurationPropertyName(1), fastInputConfig01Control, fastInputConfig01Label);
            _loader.LoadControl(FormatConfigurationPropertyName(2), fastInputConfig02Control, fastInputConfig02Label);
            _loader.LoadControl(FormatConfigurationPropertyName(3), fastInputConfig03Control, fastInputConfig03Label);
            _loader.LoadControl(FormatCounterInterruptPropertyName(0), counter00InterruptControl, counter00InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(1), counter01InterruptControl, counter01InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(2), counter02InterruptControl, counter02InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(3), counter03InterruptControl, counter03InterruptLabel);

            // Stays true across the data-source rebuild below and is reset to false only after the
            // flags have been re-armed.
            _loader.IsSuspendValueChangedEvents = true;

            // Each fast-input combo's items are rewrapped once. The cast requires the loader to
            // have left an IEnumerationValue array as the combo's DataSource.
            var fastInputConfigurationsObjectsCache = new[]
            {
                fastInputConfig00Control,
                fastInputConfig01Control,
                fastInputConfig02Control,
                fastInputConfig03Control,
            }.ToDictionary(comboBox => comboBox, comboBox =>
            {
                var dataSource = ((IEnumerationValue[])comboBox.DataSource).Select(enumValue => new EnumerationValue(enumValue)).ToArray();
                UpdateDataSource(comboBox, dataSource);
                return dataSource;
            });
            _fastInputsConfigurationsValuesCache = fastInputConfigurationsObjectsCache;
            var counterInterruptObjectsCache = new[]
            {
                counter00InterruptControl,
                counter01InterruptControl,
                counter02InterruptControl,
                counter03InterruptControl,
            }.ToDictionary(comboBox => comboBox, comboBox =>
            {
                // A counter combo that the loader left without items keeps its original data
                // source and gets a null entry. Its key still takes part in the width adjustment
                // and the disabling below.
                if (comboBox.Items.Count > 0)
                {
                    var dataSource = ((IEnumerationValue[])comboBox.DataSource).Select(enumValue => new EnumerationValue(enumValue)).ToArray();
                    UpdateDataSource(comboBox, dataSource);
                    return dataSource;
                }
                return null;
            });
            void AdjustComboBoxsWidth(IEnumerable<System.Windows.Forms.ComboBox> combos)
            {
                // The width is the widest measured item text across all combos in the group plus
                // 30 pixels, so the combos in one group share a width. At least one combo in the
                // group must have an item, because Max on an empty sequence throws.
                var comboBoxWidthValue = combos.SelectMany(combo => combo.Items.Cast<object>(), (combo, item) => System.Windows.Forms.TextRenderer.MeasureText(item.ToString(), combo.Font).Width).Max() + 30;
                foreach (var item in combos)
                {
                    item.Width = comboBoxWidthValue;
                }
            }
            AdjustComboBoxsWidth(fastInputConfigurationsObjectsCache.Keys);
            AdjustComboBoxsWidth(counterInterruptObjectsCache.Keys);

            // Counter combos start disabled. The fast-input handlers enable one only when its
            // input is in one of the modes they list.
            foreach (var comboBox in counterInterruptObjectsCache.Keys)
            {
                comboBox.Enabled = false;
            }

            // Applies the dependency rules to the loaded values by calling the handlers directly.
            // Neither handler reads its sender or event arguments. The FI00 handler narrows FI01
            // and FI02, and the FI02 handler narrows FI03.
            OnFastInputConfig00ControlSelectedValueChanged(null, null);
            OnFastInputConfig02ControlSelectedValueChanged(null, null);

            _loader.SuspendValidation(fastInputConfig00Control);
            _loader.SuspendValidation(fastInputConfig01Control);
            _loader.SuspendValidation(fastInputConfig02Control);
            _loader.SuspendValidation(fastInputConfig03Control);
            _loader.SuspendValidation(counter00InterruptControl);
            _loader.SuspendValidation(counter01InterruptControl);
            _loader.SuspendValidation(counter02InterruptControl);
            _loader.SuspendValidation(counter03InterruptControl);

            // Re-arms all four flags, which the UpdateDataSource calls above may have left false,
            // so later user changes run the full cascade.
            SetEventFastInput(fastInputConfig00Control, true);
            SetEventFastInput(fastInputConfig01Control, true);
            SetEventFastInput(fastInputConfig02Control, true);
            SetEventFastInput(fastInputConfig03Control, true);

            _loader.IsSuspendValueChangedEvents = false;

            // Runs only after the flags are re-armed and event suspension is switched off.
            SpecialStartDataSource();

            void SpecialStartDataSource()
            {
                // On NX bindings FI03 is limited to 0, 1, 2 and 20. A stored value outside that
                // set becomes the only option, so the combo keeps it and UpdateDataSource disables
                // the combo. Example: a stored 7 gives the one-item list {7}, while a stored 2
                // gives {0,1,2,20} with 2 selected.
                if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType))
                {
                    var values = new int[] { 0, 1, 2, 20 };
                    int fi03 = 0;

                    if (fastInputConfig03Control.SelectedValue != null)
                    {
                        fi03 = Convert.ToInt32(fastInputConfig03Control.SelectedValue);
                    }

                    if (!values.Contains(fi03))
                    {
                        values = new int[] { fi03 };
                    }

                    UpdateDataSource(fastInputConfig03Control, values);

                }
            }

            string FormatConfigurationPropertyName(long fastInputOffset)
            {
                // D2 pads the offset to two digits, so 0 gives FI00Configuration.
                return string.Format(CultureInfo.InvariantCulture, "FI{0:D2}Configuration", fastInputOffset);
            }

            string FormatCounterInterruptPropertyName(long fastInputOffset)
            {
                return string.Format(CultureInfo.InvariantCulture, "Counter{0:D2}Interrupt", fastInputOffset);
            }
        }
        /// <summary>
        /// Delegates entirely to the loader. None of this page's filtering or counter rules are
        /// re-run by this method.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Reload()
        {
            // Do any actions needed to reload the GUI

            _loader.Reload();
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "The variable is used.")]
        public void Save(IConnector connector)
        {
        }
        /// <summary>
        /// Only position is passed to the loader. Length is accepted to fit the expected signature
        /// and is ignored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // Return bool whether the place can be edited in the GUI

            return _loader.CanSelect(position);
        }
        /// <summary>
        /// Forwards only the position to the loader, and length is ignored here as well.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            // Make the place visible in the GUI

            _loader.Select(position);
        }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        /// <summary>
        /// Returns a path to a topic inside a compiled HTML help file, not a web address.
        /// </summary>
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.IntegratedIO.chm::/Integrated IO/Fast_Input_Integrated_IO.htm";
        }

        /// <summary>
        /// Swaps a combo's items while keeping its selected value if the new list still contains
        /// it. The old value is read first, then the flag is cleared so the FI01 to FI03 handlers
        /// skip their cascade during the swap. A combo left with one option or none is disabled.
        /// Example: old value 5 with new items {0,1,20} leaves SelectedIndex at -1, so item 0 is
        /// selected. An empty list leaves nothing selected.
        /// </summary>
        private void UpdateDataSource(System.Windows.Forms.ComboBox comboBox, EnumerationValue[] dataSource)
        {
            // Convert.ToInt32 maps a null SelectedValue to 0, so a combo with nothing selected
            // tries to select value 0 after the swap.
            int fastInputSelected = Convert.ToInt32(comboBox.SelectedValue);
            SetEventFastInput(comboBox, false);
            comboBox.DataSource = dataSource;
            comboBox.SelectedValue = (int)fastInputSelected;
            comboBox.Enabled = comboBox.Items.Count > 1;
            if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Only the four fast-input combos are keys. For any other combo, or before the map exists,
        /// the call changes nothing.
        /// </summary>
        private void SetEventFastInput(System.Windows.Forms.ComboBox comboBox, bool value)
        {
            if (_fastInputsSelectedValueChanged != null && _fastInputsSelectedValueChanged.Count > 0)
            {
                var fastInputChanged = _fastInputsSelectedValueChanged.FirstOrDefault(fi => fi.Key == comboBox);
                if (fastInputChanged.Key != null)
                {
                    _fastInputsSelectedValueChanged[comboBox] = value;
                }
            }
        }
        /// <summary>
        /// Keeps the cached options whose Value is in the given list, in cache order rather than
        /// argument order. Only fast-input combos are valid here, because a counter combo is not a
        /// cache key and the lookup throws. Values with no cached match are dropped, so a list
        /// matching nothing gives an empty, disabled combo.
        /// </summary>
        private void UpdateDataSource(System.Windows.Forms.ComboBox comboBox, params int[] valuesIndexes)
        {
            //Update the dataSoucer by index
            var dataSource = _fastInputsConfigurationsValuesCache[comboBox].Where(item => valuesIndexes.Contains(item.Value)).ToArray();
            UpdateDataSource(comboBox, dataSource);
        }

        /// <summary>
        /// Decides from the first fast input's mode which modes FI01 and FI02 may take and whether
        /// counter 00 is usable. The finally block always sets the click flag, even when the body
        /// was skipped or threw, so later user picks on counter 00 are recorded again.
        /// </summary>
        private void OnFastInputConfig00ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_loader.IsReloading && fastInputConfig00Control.SelectedValue != null && _fastInputsConfigurationsValuesCache != null)
                {
                    int fastInputSelected = Convert.ToInt32(fastInputConfig00Control.SelectedValue);

                    // Clearing this flag keeps the forced counter 00 value below from overwriting
                    // the remembered choice.
                    _clickCounter00 = false;

                    if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType)) //NX
                    {

                        // Modes 0 to 2 and 20 leave FI01 free among 0, 1, 2 and 20, while modes 3
                        // to 10 lock FI01 to the same mode. For example, 6 gives a disabled
                        // one-item FI01 showing 6. Any other value leaves FI01 as it is.
                        if (fastInputSelected >= 0 && fastInputSelected <= 2 || fastInputSelected == 20)
                        {
                            // Counter 01's current pick is saved before FI01 changes, because that
                            // change can run the FI01 handler, which forces counter 01 to 0 when
                            // it disables it.
                            if (counter01InterruptControl.SelectedValue != null)
                            {
                                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue);
                            }
                            UpdateDataSource(fastInputConfig01Control, 0, 1, 2, 20);
                        }
                        else if (fastInputSelected >= 3 && fastInputSelected <= 10)
                        {
                            if (counter01InterruptControl.SelectedValue != null)
                            {
                                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue);
                            }
                            UpdateDataSource(fastInputConfig01Control, fastInputSelected);
                        }

                        // Modes 0, 1, 2, 20 and the odd modes 3 to 9 keep FI02 free within that
                        // same set. The even modes 4 to 10 lock FI02 to the same mode.
                        if (fastInputSelected == 0 || fastInputSelected == 1 || fastInputSelected == 2 || fastInputSelected == 3 || fastInputSelected == 5 || fastInputSelected == 7 || fastInputSelected == 9 || fastInputSelected == 20)
                        {
                            // Counter 02's pick is saved before FI02 changes, because the FI02
                            // handler can force counter 02 to 0.
                            if (counter02InterruptControl.SelectedValue != null)
                            {
                                _counter02SelectedValue = Convert.ToInt32(counter02InterruptControl.SelectedValue);
                            }

                            UpdateDataSource(fastInputConfig02Control, 0, 1, 2, 3, 5, 7, 9, 20);
                        }
                        else if (fastInputSelected == 4 || fastInputSelected == 6 || fastInputSelected == 8 || fastInputSelected == 10)
                        {
                            //CLASSIC;PTO;AB;SSI 
                            UpdateDataSource(fastInputConfig02Control, fastInputSelected);
                        }

                        // On NX, counter 00 is usable in modes 1 to 10 and gets its remembered
                        // value back. In any other mode it is disabled and reset to 0.
                        if (fastInputSelected >= 1 && fastInputSelected <= 10)
                        {
                            var target = _counter00SelectedValue;
                            counter00InterruptControl.Enabled = true;

                            counter00InterruptControl.SelectedValue = target;
                        }
                        else
                        {
                            counter00InterruptControl.Enabled = false;

                            counter00InterruptControl.SelectedValue = 0;
                        }
                    }
                    else //XP300 or XP315 or XP325 or XP340
                    {
                        // Non-NX rules: 0 locks FI01 to 0 and limits FI02 to 0, 1 and 20, while 5
                        // locks FI01 to 0 and FI02 to 5. Modes 6, 8 and 10 lock both combos to the
                        // same mode, and 7 and 9 lock FI01 while limiting FI02 to 0, 1 and 20. Any
                        // other mode restores both full lists.
                        if (fastInputSelected == 0)
                        {
                            //Filter item value = 0 DIGITAL
                            UpdateDataSource(fastInputConfig01Control, fastInputSelected);
                            //Remove item value =6 PTO SSI AB no support ext. sync for XP300 or XP315
                            UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                        }
                        else if (fastInputSelected == 5)
                        {
                            //out off range
                            UpdateDataSource(fastInputConfig01Control, 0);
                            UpdateDataSource(fastInputConfig02Control, fastInputSelected);

                        }
                        else if (fastInputSelected == 6 || fastInputSelected == 8 || fastInputSelected == 10)
                        {
                            UpdateDataSource(fastInputConfig01Control, fastInputSelected);
                            UpdateDataSource(fastInputConfig02Control, fastInputSelected);
                        }
                        else if (fastInputSelected == 7 || fastInputSelected == 9)
                        {
                            UpdateDataSource(fastInputConfig01Control, fastInputSelected);
                            UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                        }
                        else
                        {
                            UpdateDataSource(fastInputConfig01Control, _fastInputsConfigurationsValuesCache[fastInputConfig01Control]);
                            UpdateDataSource(fastInputConfig02Control, _fastInputsConfigurationsValuesCache[fastInputConfig02Control]);
                        }

                        // On these bindings counter 00 is usable only in modes 6 to 10.
                        if (fastInputSelected >= 6 && fastInputSelected <= 10)
                        {
                            var target = _counter00SelectedValue;
                            counter00InterruptControl.Enabled = true;

                            counter00InterruptControl.SelectedValue = target;
                        }
                        else
                        {
                            counter00InterruptControl.Enabled = false;

                            counter00InterruptControl.SelectedValue = 0;
                        }


                    }
                }
            }
            finally
            {
                _clickCounter00 = true;
            }
        }

        /// <summary>
        /// On NX only counter 01 depends on FI01, and it is usable in modes 1 and 2. On other
        /// bindings FI01 narrows FI02 and counter 01 is left alone. The flag check skips the body
        /// while UpdateDataSource swaps FI01's items, and the finally block re-arms the flag.
        /// </summary>
        private void OnFastInputConfig01ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_loader.IsReloading && fastInputConfig01Control.SelectedValue != null && _fastInputsConfigurationsValuesCache != null && _fastInputsSelectedValueChanged[fastInputConfig01Control])
                {

                    int fastInputSelected = Convert.ToInt32(fastInputConfig01Control.SelectedValue);

                    _clickCounter01 = false;

                    if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType)) //NX
                    {

                        if (fastInputSelected == 1 || fastInputSelected == 2)
                        {

                            var target = _counter01SelectedValue;
                            counter01InterruptControl.Enabled = true;

                            counter01InterruptControl.SelectedValue = target;
                        }
                        else
                        {
                            counter01InterruptControl.Enabled = false;

                            counter01InterruptControl.SelectedValue = 0;
                        }
                    }
                    else //XP300 or XP315 or xp325 or xp340
                    {
                        //out off range
                        switch (fastInputSelected)
                        {
                            // Mode 0 limits FI02 to 0, 1 and 20, and modes 6, 8 and 10 lock FI02
                            // to the same mode. Any other mode restores FI02's full cached list.
                            case 0:
                                UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                                break;
                            case 6:
                            case 8:
                            case 10:
                                UpdateDataSource(fastInputConfig02Control, fastInputSelected);
                                break;
                            default:
                                {
                                    UpdateDataSource(fastInputConfig02Control, _fastInputsConfigurationsValuesCache[fastInputConfig02Control]);
                                }
                                break;
                        }

                    }
                }
            }
            finally
            {
                _clickCounter01 = true;
                SetEventFastInput(fastInputConfig01Control, true);
            }


        }

        /// <summary>
        /// On NX, FI02's mode limits FI03 and decides whether counter 02 is usable. On other
        /// bindings the body only clears and then sets the click flag.
        /// </summary>
        private void OnFastInputConfig02ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_loader.IsReloading && fastInputConfig02Control.SelectedValue != null && _fastInputsConfigurationsValuesCache != null && _fastInputsSelectedValueChanged[fastInputConfig02Control])
                {

                    int fastInputSelected = Convert.ToInt32(fastInputConfig02Control.SelectedValue);
                    _clickCounter02 = false;
                    if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType)) //NX
                    {
                        // The even modes 4 to 10 together with 0, 1, 2 and 20 leave FI03 free
                        // among 0, 1, 2 and 20. The odd modes 3 to 9 lock FI03 to the same mode,
                        // and any other value restores FI03's full list.
                        if (fastInputSelected == 0 || fastInputSelected == 1 || fastInputSelected == 2 || fastInputSelected == 4 || fastInputSelected == 6 || fastInputSelected == 8 || fastInputSelected == 10 || fastInputSelected == 20)
                        {
                            // Counter 03 is saved first, because changing FI03 can run its
                            // handler, which forces counter 03 to 0 when disabling it.
                            if (counter03InterruptControl.SelectedValue != null)
                            {
                                _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue);
                            }
                            UpdateDataSource(fastInputConfig03Control, 0, 1, 2, 20);
                        }
                        else if (fastInputSelected == 3 || fastInputSelected == 5 || fastInputSelected == 7 || fastInputSelected == 9)
                        {
                            if (counter03InterruptControl.SelectedValue != null)
                            {
                                _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue);
                            }
                            UpdateDataSource(fastInputConfig03Control, fastInputSelected);
                        }
                        else
                        {
                            UpdateDataSource(fastInputConfig03Control, _fastInputsConfigurationsValuesCache[fastInputConfig03Control]);
                        }

                        // Counter 02 is usable for modes 1, 2, 3, 5, 7 and 9 and then regains its
                        // remembered value.
                        if (fastInputSelected == 1 || fastInputSelected == 2 || fastInputSelected == 3 || fastInputSelected == 5 || fastInputSelected == 7 || fastInputSelected == 9)
                        {
                            var target = _counter02SelectedValue;
                            counter02InterruptControl.Enabled = true;

                            counter02InterruptControl.SelectedValue = target;
                        }
                        else
                        {
                            counter02InterruptControl.Enabled = false;

                            counter02InterruptControl.SelectedValue = 0;
                        }
                    }
                }
            }
            finally
            {
                _clickCounter02 = true;
                SetEventFastInput(fastInputConfig02Control, true);
            }
        }

        /// <summary>
        /// Only NX bindings react here: counter 03 is usable when FI03 is 1 or 2, and otherwise it
        /// is disabled and set to 0.
        /// </summary>
        private void OnFastInputConfig03ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_loader.IsReloading && fastInputConfig03Control.SelectedValue != null && _fastInputsConfigurationsValuesCache != null && _fastInputsSelectedValueChanged[fastInputConfig03Control])
                {

                    int fastInputSelected = Convert.ToInt32(fastInputConfig03Control.SelectedValue);
                    _clickCounter03 = false;
                    if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType)) //NX
                    {
                        if (fastInputSelected == 1 || fastInputSelected == 2)
                        {
                            var target = _counter03SelectedValue;
                            counter03InterruptControl.Enabled = true;

                            counter03InterruptControl.SelectedValue = target;
                        }
                        else
                        {
                            counter03InterruptControl.Enabled = false;

                            counter03InterruptControl.SelectedValue = 0;
                        }
                    }

                }
            }
            finally
            {
                _clickCounter03 = true;
                SetEventFastInput(fastInputConfig03Control, true);
            }
        }

        /// <summary>
        /// Records the user's interrupt choice for counter 00 so the FI00 handler can restore it
        /// later. It is skipped while that handler runs, while the loader reloads, or when either
        /// combo has no selection.
        /// </summary>
        private void OnCounter00InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading && counter00InterruptControl.SelectedValue != null && fastInputConfig00Control.SelectedValue != null && _clickCounter00 == true)
            {
                _counter00SelectedValue = Convert.ToInt32(counter00InterruptControl.SelectedValue);
            }
        }

        /// <summary>
        /// Counter 01 follows the same rule, gated by the FI01 handler's click flag.
        /// </summary>
        private void OnCounter01InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading && counter01InterruptControl.SelectedValue != null && fastInputConfig01Control.SelectedValue != null && _clickCounter01 == true)
            {
                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue);
            }
        }

        /// <summary>
        /// Counter 02 follows the same rule, gated by the FI02 handler's click flag.
        /// </summary>
        private void OnCounter02InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading && counter02InterruptControl.SelectedValue != null && fastInputConfig02Control.SelectedValue != null && _clickCounter02 == true)
            {
                _counter02SelectedValue = Convert.ToInt32(counter02InterruptControl.SelectedValue);
            }
        }

        /// <summary>
        /// Counter 03 follows the same rule, gated by the FI03 handler's click flag.
        /// </summary>
        private void OnCounter03InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading && counter03InterruptControl.SelectedValue != null && fastInputConfig03Control.SelectedValue != null && _clickCounter03 == true)
            {
                _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue);
            }
        }
    }
}
