/*
 * Edits a device connector's fast-input and counter-interrupt parameters through a
 * FormParameterLoader that binds each combo box to a device property such as "FI00Configuration"
 * or "Counter00Interrupt". The constructor loads all combos, caches each fast-input combo's full
 * option list, then replays the leading inputs' change handlers so the dependent combos start with
 * the right restricted lists. Those handlers narrow the options of follower inputs and turn
 * counter-interrupt combos on or off, by device family: on NX3003 each of FI00 to FI03 drives its
 * own counter, while on XF devices FI00, FI03 and FI06 each lead two followers and one counter. A
 * per-combo flag dictionary lets a follower's handler skip the run caused by its own data-source
 * swap, and the click flags keep programmatic counter changes from overwriting the remembered user
 * choice.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CodeBaseUI.Loader;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("D31077F0-4DA4-42C1-894F-B49D8F13F654")]
    public partial class FastInputsPageControl : UserControl
    {
        /// <summary>
        /// Candidate bindings handed to the adapter factory; the family checks in the constructor
        /// test the resolved binding against these same types, so a type added here also needs a
        /// family check or its handlers will do nothing past their guards.
        /// </summary>
        public static readonly ReadOnlyCollection<Type> BindingsTypes = new ReadOnlyCollection<Type>(new Type[]
            {
                typeof(NX3003IoFastInputsBinding)
                ,typeof(XP300IoFastInputsBinding)
                ,typeof(XP315IoFastInputsBinding)
                ,typeof(XP325IoFastInputsBinding)
                ,typeof(XP340IoFastInputsBinding)
                ,typeof(XP35xIoFastInputsBinding)
                ,typeof(NL717IoFastInputsBinding)
                ,typeof(XF3xxIoFastInputsBinding)
            });

        /// <summary>
        /// Full option list of each fast-input combo, keyed by combo, built once in the
        /// constructor; a combo that had no items maps to null. The int overload of
        /// UpdateDataSource filters these lists, and the default branches put a whole list back.
        /// </summary>
        private readonly Dictionary<ComboBox, EnumerationValue[]> _fastInputsConfigurationsValuesCache;
        /// <summary>
        /// The four click flags are false while a fast-input handler sets its counter combo in
        /// code, so the counter handler does not record that value as the user's choice; each
        /// handler's finally sets its flag back to true.
        /// </summary>
        private bool _clickCounter00;
        private bool _clickCounter01;
        private bool _clickCounter02;
        private bool _clickCounter03;
        /// <summary>
        /// Last counter-interrupt value chosen by the user, or captured before a list swap; it is
        /// restored into the counter combo when the paired fast input switches back to a counting
        /// mode.
        /// </summary>
        private int _counter00SelectedValue;
        private int _counter01SelectedValue;
        private int _counter02SelectedValue;
        private int _counter03SelectedValue;

        /// <summary>
        /// True means the handler of that combo runs normally; UpdateDataSource sets the entry to
        /// false before swapping a data source so the next handler run returns early, and the
        /// handler's finally sets it back. Only FI00, FI01, FI02, FI03 and FI06 have entries.
        /// </summary>
        Dictionary<ComboBox, bool> _fastInputsSelectedValueChanged;
        private FormParameterLoader _loader;
        /// <summary>
        /// Device family flags taken from the resolved binding; the handlers test them in the order
        /// NX3003, compact, XF, so only the first match applies.
        /// </summary>
        private bool _isNX3003;
        private bool _isCompactPlc;
        private bool _isNextoXf;

        /// <summary>
        /// The order of the steps below matters: controls must exist and be bound before the cache
        /// is built, and the cache must exist before the replayed handlers can do anything.
        /// </summary>
        public FastInputsPageControl(_3S.ElreVia.DeviceEditor.IConnectorEditorFrame deviceEditorFrame)
        {
            InitializeComponent();

            // Built before any call to SetEventFastInput, which does nothing while this dictionary
            // is null or empty.
            _fastInputsSelectedValueChanged = new Dictionary<ComboBox, bool>
            {
                { fastInputConfig00Control, true },
                { fastInputConfig01Control, true },
                { fastInputConfig02Control, true },
                { fastInputConfig03Control, true },
                { fastInputConfig06Control, true }
            };

            // The factory receives the candidate binding types; the loader built from this adapter
            // exposes the resolved binding through DeviceBinding and DeviceBindingType, which the
            // family checks below read.
            IDeviceAdapter adapter = AP.Deps.DeviceAdapterFactory.Create(BindingsTypes.ToArray());
            _loader = new FormParameterLoader(adapter,
                deviceEditorFrame.Editor, errorProvider,null,false,false);

            // Each call binds one combo and its label to a device property; for example, offset 3
            // gives "FI03Configuration" and counter offset 2 gives "Counter02Interrupt".
            _loader.LoadControl(FormatConfigurationPropertyName(0), fastInputConfig00Control, fastInputConfig00Label);
            _loader.LoadControl(FormatConfigurationPropertyName(1), fastInputConfig01Control, fastInputConfig01Label);
            _loader.LoadControl(FormatConfigurationPropertyName(2), fastInputConfig02Control, fastInputConfig02Label);
            _loader.LoadControl(FormatConfigurationPropertyName(3), fastInputConfig03Control, fastInputConfig03Label);
            _loader.LoadControl(FormatConfigurationPropertyName(4), fastInputConfig04Control, fastInputConfig04Label);
            _loader.LoadControl(FormatConfigurationPropertyName(5), fastInputConfig05Control, fastInputConfig05Label);
            _loader.LoadControl(FormatConfigurationPropertyName(6), fastInputConfig06Control, fastInputConfig06Label);
            _loader.LoadControl(FormatConfigurationPropertyName(7), fastInputConfig07Control, fastInputConfig07Label);
            _loader.LoadControl(FormatConfigurationPropertyName(8), fastInputConfig08Control, fastInputConfig08Label);

            _loader.LoadControl(FormatCounterInterruptPropertyName(0), counter00InterruptControl, counter00InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(1), counter01InterruptControl, counter01InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(2), counter02InterruptControl, counter02InterruptLabel);
            _loader.LoadControl(FormatCounterInterruptPropertyName(3), counter03InterruptControl, counter03InterruptLabel);

            // Read after every LoadControl call, so the loader has already resolved which binding
            // applies.
            _isNX3003 = _loader.DeviceBinding is NX3003IoFastInputsBinding;
            _isCompactPlc = _loader.DeviceBinding is XP300IoFastInputsBinding
                || _loader.DeviceBinding is XP315IoFastInputsBinding
                || _loader.DeviceBinding is XP325IoFastInputsBinding
                || _loader.DeviceBinding is XP340IoFastInputsBinding
                || _loader.DeviceBinding is XP35xIoFastInputsBinding
                || _loader.DeviceBinding is NL717IoFastInputsBinding;
            _isNextoXf = _loader.DeviceBinding is XF3xxIoFastInputsBinding;

            _loader.IsSuspendValueChangedEvents = true; // Make sure the first OnSelectedValueChanged() do NOT set the values of missing CHANNEL_CONFIG_SET_VALUES_OPERAND commands.

            // Converts each loaded data source into local EnumerationValue items with an int Value
            // and puts them back in the combo. While this runs,
            // _fastInputsConfigurationsValuesCache is still null, so the change handlers fired by
            // these swaps return at their guard.
            var fastInputConfigurationsComboBoxesValues = new[]
            {
                fastInputConfig00Control, fastInputConfig01Control, fastInputConfig02Control, fastInputConfig03Control,
                fastInputConfig04Control, fastInputConfig05Control, fastInputConfig06Control, fastInputConfig07Control,
                fastInputConfig08Control
            }.ToDictionary(comboBox => comboBox, comboBox =>
            {
                // Combos with no items map to null and keep their data source untouched.
                if (comboBox.Items.Count > 0)
                {
                    var enumerationValues = ((IEnumerationValue[])comboBox.DataSource).Select(enumValue => new EnumerationValue(enumValue)).ToArray();
                    UpdateDataSource(comboBox, enumerationValues);
                    return enumerationValues;
                }
                return null;
            });
            // Assigned only after every combo has been converted; from here on the handlers can
            // act.
            _fastInputsConfigurationsValuesCache = fastInputConfigurationsComboBoxesValues;

            // Counter combos get the same conversion but their lists are not kept in a field; they
            // are needed only to decide visibility and width below.
            var counterComboBoxesValues = new[]
            {
                counter00InterruptControl, counter01InterruptControl, counter02InterruptControl, counter03InterruptControl
            }.ToDictionary(comboBox => comboBox, comboBox =>
            {
                if (comboBox.Items.Count > 0)
                {
                    var enumerationValues = ((IEnumerationValue[])comboBox.DataSource).Select(enumValue => new EnumerationValue(enumValue)).ToArray();
                    UpdateDataSource(comboBox, enumerationValues);
                    return enumerationValues;
                }
                return null;
            });

            // Gives all nine fast-input combos one common width so the column lines up.
            AdjustComboBoxsWidth(fastInputConfigurationsComboBoxesValues.Keys);

            // When no counter combo has entries, the whole counter group is hidden instead of
            // showing empty combos.
            if (counterComboBoxesValues.Any(pair => pair.Value != null))
            {
                AdjustComboBoxsWidth(counterComboBoxesValues.Keys);
            }
            else
            {
                counterInterruptSettingsGB.Visible = false;
            }

            // Every counter combo starts disabled; the replayed handlers below enable only the
            // counters whose fast input is in a counting mode.
            foreach (var counterInterruptControl in counterComboBoxesValues.Keys)
            {
                counterInterruptControl.Enabled = false;
            }

            // Prevent validation of FastInput algorithm (parameters not loaded yet).
            _loader.SuspendValidation(fastInputConfig00Control);
            _loader.SuspendValidation(fastInputConfig01Control);
            _loader.SuspendValidation(fastInputConfig02Control);
            _loader.SuspendValidation(fastInputConfig03Control);
            _loader.SuspendValidation(fastInputConfig04Control);
            _loader.SuspendValidation(fastInputConfig05Control);
            _loader.SuspendValidation(fastInputConfig06Control);
            _loader.SuspendValidation(fastInputConfig07Control);
            _loader.SuspendValidation(fastInputConfig08Control);
            _loader.SuspendValidation(counter00InterruptControl);
            _loader.SuspendValidation(counter01InterruptControl);
            _loader.SuspendValidation(counter02InterruptControl);
            _loader.SuspendValidation(counter03InterruptControl);

            // The data-source swaps above cleared these flags; setting them back here makes sure
            // the replayed handlers below do not return early.
            SetEventFastInput(fastInputConfig00Control, true);
            SetEventFastInput(fastInputConfig01Control, true);
            SetEventFastInput(fastInputConfig02Control, true);
            SetEventFastInput(fastInputConfig03Control, true);
            SetEventFastInput(fastInputConfig06Control, true);

            // UX loading
            OnFastInputConfig00ControlSelectedValueChanged(null,null);
            // FI00 runs first because it narrows FI01 and FI02; FI02 then narrows FI03 on NX3003,
            // FI03 narrows FI04 and FI05 on XF, and FI06 narrows FI07 and FI08 on XF. The handlers
            // ignore sender and event args, so null is passed.
            OnFastInputConfig02ControlSelectedValueChanged(null, null);
            OnFastInputConfig03ControlSelectedValueChanged(null, null);
            OnFastInputConfig06ControlSelectedValueChanged(null, null);

            _loader.IsSuspendValueChangedEvents = false; // Restore validation by CHANNEL_CONFIG_SET_VALUES_OPERAND commands, we have all the parameters now.

            // Runs after value-changed events are live again, so the FI03 list set here goes
            // through the loader normally.
            SpecialStartDataSource();

            // On NX3003 and any binding derived from it, FI03 starts limited to values 0, 1, 2 and
            // 20. If FI03 already holds another value, such as 5, the list becomes just that
            // value, so the stored setting is kept and the single-item combo is disabled.
            void SpecialStartDataSource()
            {
                //---------------------------
                // Starting FI03 datasource
                //---------------------------
                if (typeof(NX3003IoFastInputsBinding).IsAssignableFrom(_loader.DeviceBindingType))
                {
                    var fourPin = new[] { 0, 1, 2, 20 };

                    var currentValue = 0;
                    // With no selection, currentValue stays 0, which is one of the four allowed
                    // values.
                    if (fastInputConfig03Control.SelectedValue != null)
                    {
                        currentValue = Convert.ToInt32(fastInputConfig03Control.SelectedValue);
                    }

                    if (!fourPin.Contains(currentValue))
                    {
                        fourPin = new[] { currentValue };
                    }

                    UpdateDataSource(fastInputConfig03Control, fourPin);
                }
            }

            // D2 pads the offset to two digits with invariant culture, so 0 gives
            // "FI00Configuration" whatever the user's locale.
            string FormatConfigurationPropertyName(long fastInputOffset)
            {
                return string.Format(CultureInfo.InvariantCulture, "FI{0:D2}Configuration", fastInputOffset);
            }

            string FormatCounterInterruptPropertyName(long fastInputOffset)
            {
                return string.Format(CultureInfo.InvariantCulture, "Counter{0:D2}Interrupt", fastInputOffset);
            }

            // Measures the display text of every item in every combo with the combo's font, then
            // gives each combo the largest width plus 30 pixels, for example 170 for a widest text
            // of 140.
            void AdjustComboBoxsWidth(IEnumerable<ComboBox> combos)
            {
                var comboWidthMax = combos
                    .SelectMany(combo => combo.Items.Cast<object>(), (combo, item) => TextRenderer.MeasureText(item.ToString(), combo.Font).Width)
                    .Max() + 30;

                foreach (var combo in combos)
                {
                    combo.Width = comboWidthMax;
                }
            }
        }

        /// <summary>
        /// Reload, Save and the two position methods pass straight through to the loader, which
        /// owns the link between controls and device parameters.
        /// </summary>
        public void Reload()
        {
            _loader.Reload();
        }

        public void Save(IConnector connector)
        {
            _loader.Save();
        }

        /// <summary>
        /// Only the position decides the answer; the loader is asked whether it has a control for
        /// that parameter position.
        /// </summary>
        public bool CanSelectPosition(long position, int length)
        {
            return _loader.CanSelect(position);
        }

        public void SelectPosition(long position, int length)
        {
            _loader.Select(position);
        }

        /// <summary>
        /// Local copy of a device enumeration entry with Value converted to int, so the handlers
        /// can compare and filter values as plain integers.
        /// </summary>
        private class EnumerationValue
        {
            public EnumerationValue(IEnumerationValue enumerationValue)
            {
                // Value is read by reflection from the runtime type's public "Value" property and
                // passed to Convert.ToInt32, so any numeric type that property uses becomes an
                // int.
                Value = Convert.ToInt32(enumerationValue.GetType().GetProperty("Value").GetValue(enumerationValue, null));
                VisibleName = enumerationValue.VisibleName;
            }

            public int Value { get; private set; }
            public string VisibleName { get; private set; }

            /// <summary>
            /// Gives VisibleName, which is the text AdjustComboBoxsWidth measures and the text a
            /// combo shows when it has no display member.
            /// </summary>
            public override string ToString()
            {
                return VisibleName;
            }
        }

        /// <summary>
        /// Replaces a combo's list while keeping its current value where possible. A list with one
        /// item leaves the combo disabled, which locks that input to the single value; if the old
        /// value is not in the new list, the first item is selected; an empty list leaves the combo
        /// disabled with no selection.
        /// </summary>
        private void UpdateDataSource(ComboBox comboBox, EnumerationValue[] dataSource)
        {
            // Read before the swap, because assigning DataSource changes the selection; with no
            // selection Convert.ToInt32 gives 0.
            var currentValue = Convert.ToInt32(comboBox.SelectedValue, CultureInfo.InvariantCulture);

            // Clears the flag so the handler run caused by this swap returns early instead of
            // cascading into further swaps.
            SetEventFastInput(comboBox, false);

            comboBox.DataSource = dataSource;
            comboBox.SelectedValue = currentValue;
            comboBox.Enabled = comboBox.Items.Count > 1;
            if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Changes the flag only for combos that have an entry in _fastInputsSelectedValueChanged;
        /// for any other combo, such as the counter combos or FI04, the call does nothing.
        /// </summary>
        private void SetEventFastInput(ComboBox comboBox, bool value)
        {
            if (_fastInputsSelectedValueChanged != null && _fastInputsSelectedValueChanged.Count > 0)
            {
                // FirstOrDefault returns a pair with a null Key when the combo has no entry, which
                // is how a missing combo is detected.
                var fastInputConfigurationControl = _fastInputsSelectedValueChanged.FirstOrDefault(fi => fi.Key == comboBox);
                if (fastInputConfigurationControl.Key != null)
                {
                    _fastInputsSelectedValueChanged[comboBox] = value;
                }
            }
        }

        /// <summary>
        /// Keeps the cached entries whose Value is among the given values, in cache order; for
        /// example, values (0, 1, 2, 20) against a full list of 0 to 20 leaves four entries, and a
        /// single value leaves one entry and so locks the combo.
        /// </summary>
        private void UpdateDataSource(ComboBox comboBox, params int[] valuesIndexes)
        {
            var defaultData = _fastInputsConfigurationsValuesCache[comboBox]
                .Where(item => valuesIndexes.Contains(item.Value))
                .ToArray();
            UpdateDataSource(comboBox, defaultData);
        }

        /// <summary>
        /// FI00 leads FI01, FI02 and counter 00 on every family. Each branch first narrows the
        /// follower lists, then enables counter 00 and restores the remembered counter value when
        /// the selected mode counts, or disables it and sets 0 otherwise.
        /// </summary>
        private void OnFastInputConfig00ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The guard stops the handler during a loader reload, when nothing is selected,
                // and during the constructor's cache build.
                if (_loader.IsReloading || fastInputConfig00Control.SelectedValue == null || _fastInputsConfigurationsValuesCache == null)
                {
                    return;
                }

                var selectedParam = Convert.ToInt32(fastInputConfig00Control.SelectedValue, CultureInfo.InvariantCulture);

                // Set false so the counter combo change below is not recorded as a user choice;
                // the finally sets it back even if a branch throws.
                _clickCounter00 = false;
                if (_isNX3003)
                {
                    // NX3003 example: selecting 4 locks FI01 to 4, locks FI02 to 4 and enables
                    // counter 00; selecting 0 lets FI01 pick from 0, 1, 2 and 20 and FI02 from 0,
                    // 1, 2, 3, 5, 7, 9 and 20, and disables counter 00. Values outside the listed
                    // cases leave that follower's list unchanged.
                    switch (selectedParam)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 20:
                            // Counter 01's current choice is saved before FI01's list changes,
                            // because FI01's handler sets counter 01 from _counter01SelectedValue.
                            if (counter01InterruptControl.SelectedValue != null)
                            {
                                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue, CultureInfo.InvariantCulture);
                            }

                            UpdateDataSource(fastInputConfig01Control, 0, 1, 2, 20);
                            break;

                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            if (counter01InterruptControl.SelectedValue != null)
                            {
                                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue, CultureInfo.InvariantCulture);
                            }

                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            break;
                    }

                    switch (selectedParam)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 5:
                        case 7:
                        case 9:
                        case 20:
                            if (counter02InterruptControl.SelectedValue != null)
                            {
                                // Same capture for counter 02, which FI02's handler restores from
                                // _counter02SelectedValue.
                                _counter02SelectedValue = Convert.ToInt32(counter02InterruptControl.SelectedValue, CultureInfo.InvariantCulture);
                            }

                            UpdateDataSource(fastInputConfig02Control, 0, 1, 2, 3, 5, 7, 9, 20);
                            break;

                        case 4:
                        case 6:
                        case 8:
                        case 10:
                            UpdateDataSource(fastInputConfig02Control, selectedParam);
                            break;
                    }

                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 1:
                        case 2: //counter up/down
                        case 3: //counter frequenz
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            onCounters = _counter00SelectedValue;
                            counter00InterruptControl.Enabled = true;
                            break;

                        default:
                            counter00InterruptControl.Enabled = false;
                            break;
                    }

                    // Setting 0 when the mode does not count also clears the counter selection
                    // that the loader would save.
                    counter00InterruptControl.SelectedValue = onCounters;
                }
                else if (_isCompactPlc)
                {
                    // Compact example: 0 locks FI01 to 0 and lets FI02 pick 0, 1 or 20; 5 locks
                    // FI01 to 0 and FI02 to 5; 6, 8 and 10 lock both followers to the same value;
                    // 7 and 9 lock only FI01; any other value puts back both full cached lists.
                    switch (selectedParam)
                    {
                        case 0:
                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                            break;

                        case 5:
                            UpdateDataSource(fastInputConfig01Control, 0);
                            UpdateDataSource(fastInputConfig02Control, selectedParam);
                            break;

                        case 6:
                        case 8:
                        case 10:
                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            UpdateDataSource(fastInputConfig02Control, selectedParam);
                            break;

                        case 7: //needs to be connected to an input
                        case 9: //needs to be connected to an input
                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                            break;

                        default:
                            UpdateDataSource(fastInputConfig01Control, _fastInputsConfigurationsValuesCache[fastInputConfig01Control]);
                            UpdateDataSource(fastInputConfig02Control, _fastInputsConfigurationsValuesCache[fastInputConfig02Control]);
                            break;
                    }

                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 6: //counter up/down
                        case 7: //counter frequenz
                        case 8:
                        case 9:
                        case 10:
                            onCounters = _counter00SelectedValue;
                            counter00InterruptControl.Enabled = true;
                            break;

                        default:
                            counter00InterruptControl.Enabled = false;
                            break;
                    }

                    counter00InterruptControl.SelectedValue = onCounters;
                }
                else if (_isNextoXf)
                {
                    // XF example: 6, 8 and 10 lock FI01 and FI02 to the same value; 7 and 9 lock
                    // FI01 and let FI02 pick 0, 18, 19 or 20; any other value gives both followers
                    // that same four-value list.
                    switch (selectedParam)
                    {

                        case 6:
                        case 8:
                        case 10:
                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            UpdateDataSource(fastInputConfig02Control, selectedParam);
                            break;

                        case 7:
                        case 9:
                            UpdateDataSource(fastInputConfig01Control, selectedParam);
                            UpdateDataSource(fastInputConfig02Control, 0, 18, 19, 20);
                            break;

                        default:
                            UpdateDataSource(fastInputConfig01Control, 0, 18, 19, 20);
                            UpdateDataSource(fastInputConfig02Control, 0, 18, 19, 20);
                            break;
                    }

                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 6: //counter up/down
                        case 7: //counter frequenz
                        case 8:
                        case 9:
                        case 10:
                            onCounters = _counter00SelectedValue;
                            counter00InterruptControl.Enabled = true;
                            break;

                        default:
                            counter00InterruptControl.Enabled = false;
                            break;
                    }

                    counter00InterruptControl.SelectedValue = onCounters;
                }
            }
            finally
            {
                _clickCounter00 = true;
            }
        }

        private void OnFastInputConfig01ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Besides the usual guards, the handler returns when its flag is false, which is
                // the case right after UpdateDataSource swapped this combo's list from the FI00
                // handler.
                if (_loader.IsReloading || fastInputConfig01Control.SelectedValue == null || _fastInputsConfigurationsValuesCache == null
                    || !_fastInputsSelectedValueChanged[fastInputConfig01Control] // return if changed by the fastInputConfig00Control._SelectedValueChanged
                    )
                {
                    return;
                }

                var selectedParam = Convert.ToInt32(fastInputConfig01Control.SelectedValue, CultureInfo.InvariantCulture);

                _clickCounter01 = false;
                // On NX3003, FI01 only drives counter 01, which is enabled for values 1 and 2.
                if (_isNX3003)
                {
                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 1:
                        case 2: //counter up/down
                            onCounters = _counter01SelectedValue;
                            counter01InterruptControl.Enabled = true;
                            break;

                        default:
                            counter01InterruptControl.Enabled = false;
                            break;
                    }

                    counter01InterruptControl.SelectedValue = onCounters;
                }
                else if (_isCompactPlc)
                {
                    // On compact devices FI01 also narrows FI02: 0 allows 0, 1 or 20, while 6, 8
                    // and 10 lock FI02 to the same value, and every other value restores FI02's
                    // full cached list.
                    switch (selectedParam)
                    {
                        case 0:
                            UpdateDataSource(fastInputConfig02Control, 0, 1, 20);
                            break;

                        case 6:
                        case 8:
                        case 10:
                            UpdateDataSource(fastInputConfig02Control, selectedParam);
                            break;

                        case 7: //needs to be connected to an input
                        case 9: //needs to be connected to an input
                        default:
                            UpdateDataSource(fastInputConfig02Control, _fastInputsConfigurationsValuesCache[fastInputConfig02Control]);
                            break;
                    }
                }
            }
            finally
            {
                _clickCounter01 = true;
                // Re-arms the flag so the next change of FI01, such as one made by the user, runs
                // the full handler.
                SetEventFastInput(fastInputConfig01Control, true); // return value to true disabled by fastInputConfig00Control._SelectedValueChanged
            }
        }

        private void OnFastInputConfig02ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_loader.IsReloading || fastInputConfig02Control.SelectedValue == null || _fastInputsConfigurationsValuesCache == null
                    || !_fastInputsSelectedValueChanged[fastInputConfig02Control] // return if changed by the fastInputConfig00Control._SelectedValueChanged
                    )
                {
                    return;
                }

                var selectedParam = Convert.ToInt32(fastInputConfig02Control.SelectedValue, CultureInfo.InvariantCulture);

                _clickCounter02 = false;
                // On NX3003, FI02 narrows FI03 and drives counter 02. Values 0, 1, 2, 4, 6, 8, 10
                // and 20 let FI03 pick 0, 1, 2 or 20; 3, 5, 7 and 9 lock FI03 to the same value;
                // anything else restores FI03's full list.
                if (_isNX3003)
                {                 
                        switch (selectedParam)
                        {
                            case 0:
                            case 1:
                            case 2:

                            case 4:
                            case 6:
                            case 8:
                            case 10:
                            case 20:
                                // Counter 03's choice is saved before FI03's list changes, because
                                // FI03's handler restores counter 03 from _counter03SelectedValue.
                                if (counter03InterruptControl.SelectedValue != null)
                                {
                                    _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue, CultureInfo.InvariantCulture);
                                }

                                UpdateDataSource(fastInputConfig03Control, 0, 1, 2, 20);
                                break;

                            case 3:
                            case 5:
                            case 7:
                            case 9:
                                if (counter03InterruptControl.SelectedValue != null)
                                {
                                    _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue, CultureInfo.InvariantCulture);
                                }

                                UpdateDataSource(fastInputConfig03Control, selectedParam);
                                break;

                            default:
                                UpdateDataSource(fastInputConfig03Control, _fastInputsConfigurationsValuesCache[fastInputConfig03Control]);
                                break;
                        }

                    // Counter 02 is enabled for 1, 2, 3, 5, 7 and 9; 4, 6, 8 and 10 leave it
                    // disabled.
                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 1:
                        case 2: //counter up/down
                        case 3: //counter frequenz
                        case 5:
                        case 7:
                        case 9:
                            onCounters = _counter02SelectedValue;
                            counter02InterruptControl.Enabled = true;
                            break;

                        default:
                            counter02InterruptControl.Enabled = false;
                            break;
                    }

                    counter02InterruptControl.SelectedValue = onCounters;
                }
            }
            finally
            {
                _clickCounter02 = true;
                SetEventFastInput(fastInputConfig02Control, true); // return value to true disabled by fastInputConfig00Control._SelectedValueChanged
            }
        }

        private void OnFastInputConfig03ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_loader.IsReloading || fastInputConfig03Control.SelectedValue == null || _fastInputsConfigurationsValuesCache == null
                    || !_fastInputsSelectedValueChanged[fastInputConfig03Control] // return if changed by the fastInputConfig00Control._SelectedValueChanged
                    )
                {
                    return;
                }

                var selectedParam = Convert.ToInt32(fastInputConfig03Control.SelectedValue, CultureInfo.InvariantCulture);

                _clickCounter03 = false;
                // On NX3003, FI03 drives only counter 03, enabled for values 1 and 2.
                if (_isNX3003)
                {
                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 1:
                        case 2: //counter up/down
                            onCounters = _counter03SelectedValue;
                            counter03InterruptControl.Enabled = true;
                            break;

                        default:
                            counter03InterruptControl.Enabled = false;
                            break;
                    }

                    counter03InterruptControl.SelectedValue = onCounters;
                }
                else if (_isNextoXf)
                {
                    switch (selectedParam)
                    {
                        case 6:
                        case 8:
                        case 10:
                            UpdateDataSource(fastInputConfig04Control, selectedParam);
                            UpdateDataSource(fastInputConfig05Control, selectedParam);
                            break;

                        case 7:
                        case 9:
                            UpdateDataSource(fastInputConfig04Control, selectedParam);
                            UpdateDataSource(fastInputConfig05Control, 0, 18, 19, 20);
                            break;

                        default:
                            UpdateDataSource(fastInputConfig04Control, 0, 18, 19, 20);
                            UpdateDataSource(fastInputConfig05Control, 0, 18, 19, 20);
                            break;
                    }

                    var onCounters = 0;
                    switch (selectedParam)
                    {
                        case 6: //counter up/down
                        case 7: //counter frequenz
                        case 8:
                        case 9:
                        case 10:
                            onCounters = _counter01SelectedValue;
                            counter01InterruptControl.Enabled = true;
                            break;

                        default:
                            counter01InterruptControl.Enabled = false;
                            break;
                    }

                    counter01InterruptControl.SelectedValue = onCounters;
                }
            }
            finally
            {
                _clickCounter03 = true;
                SetEventFastInput(fastInputConfig03Control, true); // return value to true disabled by fastInputConfig00Control._SelectedValueChanged
            }
        }

        private void OnFastInputConfig06ControlSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_loader.IsReloading || fastInputConfig06Control.SelectedValue == null || _fastInputsConfigurationsValuesCache == null)
                {
                    return;
                }

                // The flag check sits inside the try so that the finally re-arms the flag even on
                // the run that is skipped.
                if (_fastInputsSelectedValueChanged[fastInputConfig06Control])    // return if changed by the fastInputConfig00Control._SelectedValueChanged
                {
                    var selectedParam = Convert.ToInt32(fastInputConfig06Control.SelectedValue, CultureInfo.InvariantCulture);

                    // On XF, FI06 leads FI07 and FI08 and drives counter 02, with the same value
                    // rules as FI00 and FI03; on other families this handler changes nothing.
                    if (_isNextoXf)
                    {
                        switch (selectedParam)
                        {
                            case 6:
                            case 8:
                            case 10:
                                UpdateDataSource(fastInputConfig07Control, selectedParam);
                                UpdateDataSource(fastInputConfig08Control, selectedParam);
                                break;

                            case 7:
                            case 9:
                                UpdateDataSource(fastInputConfig07Control, selectedParam);
                                UpdateDataSource(fastInputConfig08Control, 0, 18, 19, 20);
                                break;

                            default:
                                UpdateDataSource(fastInputConfig07Control, 0, 18, 19, 20);
                                UpdateDataSource(fastInputConfig08Control, 0, 18, 19, 20);
                                break;
                        }

                        var onCounters = 0;
                        switch (selectedParam)
                        {
                            case 6: //counter up/down
                            case 7: //counter frequenz
                            case 8:
                            case 9:
                            case 10:
                                onCounters = _counter02SelectedValue;
                                counter02InterruptControl.Enabled = true;
                                break;

                            default:
                                counter02InterruptControl.Enabled = false;
                                break;
                        }

                        counter02InterruptControl.SelectedValue = onCounters;
                    }
                }
            }
            finally
            {
                SetEventFastInput(fastInputConfig06Control, true); // return value to true disabled by fastInputConfig00Control._SelectedValueChanged
            }
        }

        /// <summary>
        /// The four counter handlers record a counter value only when it comes from the user: not
        /// during a reload, both the counter and its fast input have a selection, and the paired
        /// fast-input handler is not currently setting the counter.
        /// </summary>
        private void OnCounter00InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading &&
                counter00InterruptControl.SelectedValue != null &&
                fastInputConfig00Control.SelectedValue != null &&
                _clickCounter00)
            {
                _counter00SelectedValue = Convert.ToInt32(counter00InterruptControl.SelectedValue);
            }
        }

        private void OnCounter01InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading &&
                counter01InterruptControl.SelectedValue != null &&
                fastInputConfig01Control.SelectedValue != null &&
                _clickCounter01)
            {
                _counter01SelectedValue = Convert.ToInt32(counter01InterruptControl.SelectedValue);
            }
        }

        private void OnCounter02InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading &&
                counter02InterruptControl.SelectedValue != null &&
                fastInputConfig02Control.SelectedValue != null &&
                _clickCounter02)
            {
                _counter02SelectedValue = Convert.ToInt32(counter02InterruptControl.SelectedValue);
            }
        }

        private void OnCounter03InterruptControlSelectedValueChanged(object sender, EventArgs e)
        {
            if (!_loader.IsReloading &&
                counter03InterruptControl.SelectedValue != null &&
                fastInputConfig03Control.SelectedValue != null &&
                _clickCounter03)
            {
                _counter03SelectedValue = Convert.ToInt32(counter03InterruptControl.SelectedValue);
            }
        }
    }
}
