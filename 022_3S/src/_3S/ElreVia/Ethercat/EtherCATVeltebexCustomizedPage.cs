/*
 * Implements an editor page for one EtherCAT slave connector, binding WinForms controls to
 * parameters in the connector's HostParameterSet. Reload copies parameters into the controls while
 * _bReloadActive holds the change handlers back. After that, each user edit is written straight to
 * a parameter, or marked through SetProjectChange so that Save(true) writes it later. The
 * distributed-clock part derives the Sync0 and Sync1 cycle times from the master cycle time using
 * factor strings such as "x 2" or "/ 4". It matches the current settings against the presets read
 * from the device description, and picking a preset pushes its values into the controls. While the
 * device is logged in, an online watch shows the slave state in the diagnosis panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;

using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Main parameter page of the Ethercat Slave
    /// </summary>
    public partial class EtherCATVeltebexCustomizedPage : System.Windows.Forms.UserControl, IEditorPage, IEditorPageAppearance
    {
        #region private Variables
        /// <summary>
        /// Frame that supplies the connector. Calls pass true as the second argument of
        /// GetConnector before writing and false when they only read.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame = null;
        /// <summary>
        /// Identifies which connector of the frame this page edits. Every GetConnector call in the
        /// page uses it.
        /// </summary>
        private int _ConnectorId = 0;
        /// <summary>
        /// Backing store of bExpertstate only. It is unrelated to _bAutoConfig, which Reload sets
        /// from the master connector.
        /// </summary>
        private bool bAutoconfig = false;

        /// <summary>
        /// Supplies the master connector, the device-description helper (XmlHelper) and the online
        /// flag. Reload and ShowExpertSettings dereference _editor.XmlHelper without a null check,
        /// so Editor must be assigned before the first Reload.
        /// </summary>
        private EthercatSlaveConnectorEditor _editor = null;
        /// <summary>
        /// Starts true so the first Paint performs a Reload. It is set again by ParameterChanged,
        /// and by Paint when the master settings differ from what the page shows.
        /// </summary>
        private bool _bReload = true;
        /// <summary>
        /// Set by SetProjectChange. Save writes the distributed-clock values only when this is true
        /// and bCommit is true, then clears it.
        /// </summary>
        private bool _bChange = false;
        /// <summary>
        /// Holds one online watch per _varname entry. Slot 0 stays null because the loops that fill
        /// and read it start at index 1.
        /// </summary>
        private IOnlineVarRef[] _ovr = null;
        /// <summary>
        /// Copy of _varname.Length, taken in PrepareWatchParameter. OnOvrChanged uses it as its
        /// loop bound.
        /// </summary>
        private int _numVars = 0;
        /// <summary>
        /// Slave position returned by ETCHelper.CalculateAutoAddress. With auto configuration
        /// Reload derives both addresses from it. For example, an offset of 3 gives an EtherCAT
        /// address of 1004 and an auto-increment address of -3.
        /// </summary>
        private int _iSlaveOffset = 0;
        /// <summary>
        /// Bit 0 of the master's auto-configuration parameter as last read by Reload. Paint
        /// compares it with the current master value to decide whether to reload.
        /// </summary>
        private bool _bAutoConfig = false;
        /// <summary>
        /// True while Reload runs and while ShowDcComboBox selects a preset. Almost every change
        /// handler returns at once while it is set, so filling controls from parameters never
        /// writes them back or re-applies a preset.
        /// </summary>
        private bool _bReloadActive = false;
        /// <summary>
        /// Re-entry guard shared by UpdateControlsSync0 and UpdateControlsSync1. Both set radio
        /// buttons and texts that raise events, and because the flag is shared, neither method can
        /// run while the other is in progress.
        /// </summary>
        private bool _bUpdateRecursive = false;
        #endregion
        #region get set
        /// <summary>
        /// Reads and writes bAutoconfig only. Nothing else in this page reads it.
        /// </summary>
        public bool bExpertstate
        {
            get { return bAutoconfig; }
            set { bAutoconfig = value; }
        }
        /// <summary>
        /// Names of the online variables to watch. Entry 0 is skipped by every loop, and entry 1 is
        /// appended to the device-name prefix in CreateWatchParameter.
        /// </summary>
        private string[] _varname = new string[] { "", "m_wSlaveStateAct" };
        /// <summary>
        /// Sync0 cycle time as shown in _numCycleTimeSync0 and stored in the Sync0 cycle-time
        /// parameter. When a preset gives a raw time, the page shows that value divided by 1000.
        /// </summary>
        private string sSync0CylceTime = "";
        /// <summary>
        /// Either "x N" or "/ N", which UpdateControlsSync0 splits into an operator and a number,
        /// or empty for a user-defined cycle time. Reload strips the single quotes that Save adds
        /// around it.
        /// </summary>
        private string sSync0CycleFactor = "";
        /// <summary>
        /// Sync1 counterpart of sSync0CylceTime. UpdateControlsSync1 derives it and
        /// _tbCycleTimeSync1_TextChanged validates it against the Sync0 time.
        /// </summary>
        private string sSync1CylceTime = "";
        /// <summary>
        /// Sync1 factor string in the same "x N" or "/ N" form. For Sync1, "x" multiplies the Sync0
        /// cycle time, while "/" divides the master cycle time.
        /// </summary>
        private string sSync1CycleFactor = "";
        /// <summary>
        /// Empty unless a preset or stored parameter gives the Sync0 shift time as a factor. When
        /// it is set, the shift time is computed from the Sync0 cycle time and its control is
        /// disabled. Save removes the parameter when this is empty.
        /// </summary>
        private string sSync0ShiftFactor = "";
        private string sSync1ShiftFactor = "";
        /// <summary>
        /// Distributed-clock presets from the device description. Reload replaces the list, and
        /// ShowDcComboBox adds one combo entry per item in list order, so combo index and list
        /// index agree.
        /// </summary>
        List<DistributedClockItem> _dcsettings = new List<DistributedClockItem>();
        /// <summary>
        /// Index into _dcsettings of the last applied preset, or -1 if none is known. Save persists
        /// it and Reload reads it back. ShowDcComboBox prefers this index when several presets
        /// match.
        /// </summary>
        int _iSelectedDCSetting = -1;
        #endregion

        public EtherCATVeltebexCustomizedPage()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the page itself as the control the editor frame hosts.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get { return this; }
        }

        #region Control
        /// <summary>
        /// Instance to the edit frame.
        /// </summary>
        public _3S.ElreVia.DeviceEditor.IConnectorEditorFrame ConnectorEditorFrame
        {
            get
            {
                return _ParentFrame;
            }
            // A null value only detaches the ParameterChanged handler from the current frame and
            // keeps the old reference. A non-null value is stored and its ParameterChanged is
            // subscribed.
            set
            {
                if (value == null && _ParentFrame != null)
                {
                    _ParentFrame.ParameterChanged -= new ParameterChangedEventHandler(_ehParameterChanged);
                    return;
                }

                // From here on, ParameterChanged on the frame sets _bReload, and the next Paint
                // turns that into a Reload.
                _ParentFrame = value;
                _ParentFrame.ParameterChanged += new ParameterChangedEventHandler(_ehParameterChanged);
            }
        }
        /// <summary>
        /// The Id of the corresponding connector.
        /// </summary>
        public int ConnectorId
        {
            get
            {
                return _ConnectorId;
            }
            set
            {
                _ConnectorId = value;
            }
        }
        /// <summary>
        /// set Display After login
        /// </summary>
        private void OnlineMgr_AfterDeviceLogin(object sender, OnlineEventArgs e)
        {
            // The diagnosis panel holds the slave-state box, which is only meaningful while a
            // device is logged in.
            _panelDiagnosis.Visible = true;
        }
        /// <summary>
        /// set Display After logout
        /// </summary>
        private void OnlineMgr_AfterDeviceLogout(object sender, OnlineEventArgs e)
        {
            _panelDiagnosis.Visible = false;
        }

        /// <summary>
        /// Subscribes to four online-manager events once the window handle exists.
        /// OnHandleDestroyed removes the same four. Removal with a fresh delegate works because
        /// delegates compare equal by target and method.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            AP.Deps.OnlineMgr.ApplicationStateChanged +=
                new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
            AP.Deps.OnlineMgr.OperatingStateChanged +=
                new OperatingStateChangedEventHandler(OnOperatingChange);
            AP.Deps.OnlineMgr.AfterDeviceLogin +=
                OnlineMgr_AfterDeviceLogin;
            AP.Deps.OnlineMgr.AfterDeviceLogout +=
                OnlineMgr_AfterDeviceLogout;

            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Calls the base first, then unsubscribes. It also releases every online watch so the
        /// manager no longer calls OnOvrChanged on a destroyed page.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            AP.Deps.OnlineMgr.ApplicationStateChanged -=
                new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
            AP.Deps.OnlineMgr.OperatingStateChanged -=
                new OperatingStateChangedEventHandler(OnOperatingChange);
            AP.Deps.OnlineMgr.AfterDeviceLogin -=
                OnlineMgr_AfterDeviceLogin;
            AP.Deps.OnlineMgr.AfterDeviceLogout -=
                OnlineMgr_AfterDeviceLogout;
            // Each watch is detached before Release, and its slot is set to null so a later
            // PrepareWatchParameter starts from empty slots.
            if (_ovr != null)
            {
                for (int i = 0; i < _ovr.Length; ++i)
                {
                    if (_ovr[i] != null)
                    {
                        _ovr[i].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                        _ovr[i].Release();
                        _ovr[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Only marks the page as stale. The reload itself happens in the next Paint, so several
        /// parameter changes in a row cost one Reload.
        /// </summary>
        private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            _bReload = true;
        }

        /// <summary>
        /// Paint decides whether the controls are stale. They are stale when ParameterChanged was
        /// seen, when the master's auto-configuration bit differs from _bAutoConfig, or when the
        /// master cycle-time text differs from _tbCycleTime.
        /// </summary>
        private void EthercatSlaveEditorPage_Paint(object sender, PaintEventArgs e)
        {
            IConnector conMaster = null;
            if (_editor != null)
                conMaster = _editor.GetConnectorMaster();

            // Redraw page on parameter changes
            if (conMaster != null)
            {
                String stValue;
                // Check of change in automatic configuration
                if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                {
                    stValue = conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_AUTOCONFIG).Value;
                    if (stValue.Length > 0)
                    {
                        Int32 iValue;
                        // A failed parse leaves iValue at 0, which counts as auto-configuration
                        // off. For example, a value of "3" has bit 0 set, so if _bAutoConfig is
                        // false the page reloads.
                        Int32.TryParse(stValue, out iValue);
                        if (((iValue & 0x01) != 0) != _bAutoConfig)
                            _bReload = true;
                    }
                }

                // Check of change in cycle time setting
                if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                {
                    stValue = conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_MASTER_CYCLETIME).Value;
                    if (stValue.Length > 0)
                    {
                        // This is a plain string comparison, so any difference in spelling of the
                        // same number also triggers a reload.
                        if (stValue != _tbCycleTime.Text)
                            _bReload = true;
                    }
                }
            }

            // Reload runs before the flag is cleared. Because a Reload that returns early leaves
            // _bReloadActive set, the handlers can stay quiet until the next full Reload.
            if (_bReload)
            {
                Reload();
                _bReload = false;
            }
        }

        #endregion
        #region Distributed Clocks
        /// <summary>
        /// Recomputes the Sync0 cycle time from the factor string and the master cycle time in
        /// _tbCycleTime, shows it, and writes it to the parameter unless a reload is running. It
        /// then sets which Sync0 controls are enabled. Setting the radio button and the text raises
        /// events, which is why the _bUpdateRecursive guard wraps the body.
        /// </summary>
        private void UpdateControlsSync0()
        {
            if (_bUpdateRecursive)
                return;

            _bUpdateRecursive = true;

            if (_ckbDCEnable.Checked)
            {
                // An empty factor means user-defined mode. The stored time is kept unless it is
                // empty or parses to 0, in which case the master cycle time is copied in.
                if (sSync0CycleFactor == "")
                {
                    _rbSync0UserDefined.Checked = true;
                    int iValue;

                    Int32.TryParse(sSync0CylceTime, out iValue);
                    if (sSync0CylceTime == "" || iValue == 0)
                        sSync0CylceTime = _tbCycleTime.Text;
                }
                else
                {
                    _rbSync0UnitCycle.Checked = true;

                    string[] values = null;
                    // Splits at the first space into operator and number. "x 2" gives ["x","2"]
                    // and "/ 4" gives ["/","4"].
                    values = sSync0CycleFactor.Split(new char[] { ' ' }, 2);
                    if (values != null)
                    {
                        int ms;
                        int factor = 0;

                        // Both parses leave 0 on failure. A zero factor makes "x" give 0 and skips
                        // the "/" branch entirely, so no division by zero happens.
                        Int32.TryParse(_tbCycleTime.Text, out ms);
                        Int32.TryParse(values[1], out factor);
                        // Worked case with a master cycle of 1000. "x 2" gives 2000, "/ 4" gives
                        // 250, and "/ 3" gives 333 because the division is on integers.
                        if (values[0] == "x")
                            sSync0CylceTime = (ms * factor).ToString();
                        else if (factor != 0)
                        {
                            sSync0CylceTime = (ms / factor).ToString();
                        }

                    }
                }

                // The control and parameter are only touched when the value really changed.
                // Setting Text raises _tbCycleTimeSync0_TextChanged, which writes the same
                // parameter again unless a reload is running.
                if (_numCycleTimeSync0.Text != sSync0CylceTime)
                {
                    _numCycleTimeSync0.Text = sSync0CylceTime;
                    // During Reload the derived value is shown but not stored. Loading a page
                    // therefore does not rewrite the Sync0 cycle-time parameter.
                    if (!_bReloadActive)
                    {
                        IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);

                        if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = sSync0CylceTime;
                    }
                }

                // The cycle time can be typed in only in user-defined mode and only with expert
                // settings on. In factor mode the value is always derived.
                if (_rbSync0UserDefined.Checked && _ckbExpert.Checked)
                    _numCycleTimeSync0.Enabled = true;
                else
                    _numCycleTimeSync0.Enabled = false;

                _cbSync0UnitCycle.Text = sSync0CycleFactor;
            }
            else
            {
                // With distributed clocks off, the Sync0 cycle time and factor are blanked and
                // locked. The stored strings keep their values for when DC is turned back on.
                _numCycleTimeSync0.Enabled = false;
                _numCycleTimeSync0.Text = "";
                _cbSync0UnitCycle.Text = "";
            }

            // A shift factor overrides the typed shift time. For example, with a Sync0 cycle of
            // 2000, "x 1" gives a shift of 2000 and "/ 4" gives 500. The result must lie in the
            // control's Int32 range set by Reload.
            if (!string.IsNullOrEmpty(sSync0ShiftFactor))
            {
                string[] values = null;
                values = sSync0ShiftFactor.Split(new char[] { ' ' }, 2);
                if (values != null)
                {
                    int factor = 0;

                    Int32.TryParse(values[1], out factor);
                    if (values[0] == "x")
                        _numShiftTime0.Value = _numCycleTimeSync0.Value * factor;
                    else if (factor != 0)
                    {
                        _numShiftTime0.Value = _numCycleTimeSync0.Value / factor;
                    }
                }
            }
            // The Sync0 checkbox follows the DC enable. The other Sync0 controls also need the
            // Sync0 checkbox and, except for the shift time, expert settings.
            _ckBSync0.Enabled = _ckbDCEnable.Checked;
            // The shift time can be edited only when no shift factor applies, because a factor
            // would overwrite it on the next update.
            _numShiftTime0.Enabled = _ckbDCEnable.Checked && _ckBSync0.Checked && string.IsNullOrEmpty(sSync0ShiftFactor);
            _rbSync0UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked;
            _rbSync0UserDefined.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked;
            _cbSync0UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked && _rbSync0UnitCycle.Checked;
            // Cleared only on the normal path. An exception between the set and this line would
            // leave both update methods blocked.
            _bUpdateRecursive = false;
        }

        /// <summary>
        /// Sync1 version of UpdateControlsSync0. A "x" factor multiplies the Sync0 cycle time
        /// string, and "/" divides the master cycle time. Unlike Sync0, it creates the Sync1
        /// cycle-time parameter when it is missing, and during a reload it writes only when the
        /// stored value differs.
        /// </summary>
        private void UpdateControlsSync1()
        {
            if (_bUpdateRecursive)
                return;

            _bUpdateRecursive = true;

            if (_ckbDCEnable.Checked)
            {
                if (sSync1CycleFactor == "")
                {
                    _rbSync1UserDefined.Checked = true;
                    int iValue;

                    Int32.TryParse(sSync1CylceTime, out iValue);
                    if (sSync1CylceTime == "" || iValue == 0)
                        sSync1CylceTime = _tbCycleTime.Text;
                }
                else
                {
                    _rbSync1UnitCycle.Checked = true;

                    string[] values = null;
                    values = sSync1CycleFactor.Split(new char[] { ' ' }, 2);
                    if (values != null)
                    {
                        int ms;
                        int factor = 0;

                        Int32.TryParse(values[1], out factor);
                        // For example, with sSync0CylceTime "2000", "x 3" gives 6000. With master
                        // "1000", "/ 2" gives 500, so the two operators use different bases.
                        if (values[0] == "x")
                        {
                            Int32.TryParse(sSync0CylceTime, out ms);
                            sSync1CylceTime = (ms * factor).ToString();
                        }
                        else if (factor != 0)
                        {
                            Int32.TryParse(_tbCycleTime.Text, out ms);
                            sSync1CylceTime = (ms / factor).ToString();
                        }

                    }
                }

                // Setting Text raises _tbCycleTimeSync1_TextChanged, which validates the value
                // against the Sync0 time before writing.
                if (_numCycleTimeSync1.Text != sSync1CylceTime)
                {
                    _numCycleTimeSync1.Text = sSync1CylceTime;
                    if (!_bReloadActive)
                    {
                        IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
                        if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                        else
                        {
                            // When the connector has no Sync1 cycle-time parameter,
                            // CreateSyncParameter adds one to the Distributed_Clocks section. If
                            // that section cannot be found or created, nothing is written.
                            IParameter para1 = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC1CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC1CYCLETIME, "std:DWORD");
                            if (para1 != null)
                                para1.Value = sSync1CylceTime;
                        }
                    }
                    else
                    {
                        // Set project changed
                        IConnector conThis = _ParentFrame.GetConnector(ConnectorId, false);
                        // Compares against the stored value before asking for a modifiable
                        // connector, so a reload that changes nothing does not request modify
                        // access.
                        if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME) &&
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLETIME).Value != sSync1CylceTime)
                        {
                            conThis = _ParentFrame.GetConnector(ConnectorId, true);
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                        }

                    }
                }

                // Same rule as Sync0: the value can be typed only in user-defined mode with expert
                // settings on.
                if (_rbSync1UserDefined.Checked && _ckbExpert.Checked)
                    _numCycleTimeSync1.Enabled = true;
                else
                    _numCycleTimeSync1.Enabled = false;

                _cbSync1UnitCycle.Text = sSync1CycleFactor;
            }
            else
            {
                _numCycleTimeSync1.Enabled = false;
                _numCycleTimeSync1.Text = "";
                _cbSync1UnitCycle.Text = "";
            }

            // Sync1 shift factor, applied to the Sync1 cycle control in the same way as the Sync0
            // shift factor.
            if (!string.IsNullOrEmpty(sSync1ShiftFactor))
            {
                string[] values = null;
                values = sSync1ShiftFactor.Split(new char[] { ' ' }, 2);
                if (values != null)
                {
                    int factor = 0;

                    Int32.TryParse(values[1], out factor);
                    if (values[0] == "x")
                        _numShiftTime1.Value = _numCycleTimeSync1.Value * factor;
                    else if (factor != 0)
                    {
                        _numShiftTime1.Value = _numCycleTimeSync1.Value / factor;
                    }
                }
            }
            // Enable rules mirror Sync0 but depend on the Sync1 checkbox.
            _ckbSync1.Enabled = _ckbDCEnable.Checked;
            _numShiftTime1.Enabled = _ckbDCEnable.Checked && _ckbSync1.Checked && string.IsNullOrEmpty(sSync1ShiftFactor);
            _rbSync1UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked;
            _rbSync1UserDefined.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked;
            _cbSync1UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked && _rbSync1UnitCycle.Checked;
            _bUpdateRecursive = false;
        }

        /// <summary>
        /// Rebuilds the preset combo with one entry per preset and selects the preset that matches
        /// the current checkboxes, factors, times and shift times. If several match, the one at
        /// _iSelectedDCSetting wins, and otherwise the last match wins. If none matches, a
        /// user-defined entry is added and selected. Any exception is swallowed and may leave the
        /// combo partly filled.
        /// </summary>
        private void ShowDcComboBox()
        {
            try
            {
                // Clearing first keeps combo positions equal to _dcsettings positions.
                // _cbSelectDC_SelectedIndexChanged depends on that through its running index.
                _cbSelectDC.Items.Clear();
                bool bFoundDC = false;
                bool bDcIdChecked = false;
                bool bSettingFound = false;

                foreach (DistributedClockItem dcSetting in _dcsettings)
                {
                    bool bSameSettings = true;

                    int newIndex = _cbSelectDC.Items.Add(dcSetting.stDescription);
                    // Checking goes on after the first match until the stored index itself has
                    // matched. For example, with matches at 0 and 2 and a stored index of 2, entry
                    // 0 is selected first, then entry 2 replaces it and checking stops.
                    if (!bDcIdChecked || !bSettingFound)
                    {
                        // Now check if distributed clock settings equal to the current settings
                        if (_ckBSync0.Checked)
                        {
                            string valueSync0Cycle = string.Empty;
                            // Builds the factor text a preset implies, the same way Reload and
                            // _cbSelectDC_SelectedIndexChanged do. A zero iSync0Factor uses the
                            // signed cycle-time factor, where 2 gives "x 2" and -4 gives "/ 4". A
                            // nonzero one gives "x N".
                            if (dcSetting.bSync0FactorSpecified)
                            {
                                if (dcSetting.iSync0Factor == 0)
                                {
                                    int factor = dcSetting.iCycleTimeSync0Factor;
                                    if (factor >= 0)
                                        valueSync0Cycle = "x " + factor.ToString();
                                    else
                                        valueSync0Cycle = "/ " + (-1 * factor).ToString();
                                }
                                else
                                    valueSync0Cycle = "x " + dcSetting.iSync0Factor.ToString();
                            }

                            int ShiftTime0 = (int)_numShiftTime0.Value;
                            UInt32 iSync0CylceTime = (UInt32)_numCycleTimeSync0.Value;
                            // A preset differs in three cases. If it specifies a factor, the
                            // factor text differs or user-defined mode is on. If it does not, the
                            // raw time is not 1000 times the page value; for example, page 1000
                            // matches raw 1000000. Finally, a non-factor shift time that is not
                            // 1000 times the page shift also differs.
                            if (((valueSync0Cycle != sSync0CycleFactor || _rbSync0UserDefined.Checked) && dcSetting.bSync0FactorSpecified) ||
                                (!dcSetting.bSync0FactorSpecified && iSync0CylceTime * 1000 != dcSetting.iSync0Factor) ||
                                (ShiftTime0 * 1000 != dcSetting.iShiftTimeSync0 && !dcSetting.bShiftTime0FactorSpecified))
                            {
                                bSameSettings = false;
                            }
                        }

                        if (_ckbSync1.Checked)
                        {
                            string valueSync1Cycle = string.Empty;
                            // For Sync1 the factor text is built even when the preset specifies
                            // none. It is only compared when bSync1FactorSpecified is set.
                            if (dcSetting.iSync1Factor == 0)
                            {
                                int factor = dcSetting.iCycleTimeSync1Factor;
                                if (factor >= 0)
                                    valueSync1Cycle = "x " + factor.ToString();
                                else
                                    valueSync1Cycle = "/ " + (-1 * factor).ToString();
                            }
                            else
                                valueSync1Cycle = "x " + dcSetting.iSync1Factor.ToString();

                            int ShiftTime1 = (int)_numShiftTime1.Value;
                            UInt32 iSync1CylceTime = (UInt32)_numCycleTimeSync1.Value;
                            // A preset without a Sync1 factor and with iSync1Factor 0 is not
                            // compared on cycle time at all.
                            if (((valueSync1Cycle != sSync1CycleFactor || _rbSync1UserDefined.Checked) && dcSetting.bSync1FactorSpecified) ||
                                (!dcSetting.bSync1FactorSpecified && iSync1CylceTime * 1000 != dcSetting.iSync1Factor && dcSetting.iSync1Factor != 0) ||
                                (ShiftTime1 * 1000 != dcSetting.iShiftTimeSync1 && !dcSetting.bShiftTime1FactorSpecified))
                            {
                                bSameSettings = false;
                            }
                        }

                        // Selecting an item raises _cbSelectDC_SelectedIndexChanged. Holding
                        // _bReloadActive makes that handler return, so showing a match does not
                        // apply the preset again. The previous flag value is restored in finally.
                        bool bReload = _bReloadActive;

                        try
                        {
                            _bReloadActive = true;
                            // Besides the timing values, the DC, Sync0 and Sync1 enable flags of
                            // the preset must equal the three checkboxes.
                            if (dcSetting.bDCEnabled == _ckbDCEnable.Checked && dcSetting.bSync0Enabled == _ckBSync0.Checked &&
                                dcSetting.bSync1Enabled == _ckbSync1.Checked && bSameSettings)
                            {
                                if (!bSettingFound)
                                {
                                    string User_defined = Strings.UserDefinedDCSettings;

                                    if (_cbSelectDC.Items.Contains(User_defined))
                                        _cbSelectDC.Items.Remove(User_defined);
                                    _cbSelectDC.SelectedIndex = newIndex;

                                    bFoundDC = true;
                                    bDcIdChecked = true;
                                }
                                // Marks the stored preset as found, which ends further checking at
                                // the top of the loop.
                                if (newIndex == _iSelectedDCSetting)
                                    bSettingFound = true;
                            }
                        }
                        finally
                        {
                            _bReloadActive = bReload;
                        }
                    }
                }

                // The user-defined entry is needed when presets exist but none matched, or when
                // the combo is enabled and no match was selected.
                if ((!bFoundDC && _cbSelectDC.Items.Count > 0)
                    || (!bDcIdChecked && _cbSelectDC.Enabled))
                {
                    string User_defined = Strings.UserDefinedDCSettings;

                    if (!_cbSelectDC.Items.Contains(User_defined))
                        _cbSelectDC.Items.Add(User_defined);
                    _cbSelectDC.SelectedItem = User_defined;
                }
            }
            catch
            {
                // Errors while matching are ignored, and the combo keeps whatever state it
                // reached.
                ;
            }
        }

        /// <summary>
        /// Flags the page as changed so the next Save with commit writes the distributed-clock
        /// parameters. It also asks the frame for the connector in modify mode.
        /// </summary>
        private void SetProjectChange()
        {
            _bChange = true;
            IConnector c = _ParentFrame.GetConnector(ConnectorId, true);
        }

        /// <summary>
        /// Like the other DC handlers: ignored during a reload, then it marks the change,
        /// recomputes Sync0, and re-matches the presets.
        /// </summary>
        private void _ckbDCEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            UpdateControlsSync0();
            ShowDcComboBox();
        }

        private void _ckBSync0_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            UpdateControlsSync0();
            ShowDcComboBox();
        }

        /// <summary>
        /// Switching to factor mode starts from the default factor (quotes stripped) when no factor
        /// was set, then recomputes.
        /// </summary>
        private void _rbSync0UnitCycle_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            if (_rbSync0UnitCycle.Checked)
            {
                if (sSync0CycleFactor == "")
                    sSync0CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR.Replace("\'", "");
                _cbSync0UnitCycle.Text = sSync0CycleFactor;
                SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Adds a read-write parameter with the given id, display name and type to the connector's
        /// "Distributed_Clocks" section, creating the section if needed. It returns null when no
        /// section is available. A failed cast to IParameterSet2 is swallowed and leaves set null.
        /// </summary>
        private IParameter CreateSyncParameter(IConnector con, long lId, string stName, String stType)
        {
            IParameterSection2 section = null;
            IParameterSet2 set = null;
            IStringTable strTable = null;

            try
            {
                set = (IParameterSet2)con.HostParameterSet;
                strTable = set.StringTable;
            }
            catch
            {
            }

            section = SectionHelper.GetOrCreateSection(set, null, "Distributed_Clocks");
            if (section != null)
            {
                // The description is an empty string reference, and only the name carries text.
                IStringRef empty = strTable.CreateStringRef("", "", "");
                IStringRef name = strTable.CreateStringRef("", "", stName);

                return set.AddParameter(lId, name, empty, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.Standard, stType, (IParameterSection)section);
            }

            return null;
        }

        /// <summary>
        /// Takes the selected item's ToString as the new factor string. UpdateControlsSync0 then
        /// splits that string into operator and number. Without a selection (index -1), nothing
        /// changes.
        /// </summary>
        private void _cbSync0UnitCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_cbSync0UnitCycle.SelectedIndex >= 0)
            {
                sSync0CycleFactor = _cbSync0UnitCycle.Items[_cbSync0UnitCycle.SelectedIndex].ToString();
                SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// User-defined mode drops both the cycle factor and the shift factor. This lets the cycle
        /// time and the shift time be typed directly.
        /// </summary>
        private void _rbSync0UserDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync0UserDefined.Checked)
            {
                sSync0CycleFactor = "";
                sSync0ShiftFactor = string.Empty;
                _cbSync0UnitCycle.Text = sSync0CycleFactor;
                SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Writes the typed Sync0 cycle time to its parameter if that parameter exists and clears
        /// the error mark. The decimal value is cast to UInt32 within the control's 0 to 4294967295
        /// range. Exceptions are swallowed.
        /// </summary>
        private void _tbCycleTimeSync0_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            try
            {
                UInt32 iSync0CylceTime = (UInt32)_numCycleTimeSync0.Value;

                IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
                if (conThis != null)
                {
                    // Unlike the Sync1 handler, this one does not create the parameter.
                    // sSync0CylceTime is only updated when the parameter exists.
                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                    {
                        sSync0CylceTime = iSync0CylceTime.ToString();
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = sSync0CylceTime;
                    }
                    errorProvider.SetError(_numCycleTimeSync0, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pushes a master cycle time into a slave connector. It sets the Sync0 cycle time, one SDO
        /// startup value derived from the cycle time, and SERCOS IDN values. CheckData calls it
        /// when the slave and master cycle times disagree. Each SDO and IDN entry is handled in its
        /// own try block, so one bad entry does not stop the rest.
        /// </summary>
        public void UpdateSlaveData(IConnector con, int iMasterCycleTime)
        {
            int iNumOfAddress = 0;
            int iNumOfIdn = 0;

            // Index, subindex and IDN texts are converted through this IEC converter rather than
            // plain integer parsing.
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            if (con == null)
                return;

            //Sync0Time
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
            {
                // Overwrites the Sync0 cycle time with the master cycle time whatever factor is
                // set.
                string stChangedValue = iMasterCycleTime.ToString();
                con.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = stChangedValue;
            }

            //Synchron activation
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                string stValue = con.HostParameterSet.GetParameter((long)ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                if (stValue != null && stValue != "")
                {
                    Int32.TryParse(stValue, out iNumOfAddress);
                }
            }
            IParameter para = null;
            // SDO entries are stored under consecutive parameter ids starting at
            // ETC_SDO_START_ADDRESS. A missing or unparsable count means no entries are visited.
            for (int i = 0; i < iNumOfAddress; i++)
            {
                IParameter paramSDO;
                long lAdress = ETCConstants.ETC_SDO_START_ADDRESS + i;
                paramSDO = con.HostParameterSet.GetParameter(lAdress);

                try
                {
                    if (paramSDO != null)
                    {
                        UInt32 iIndex = 0;
                        UInt16 iSubIndex = 0;
                        string stValue = paramSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_INDEX].Value;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt32(converter, stValue, out iIndex);
                        }

                        stValue = paramSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_SUBINDEX].Value;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out iSubIndex);
                        }

                        // Remembers the entry with index 0x60C2, subindex 1. The next check only
                        // writes to it if it appeared earlier in the list.
                        if (iIndex == 0x60C2 && iSubIndex == 1)
                        {
                            para = paramSDO;
                        }

                        // Only when a later entry with index 0x60C2, subindex 2 holds exactly the
                        // text "253" does the remembered entry get a new value.
                        if (iIndex == 0x60C2 && iSubIndex == 2 && para != null &&
                            paramSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value == "253")
                        {
                            // Integer division. For example, a master cycle of 4000 writes "4",
                            // and 999 writes "0".
                            Int32 iValue = iMasterCycleTime / 1000;
                            para.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value = iValue.ToString();
                        }
                    }
                }
                catch
                {
                }
            }

            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
            {
                string stValue = con.HostParameterSet.GetParameter((long)ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS).Value;
                if (!string.IsNullOrEmpty(stValue))
                {
                    Int32.TryParse(stValue, out iNumOfIdn);
                }
            }

            // IDN entries follow the same layout from ETC_IDN_START_ADDRESS. Entries with IDN 1 or
            // 2 get the master cycle time unchanged.
            for (int i = 0; i < iNumOfIdn; i++)
            {
                IParameter paramIdn;
                long lAdress = ETCConstants.ETC_IDN_START_ADDRESS + i;
                paramIdn = con.HostParameterSet.GetParameter(lAdress);
                try
                {
                    if (paramIdn != null)
                    {
                        UInt32 IDN = 0;
                        // 1. IDN Sync0
                        string stValue = paramIdn.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_IDN].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            ConvertHelper.ConvertToUInt32(converter, stValue, out IDN);

                            if (IDN == 0x0001 || IDN == 0x0002)
                            {
                                paramIdn.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value = iMasterCycleTime.ToString();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Opens the slave for reading and compares its Sync0 cycle-time text with the master
        /// cycle-time text. Only on a mismatch does it reopen the slave for modification, call
        /// UpdateSlaveData and store the object.
        /// </summary>
        public void CheckData(Guid guidSlave, int nProjectHandle)
        {
            bool bCorrect = true;
            IConnector conMaster = null;
            IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidSlave);
            if (metaObject != null)
            {
                IDeviceObject deviceObject = (IDeviceObject)metaObject.Object;

                // Only the first connector of the slave device is checked and updated.
                if (deviceObject.Connectors.Count > 0)
                {
                    IConnector conSlave = deviceObject.Connectors[0];
                    //Read the master cycle time
                    conMaster = ETCHelper.GetConnectorMaster(guidSlave, nProjectHandle);

                    if (conSlave != null && conMaster != null)
                    {
                        if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME)
                            && conSlave.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                        {
                            if (conSlave.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                            {
                                // A string comparison, so equal numbers written differently also
                                // count as a mismatch.
                                if (conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_MASTER_CYCLETIME).Value !=
                                    conSlave.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLETIME).Value)
                                    bCorrect = false;
                            }
                        }
                    }
                }
            }

            // bCorrect can only become false after conMaster was found, so conMaster is non-null
            // below.
            if (!bCorrect)
            {
                metaObject = AP.Deps.ObjectMgr.GetObjectToModify(nProjectHandle, guidSlave);
                if (metaObject != null)
                {
                    //Set the same value in slave
                    IDeviceObject deviceObject = (IDeviceObject)metaObject.Object;

                    Int32 iValue = 0;
                    if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                    {
                        // A failed parse passes 0 to UpdateSlaveData.
                        Int32.TryParse(conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_MASTER_CYCLETIME).Value, out iValue);
                    }
                    UpdateSlaveData(deviceObject.Connectors[0], iValue);

                    AP.Deps.ObjectMgr.SetObject(metaObject, true, null);
                }
            }
        }

        /// <summary>
        /// Stores the expert flag as "True" or "False". When needed, it creates the product-check,
        /// vendor-check and three timeout parameters in the "General" section, seeded from the
        /// current controls. It then asks the frame to refresh its pages and re-applies expert
        /// visibility.
        /// </summary>
        private void _ckbExpert_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null)
            {
                if (conThis.HostParameterSet.Contains(ETCConstants.ETC_EXPERTSETTINGS))
                    conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_EXPERTSETTINGS).Value = _ckbExpert.Checked.ToString();
                else
                {
                    // The expert flag parameter is created with NoAccess rights and without a
                    // section. This differs from the General-section parameters below.
                    IParameter para = conThis.HostParameterSet.AddParameter((long)ETCConstants.ETC_EXPERTSETTINGS, "EnableExpertSettings",
                                                AccessRight.NoAccess, AccessRight.NoAccess, ChannelType.Standard, "std:BOOL");
                    if (para != null)
                    {
                        para.Value = _ckbExpert.Checked.ToString();
                    }

                }
                IParameterSection2 section = null;
                IParameterSet2 set = null;
                IStringTable strTable = null;

                try
                {
                    set = (IParameterSet2)conThis.HostParameterSet;
                    strTable = set.StringTable;
                }
                catch
                {
                }

                // The parameters below exist only after expert mode has been toggled at least
                // once. The single-value handlers for them only write when they already exist.
                section = SectionHelper.GetOrCreateSection(set, null, "General");
                if (section != null)
                {
                    IStringRef empty = strTable.CreateStringRef("", "", "");

                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
                    {
                        IStringRef name = strTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_PRODUCTCODECHECK);
                        IParameter para = null;
                        para = set.AddParameter((long)ETCConstants.ETC_CHECKPRODUCTID, name, empty, AccessRight.ReadWrite,
                                                AccessRight.ReadWrite, ChannelType.Standard, "std:BOOL", (IParameterSection)section);
                        if (para != null)
                        {
                            para.Value = _ckbProductID.Checked.ToString();
                        }
                    }

                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
                    {
                        IStringRef name = strTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_VENDORCODECHECK);
                        IParameter para = null;
                        para = set.AddParameter((long)ETCConstants.ETC_CHECKVENDORID, name, empty, AccessRight.ReadWrite,
                                AccessRight.ReadWrite, ChannelType.Standard, "std:BOOL", (IParameterSection)section);
                        if (para != null)
                        {
                            para.Value = _ckbVendorID.Checked.ToString();
                        }
                    }

                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
                    {
                        IStringRef name = strTable.CreateStringRef("", "", "Timeout SDO Access");
                        IParameter para = null;
                        para = set.AddParameter((long)ETCConstants.ETC_SDOTIMEOUT, name, empty, AccessRight.ReadWrite,
                                AccessRight.ReadWrite, ChannelType.Standard, "std:DWORD", (IParameterSection)section);
                        if (para != null)
                        {
                            para.Value = _numSDOAccess.Value.ToString();
                        }
                    }

                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
                    {
                        IStringRef name = strTable.CreateStringRef("", "", "Timeout Init to Preop");
                        IParameter para = null;
                        para = set.AddParameter((long)ETCConstants.ETC_INITPREOPTIMEOUT, name, empty, AccessRight.ReadWrite,
                                AccessRight.ReadWrite, ChannelType.Standard, "std:DWORD", (IParameterSection)section);
                        if (para != null)
                        {
                            para.Value = _numInitPreop.Value.ToString();
                        }
                    }

                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
                    {
                        IStringRef name = strTable.CreateStringRef("", "", "Timeout Preop to Safeop");
                        IParameter para = null;
                        para = set.AddParameter((long)ETCConstants.ETC_PREOPOPTIMEOUT, name, empty, AccessRight.ReadWrite,
                                AccessRight.ReadWrite, ChannelType.Standard, "std:DWORD", (IParameterSection)section);
                        if (para != null)
                        {
                            para.Value = _numPreopSafe.Value.ToString();
                        }
                    }

                }
                // Lets the frame rebuild its pages, because other pages may depend on the expert
                // setting.
                if (_editor != null && ConnectorEditorFrame is IParameterSetEditorFrame2)
                    ((IParameterSetEditorFrame2)ConnectorEditorFrame).UpdatePages(_editor);

                // Runs with _bReloadActive false, so the values ShowExpertSettings loads into the
                // timeout controls raise their ValueChanged handlers and are written back
                // unchanged.
                ShowExpertSettings();
            }
        }

        /// <summary>
        /// Writes the checkbox state only if the parameter already exists; the expert handler
        /// creates it.
        /// </summary>
        private void _ckbVendorID_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_CHECKVENDORID).Value = _ckbVendorID.Checked.ToString();
        }

        private void _ckbProductID_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_CHECKPRODUCTID).Value = _ckbProductID.Checked.ToString();
        }

        /// <summary>
        /// The timeout controls are limited to 0 to 100000 by ShowExpertSettings, and the value is
        /// stored as its decimal text.
        /// </summary>
        private void _numSDOAccess_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_SDOTIMEOUT).Value = _numSDOAccess.Value.ToString();
        }

        private void _numInitPreop_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_INITPREOPTIMEOUT).Value = _numInitPreop.Value.ToString();
        }

        private void _numPreopSafe_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null && conThis.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_PREOPOPTIMEOUT).Value = _numPreopSafe.Value.ToString();
        }

        /// <summary>
        /// Unlike the Sync0 checkbox, this only marks the change and re-matches presets without
        /// recomputing the Sync1 controls.
        /// </summary>
        private void _ckbSync1_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            ShowDcComboBox();
        }

        /// <summary>
        /// Switching Sync1 to factor mode starts from the Sync0 default factor when none was set.
        /// </summary>
        private void _rbSync1UnitCycle_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync1UnitCycle.Checked)
            {
                if (sSync1CycleFactor == "")
                    sSync1CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR.Replace("\'", "");
                _cbSync1UnitCycle.Text = sSync1CycleFactor;
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Clears the Sync1 cycle and shift factors so both Sync1 times are typed directly.
        /// </summary>
        private void _rbSync1UserDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync1UserDefined.Checked)
            {
                sSync1CycleFactor = "";
                sSync1ShiftFactor = string.Empty;
                _cbSync1UnitCycle.Text = sSync1CycleFactor;
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Stores the selected item's text as the Sync1 factor and re-matches presets.
        /// </summary>
        private void _cbSync1UnitCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_cbSync1UnitCycle.SelectedIndex >= 0)
            {
                sSync1CycleFactor = _cbSync1UnitCycle.Items[_cbSync1UnitCycle.SelectedIndex].ToString();
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Accepts a Sync1 cycle time only if it is nonzero and nearly a multiple of the Sync0
        /// time. With Sync0 1000, the value 3000 (remainder 0) and 3001 (remainder 1) pass, while
        /// 2500 (remainder 500) is rejected. A rejected value gets an error mark and is not
        /// written. An accepted value is written, creating the parameter if needed.
        /// </summary>
        private void _tbCycleTimeSync1_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            try
            {
                UInt32 iSync1CylceTime = (UInt32)_numCycleTimeSync1.Value;
                UInt32 iSync0CylceTime;

                // A failed parse leaves 0 for the Sync0 time. The modulo below then throws, and
                // the empty catch ends the handler without writing.
                UInt32.TryParse(sSync0CylceTime, out iSync0CylceTime);
                if (((iSync1CylceTime % iSync0CylceTime) > 1) || (iSync1CylceTime == 0))
                {
                    errorProvider.SetError(_numCycleTimeSync1, Strings.Error_Value_not_allowed);
                    return;
                }

                IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
                if (conThis != null)
                {
                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
                    {
                        sSync1CylceTime = iSync1CylceTime.ToString();
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                    }
                    else
                    {
                        // The parameter is created here if missing, and the value is written only
                        // if creation returned a parameter.
                        sSync1CylceTime = iSync1CylceTime.ToString();
                        IParameter para1 = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC1CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC1CYCLETIME, "std:DWORD");
                        if (para1 != null)
                            para1.Value = sSync1CylceTime;
                    }
                    errorProvider.SetError(_numCycleTimeSync1, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a preset's sync-manager and PDO assignments to the PDO configuration. Nothing
        /// happens when the preset lists no sync managers. Every PDO is loaded from the connector,
        /// reassigned, then saved back one by one.
        /// </summary>
        private void ChangeOversamplingData(DistributedClockItem dcSetting)
        {
            if (dcSetting.liSm.Count > 0)
            {
                System.Collections.ArrayList liPDO = new System.Collections.ArrayList();
                LoadSavePDOData loadsaveData = new LoadSavePDOData();
                IConnector conThis = this.ConnectorEditorFrame.GetConnector(ConnectorId, true);

                loadsaveData.LoadDataFromConfig(liPDO, conThis);

                foreach (PDOITEM iPdo in liPDO)
                {
                    // If any sync manager of the preset lists PDOs, every PDO is first unassigned
                    // (iSm = -1). Only the PDOs listed below get a sync manager again.
                    foreach (DistributedClockSm iSmSetting in dcSetting.liSm)
                    {
                        if (iSmSetting.liSmPdo.Count > 0)
                            iPdo.iSm = -1;
                    }
                    foreach (DistributedClockSm iSmSetting in dcSetting.liSm)
                    {
                        foreach (DistributedClockSmPdo iPDOSetting in iSmSetting.liSmPdo)
                        {
                            // A PDO is reassigned to its expected sync manager when its index lies
                            // in [iPdo, iPdo + iPdoOsFac), or when iPdoOsFac is -1 and the index
                            // equals iPdo. For example, iPdo 0x1A00 with a factor of 4 covers
                            // 0x1A00 to 0x1A03.
                            if ((iPdo.uiIndex >= iPDOSetting.iPdo && iPdo.uiIndex < (iPDOSetting.iPdo
                                    + iPDOSetting.iPdoOsFac)) || (iPDOSetting.iPdoOsFac == -1 && iPdo.uiIndex == iPDOSetting.iPdo))
                            {
                                iPdo.iSm = iPdo.iExpectedSm;
                            }
                        }
                    }
                    // Each PDO's sync manager and mapping are saved right after it is processed,
                    // using the full list for the mapping.
                    loadsaveData.SaveSMToConfig(iPdo, conThis);
                    loadsaveData.SaveMappingToConfig(liPDO, iPdo, conThis);
                }
            }
        }

        /// <summary>
        /// Applies the preset whose description equals the combo text. It sets the oversampling
        /// assignment, enable checkboxes, cyclic-unit bits, factors, times and shift factors, then
        /// recomputes Sync0, re-matches presets and validates Sync1. _bReloadActive is false here,
        /// so each control change runs its own handler along the way.
        /// </summary>
        private void _cbSelectDC_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            // Counts positions in _dcsettings, which equal combo positions because ShowDcComboBox
            // adds presets in list order.
            int iNewIndex = 0;
            foreach (DistributedClockItem dcSetting in _dcsettings)
            {
                if (dcSetting.stDescription == _cbSelectDC.Text)
                {
                    ChangeOversamplingData(dcSetting);
                    _iSelectedDCSetting = iNewIndex;
                    _ckbDCEnable.Checked = dcSetting.bDCEnabled;
                    _ckBSync0.Checked = dcSetting.bSync0Enabled;
                    _ckbSync1.Checked = dcSetting.bSync1Enabled;
                    // Bits 0x01, 0x10 and 0x20 of the preset's control byte drive the three
                    // checkboxes. This is the same encoding _ckbCyclicUnit_CheckedChanged writes
                    // and Reload reads.
                    _ckbCyclicUnit.Checked = (dcSetting.byCyclicUnitControl & 0x01) != 0;
                    _ckbLatchUnit0.Checked = (dcSetting.byCyclicUnitControl & 0x10) != 0;
                    _ckbLatchUnit1.Checked = (dcSetting.byCyclicUnitControl & 0x20) != 0;

                    // Both modes are first forced to factor mode. A preset without a factor
                    // switches back to user-defined below.
                    _rbSync1UnitCycle.Checked = true;
                    _rbSync0UnitCycle.Checked = true;
                    // Setting the text of a drop-down-list combo selects the matching item. That
                    // fires the combo's SelectedIndexChanged handler, which stores the factor
                    // string.
                    if (dcSetting.bSync0FactorSpecified)
                    {
                        if (dcSetting.iSync0Factor == 0)
                        {
                            int factor = dcSetting.iCycleTimeSync0Factor;

                            if (factor >= 0)
                                _cbSync0UnitCycle.Text = "x " + factor.ToString();
                            else
                                _cbSync0UnitCycle.Text = "/ " + (-1 * factor).ToString();
                        }
                        else
                            _cbSync0UnitCycle.Text = "x " + dcSetting.iSync0Factor.ToString();
                    }
                    else
                    {
                        _rbSync0UserDefined.Checked = true;
                        // Raw preset times are shown divided by 1000 with integer division, so
                        // 2000000 gives 2000.
                        _numCycleTimeSync0.Text = (dcSetting.iSync0Factor / 1000).ToString();
                    }
                    if (dcSetting.bSync1FactorSpecified)
                    {
                        if (dcSetting.iSync1Factor == 0)
                        {
                            int factor = dcSetting.iCycleTimeSync1Factor;

                            if (factor > 0)
                                _cbSync1UnitCycle.Text = "x " + factor.ToString();
                            else
                                _cbSync1UnitCycle.Text = "/ " + (-1 * factor).ToString();
                        }
                        else
                            _cbSync1UnitCycle.Text = "x " + dcSetting.iSync1Factor.ToString();
                    }
                    else
                    {
                        _rbSync1UserDefined.Checked = true;
                        _numCycleTimeSync1.Text = (dcSetting.iSync1Factor / 1000).ToString();
                    }

                    // A preset shift time without a factor is typed into the control and clears
                    // the shift factor. With a factor, the shift is later derived by
                    // UpdateControlsSync0.
                    if (!dcSetting.bShiftTime0FactorSpecified)
                    {
                        _numShiftTime0.Text = (dcSetting.iShiftTimeSync0 / 1000).ToString();
                        sSync0ShiftFactor = string.Empty;
                    }
                    else
                    {
                        int factor = dcSetting.iShiftTimeSync0Factor;
                        if (factor > 0)
                        {
                            sSync0ShiftFactor = "x " + factor.ToString();
                        }
                        else
                            sSync0ShiftFactor = "/ " + (-1 * factor).ToString();
                    }

                    if (!dcSetting.bShiftTime1FactorSpecified)
                    {
                        _numShiftTime1.Text = (dcSetting.iShiftTimeSync1 / 1000).ToString();
                        sSync1ShiftFactor = string.Empty;
                    }
                    else
                    {
                        int factor = dcSetting.iShiftTimeSync1Factor;
                        if (factor > 0)
                        {
                            sSync1ShiftFactor = "x " + factor.ToString();
                        }
                        else
                            sSync1ShiftFactor = "/ " + (-1 * factor).ToString();
                    }

                    // Recomputes Sync0, re-matches presets, then runs the Sync1 cycle-time check
                    // and write directly.
                    UpdateControlsSync0();
                    ShowDcComboBox();
                    _tbCycleTimeSync1_TextChanged(sender, e);
                }
                iNewIndex++;
            }
            // Marks the change even when no preset matched the text.
            SetProjectChange();
        }
        /// <summary>
        /// The shift time has no parameter handler of its own. It is written by Save after
        /// SetProjectChange flags the page.
        /// </summary>
        private void _tbShiftTime0_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            ShowDcComboBox();
        }

        private void _tbShiftTime1_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            ShowDcComboBox();
        }
        #endregion

        #region IEditorPageAppearance members

        // IEditorPageAppearance members
        public System.Drawing.Icon Icon
        {
            get
            {
                // The page provides no icon.
                return null;
            }
        }

        /// <summary>
        /// The name of the page shown to the user
        /// </summary>
        public string PageName
        {
            get
            {
                return Strings.EtherCATSlavePageName;
            }
        }
        /// <summary>
        /// A string that identifies this page.
        /// This may be used by sub editors to manage
        /// existing parameter pages (double instances).
        /// Should refer to the class name and
        /// should be unique in this namespace.
        /// </summary>
        public string PageIdentifier
        {
            // A fixed identifier, independent of the localized PageName.
            get { return "EthercatSlaveEditorPage"; }
        }
        #endregion
        #region Expert and Diagnosis
        internal EthercatSlaveConnectorEditor Editor
        {
            get
            {
                return _editor;
            }
            set
            {
                _editor = value;
            }
        }
        /// <summary>
        /// Sizes the watch array to _varname and builds the prefix from the associated device's
        /// name. It then creates a watch for each name after index 0. For example, device "Drive1"
        /// watches "Drive1.m_wSlaveStateAct". Without a device, no watches are created.
        /// </summary>
        public void PrepareWatchParameter()
        {
            string stPrefix = string.Empty;

            _numVars = _varname.Length;
            // Existing watches are kept in a correctly sized array. CreateWatchParameter releases
            // each slot before refilling it.
            if (_ovr == null || _ovr.Length != _numVars)
                _ovr = new IOnlineVarRef[_numVars];

            IDeviceObject device = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            if (device != null)
            {
                stPrefix = device.MetaObject.Name + ".";
            }
            if (stPrefix != string.Empty)
            {
                for (int i = 1; i < _numVars; i++)
                {
                    CreateWatchParameter(stPrefix, i);
                }
            }
        }

        /// <summary>
        /// Replaces the watch in one slot. The old one is detached and released, the variable is
        /// resolved in the primary project's active application, and a new watch is created.
        /// OnOvrChanged runs once at once to show the current value. With no primary project, the
        /// slot is left untouched.
        /// </summary>
        private void CreateWatchParameter(string stFBName, int nIndex)
        {
            Guid guid;
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                guid = project.ActiveApplication;
                if (_ovr[nIndex] != null)
                {
                    _ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                    _ovr[nIndex].Release();
                    _ovr[nIndex] = null;
                }
                IVarRef varReference = null;
                try
                {
                    varReference = AP.Deps.LanguageModelMgr.GetVarReference(guid, stFBName + _varname[nIndex]);
                    _ovr[nIndex] = AP.Deps.OnlineMgr.CreateWatch(varReference);
                    _ovr[nIndex].Changed += new OnlineVarRefEventHandler(OnOvrChanged);
                    // Shows the value immediately instead of waiting for the first change event.
                    this.OnOvrChanged(_ovr[nIndex]);
                }
                catch
                {
                    // On any failure the slot is cleaned up and left null, so later loops skip it.
                    if (_ovr[nIndex] != null)
                    {
                        _ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                        _ovr[nIndex].Release();
                        _ovr[nIndex] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the slave-state text when a watched variable changes. An invalid watch shows its
        /// state in angle brackets. A valid UInt16 value is reduced to its low four bits and mapped
        /// to a state name, and any other value shows an empty text.
        /// </summary>
        private void OnOvrChanged(IOnlineVarRef varRef)
        {
            for (int i = 1; i < _numVars; i++)
            {
                if (varRef == _ovr[i])
                {
                    if (varRef.State != VarRefState.Valid)
                    {
                        _tbSlaveState.Text = "< " + varRef.State.ToString() + " >";
                    }
                    else
                    {
                        int nValue = 0;
                        // Values of any other type leave nValue at 0, which falls to the default
                        // case.
                        if (varRef.Value.GetType() == typeof(UInt16))
                        {
                            nValue = (UInt16)varRef.Value;
                        }
                        // Only bits 0 to 3 are kept. For example, 0x0012 becomes 2 and shows the
                        // preoperational text.
                        nValue = nValue & 0x000f;
                        switch (nValue)
                        {

                            case 1:
                                _tbSlaveState.Text = Strings.OperationMode_Init;
                                break;
                            case 2:
                                _tbSlaveState.Text = Strings.OperationMode_Preoperational;
                                break;
                            case 3:
                                _tbSlaveState.Text = Strings.OperationMode_BootStrap;
                                break;
                            case 4:
                                _tbSlaveState.Text = Strings.OperationMode_SafeOperational;
                                break;
                            case 8:
                                _tbSlaveState.Text = Strings.OperationMode_Operational;
                                break;
                            default:
                                _tbSlaveState.Text = "";
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the watches whenever the operating state changes.
        /// </summary>
        private void OnOperatingChange(object sender, OnlineEventArgs e)
        {
            this.PrepareWatchParameter();
        }

        /// <summary>
        /// Clears the slave state when the application reports an empty state, and ignores unknown
        /// applications.
        /// </summary>
        private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
        {
            IOnlineApplication online = AP.Deps.OnlineMgr.GetApplication(e.GuidObject);
            if (online == null)
            {
                return;
            }
            if (online.ApplicationState == ApplicationState.Empty)
            {
                this._tbSlaveState.Text = string.Empty;
            }
        }

        /// <summary>
        /// Computes the slave's auto-address offset from its object and project, then prepares the
        /// watches. Reload calls this inside a try block, so failures there do not stop loading.
        /// </summary>
        private void SetupWatchParameters()
        {
            IMetaObject m = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject;
            if (m != null)
            {
                _iSlaveOffset = ETCHelper.CalculateAutoAddress(m.ObjectGuid, m.ProjectHandle);
                PrepareWatchParameter();
            }
        }
        #endregion

        #region Load/Save
        /// <summary>
        /// Reload all data
        /// </summary>
        public void Reload()
        {
            // Setup range of values
            _numAutoIncAdr.Minimum = (decimal)-65535;
            // The numeric ranges are set before any value is loaded. Values outside a range throw
            // on assignment, which is why several assignments below sit in try blocks.
            // Auto-increment addresses run from -65535 to 0, and shift times cover the Int32
            // range.
            _numAutoIncAdr.Maximum = (decimal)0;
            _numETCAdr.Minimum = (decimal)0;
            _numETCAdr.Maximum = (decimal)65535;
            _numCycleTimeSync0.Minimum = (decimal)0;
            _numCycleTimeSync0.Maximum = (decimal)4294967295;
            _numCycleTimeSync1.Minimum = (decimal)0;
            _numCycleTimeSync1.Maximum = (decimal)4294967295;
            _numShiftTime0.Minimum = (decimal)-2147483648;
            _numShiftTime0.Maximum = (decimal)2147483647;
            _numShiftTime1.Minimum = (decimal)-2147483648;
            _numShiftTime1.Maximum = (decimal)2147483647;

            // From here until the end of Reload the change handlers are inert. The connector is
            // opened read-only, and the method returns early without a connector.
            _bReloadActive = true;

            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, false);
            if (conThis == null)
                return;
            try
            {
                SetupWatchParameters();
            }
            catch
            {
            }

            // Both factor lists are rebuilt on every Reload, so presets from the current device
            // description replace earlier ones.
            _cbSync0UnitCycle.Items.Clear();
            _cbSync1UnitCycle.Items.Clear();

            List<IDistributedClockFactor> allFactors = new List<IDistributedClockFactor>();
            List<IDistributedClockFactor> sync0IdentNo1 = new List<IDistributedClockFactor>();

            // Standard Sync0 factors
            allFactors.Add(new IDistributedClockFactor(16, "x 16"));
            // Sync0 offers sixteen standard factors: multiplications and divisions by 1, 2, 3, 4,
            // 5, 8, 10 and 16.
            allFactors.Add(new IDistributedClockFactor(10, "x 10"));
            allFactors.Add(new IDistributedClockFactor(8, "x 8"));
            allFactors.Add(new IDistributedClockFactor(5, "x 5"));
            allFactors.Add(new IDistributedClockFactor(4, "x 4"));
            allFactors.Add(new IDistributedClockFactor(3, "x 3"));
            allFactors.Add(new IDistributedClockFactor(2, "x 2"));
            allFactors.Add(new IDistributedClockFactor(1, "x 1"));
            allFactors.Add(new IDistributedClockFactor(-16, "/ 16"));
            allFactors.Add(new IDistributedClockFactor(-10, "/ 10"));
            allFactors.Add(new IDistributedClockFactor(-8, "/ 8"));
            allFactors.Add(new IDistributedClockFactor(-5, "/ 5"));
            allFactors.Add(new IDistributedClockFactor(-4, "/ 4"));
            allFactors.Add(new IDistributedClockFactor(-3, "/ 3"));
            allFactors.Add(new IDistributedClockFactor(-2, "/ 2"));
            allFactors.Add(new IDistributedClockFactor(-1, "/ 1"));

            // Standard Sync1 factors
            for (int i = 1; i <= 1024; ++i)
            {
                // Sync1 offers every multiplication from "x 1" to "x 1024".
                string value = "x " + i.ToString();
                sync0IdentNo1.Add(new IDistributedClockFactor(i, value));
            }

            // Preset factors not already in the lists are added with the same text rules used
            // elsewhere. A zero factor field falls back to the signed cycle-time factor, where
            // negative values mean division.
            if (_editor.XmlHelper.HasDistributedClock())
            {
                _dcsettings = _editor.XmlHelper.DistributedClockSettings;

                foreach (DistributedClockItem dcsetting in _dcsettings)
                {
                    string value = string.Empty;
                    IDistributedClockFactor distributedClockFactor;

                    if (dcsetting.bSync0FactorSpecified)
                    {
                        if (dcsetting.iSync0Factor == 0)
                        {
                            int factor = dcsetting.iCycleTimeSync0Factor;
                        
                            if (factor >= 0)
                                value = "x " + factor.ToString();
                            else
                                value = "/ " + (-1 * factor).ToString();
                            distributedClockFactor = new IDistributedClockFactor(factor, value);
                        }
                        else
                        {
                            value = "x " + dcsetting.iSync0Factor.ToString();
                            distributedClockFactor = new IDistributedClockFactor(dcsetting.iSync0Factor, value);
                        }

                        if (!allFactors.Contains(distributedClockFactor))
                            allFactors.Add(distributedClockFactor);
                    }

                    if (dcsetting.bSync1FactorSpecified)
                    {
                        if (dcsetting.iSync1Factor == 0)
                        {
                            int factor = dcsetting.iCycleTimeSync1Factor;

                            if (factor >= 0)
                                value = "x " + factor.ToString();
                            else
                                value = "/ " + (-1 * factor).ToString();
                            distributedClockFactor = new IDistributedClockFactor(factor, value);
                        }
                        else
                        {
                            value = "x " + dcsetting.iSync1Factor.ToString();
                            distributedClockFactor = new IDistributedClockFactor(dcsetting.iSync1Factor, value);
                        }

                        if (!sync0IdentNo1.Contains(distributedClockFactor))
                            sync0IdentNo1.Add(distributedClockFactor);
                    }
                }
            }

            // Sorted before being added, so the combo order follows IDistributedClockFactor's
            // comparison.
            allFactors.Sort();
            _cbSync0UnitCycle.Items.AddRange(allFactors.ToArray());

            sync0IdentNo1.Sort();
            _cbSync1UnitCycle.Items.AddRange(sync0IdentNo1.ToArray());

            string stParameterValue;

            // An empty stored address leaves the control as it was.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_PHYSADRPARAADR).Value;
                if (stParameterValue.Length != 0)
                {
                    _numETCAdr.Text = stParameterValue;
                }
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_AUTOINCPARAADR))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_AUTOINCPARAADR).Value;
                if (stParameterValue.Length != 0)
                {
                    // The auto-increment address is stored unsigned and read back as a signed
                    // value. For example, "4294967293" becomes -3. A value outside -65535 to 0 is
                    // ignored by the empty catch.
                    UInt32 uiValue = 0;
                    UInt32.TryParse(stParameterValue, out uiValue);
                    int iValue = (int)uiValue;
                    try
                    {
                        _numAutoIncAdr.Value = iValue;
                    }
                    catch
                    {
                    }
                }
            }

            // Both "1" and any case of "true" count as enabled. An empty value unchecks the box.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_ENABLE))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_ENABLE).Value;
                if (stParameterValue.Length != 0)
                {
                    if (stParameterValue == "1" || stParameterValue.ToLowerInvariant() == "true")
                    {
                        _ckbDCEnable.Checked = true;
                    }
                    else
                        _ckbDCEnable.Checked = false;
                }
                else
                    _ckbDCEnable.Checked = false;
            }

            // A missing factor parameter falls back to the default Sync0 factor, for Sync1 as
            // well.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
            {
                sSync0CycleFactor = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value;
            }
            else
            {
                sSync0CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR;
            }
            // Save stores factors wrapped in single quotes. For example, a stored "'x 2'" becomes
            // "x 2" here.
            sSync0CycleFactor = sSync0CycleFactor.Replace("\'", "");

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
            {
                sSync1CycleFactor = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value;
            }
            else
            {
                sSync1CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR;
            }
            sSync1CycleFactor = sSync1CycleFactor.Replace("\'", "");

            // A missing shift-factor parameter leaves the previous string in place rather than
            // clearing it.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
            {
                sSync0ShiftFactor = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0SHIFTFACTOR).Value;
                sSync0ShiftFactor = sSync0ShiftFactor.Replace("\'", "");
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
            {
                sSync1ShiftFactor = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1SHIFTFACTOR).Value;
                sSync1ShiftFactor = sSync1ShiftFactor.Replace("\'", "");
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
            {
                sSync0CylceTime = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLETIME).Value;
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
            {
                sSync1CylceTime = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLETIME).Value;
            }

            // Shift times are stored unsigned and reinterpreted as Int32. For example,
            // "4294966796" becomes -500.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME))
            {
                UInt32 uiValue = 0;
                UInt32.TryParse(conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0SHIFTTIME).Value, out uiValue);
                int iValue = (int)uiValue;
                try
                {
                    _numShiftTime0.Value = iValue;
                }
                catch
                {
                }
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME))
            {
                UInt32 uiValue = 0;
                UInt32.TryParse(conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1SHIFTTIME).Value, out uiValue);
                int iValue = (int)uiValue;
                try
                {
                    _numShiftTime1.Value = iValue;
                }
                catch
                {
                }
            }

            // Same rule as the DC enable flag: "1" or "true" in any case checks the box.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC0))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC0).Value;
                if (stParameterValue.Length != 0)
                {
                    if (stParameterValue == "1" || stParameterValue.ToLowerInvariant() == "true")
                    {
                        _ckBSync0.Checked = true;
                    }
                    else
                        _ckBSync0.Checked = false;
                }
                else
                    _ckBSync0.Checked = false;
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC1))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC1).Value;
                if (stParameterValue.Length != 0)
                {
                    if (stParameterValue == "1" || stParameterValue.ToLowerInvariant() == "true")
                    {
                        _ckbSync1.Checked = true;
                    }
                    else
                        _ckbSync1.Checked = false;
                }
                else
                    _ckbSync1.Checked = false;
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_EXPERTSETTINGS))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_EXPERTSETTINGS).Value;

                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    // Matches the "True" and "False" text written by _ckbExpert_CheckedChanged,
                    // without regard to case.
                    _ckbExpert.Checked = (string.Compare(stParameterValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }

            // Restores the preset index that ShowDcComboBox prefers among several matches. A
            // failed parse sets it to 0.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SETTING))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SETTING).Value;
                if (!string.IsNullOrEmpty(stParameterValue))
                {
                    Int32.TryParse(stParameterValue, out _iSelectedDCSetting);
                }
            }

            // The stored byte uses the same bit layout as the handler that writes it: 0x01 for the
            // cyclic unit, 0x10 and 0x20 for the two latch units.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_CYCLICUNITCONTROL))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_CYCLICUNITCONTROL).Value;
                if (!string.IsNullOrEmpty(stParameterValue))
                {
                    byte value = 0;
                    byte.TryParse(stParameterValue, out value);
                    _ckbCyclicUnit.Checked = (value & 0x01) != 0;
                    _ckbLatchUnit0.Checked = (value & 0x10) != 0;
                    _ckbLatchUnit1.Checked = (value & 0x20) != 0;
                }

            }

            // The master connector supplies the cycle time shown in _tbCycleTime, which is the
            // base for all derived Sync times, and the auto-configuration bit.
            IConnector conMaster = null;
            if (_editor != null)
                conMaster = _editor.GetConnectorMaster();
            if (conMaster != null)
            {
                IParameter para = conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_MASTER_CYCLETIME);
                if (para != null)
                    _tbCycleTime.Text = para.Value;

                IParameter paraAutoconfig = conMaster.HostParameterSet.GetParameter((long)ETCConstants.ETC_AUTOCONFIG);
                if (paraAutoconfig != null)
                {
                    int iValue;

                    Int32.TryParse(paraAutoconfig.Value, out iValue);
                    _bAutoConfig = ((iValue & 0x01) != 0);
                }

                if (_bAutoConfig)
                {
                    try
                    {
                        _numETCAdr.Enabled = false;
                        // With auto configuration, both addresses are computed and locked. For
                        // example, an offset of 2 gives 1003 and -2.
                        _numETCAdr.Value = _iSlaveOffset + 1001;
                        _numAutoIncAdr.Enabled = false;
                        _numAutoIncAdr.Value = -_iSlaveOffset;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    _numETCAdr.Enabled = true;
                    _numAutoIncAdr.Enabled = true;
                }
            }

            // The diagnosis panel follows the editor's online flag at load time. The login and
            // logout handlers update it later.
            if (_editor != null && _editor.IsOnline)
            {
                _panelDiagnosis.Visible = true;
            }
            else
            {
                _panelDiagnosis.Visible = false;
            }

            // The station-alias group is used only when the device description gives a nonzero
            // alias, and is disabled otherwise.
            if (_editor.XmlHelper.StationAlias != 0)
            {
                _numStationAlias.Minimum = 0;
                _numStationAlias.Maximum = 0xFFFF;

                ushort aliasValue;
                // The parameter's download flag drives both the checkbox and the numeric field.
                IParameter stationAlias = this.GetStationAliasParameter(false);
                if (stationAlias != null)
                {
                    _ckbStationAlias.Checked = stationAlias.Download;
                    _numStationAlias.Enabled = stationAlias.Download;
                    UInt16.TryParse(stationAlias.Value, out aliasValue);
                }
                else
                {
                    _numStationAlias.Enabled = false;
                    // Without a stored alias, the EtherCAT address is proposed and the field stays
                    // disabled.
                    aliasValue = (UInt16)_numETCAdr.Value;
                }
                // Alias values outside 0 to 0xFFFF are ignored by the empty catch.
                try
                {
                    _numStationAlias.Value = aliasValue;
                }
                catch
                {

                }
            }
            else
                _grpStationAlias.Enabled = false;

            // Applies expert visibility and loads the expert parameters while handlers are still
            // inert. The flag is then cleared.
            ShowExpertSettings();

            _bReloadActive = false;
        }

        /// <summary>
        /// Show all expert settings.
        /// </summary>
        private void ShowExpertSettings()
        {
            //Show the Label
            _lblInit.Visible = _ckbExpert.Checked;
            // Every expert-only label, group, panel and control is shown exactly when the expert
            // checkbox is set.
            _lblPreop.Visible = _ckbExpert.Checked;
            _lblSDO.Visible = _ckbExpert.Checked;
            _lblms1.Visible = _ckbExpert.Checked;
            _lblms2.Visible = _ckbExpert.Checked;
            _lblms3.Visible = _ckbExpert.Checked;

            //Show the textbox group and combo box and panel
            _gbStartCheck.Visible = _ckbExpert.Checked;
            _gBTimeouts.Visible = _ckbExpert.Checked;
            _gbCyclicUnitControl.Visible = _ckbExpert.Checked;
            _grpStationAlias.Visible = _ckbExpert.Checked;
            _panelExpert.Visible = _ckbExpert.Checked;

            //Hide the CheckBox
            _ckbProductID.Visible = _ckbExpert.Checked;
            _ckbVendorID.Visible = _ckbExpert.Checked;

            //Hide the textbox
            _numInitPreop.Visible = _ckbExpert.Checked;
            _numPreopSafe.Visible = _ckbExpert.Checked;
            _numSDOAccess.Visible = _ckbExpert.Checked;

            // Set the range of numeric updown controls
            _numInitPreop.Minimum = (decimal)0;
            _numInitPreop.Maximum = (decimal)100000;
            _numPreopSafe.Minimum = (decimal)0;
            _numPreopSafe.Maximum = (decimal)100000;
            _numSDOAccess.Minimum = (decimal)0;
            _numSDOAccess.Maximum = (decimal)100000;

            // Reads the check flags and timeouts from a read-only connector. ShowExpertSettings
            // runs both from Reload and from the expert handler.
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, false);
            string stParameterValue;

            // The check flags change only when the stored text is non-empty. "TRUE" in any case
            // checks the box.
            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_CHECKPRODUCTID).Value;
                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    _ckbProductID.Checked = (string.Compare(stParameterValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_CHECKVENDORID).Value;
                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    _ckbVendorID.Checked = (string.Compare(stParameterValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_SDOTIMEOUT).Value;
                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    UInt64 value;
                    // A failed parse gives 0. Values above 100000 are outside the control range
                    // and throw on assignment.
                    UInt64.TryParse(stParameterValue, out value);
                    _numSDOAccess.Value = value;
                }
            }
            else
            {
                // Without stored parameters the timeouts default to 1000, 3000 and 10000.
                _numSDOAccess.Value = 1000;
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_INITPREOPTIMEOUT).Value;
                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    UInt64 value;
                    UInt64.TryParse(stParameterValue, out value);
                    _numInitPreop.Value = value;
                }
            }
            else
            {
                _numInitPreop.Value = 3000;
            }

            if (conThis.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
            {
                stParameterValue = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_PREOPOPTIMEOUT).Value;
                if (stParameterValue != null && stParameterValue.Length != 0)
                {
                    UInt64 value;
                    UInt64.TryParse(stParameterValue, out value);
                    _numPreopSafe.Value = value;
                }
            }
            else
            {
                _numPreopSafe.Value = 10000;
            }

            // The preset combo is usable only when the device description has presets.
            if (_editor.XmlHelper.HasDistributedClock())
            {
                _cbSelectDC.Enabled = true;
                ShowDcComboBox();
            }
            else
            {
                _cbSelectDC.Enabled = false;
            }

            // The Sync groups and the DC enable box can be edited only in expert mode.
            _grpSync0.Enabled = _ckbExpert.Checked;
            _grpSync1.Enabled = _ckbExpert.Checked;
            _ckbDCEnable.Enabled = _ckbExpert.Checked;
            // Recomputes Sync0 and re-matches presets after the expert state has settled.
            UpdateControlsSync0();
            ShowDcComboBox();
        }

        /// <summary>
        /// saves all parameter from CONNECTOR to page's fields.Save the current values of the settings
        /// of the Ethercat-Device to the Project.
        /// </summary>
        public void Save(bool bCommit)
        {
            // Writes the distributed-clock state only on a commit after SetProjectChange. The DC
            // and Sync0 enable parameters are read without a Contains check, so they must already
            // exist. Everything else is created on demand.
            if (bCommit && _bChange)
            {
                _bChange = false;
                IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
                if (conThis != null)
                {
                    IParameter param = null;
                    if (_ckbDCEnable.Checked)
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_ENABLE).Value = "1";
                    else
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_ENABLE).Value = "0";

                    if (_ckBSync0.Checked)
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC0).Value = "1";
                    else
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC0).Value = "0";

                    // The Sync1 enable parameter is created when missing and written with "1" or
                    // "0".
                    if (!conThis.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC1))
                    {
                        param = CreateSyncParameter(conThis, ETCConstants.ETC_ENABLE_SYNC1, ETCConstants.ETC_NAME_DC_SYNC1_ENABLE, "std:BOOL");

                        if (param != null)
                        {
                            if (_ckbSync1.Checked)
                                param.Value = "1";
                            else
                                param.Value = "0";
                        }
                    }
                    else
                    {
                        if (_ckbSync1.Checked)
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC1).Value = "1";
                        else
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_ENABLE_SYNC1).Value = "0";
                    }

                    // Shift times are stored as unsigned text. For example, -500 is written as
                    // "4294966796", and Reload turns it back into -500.
                    Int32 iValue = (int)_numShiftTime0.Value;
                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME))
                    {
                        param = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0SHIFTTIME);
                    }
                    else
                    {
                        param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC0SHIFTTIME,
                                                                   ETCConstants.ETC_NAME_DC_SYNC0SHIFTTIME, "std:DWORD");
                    }

                    if (param != null)
                    {
                        UInt32 tmp = (UInt32)iValue;
                        param.Value = tmp.ToString();
                    }

                    iValue = (int)_numShiftTime1.Value;
                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME))
                    {
                        param = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1SHIFTTIME);
                    }
                    else
                    {
                        param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC1SHIFTTIME,
                                                                   ETCConstants.ETC_NAME_DC_SYNC1SHIFTTIME, "std:DWORD");
                    }

                    if (param != null)
                    {
                        UInt32 tmp = (UInt32)iValue;
                        param.Value = tmp.ToString();
                    }

                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SETTING))
                    {
                        param = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SETTING);
                    }
                    else
                    {
                        // The preset index parameter is created without a section and excluded
                        // from download.
                        param = conThis.HostParameterSet.AddParameter((long)ETCConstants.ETC_DC_SETTING, "DCSetting",
                                                    AccessRight.NoAccess, AccessRight.NoAccess, ChannelType.Standard, "std:WORD");
                        if (param != null && param is IParameter5)
                        {
                            ((param as IParameter5) as IParameter4).SetDownload(false);
                        }
                    }
                    if (param != null)
                    {
                        // -1 is written when no preset was applied.
                        param.Value = _iSelectedDCSetting.ToString();
                    }

                    // Factors are wrapped in single quotes, which Reload strips again.
                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value = "\'" + sSync0CycleFactor + "\'";
                    else
                    {
                        param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC0CYCLEFACTOR,
                                                                 ETCConstants.ETC_NAME_DC_SYNC0_FACTOR, "std:STRING");
                        if (param != null)
                        {
                            param.Value = "\'" + sSync0CycleFactor + "\'";
                        }
                    }

                    if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
                        conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value = "\'" + sSync1CycleFactor + "\'";
                    else
                    {
                        param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC1CYCLEFACTOR,
                                                                 ETCConstants.ETC_NAME_DC_SYNC1_FACTOR, "std:STRING");
                        if (param != null)
                        {
                            param.Value = "\'" + sSync1CycleFactor + "\'";
                        }
                    }

                    // A shift factor is written quoted, and a new shift-factor parameter is
                    // excluded from download. An empty factor removes the parameter so Reload does
                    // not bring it back.
                    if (!string.IsNullOrEmpty(sSync0ShiftFactor))
                    {
                        if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC0SHIFTFACTOR).Value = "\'" + sSync0ShiftFactor + "\'";
                        else
                        {
                            param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC0SHIFTFACTOR,
                                                                     ETCConstants.ETC_NAME_DC_SHIFT0_FACTOR, "std:STRING");
                            if (param != null)
                            {
                                if (param is IParameter5)
                                {
                                    ((param as IParameter5) as IParameter4).SetDownload(false);
                                }
                                param.Value = "\'" + sSync0ShiftFactor + "\'";
                            }
                        }
                    }
                    else if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
                        conThis.HostParameterSet.RemoveParameter((long)ETCConstants.ETC_DC_SYNC0SHIFTFACTOR);

                    if (!string.IsNullOrEmpty(sSync1ShiftFactor))
                    {
                        if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
                            conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_SYNC1SHIFTFACTOR).Value = "\'" + sSync1ShiftFactor + "\'";
                        else
                        {
                            param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_SYNC1SHIFTFACTOR,
                                                                     ETCConstants.ETC_NAME_DC_SHIFT1_FACTOR, "std:STRING");
                            if (param != null)
                            {
                                if (param is IParameter5)
                                {
                                    ((param as IParameter5) as IParameter4).SetDownload(false);
                                }
                                param.Value = "\'" + sSync1ShiftFactor + "\'";
                            }
                        }
                    }
                    else if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
                        conThis.HostParameterSet.RemoveParameter((long)ETCConstants.ETC_DC_SYNC1SHIFTFACTOR);
                }
            }
        }

        /// <summary>
        /// Writes the typed EtherCAT address text directly, assuming the address parameter exists.
        /// </summary>
        private void _tbETCAdr_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null)
            {
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_PHYSADRPARAADR).Value = _numETCAdr.Text;
            }
        }

        private void _tbAutoIncAdr_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            // Converts the signed auto-increment address to its unsigned form. For example, -3 is
            // stored as "4294967293".
            UInt32 uiAutoAdr = (UInt32)(int)_numAutoIncAdr.Value;

            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, true);
            if (conThis != null)
            {
                conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_AUTOINCPARAADR).Value = uiAutoAdr.ToString();
            }
        }
        #endregion

        #region Station alias
        /// <summary>
        /// Enabling the field always follows the checkbox. Outside a reload, the parameter is
        /// created if needed, its download flag is set to the checkbox, and the current alias is
        /// written.
        /// </summary>
        private void _ckbStationAlias_CheckedChanged(object sender, EventArgs e)
        {
            _numStationAlias.Enabled = _ckbStationAlias.Checked;

            if (!_bReloadActive)
            {
                IParameter4 para = this.GetStationAliasParameter(true) as IParameter4;
                if (para != null)
                {
                    para.SetDownload(_ckbStationAlias.Checked);
                    para.Value = _numStationAlias.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the alias outside a reload, creating the parameter if needed.
        /// </summary>
        private void _numStationAlias_ValueChanged(object sender, EventArgs e)
        {
            if (!_bReloadActive)
            {
                IParameter para = this.GetStationAliasParameter(true);
                if (para != null)
                {
                    para.Value = _numStationAlias.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Returns the station-alias parameter. With bModify it opens the connector for
        /// modification and creates the parameter in the "General" section when missing. Without
        /// bModify it returns null when the parameter is absent.
        /// </summary>
        private IParameter GetStationAliasParameter(bool bModify)
        {
            IConnector conThis = _ParentFrame.GetConnector(ConnectorId, bModify);
            if (conThis != null)
            {
                if (conThis.HostParameterSet.Contains(ETCConstants.ETC_STATIONALIAS))
                    return conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_STATIONALIAS);
                else
                {
                    if (bModify)
                    {
                        IParameterSection2 section = null;
                        IParameterSet2 set = null;
                        IStringTable strTable = null;

                        try
                        {
                            set = (IParameterSet2)conThis.HostParameterSet;
                            strTable = set.StringTable;
                        }
                        catch
                        {
                        }

                        // The new parameter is a read-write WORD with the alias description as its
                        // name and an empty description.
                        section = SectionHelper.GetOrCreateSection(set, null, "General");
                        if (section != null)
                        {
                            IStringRef empty = strTable.CreateStringRef("", "", "");
                            IStringRef name = strTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_STATIONALIAS);

                            return set.AddParameter((long)ETCConstants.ETC_STATIONALIAS, name, empty, AccessRight.ReadWrite,
                                                    AccessRight.ReadWrite, ChannelType.Standard, "std:WORD", (IParameterSection)section);
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Shared by all three cyclic-unit checkboxes. It rebuilds the whole byte from their states
        /// and writes it, creating the parameter if needed.
        /// </summary>
        private void _ckbCyclicUnit_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector conThis = ConnectorEditorFrame.GetConnector(this.ConnectorId, true);
            if (conThis != null)
            {
                IParameter param = null;

                if (conThis.HostParameterSet.Contains(ETCConstants.ETC_DC_CYCLICUNITCONTROL))
                {
                    param = conThis.HostParameterSet.GetParameter((long)ETCConstants.ETC_DC_CYCLICUNITCONTROL);
                }
                else
                {
                    param = CreateSyncParameter(conThis, ETCConstants.ETC_DC_CYCLICUNITCONTROL,
                                                                   ETCConstants.ETC_NAME_DC_CYCLICUNITCONTROL, "std:BYTE");
                }

                if (param != null)
                {
                    // For example, with all three boxes checked the byte is 0x01 | 0x10 | 0x20 =
                    // 0x31 and is stored as "49".
                    byte iValue = 0;
                    if (_ckbCyclicUnit.Checked)
                        iValue |= 0x01;
                    if (_ckbLatchUnit0.Checked)
                        iValue |= 0x10;
                    if (_ckbLatchUnit1.Checked)
                        iValue |= 0x20;
                    param.Value = iValue.ToString();
                }
            }
        }
    }

}
