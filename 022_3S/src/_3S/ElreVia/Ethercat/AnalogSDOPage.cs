/*
 * Edits the analog-input settings of an EtherCAT slave, one channel at a time for eight channels,
 * plus two device-wide values. Reload reads the device's SDO items (IDNs for Sercos devices)
 * through XMLFileHelper. ShowSDOList and GetValue then sort the items into per-channel hashtables
 * keyed by parameter id, a global table, and channel-0 range limits. The channel radio buttons
 * move values between those tables and one shared set of controls: checking a channel fills the
 * controls, and unchecking it writes them back. Save writes the controls back, copies the tables
 * into the SDO list through SaveSDOList and SetValue, stores the configuration, and then assigns
 * each channel's input PDO to match its data format.
 */
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using _3S.ElreVia.DeviceEditor;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    public partial class AnalogSDOPage : UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Frame that supplies connectors and the associated device object. It is set through
        /// ConnectorEditorFrame, which also hooks the frame's parameter-change event.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame;
        /// <summary>
        /// Connector id passed to every GetConnector call made on the frame.
        /// </summary>
        private int _ConnectorId;
        /// <summary>
        /// Device object read in Reload and wrapped by _helper for that reload.
        /// </summary>
        private IDeviceObject _readdevice;
        /// <summary>
        /// Set by SetProjectChange when an edit should be committed. Save acts only while it is
        /// true and clears it before writing.
        /// </summary>
        private bool _bChanged;
        /// <summary>
        /// Owning connector editor. Reload uses its XmlHelper to detect Sercos and to build the
        /// object directory, so it must be assigned before the first Reload.
        /// </summary>
        private EthercatSlaveConnectorEditor _editor;
        /// <summary>
        /// Queued by a frame parameter change. The next Paint runs Reload and clears it, and
        /// several edit handlers clear it to drop a pending reload.
        /// </summary>
        private bool _bReload;
        /// <summary>
        /// True only while Reload runs. Change handlers return early and SetProjectChange records
        /// nothing, so filling controls from the tables does not count as an edit.
        /// </summary>
        private bool _bReloadActive;
        /// <summary>
        /// Read from the connector's complete-access host parameter in Reload. It stays false when
        /// that parameter is missing, empty or not a bool text.
        /// </summary>
        private bool _bCompleteAccessAvailable;
        /// <summary>
        /// Sync managers fetched from the connector at the start of each SetPDOS or ResetPDOS call.
        /// </summary>
        private ETCStructSyncChannel[] _syncs;
        /// <summary>
        /// PDO list reloaded from the connector configuration on every SetPDOS or ResetPDOS call.
        /// It is rebuilt each time rather than kept between calls.
        /// </summary>
        private System.Collections.ArrayList _PDOItems;
        /// <summary>
        /// XML helper over the device read in Reload. ShowSDOList and SaveSDOList take their item
        /// list from it, while Save builds a separate local helper with the same name.
        /// </summary>
        private XMLFileHelper _helper;
        /// <summary>
        /// Taken from the editor's XML helper in Reload. When true, Reload loads IDNs instead of
        /// SDOs and Save writes nothing.
        /// </summary>
        private bool _bIsSercos;

        private System.Collections.ArrayList[] ArrayChannel = new System.Collections.ArrayList[240];
        /// <summary>
        /// Per-channel parameter values keyed by parameter id as a decimal string. Lookups build
        /// the id as ETC_SDO_START_ADDRESS + channel * MAX_SDO + location. For example, with
        /// MAX_SDO 25 the data format (location 2) of channel 3 sits under START + 77.
        /// </summary>
        private System.Collections.Hashtable[] HashChannel_Val = new System.Collections.Hashtable[240];
        /// <summary>
        /// Per-channel enumeration texts keyed by parameter id plus "_Items". Each entry is an
        /// ArrayList of visible names, loaded into a combo box in order so that SelectedIndex
        /// equals the stored numeric value.
        /// </summary>
        private System.Collections.Hashtable[] HashChannel_Items = new System.Collections.Hashtable[240];
        /// <summary>
        /// Values and "_Items" lists of parameters whose section is not nested inside another
        /// section. Reload does not clear it, so entries are overwritten by id rather than rebuilt.
        /// </summary>
        private System.Collections.Hashtable HashChannel_Glb = new System.Collections.Hashtable();
        /// <summary>
        /// Single slot. RangeType[0] holds device limits under WORD_MIN/MAX, INT_MIN/MAX and
        /// REAL_MIN/MAX, taken from channel 0 and used by SetRange whichever channel is shown.
        /// </summary>
        private System.Collections.Hashtable[] RangeType = new System.Collections.Hashtable[1];
        private System.Collections.ArrayList _iOutputSync = new System.Collections.ArrayList();
        private System.Collections.ArrayList _iInputSync = new System.Collections.ArrayList();
        /// <summary>
        /// Loads PDO items from the connector configuration and writes their sync manager
        /// assignment and mapping back.
        /// </summary>
        private LoadSavePDOData _loadsave = new LoadSavePDOData();

        public AnalogSDOPage()
        {
            
            // Only builds the designer controls. Before the first Reload every channel table is
            // null, so the Fill and Update methods skip their work and the controls keep their
            // designer state.
            this.InitializeComponent();
        }

        #region IEditorPage Members

        /// <summary>
        /// The host shows the page itself as its control.
        /// </summary>
        public Control Control
        {
            get
            { return this; }
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            // Title shown for this page in the editor.
            get { return "Analog Parameters"; }
        }

        public string PageIdentifier
        {
            // Fixed identifier of the page, separate from its visible title.
            get { return "AnalogSDOEditorPage"; }
        }


        internal EthercatSlaveConnectorEditor Editor
        {
            get { return _editor; }
            // Set by the owning editor. Reload dereferences it without a null check when it builds
            // the object directory.
            set { _editor = value; }
        }

        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get { return _ParentFrame; }
            // The frame must also implement IParameterSetEditorFrame, because both branches cast
            // to it. Setting null detaches _ehParameterChanged but keeps the stored frame, and
            // only that branch detaches, so assign null before switching to another frame.
            set
            {
                if (value == null)
                {
                    if (_ParentFrame != null)
                        ((IParameterSetEditorFrame)_ParentFrame).ParameterChanged -= _ehParameterChanged;
                }
                else
                {
                    _ParentFrame = value;
                    ((IParameterSetEditorFrame)_ParentFrame).ParameterChanged += _ehParameterChanged;
                }
            }
        }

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

        void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            // Only marks the page stale. The rebuild waits for AnalogSDOPage_Paint, so several
            // parameter changes before a paint lead to a single Reload.
            _bReload = true;
        }

        //
        //Reading all SDO items from the Device Tree
        //
        public void GetValue(SDOITEM item)
        {
            // Sorts one SDO item into the page's tables; items with no section are ignored. An
            // item in a section that has its own parent section is a channel item only if the
            // description is exactly "Channel 0" to "Channel 7"; other nested items are dropped.
            // Items in a top-level section go to HashChannel_Glb. ShowSDOList calls this once per
            // item.
            if (item.parameter.Section!=null)
            {
                SectionNode _sectionNode = null;

                if (_sectionNode == null)
                {
                    _sectionNode = new SectionNode(null, item.parameter.Section);
                    // Only a section that has a parent section can be a channel section. Top-level
                    // sections take the global branch further down.
                    if (_sectionNode.Section.Section != null)
                    {
                        String d = _sectionNode.Section.Description;
                        // Compares the description with each of the eight channel names, and the
                        // matching index selects the tables. "Channel 5" stores into
                        // HashChannel_Val[5]. "Channel 8" or "channel 5" match nothing and the
                        // item is skipped.
                        for (int i = 0; i < 8; i++)
                        {
                            if (d == "Channel " + i.ToString())
                            {
                                try
                                {
                                    if (item != null)
                                    {
                                        // Only parameters with an SDO value sub-element are
                                        // stored. The same test decides whether the item counts
                                        // toward MAX_SDO.
                                        if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                            // Enumerations store both the raw value and the list
                                            // of visible names, and their indexer assignment
                                            // replaces an earlier entry with the same id. Other
                                            // types go through Add, which throws on a duplicate
                                            // id; the catch below reports that in a message box.
                                            if (_valueDataElement.IsEnumeration && _valueDataElement is IEnumerationDataElement)
                                            {
                                                IEnumerationDataElement _enumDataElement = _valueDataElement as IEnumerationDataElement;
                                                System.Collections.ArrayList valuesArray = new System.Collections.ArrayList();
                                                for (int j = 0; j < _enumDataElement.EnumerationValues.Length; j++)
                                                {
                                                    valuesArray.Add(_enumDataElement.EnumerationValues[j].VisibleName);
                                                }
                                                HashChannel_Val[i][item.parameter.Id.ToString()] = item.sValue;
                                                HashChannel_Items[i][item.parameter.Id.ToString() + "_Items"] = valuesArray;
                                            }
                                            else
                                                HashChannel_Val[i].Add(item.parameter.Id.ToString(), item.sValue);

                                            // MAX_SDO counts the stored parameters of channel 0
                                            // and becomes the id stride between channels. With 25
                                            // such parameters, channel 2 starts at
                                            // ETC_SDO_START_ADDRESS + 50. Reload zeroes it before
                                            // ShowSDOList so that counts do not add up across
                                            // reloads.
                                            if (i == 0)
                                                MAX_SDO++;
                                            // Shows the running count. After the load finishes it
                                            // shows the final stride used by the radio handlers
                                            // and UpdatePDOS.
                                            this.txtmax_SDO.Text = MAX_SDO.ToString();
                                        }

                                        if ((item.htEnumTexts != null) && (item.htEnumTexts.Count > 0))
                                        {
                                            try
                                            {
                                                int value; //value in uint32
                                                int.TryParse(item.sValue, out value);

                                                int idx = 0;
                                                foreach (DictionaryEntry entry in item.htEnumTexts)
                                                {
                                                    if ((int)entry.Key == value)
                                                    {
                                                        break;
                                                    }
                                                    idx++;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        bool _bFloat = item.sDataType.ToLowerInvariant().Contains("real");
                                        if (item.sDataType == "")
                                        {
                                            Byte _bitCount = (Byte)item.uiSize;
                                        }
                                        if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];

                                            Int64 _min_dint = Int64.MinValue, _max_dint = Int64.MaxValue;
                                            Int64 _min_udint = Int64.MinValue, _max_udint = Int64.MaxValue;
                                            float _minfloat = float.MinValue, _maxfloat = float.MaxValue;
                                            // Limits are read only for range-type values. A limit
                                            // text that TryParse rejects sets the variable to 0,
                                            // replacing the wide Int64 or float default.
                                            if (_valueDataElement.IsRangeType)
                                            {
                                                // BaseType is matched exactly against "REAL", "DINT"
                                                // and "UDINT". Any other base type keeps the extreme
                                                // defaults for every pair.
                                                if (_valueDataElement.BaseType == "REAL")
                                                {
                                                    float.TryParse(_valueDataElement.MinValue, out _minfloat);
                                                    float.TryParse(_valueDataElement.MaxValue, out _maxfloat);
                                                }
                                                if (_valueDataElement.BaseType == "DINT")
                                                {
                                                    Int64.TryParse(_valueDataElement.MinValue, out _min_dint);
                                                    Int64.TryParse(_valueDataElement.MaxValue, out _max_dint);
                                                }
                                                if (_valueDataElement.BaseType == "UDINT")
                                                {
                                                    Int64.TryParse(_valueDataElement.MinValue, out _min_udint);
                                                    Int64.TryParse(_valueDataElement.MaxValue, out _max_udint);
                                                }
                                                // Only channel 0 feeds RangeType, so its limits
                                                // apply to all channels. The parameter at START + 3
                                                // supplies the WORD pair from its UDINT limits,
                                                // START + 5 the INT pair from DINT limits, and START
                                                // + 7 the REAL pair. These are the locations
                                                // FillMinMaxVal reads as each format's minimum.
                                                if (i == 0)
                                                {
                                                    if (item.parameter.Id == (ETCConstants.ETC_SDO_START_ADDRESS + (UInt32)3))
                                                    {
                                                        // Add throws if the key already exists, so a second
                                                        // matching item in one load ends in the catch and
                                                        // its message box. ShowSDOList gives RangeType[0] a
                                                        // fresh table on each load.
                                                        RangeType[i].Add("WORD_MIN", _min_udint);
                                                        RangeType[i].Add("WORD_MAX", _max_udint);
                                                    }

                                                    if (item.parameter.Id == (ETCConstants.ETC_SDO_START_ADDRESS + (UInt32)5))
                                                    {
                                                        RangeType[i].Add("INT_MIN", _min_dint);
                                                        RangeType[i].Add("INT_MAX", _max_dint);
                                                    }
                                                    if (item.parameter.Id == (ETCConstants.ETC_SDO_START_ADDRESS + (UInt32)7))
                                                    {
                                                        RangeType[i].Add("REAL_MIN", _minfloat);
                                                        RangeType[i].Add("REAL_MAX", _maxfloat);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (((_dataElement != null) && (_dataElement as IDataElement2).HasBaseType) && ((_dataElement.GetBitSize() == 1)))
                                    {
                                        ArrayList m_itemValues = new ArrayList();
                                        m_itemValues.Add("FALSE");
                                        m_itemValues.Add("TRUE");
                                        bool _value;
                                        bool.TryParse(_dataElement.Value, out _value);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    // Any failure while storing a channel item, such as a
                                    // duplicate id or a table not yet allocated, is shown to the
                                    // user. ShowSDOList then continues with the next item.
                                    System.Windows.Forms.MessageBox.Show(exp.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Top-level items keep only some values in HashChannel_Glb: enumerations
                        // store their value and visible names, and DWORD-typed items store their
                        // value. Unlike the channel branch there is no try block here, so an
                        // exception leaves GetValue and ShowSDOList and reaches Reload, whose
                        // finally block still clears _bReloadActive.
                        if (item != null)
                        {
                            if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                            {
                                IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                if (_valueDataElement.IsEnumeration && _valueDataElement is IEnumerationDataElement)
                                {
                                    IEnumerationDataElement _enumDataElement = _valueDataElement as IEnumerationDataElement;
                                    System.Collections.ArrayList valuesArray = new System.Collections.ArrayList();
                                    for (int j = 0; j < _enumDataElement.EnumerationValues.Length; j++)
                                    {
                                        valuesArray.Add(_enumDataElement.EnumerationValues[j].VisibleName);
                                    }
                                    // Indexer assignment, so a repeated id replaces the previous
                                    // value and list instead of throwing.
                                    this.HashChannel_Glb[item.parameter.Id.ToString()] = item.sValue;
                                    this.HashChannel_Glb[item.parameter.Id.ToString() + "_Items"] = valuesArray;
                                }
                            }
                            if ((item.htEnumTexts != null) && (item.htEnumTexts.Count > 0))
                            {
                                try
                                {
                                    int value; //value in uint32
                                    int.TryParse(item.sValue, out value);

                                    int idx = 0;
                                    foreach (DictionaryEntry entry in item.htEnumTexts)
                                    {
                                        if ((int)entry.Key == value)
                                        {
                                            break;
                                        }
                                        idx++;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            bool _bFloat = item.sDataType.ToLowerInvariant().Contains("real");
                            // Case-insensitive substring test, so any data type name containing
                            // "dword" qualifies. The value is stored whether or not the item has
                            // an SDO value element.
                            if (item.sDataType.ToLowerInvariant().Contains("dword"))
                            {
                                this.HashChannel_Glb[item.parameter.Id.ToString()] = item.sValue;
                            }
                            Int64 _minValue = Int64.MaxValue;
                            Int64 _maxValue = Int64.MinValue;
                            if (item.sDataType == "")
                            {
                                Byte _bitCount = (Byte)item.uiSize;
                                _minValue = (1L << _bitCount) - 1L;
                                _maxValue = (-(1L << (_bitCount - 1)));
                            }
                            if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                            {
                                IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];

                                if (_valueDataElement.IsRangeType)
                                {
                                    Int64.TryParse(_valueDataElement.MinValue, out _maxValue);
                                    Int64.TryParse(_valueDataElement.MaxValue, out _minValue);
                                }
                            }

                        }
                        if (((_dataElement != null) && (_dataElement as IDataElement2).HasBaseType) && ((_dataElement.GetBitSize() == 1)))
                        {
                            ArrayList m_itemValues = new ArrayList();
                            m_itemValues.Add("FALSE");
                            m_itemValues.Add("TRUE");
                            bool _value;
                            bool.TryParse(_dataElement.Value, out _value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds sdoList from the items read in Reload through this._helper: the IDN list for
        /// Sercos devices, the SDO list otherwise. Each item gets enumeration texts from the object
        /// directory, then SetValue puts the edited value into it, and then it is appended. The
        /// list is cleared first, so it stays empty when no helper exists.
        /// </summary>
        private void SaveSDOList(IList sdoList)
        {
            sdoList.Clear();
            if (this._helper != null)
            {
                //Collect all SDO Items
                ArrayList _logList;
                // The same Sercos test as ShowSDOList, so saving walks the same list that loading
                // filled the tables from.
                if (_helper.HasSercos())
                    _logList = _helper.GetIDNList;
                else
                    _logList = _helper.GetSDOList;

                // Object directory built from the device XML. Each entry is an ArrayList of
                // SDOITEM, searched by index and sub-index.
                ArrayList objDict = _helper.CreateObjectDirectoryFromXML();
                if (_logList != null)
                {
                    for (int i = 0; i < _logList.Count; i++)
                    {

                        SDOITEM newItem = (SDOITEM)_logList[i];
                        if (objDict != null)
                        {
                            foreach (object objItem in objDict)
                            {
                                foreach (SDOITEM sdoItemTypes in (ArrayList)objItem)
                                {
                                    // An item takes the enumeration texts of any directory entry
                                    // with the same index and sub-index that has texts. If several
                                    // entries match, the last one scanned wins.
                                    if (newItem.uiIndex == sdoItemTypes.uiIndex && newItem.usSubIndex == sdoItemTypes.usSubIndex && (sdoItemTypes.htEnumTexts != null) && (sdoItemTypes.htEnumTexts.Count > 0))
                                    {
                                        newItem.htEnumTexts = sdoItemTypes.htEnumTexts;
                                    }
                                }
                            }
                        }
                        // Runs after the texts are merged and before the item is added, so the
                        // list receives the value edited on the page.
                        SetValue(newItem);

                        sdoList.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search that compares keys by their string form, so a numeric key finds an entry
        /// stored under a string and vice versa. Key 42 finds an entry stored as "42". Returns null
        /// when nothing matches.
        /// </summary>
        public object GetCorrKeyValue(object key, System.Collections.Hashtable hashTable)
        {
            System.Collections.IDictionaryEnumerator rowMapEnm = hashTable.GetEnumerator();

            while (rowMapEnm.MoveNext())
            {
                if (rowMapEnm.Key.ToString() == key.ToString())
                {
                    return rowMapEnm.Value;
                }
            }
            return null;
        }
        private void SetValue(SDOITEM item)
        {
            // Reverse of GetValue, used while saving: the item is classified by its section the
            // same way, and the stored value is copied into item.sValue. Channel items with an SDO
            // value element read HashChannel_Val of their channel. Top-level items read
            // HashChannel_Glb only when they are enumerations or DWORD-typed, and keep their
            // loaded value otherwise.
            if (item.parameter.Section != null)
            {
                SectionNode _sectionNode = null;

                if (_sectionNode == null)
                {
                    _sectionNode = new SectionNode(null, item.parameter.Section);
                    if (_sectionNode.Section.Section != null)
                    {
                        String d = _sectionNode.Section.Description;
                        // Same exact match on "Channel 0" to "Channel 7" as GetValue, so an item
                        // is read back from the same table it was stored in.
                        for (int i = 0; i < 8; i++)
                        {
                            if (d == "Channel " + i.ToString())
                            {
                                try
                                {
                                    if (item != null)
                                    {
                                        if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                            if (_valueDataElement.IsEnumeration && _valueDataElement is IEnumerationDataElement)
                                            {
                                                // If the id is missing from the table,
                                                // GetCorrKeyValue returns null and ToString throws.
                                                // The catch shows the message, and the item keeps
                                                // the value it was loaded with.
                                                item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), this.HashChannel_Val[i]).ToString();
                                            }
                                            else
                                                item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), this.HashChannel_Val[i]).ToString();
                                            // A stored channel item is finished here. The steps
                                            // below run only for channel items that have no SDO
                                            // value element.
                                            return;
                                        }
                                        if ((item.htEnumTexts != null) && (item.htEnumTexts.Count > 0))
                                        {
                                            try
                                            {
                                                int value; //value in uint32
                                                int.TryParse(item.sValue, out value);
                                                int idx = 0;
                                                foreach (DictionaryEntry entry in item.htEnumTexts)
                                                {
                                                    if ((int)entry.Key == value)
                                                    {
                                                        break;
                                                    }
                                                    idx++;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        bool _bFloat = item.sDataType.ToLowerInvariant().Contains("real");
                                        Int64 _minValue = Int64.MaxValue;
                                        Int64 _maxValue = Int64.MinValue;
                                        if (item.sDataType == "")
                                        {
                                            Byte _bitCount = (Byte)item.uiSize;
                                            _minValue = (1L << _bitCount) - 1L;
                                            _maxValue = (-(1L << (_bitCount - 1)));
                                        }
                                        if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                            if (_valueDataElement.IsRangeType)
                                            {
                                                Int64.TryParse(_valueDataElement.MinValue, out _maxValue);
                                                Int64.TryParse(_valueDataElement.MaxValue, out _minValue);
                                            }
                                        }
                                        if (((_dataElement != null) && (_dataElement as IDataElement2).HasBaseType))
                                        {
                                            if ((_dataElement.GetBitSize() == 1))
                                            {
                                                ArrayList m_itemValues = new ArrayList();
                                                m_itemValues.Add("FALSE");
                                                m_itemValues.Add("TRUE");
                                                bool _value;
                                                bool.TryParse(_dataElement.Value, out _value);
                                            }
                                            else
                                            {
                                                _minValue = Int64.MaxValue;
                                                _maxValue = Int64.MinValue;
                                            }
                                        }
                                    }
                                }
                                catch (Exception exp)
                                {
                                    System.Windows.Forms.MessageBox.Show(exp.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // This branch has its own try, so a missing global id is reported in a
                        // message box instead of ending SaveSDOList.
                        try
                        {
                            if (item != null)
                            {
                                if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                {
                                    IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                    if (_valueDataElement.IsEnumeration && _valueDataElement is IEnumerationDataElement)
                                    {
                                        // Enumeration values come back as the stored index text
                                        // written by AddGlobalComboBoxes in update mode.
                                        item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), this.HashChannel_Glb).ToString();
                                    }
                                }

                                if ((item.htEnumTexts != null) && (item.htEnumTexts.Count > 0))
                                {
                                    try
                                    {
                                        int value; //value in uint32
                                        int.TryParse(item.sValue, out value);
                                        int idx = 0;
                                        foreach (DictionaryEntry entry in item.htEnumTexts)
                                        {
                                            if ((int)entry.Key == value)
                                            {
                                                break;
                                            }
                                            idx++;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                bool _bFloat = item.sDataType.ToLowerInvariant().Contains("real");
                                // DWORD items are overwritten from HashChannel_Glb even when they
                                // are not enumerations. This is how a DWORD value edited through
                                // AddGlobalTextBoxes gets back into its item.
                                if (item.sDataType.ToLowerInvariant().Contains("dword"))
                                {
                                    item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), this.HashChannel_Glb).ToString();
                                }
                                Int64 _minValue = Int64.MaxValue;
                                Int64 _maxValue = Int64.MinValue;
                                if (item.sDataType == "")
                                {
                                    Byte _bitCount = (Byte)item.uiSize;
                                    _minValue = (1L << _bitCount) - 1L;
                                    _maxValue = (-(1L << (_bitCount - 1)));
                                }
                                if ((item.parameter != null) && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                {
                                    IDataElement _valueDataElement = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                    if (_valueDataElement.IsRangeType)
                                    {
                                        Int64.TryParse(_valueDataElement.MinValue, out _maxValue);
                                        Int64.TryParse(_valueDataElement.MaxValue, out _minValue);
                                    }
                                }
                                if (((_dataElement != null) && (_dataElement as IDataElement2).HasBaseType))
                                {
                                    if ((_dataElement.GetBitSize() == 1))
                                    {
                                        ArrayList m_itemValues = new ArrayList();
                                        m_itemValues.Add("FALSE");
                                        m_itemValues.Add("TRUE");
                                        bool _value;
                                        bool.TryParse(_dataElement.Value, out _value);
                                    }
                                    else
                                    {
                                        _minValue = Int64.MaxValue;
                                        _maxValue = Int64.MinValue;
                                    }
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            System.Windows.Forms.MessageBox.Show(exp.Message);
                        }
                    }
                }
            }
        }

        //
        //Showing all SDO Items
        //
        private void ShowSDOList()
        {
            // Fills the tables from the list loaded in Reload: the IDN list for Sercos devices,
            // the SDO list otherwise. List position i allocates fresh HashChannel_Val[i] and
            // HashChannel_Items[i] before GetValue files item i, and position 0 also allocates
            // RangeType[0]. Because GetValue writes channel c into slot c, a channel's items are
            // kept only from list position c onward. The 240 slots bound the list length.
            if (this._helper != null)
            {
                //Collect all SDO Items
                ArrayList _logList;
                if (_helper.HasSercos())
                    _logList = _helper.GetIDNList;
                else
                    _logList = _helper.GetSDOList;
                ArrayList objDict = _helper.CreateObjectDirectoryFromXML();
                if (_logList != null)
                {
                    for (int i = 0; i < _logList.Count; i++)
                    {
                        SDOITEM newItem = (SDOITEM)_logList[i];
                        this.HashChannel_Val[i] = new System.Collections.Hashtable();
                        this.HashChannel_Items[i] = new System.Collections.Hashtable();
                        // RangeType has a single slot, so only the first position allocates it.
                        // Each load starts with an empty limits table.
                        if (i == 0)
                            this.RangeType[i] = new System.Collections.Hashtable();
                        if (objDict != null)
                        {
                            foreach (object objItem in objDict)
                            {
                                foreach (SDOITEM sdoItemTypes in (ArrayList)objItem)
                                {
                                    // Same enumeration-text merge as SaveSDOList, so GetValue sees
                                    // the directory's texts when it decides whether to store an
                                    // item.
                                    if (newItem.uiIndex == sdoItemTypes.uiIndex && newItem.usSubIndex == sdoItemTypes.usSubIndex && (sdoItemTypes.htEnumTexts != null) && (sdoItemTypes.htEnumTexts.Count > 0))
                                    {
                                        newItem.htEnumTexts = sdoItemTypes.htEnumTexts;
                                    }
                                }
                            }
                        }
                        // Files the item into its channel or global table as described in
                        // GetValue.
                        GetValue(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns channel ch's input PDOs from its stored settings, using the explicit SDO_Offset
        /// argument rather than the field of the same name. A type value of "0" at location 1
        /// unassigns all three PDOs. Otherwise the value at START + offset + SDO_Loc picks one: "0"
        /// WORD, "1" INT or "2" REAL gets sync manager 3, and the other two are unassigned.
        /// </summary>
        private void UpdateComboBoxeswithPDO(ComboBox CmbBox, uint SDO_Loc, int ch,int SDO_Offset)
        {
            
            if (this.HashChannel_Val[ch] != null)
            {
                // With MAX_SDO 25 and channel 2, offset 50 gives the type id START + 51 and, for
                // SDO_Loc 2, the format id START + 52.
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 1).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    // A channel whose type id is absent from its table is left untouched, since
                    // neither branch below runs.
                    if (this.HashChannel_Val[ch][id].ToString() == "0")
                    {
                        this.ResetPDOS("WORD", ch);
                        this.ResetPDOS("INT",ch);
                        this.ResetPDOS("REAL",ch);
                        return; 
                    }
                    String id2 = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                    String val_two = string.Empty;
                    // A missing format id leaves val_two empty. That matches none of the three
                    // cases, so the PDO assignment stays as it was.
                    if (this.HashChannel_Val[ch].ContainsKey(id2))
                    {
                        val_two = this.HashChannel_Val[ch][id2].ToString();
                    }
                        if (val_two == "0")
                        {
                            this.SetPDOS("WORD", ch);
                            this.ResetPDOS("INT",ch);
                            this.ResetPDOS("REAL",ch);
                        }
                        if (val_two == "1")
                        {
                            this.ResetPDOS("WORD", ch);
                            this.SetPDOS("INT",ch);
                            this.ResetPDOS("REAL",ch);
                        }
                        if (val_two == "2")
                        {
                            this.ResetPDOS("WORD",ch);
                            this.ResetPDOS("INT", ch);
                            this.SetPDOS("REAL", ch);
                        }
                }
            }
        }
        /// <summary>
        /// Gives the TX PDO named "AI Ch-&lt;chno&gt; &lt;DataType&gt;", for example "AI Ch-3 INT",
        /// sync manager 3. The PDO list is reloaded from the connector configuration on each call.
        /// Every PDO, matched or not, then has its sync manager and mapping written back whenever
        /// the connector lookup returns one.
        /// </summary>
        private void SetPDOS(string DataType, int chno)
        {
            _PDOItems = new System.Collections.ArrayList();
            _syncs = SyncManager.GetSyncManagersFromDevice(this.ConnectorEditorFrame.GetConnector(ConnectorId, false));
            _loadsave.LoadDataFromConfig(_PDOItems, this.ConnectorEditorFrame.GetConnector(ConnectorId, false));
                foreach (PDOITEM item in _PDOItems)
                {
                    // The name must match exactly, including case and the single space before the
                    // type. A renamed PDO is never assigned.
                    if ((item.Type == PDOTYPE.TX) && (item.sName == "AI Ch-" + chno.ToString() + " " + DataType))
                        item.iSm = 3;
                    // The connector is looked up again for each PDO. A null result skips the write
                    // for that PDO only.
                    IConnector connector = this.ConnectorEditorFrame.GetConnector(ConnectorId, true);
                    if (connector != null)
                    {
                        _loadsave.SaveSMToConfig(item, connector);
                        _loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                    }


                }
        }
        /// <summary>
        /// Same walk as SetPDOS, but the matched PDO's sync manager index becomes -1.
        /// UpdateComboBoxeswithPDO calls it for the two formats a channel does not use.
        /// </summary>
        private void ResetPDOS(string DataType, int chno)
        {
            _PDOItems = new System.Collections.ArrayList();
            _syncs = SyncManager.GetSyncManagersFromDevice(this.ConnectorEditorFrame.GetConnector(ConnectorId, false));
            _loadsave.LoadDataFromConfig(_PDOItems, this.ConnectorEditorFrame.GetConnector(ConnectorId, false));
                foreach (PDOITEM item in _PDOItems)
                {
                    if ((item.Type == PDOTYPE.TX) && (item.sName == "AI Ch-" + chno.ToString() + " " + DataType))
                        item.iSm = -1;
                    IConnector connector = this.ConnectorEditorFrame.GetConnector(ConnectorId, true);
                    if (connector != null)
                    {

                        _loadsave.SaveSMToConfig(item, connector);
                        _loadsave.SaveMappingToConfig(_PDOItems, item, connector);
                    }
                }
        }
        /// <summary>
        /// Rebuilds all tables and controls from the device configuration. While _bReloadActive is
        /// set, change handlers return early and SetProjectChange records nothing, so the fill is
        /// not treated as an edit. The finally block clears the flag even when a step throws.
        /// </summary>
        public void Reload()
        {
            _bReloadActive = true;
            try
            {
                if (this._editor != null)
                {
                    // When no editor is set, the previous Sercos flag stays. It decides below
                    // whether IDNs or SDOs are loaded, and later whether Save writes anything.
                    _bIsSercos = _editor.XmlHelper.HasSercos();
                }
                this._readdevice = this.ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                // A new helper per reload, bound to the device object as it is now. ShowSDOList
                // and SaveSDOList both read its item list.
                this._helper = new XMLFileHelper(this._readdevice);

                _editor.XmlHelper.CreateObjectDirectoryFromXML();
                
                if (this._helper != null)
                {
                    if (_bIsSercos)
                    {
                        // Loads the IDN list that ShowSDOList then reads instead of the SDO list.
                        _helper.LoadIDNFromConfig();
                    }
                    else
                    {
                        this._helper.LoadSDOFromConfig();
                    }
                }

                
                IConnector connector = this.ConnectorEditorFrame.GetConnector(ConnectorId, false);   // do not create, if device is newly inserted
                // Only a non-empty value is parsed. "true" or "false" in any letter case set the
                // flag; any other text leaves it false.
                if (connector != null && connector.HostParameterSet.Contains((long)ETCConstants.ETC_COMPLETEACCESS))
                {
                    IParameter iParameter = connector.HostParameterSet.GetParameter((long)ETCConstants.ETC_COMPLETEACCESS);
                    if(!String.IsNullOrEmpty(iParameter.Value))
                    {
                        bool.TryParse(iParameter.Value, out _bCompleteAccessAvailable);
                    }
                }

                // Channel 0 is selected before the tables are rebuilt, so the write-back of a
                // previously shown channel lands in the tables that are about to be replaced.
                rdbtnCh0.Checked = true;
                // GetValue counts channel-0 parameters into MAX_SDO, so it is zeroed right before
                // ShowSDOList.
                MAX_SDO = 0;
                ShowSDOList();
                // Reads HashChannel_Glb, so it must follow ShowSDOList.
                AddGlobalList();
                // The controls are filled from the fresh tables, whichever channel was shown.
                this.SDO_Offset = 0;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(0);
            }
            finally
            {
                _bReloadActive = false;
            }
        }


        /// <summary>
        /// Moves one global value between HashChannel_Glb and a text box, using the raw SDO_Loc as
        /// the id with no start address added. In read mode the text box takes the entry whose key
        /// equals SDO_Loc. In update mode the text goes back only when that id already exists, so
        /// no entries are ever added. Reload reads and Save updates.
        /// </summary>
        private void AddGlobalTextBoxes(TextBox txtbox, uint SDO_Loc, bool update)
        {
            if (!update)
            {
                if (this.HashChannel_Glb != null)
                {
                    System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Glb.GetEnumerator();
                    while (rowMapEnm.MoveNext())
                    {
                        // Keys are compared as strings, so an entry stored with a numeric key is
                        // still found.
                        if (rowMapEnm.Key.ToString() == SDO_Loc.ToString())
                        {
                            txtbox.Text = rowMapEnm.Value.ToString();
                            break;
                        }
                    }
                }
            }
            else
            {
                if (this.HashChannel_Glb != null)
                {
                    string id = (SDO_Loc).ToString();
                    if (this.HashChannel_Glb.ContainsKey(id))
                    {
                        this.HashChannel_Glb[id] = txtbox.Text;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern for a combo box, with ids ETC_SDO_START_ADDRESS + SDO_Loc. The item list is
        /// read from the "_Items" entry at ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc. In read
        /// mode the list is loaded before the selection, so a stored "2" selects the third visible
        /// name. With an empty list the selection is left alone.
        /// </summary>
        private void AddGlobalComboBoxes(ComboBox CmbBox, uint SDO_Loc,bool update)
        {
            if (!update)
            {
                if (this.HashChannel_Glb != null)
                {
                    System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Glb.GetEnumerator();
                    while (rowMapEnm.MoveNext())
                    {
                        if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
                        {
                            CmbBox.Items.Clear();
                            string[] items = (string[])((System.Collections.ArrayList)rowMapEnm.Value).ToArray(typeof(string));
                            for (int i = 0; i < items.Length; i++)
                            {
                                CmbBox.Items.Add(items[i]);
                            }
                            break;
                        }
                    }
                }
                if (this.HashChannel_Glb != null)
                {
                    System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Glb.GetEnumerator();
                    while (rowMapEnm.MoveNext())
                    {
                        if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Loc).ToString())
                        {
                            if (CmbBox.Items.Count > 0)
                                CmbBox.SelectedIndex = System.Convert.ToInt32(rowMapEnm.Value);
                            break;
                        }
                    }
                }
            }
            else
            {
                if (this.HashChannel_Glb != null)
                {
                    // A combo box with no selection (index -1) writes nothing and leaves the
                    // loaded value in place.
                    if(CmbBox.SelectedIndex >= 0)
                    {
                        String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Loc).ToString();
                        if (this.HashChannel_Glb.ContainsKey(id))
                        {
                            this.HashChannel_Glb[id] = CmbBox.SelectedIndex.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the two device-wide controls from HashChannel_Glb. cmbNSuppFilter uses the entry
        /// at ETC_SDO_START_ADDRESS itself (location 0), and txtStartAddr uses the entry whose id
        /// is ETC_DIAGNOSTIC_START_ADDRESS.
        /// </summary>
        private void AddGlobalList()
        {
            AddGlobalComboBoxes(cmbNSuppFilter, 0, false);
            AddGlobalTextBoxes(txtStartAddr, ETCConstants.ETC_DIAGNOSTIC_START_ADDRESS, false);
        }

        /// <summary>
        /// Loads one combo box of channel ch at location SDO_Loc, based on the field SDO_Offset.
        /// The visible names from HashChannel_Items come first, then the selection from
        /// HashChannel_Val. SDO_Offset must already belong to ch; the radio handlers and Reload set
        /// it before calling FillAllControls.
        /// </summary>
        private void FillComboBoxes(ComboBox CmbBox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Items[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Items[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
                    {
                        CmbBox.Items.Clear();
                        string[] items = (string[])((System.Collections.ArrayList)rowMapEnm.Value).ToArray(typeof(string));
                        for (int i = 0; i < items.Length; i++)
                        {
                            CmbBox.Items.Add(items[i]);
                        }
                        break;
                    }
                }
            }
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    // The enabled state follows the channel type at location 1. A stored "0"
                    // disables the box, and any other value, or a missing type, enables it.
                    String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 1).ToString();
                    String val_first = string.Empty;
                    if (this.HashChannel_Val[ch].ContainsKey(id))
                    {
                        val_first = this.HashChannel_Val[ch][id].ToString();
                    }
                    if (val_first == "0")
                    {
                        CmbBox.Enabled = false;
                    }
                    else
                    {
                        CmbBox.Enabled = true;
                    }
                    // Once the id for SDO_Loc is found, the selection is set and the scan stops.
                    // If the id is absent, the box keeps its previous selection.
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        if (CmbBox.Items.Count > 0)
                            CmbBox.SelectedIndex = System.Convert.ToInt32(rowMapEnm.Value);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Shows the value at location SDO_Loc of channel ch in a text box, and disables the box
        /// when the channel type at location 1 is "0". If the id is not in the table, the text
        /// stays as it was.
        /// </summary>
        private void FillTextBoxes(TextBox txtbox, uint SDO_Loc, int ch, String key)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 1).ToString();
                    String val_first = string.Empty;
                    if (this.HashChannel_Val[ch].ContainsKey(id))
                    {
                        val_first = this.HashChannel_Val[ch][id].ToString();
                    }
                    if (val_first == "0")
                    {
                        txtbox.Enabled = false;
                    }
                    else
                    {
                        txtbox.Enabled = true;
                    }
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        txtbox.Text = rowMapEnm.Value.ToString();
                    }
                    if(rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        txtbox.Text = rowMapEnm.Value.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Checks the box when the stored value converts to exactly 1 (for example "1" or "01") and
        /// clears it for any other number. The box and all four alarm text boxes are enabled unless
        /// the channel type is "0". Here the checked state itself does not affect the alarm boxes;
        /// chkDisAlrms_CheckedChanged is what disables them while unchecked.
        /// </summary>
        private void FillChkBox(CheckBox chkBox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        String val_twelve = rowMapEnm.Value.ToString();
                        String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 1).ToString();
                        String val_first = string.Empty;
                        if (this.HashChannel_Val[ch].ContainsKey(id))
                        {
                            val_first = this.HashChannel_Val[ch][id].ToString();
                        }
                        if (System.Convert.ToInt32(val_twelve) == 1)
                        {
                            chkBox.Checked = true;
                            if (val_first != "0")
                            {
                                this.txtHi.Enabled = true;
                                this.txtLow.Enabled = true;
                                this.txtLowLow.Enabled = true;
                                this.txtHiHi.Enabled = true;
                                chkBox.Enabled = true;
                            }
                            else
                            {
                                this.txtHi.Enabled = false;
                                this.txtLow.Enabled = false;
                                this.txtLowLow.Enabled = false;
                                this.txtHiHi.Enabled = false;
                                chkBox.Enabled = false;
                            }

                        }
                        else
                        {
                            chkBox.Checked = false;
                            if (val_first != "0")
                            {
                                chkBox.Enabled = true;
                                this.txtHi.Enabled = true;
                                this.txtLow.Enabled = true;
                                this.txtLowLow.Enabled = true;
                                this.txtHiHi.Enabled = true;
                            }
                            else
                            {
                                this.txtHi.Enabled = false;
                                this.txtLow.Enabled = false;
                                this.txtLowLow.Enabled = false;
                                this.txtHiHi.Enabled = false;
                                chkBox.Enabled = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Variant of FillComboBoxes for cmbDigFilter. Its enabled state depends on the averaging
        /// value at location 10, not on the channel type: "0" enables it, while any other value or
        /// a missing id disables it. cmbAvgSmp_SelectedIndexChanged applies the same dependency by
        /// item text when the user changes averaging.
        /// </summary>
        private void FillComboBoxesFilter(ComboBox CmbBox, int SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Items[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Items[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
                    {
                        CmbBox.Items.Clear();
                        string[] items = (string[])((System.Collections.ArrayList)rowMapEnm.Value).ToArray(typeof(string));
                        for (int i = 0; i < items.Length; i++)
                        {
                            CmbBox.Items.Add(items[i]);
                        }
                    }
                }
            }
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        // Location 10 is where FillAllControls reads cmbAvgSmp, so the filter box
                        // follows the stored averaging choice.
                        String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 10).ToString();
                        String val_first = string.Empty;
                        if (this.HashChannel_Val[ch].ContainsKey(id))
                        {
                            val_first = this.HashChannel_Val[ch][id].ToString();
                        }
                        if (val_first == "0")
                        {
                            CmbBox.Enabled = true;
                        }
                        else
                        {
                            CmbBox.Enabled = false;
                        }
                        if (CmbBox.Items.Count > 0)
                            CmbBox.SelectedIndex = System.Convert.ToInt32(rowMapEnm.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the value at location SDO_Loc of channel ch into an alarm text box. The enabled
        /// state is left to FillChkBox, which runs earlier in FillAllControls.
        /// </summary>
        private void FillAlrmTextBoxes(TextBox txtbox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        txtbox.Text = rowMapEnm.Value.ToString();
                    }
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        txtbox.Text = rowMapEnm.Value.ToString();
                    }

                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        txtbox.Text = rowMapEnm.Value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected index of a combo box back, as a decimal string, into channel ch's
        /// table at START + SDO_Offset + SDO_Loc. Nothing is written when nothing is selected or
        /// the id is absent, so no keys are ever added.
        /// </summary>
        private void UpdateComboBoxes(ComboBox CmbBox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                if (CmbBox.SelectedIndex >= 0)
                {
                    String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                    if (this.HashChannel_Val[ch].ContainsKey(id))
                    {
                        this.HashChannel_Val[ch][id] = CmbBox.SelectedIndex.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Writes the text exactly as typed, with no parsing. Only an id already present in channel
        /// ch's table is replaced.
        /// </summary>
        private void UpdateTextBoxes(TextBox txtbox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    this.HashChannel_Val[ch][id] = txtbox.Text;
                }
            }
        }
        /// <summary>
        /// Stores "1" for checked and "0" for unchecked, matching the value FillChkBox tests for.
        /// </summary>
        private void UpdateChkBox(CheckBox chkBox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    if (chkBox.Checked)
                    {
                        this.HashChannel_Val[ch][id] = 1.ToString();
                    }
                    else
                    {
                        this.HashChannel_Val[ch][id] = 0.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Same write as UpdateTextBoxes, used for the alarm set points.
        /// </summary>
        private void UpdateAlrmTextBoxes(TextBox txtbox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    this.HashChannel_Val[ch][id] = txtbox.Text;
                }
            }
        }
        /// <summary>
        /// Picks the min/max pair from the stored data format at SDO_Loc (2): "0" shows locations 3
        /// and 4, "1" shows 5 and 6, and "2" shows 7 and 8. Any other value, or a missing id,
        /// leaves both boxes unchanged.
        /// </summary>
        private void FillMinMaxVal(int ch, uint SDO_Loc)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    String val_two = this.HashChannel_Val[ch][id].ToString();
                    if (val_two == "0")
                    {
                        this.FillTextBoxes(this.txtMinVal, 3, ch, "WORD_MIN");
                        this.FillTextBoxes(this.txtMaxVal, 4, ch, "WORD_MAX");
                    }
                    if (val_two == "1")
                    {
                        this.FillTextBoxes(this.txtMinVal, 5, ch, "INT_MIN");
                        this.FillTextBoxes(this.txtMaxVal, 6, ch, "INT_MAX");
                    }
                    if (val_two == "2")
                    {
                        this.FillTextBoxes(this.txtMinVal, 7, ch, "REAL_MIN");
                        this.FillTextBoxes(this.txtMaxVal, 8, ch, "REAL_MAX");
                    }
                }
            }
        }
        /// <summary>
        /// Same selection for the alarm set points, four per format in the order HiHi, Hi, Low,
        /// LowLow: "0" uses 13–16, "1" uses 17–20, "2" uses 21–24. An INT channel (format "1")
        /// shows location 18 in txtHi.
        /// </summary>
        private void FillAlarmBoxes(int ch, uint SDO_Loc)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    String val_two = this.HashChannel_Val[ch][id].ToString();
                    if (val_two == "0")
                    {
                        this.FillAlrmTextBoxes(this.txtHiHi, 13, ch,  false);
                        this.FillAlrmTextBoxes(this.txtHi, 14, ch, false);
                        this.FillAlrmTextBoxes(this.txtLow, 15, ch, false);
                        this.FillAlrmTextBoxes(this.txtLowLow, 16, ch, false);
                    }
                    if (val_two == "1")
                    {
                        this.FillAlrmTextBoxes(this.txtHiHi, 17, ch, false);
                        this.FillAlrmTextBoxes(this.txtHi, 18, ch, false);
                        this.FillAlrmTextBoxes(this.txtLow, 19, ch, false);
                        this.FillAlrmTextBoxes(this.txtLowLow, 20, ch, false);
                    }
                    if (val_two == "2")
                    {
                        this.FillAlrmTextBoxes(this.txtHiHi, 21, ch, false);
                        this.FillAlrmTextBoxes(this.txtHi, 22, ch, false);
                        this.FillAlrmTextBoxes(this.txtLow, 23, ch, false);
                        this.FillAlrmTextBoxes(this.txtLowLow, 24, ch, false);
                    }
                }
            }
        }
        /// <summary>
        /// Fills every per-channel control for channel ch using the current SDO_Offset. Setting a
        /// combo's SelectedIndex raises its handler outside a reload; cmbType and cmbDataFormat
        /// then zero the alarm boxes and load default limits. The min/max and alarm boxes are
        /// filled after type and format, so the stored values replace those defaults and the format
        /// picks the right locations.
        /// </summary>
        private void FillAllControls(int ch)
        {
            FillComboBoxType(cmbType, 1, ch, false);
            FillComboBoxes(cmbDataFormat, 2, ch, false);
            FillMinMaxVal(ch, 2);
            FillComboBoxes(cmbAvgSmp, 10, ch, false);
            FillComboBoxesFilter(cmbDigFilter, (9), ch, false);
            FillComboBoxes(cmbOCV, 11, ch, false);
            FillChkBox(chkDisAlrms, 12, ch, false);
            FillAlarmBoxes(ch, 2);
        }
        /// <summary>
        /// Same as FillComboBoxes for the channel type, except that it never changes the box's
        /// enabled state. A channel whose type is "0" therefore keeps its type box usable.
        /// </summary>
        private void FillComboBoxType(ComboBox CmbBox, uint SDO_Loc, int ch, bool update)
        {
            if (this.HashChannel_Items[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Items[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
                    {
                        CmbBox.Items.Clear();
                        string[] items = (string[])((System.Collections.ArrayList)rowMapEnm.Value).ToArray(typeof(string));
                        for (int i = 0; i < items.Length; i++)
                        {
                            CmbBox.Items.Add(items[i]);
                        }
                        break;
                    }
                }
            }
            if (this.HashChannel_Val[ch] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.HashChannel_Val[ch].GetEnumerator();
                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        if (CmbBox.Items.Count > 0)
                            CmbBox.SelectedIndex = System.Convert.ToInt32(rowMapEnm.Value);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the min/max text boxes into the pair chosen by the stored data format at SDO_Loc:
        /// "0" writes locations 3 and 4, "1" writes 5 and 6, "2" writes 7 and 8.
        /// UpdateHashTableElements stores the format first, so the pair follows the format
        /// currently selected.
        /// </summary>
        private void ResetUpdateMinMaxVal(int ch, uint SDO_Loc)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    String val_two = this.HashChannel_Val[ch][id].ToString();
                    if (val_two == "0")
                    {
                        this.UpdateTextBoxes(txtMinVal, 3, ch, false);
                        this.UpdateTextBoxes(txtMaxVal, 4, ch, false);
                        this.ResetTextBoxes(0, 5, ch, false);
                        this.ResetTextBoxes(0, 6, ch, false);
                        this.ResetTextBoxes(0, 7, ch, false);
                        this.ResetTextBoxes(0, 8, ch, false);
                    }
                    if (val_two == "1")
                    {
                        this.ResetTextBoxes(0, 3, ch, false); 
                        this.ResetTextBoxes(0, 4, ch, false);
                        this.UpdateTextBoxes(txtMinVal, 5, ch, false);
                        this.UpdateTextBoxes(txtMaxVal, 6, ch, false);
                        this.ResetTextBoxes(0, 7, ch, false);
                        this.ResetTextBoxes(0, 8, ch, false);
                    }
                    if (val_two == "2")
                    {
                        this.ResetTextBoxes(0, 3, ch, false);
                        this.ResetTextBoxes(0, 4, ch, false);
                        this.ResetTextBoxes(0, 5, ch, false);
                        this.ResetTextBoxes(0, 6, ch, false);
                        this.UpdateTextBoxes(txtMinVal, 7, ch, false);
                        this.UpdateTextBoxes(txtMaxVal, 8, ch, false);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the four alarm text boxes into the group chosen by the stored data format: "0"
        /// writes locations 13–16, "1" writes 17–20, "2" writes 21–24. The order is HiHi, Hi, Low,
        /// LowLow, as in FillAlarmBoxes.
        /// </summary>
        private void ResetUpdateAlarmVal(int ch, uint SDO_Loc)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (this.HashChannel_Val[ch].ContainsKey(id))
                {
                    String val_two = this.HashChannel_Val[ch][id].ToString();
                    if (val_two == "0")
                    {
                        this.UpdateAlrmTextBoxes(txtHiHi, 13, ch, false);
                        this.UpdateAlrmTextBoxes(txtHi, 14, ch, false);
                        this.UpdateAlrmTextBoxes(txtLow, 15, ch, false);
                        this.UpdateAlrmTextBoxes(txtLowLow, 16, ch, false);

                        this.ResetAlrmTextBoxes(0, 17, ch, false);
                        this.ResetAlrmTextBoxes(0, 18, ch, false);
                        this.ResetAlrmTextBoxes(0, 19, ch, false);
                        this.ResetAlrmTextBoxes(0, 20, ch, false);
                        this.ResetAlrmTextBoxes(0, 21, ch, false);
                        this.ResetAlrmTextBoxes(0, 22, ch, false);
                        this.ResetAlrmTextBoxes(0, 23, ch, false);
                        this.ResetAlrmTextBoxes(0, 24, ch, false);
                    }
                    if (val_two == "1")
                    {
                        this.ResetAlrmTextBoxes(0, 13, ch, false);
                        this.ResetAlrmTextBoxes(0, 14, ch, false);
                        this.ResetAlrmTextBoxes(0, 15, ch, false);
                        this.ResetAlrmTextBoxes(0, 16, ch, false);

                        this.UpdateAlrmTextBoxes(txtHiHi, 17, ch, false);
                        this.UpdateAlrmTextBoxes(txtHi, 18, ch, false);
                        this.UpdateAlrmTextBoxes(txtLow, 19, ch, false);
                        this.UpdateAlrmTextBoxes(txtLowLow, 20, ch, false);

                        this.ResetAlrmTextBoxes(0, 21, ch, false);
                        this.ResetAlrmTextBoxes(0, 22, ch, false);
                        this.ResetAlrmTextBoxes(0, 23, ch, false);
                        this.ResetAlrmTextBoxes(0, 24, ch, false);
                    }
                    if (val_two == "2")
                    {
                        this.ResetAlrmTextBoxes(0, 13, ch, false);
                        this.ResetAlrmTextBoxes(0, 14, ch, false);
                        this.ResetAlrmTextBoxes(0, 15, ch, false);
                        this.ResetAlrmTextBoxes(0, 16, ch, false);

                        this.ResetAlrmTextBoxes(0, 17, ch, false);
                        this.ResetAlrmTextBoxes(0, 18, ch, false);
                        this.ResetAlrmTextBoxes(0, 19, ch, false);
                        this.ResetAlrmTextBoxes(0, 20, ch, false);

                        this.UpdateAlrmTextBoxes(txtHiHi, 21, ch, false);
                        this.UpdateAlrmTextBoxes(txtHi, 22, ch, false);
                        this.UpdateAlrmTextBoxes(txtLow, 23, ch, false);
                        this.UpdateAlrmTextBoxes(txtLowLow, 24, ch, false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes all per-channel controls into channel ch's table using the current SDO_Offset;
        /// the reverse of FillAllControls. An exception shows a message box and skips the rest of
        /// that channel's writes.
        /// </summary>
        private void UpdateHashTableElements(int ch)
        {
            try
            {
                UpdateComboBoxes(cmbType, 1, ch, false);
                UpdateComboBoxes(cmbDataFormat, 2, ch, false);
                // Runs after the data format has been stored, so it writes the min/max boxes into
                // the pair for the newly selected format.
                this.ResetUpdateMinMaxVal(ch, 2);
                UpdateComboBoxes(cmbDigFilter, 9, ch, false);
                UpdateComboBoxes(cmbAvgSmp, 10, ch, false);
                UpdateComboBoxes(cmbOCV, 11, ch, false);
                UpdateChkBox(chkDisAlrms, 12, ch, false);
                // Runs last, after the format, for the same reason: the alarm group follows the
                // format just stored.
                this.ResetUpdateAlarmVal(ch, 2);
            }
            catch (Exception e1)
            {
                System.Windows.Forms.MessageBox.Show(e1.Message);
            }
        }


        private void ResetAlrmTextBoxes(int val, uint SDO_Loc, int ch, bool p_4)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
            }
        }
        private void ResetTextBoxes(int val, uint SDO_Loc, int ch, bool p_4)
        {
            if (this.HashChannel_Val[ch] != null)
            {
                String id = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
            }
        }
        /// <summary>
        /// Checking channel 0 sets SDO_Offset to 0 and fills the controls. Unchecking writes the
        /// controls back into channel 0's table. The write-back builds keys from SDO_Offset, so it
        /// relies on running while the offset still belongs to this channel, before the newly
        /// checked button's handler moves it. Both paths call SetProjectChange, so switching
        /// channels counts as an edit outside a reload.
        /// </summary>
        private void rdbtnCh0_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radiobtn = (RadioButton)sender;
            if (radiobtn.Checked)
            {
                this.SDO_Offset = 0;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                    FillAllControls(0);
                SetProjectChange(sender, e);
            }
            else
            {
                    UpdateHashTableElements(0);
                SetProjectChange(sender, e);
            }
        }

        /// <summary>
        /// Channel 1's ids start one stride past channel 0. With MAX_SDO 25, SDO_Offset becomes 25
        /// and the data format is read at START + 27.
        /// </summary>
        private void rdbtnCh1_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            if (radiobtn.Checked)
            {
                this.SDO_Offset = 1 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                    FillAllControls(1);
                SetProjectChange(sender, e);
            }
            else
            {
                    UpdateHashTableElements(1);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh2_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            // Clearing _bReload drops a reload queued by a parameter change, so the next paint
            // does not rebuild the tables while values are being moved between a channel and the
            // controls.
            _bReload = false;
            if (radiobtn.Checked)
            {
                // With MAX_SDO 25 the offset is 50, so the type id is START + 51.
                this.SDO_Offset = 2 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(2);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(2);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh3_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            _bReload = false;
            if (radiobtn.Checked)
            {
                // Offset 3 * MAX_SDO, for example 75 when MAX_SDO is 25.
                this.SDO_Offset = 3 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(3);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(3);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh4_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radiobtn = (RadioButton)sender;
            _bReload = false;
            if (radiobtn.Checked)
            {
                // Offset 4 * MAX_SDO, for example 100 when MAX_SDO is 25.
                this.SDO_Offset = 4 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(4);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(4);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh5_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            _bReload = false;
            if (radiobtn.Checked)
            {
                // Offset 5 * MAX_SDO, for example 125 when MAX_SDO is 25.
                this.SDO_Offset = 5 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(5);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(5);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh6_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            _bReload = false;
            if (radiobtn.Checked)
            {
                // Offset 6 * MAX_SDO, for example 150 when MAX_SDO is 25.
                this.SDO_Offset = 6 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(6);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(6);
                SetProjectChange(sender, e);
            }
        }

        private void rdbtnCh7_CheckedChanged(object sender, EventArgs e)
        {

            RadioButton radiobtn = (RadioButton)sender;
            _bReload = false;
            if (radiobtn.Checked)
            {
                // Offset 7 * MAX_SDO, for example 175 when MAX_SDO is 25, the last channel the
                // page handles.
                this.SDO_Offset = 7 * MAX_SDO;
                this.txtSdooffset.Text = this.SDO_Offset.ToString();
                FillAllControls(7);
                SetProjectChange(sender, e);
            }
            else
            {
                UpdateHashTableElements(7);
                SetProjectChange(sender, e);
            }
        }

        /// <summary>
        /// Calls UpdateHashTableElements for channels 0 to 7. Every call uses the same controls and
        /// the current SDO_Offset, so ContainsKey in each Update method decides which tables
        /// receive the values.
        /// </summary>
        private void UpdateHashTable()
        {
            for (int i = 0; i < 8; i++)
                this.UpdateHashTableElements(i);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs UpdateComboBoxeswithPDO for all eight channels, each with its own offset i *
        /// MAX_SDO, so the PDOs follow the stored tables rather than the visible controls. Each
        /// channel costs three configuration loads and writes through SetPDOS and ResetPDOS.
        /// </summary>
        private void UpdatePDOS()
        {
            for (int i = 0; i < 8; i++)
            {
                this.UpdateComboBoxeswithPDO(cmbDataFormat, 2, i, i * MAX_SDO);
            }
        }
        /// <summary>
        /// Writes the two device-wide controls back into HashChannel_Glb, using the same ids
        /// AddGlobalList read them from.
        /// </summary>
        private void UpdateGlobalPara()
        {
            this.AddGlobalComboBoxes(cmbNSuppFilter, 0, true);
            this.AddGlobalTextBoxes(txtStartAddr, ETCConstants.ETC_DIAGNOSTIC_START_ADDRESS, true);
        }

        public void Save(bool bCommit)
        {

            // Commits only when asked to and after an edit was recorded. _bChanged is cleared
            // first, and Sercos devices are not written.
            if (bCommit && _bChanged)
            {
                _bChanged = false;
                // This local helper hides the field of the same name. SaveSDOList refills the list
                // exposed by this helper from the items the field helper read in Reload, and this
                // helper then writes the configuration.
                XMLFileHelper _helper = new XMLFileHelper(this.ConnectorEditorFrame.GetAssociatedDeviceObject(true));
                if (!_bIsSercos)
                {
                    // The order matters: controls to tables, global controls to HashChannel_Glb,
                    // tables to SDO items, items to configuration, and only then PDOs, which read
                    // the tables just updated.
                    this.UpdateHashTable();
                    this.UpdateGlobalPara();
                    //
                    //Save Data into the XML file
                    //
                    if (_helper != null)
                    {
                        SaveSDOList(_helper.GetSDOList);
                        _helper.SaveSDOToConfig();
                    }
                    this.UpdatePDOS();
                }


            }
        }

        private void AnalogSDOPage_Paint(object sender, PaintEventArgs e)
        {
            // Deferred reload: a parameter change only sets _bReload, and the next paint rebuilds.
            // Reload does not clear the flag itself, so it is cleared here.
            if (_bReload)
            {
                Reload();
                _bReload = false;
            }
        }

        /// <summary>
        /// Records an edit unless Reload is running, and only when the connector lookup returns a
        /// connector. Returns whether the change was recorded; the callers shown ignore the result.
        /// </summary>
        private bool SetProjectChange(object sender, EventArgs e)
        {
            if(!_bReloadActive)
            {
                if (this.ConnectorEditorFrame.GetConnector(ConnectorId, true) != null)    // do not create, if device is newly inserted
                {
                    _bChanged = true;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Applies the selected channel type to the other controls. The text is upper-cased and all
        /// whitespace removed before comparing, so "Voltage ±10 VDC" becomes "VOLTAGE±10VDC". "Not
        /// Configured" disables the channel controls. The ±10 VDC and ±20 mA types select data
        /// format index 1 and the listed unipolar names select index 0, but only when a format is
        /// already selected.
        /// </summary>
        private void Initialize()
        {
            if ((cmbType.SelectedItem != null))
            {
                string selection = cmbType.SelectedItem.ToString().ToUpper().Trim();
                selection = System.Text.RegularExpressions.Regex.Replace(selection, @"\s", ""); 
                if (selection == "NotConfigured".ToUpper())
                {
                    DisableAllControls();
                }
                else
                {
                    EnableAllControls();
                }
                if ((selection == "Voltage±10VDC".ToUpper()) || (selection == "Current±20MA".ToUpper()))
                {
                    if ((cmbDataFormat.SelectedItem != null))
                    {
                        cmbDataFormat.SelectedIndex = 1;
                    }

                }
                if ((selection == "Voltage0-10VDC".ToUpper()) || (selection == "CurrentT0-20ma".ToUpper()) || (selection == "Current4-20ma".ToUpper()))
                {
                    if ((cmbDataFormat.SelectedItem != null))
                    {
                        cmbDataFormat.SelectedIndex = 0;                 
                    }
                }
             }       
            
        }
        /// <summary>
        /// Ignored during Reload. Otherwise the alarm set points are zeroed and the channel
        /// controls are enabled or disabled by the normalized type text. Known types then force the
        /// data format, and if that changes the index, cmbDataFormat_SelectedIndexChanged reloads
        /// the min/max limits.
        /// </summary>
        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            this.Initialize_Alarm_Boxes();
            string selection = cmbType.SelectedItem.ToString().ToUpper().Trim();
            selection = System.Text.RegularExpressions.Regex.Replace(selection, @"\s", ""); 
            if (selection == "NotConfigured".ToUpper())
            {
                DisableAllControls();
            }
            else
            {
                EnableAllControls();
            }
            // Both spellings are accepted: "Voltage +/- 10 VDC" normalizes to "VOLTAGE+/-10VDC"
            // and takes format index 1, like "Voltage ±10 VDC".
            if ((selection == "Voltage±10VDC".ToUpper()) || (selection == "VOLTAGE+/-10VDC".ToUpper()) || (selection == "CURRENT+/-20MA".ToUpper()) || (selection == "Current±20MA".ToUpper()))
            {
                if ((cmbDataFormat.SelectedItem != null))
                {
                    cmbDataFormat.SelectedIndex = 1;
                }

            }
            // "Current 4-20 mA" normalizes to "CURRENT4-20MA", which equals the upper-cased
            // literal, and selects format index 0.
            if ((selection == "Voltage0-10VDC".ToUpper()) || (selection == "Current0-20ma".ToUpper()) || (selection == "Current4-20ma".ToUpper()))
            {
                if ((cmbDataFormat.SelectedItem != null))
                {
                    cmbDataFormat.SelectedIndex = 0;
                }
            }
            SetProjectChange(sender, e);
        }
        /// <summary>
        /// Disables the per-channel settings but not cmbType or the channel buttons, so the type
        /// can still be changed back and other channels selected.
        /// </summary>
        private void DisableAllControls()
        {
            this.txtHi.Enabled = false;
            this.txtLow.Enabled = false;
            this.txtLowLow.Enabled = false;
            this.txtHiHi.Enabled = false;
            this.txtMaxVal.Enabled = false;
            this.txtMinVal.Enabled = false;
            this.cmbAvgSmp.Enabled = false;
            this.cmbDataFormat.Enabled = false;
            this.cmbDigFilter.Enabled = false;
            this.cmbOCV.Enabled = false;
            this.chkDisAlrms.Enabled = false;
        }
        /// <summary>
        /// Enables the same set. chkDisAlrms_CheckedChanged can disable the alarm boxes again
        /// afterward.
        /// </summary>
        private void EnableAllControls()
        {
            this.txtHi.Enabled = true;
            this.txtLow.Enabled = true;
            this.txtLowLow.Enabled = true;
            this.txtHiHi.Enabled = true;
            this.txtMaxVal.Enabled = true;
            this.txtMinVal.Enabled = true;
            this.cmbAvgSmp.Enabled = true;
            this.cmbDataFormat.Enabled = true;
            this.cmbDigFilter.Enabled = true;
            this.cmbOCV.Enabled = true;
            this.chkDisAlrms.Enabled = true;
        }
        /// <summary>
        /// True when the text of value parses as a UInt16 under NumberStyles.Any and the current
        /// culture. "1e3" passes as 1000, while "70000" and "-1" fail with OverflowException. Only
        /// overflow and format errors are caught, so a null value throws.
        /// </summary>
        public static bool IsNumericUshort(object value)
        {
            try
            {
                UInt16.Parse(value.ToString(), NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }

        }
        /// <summary>
        /// Same test for Int16, accepting -32768 to 32767; "40000" returns false.
        /// </summary>
        public static bool IsNumericShort(object value)
        {
            try
            {
                Int16.Parse(value.ToString(), NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }

        }
        /// <summary>
        /// Same test for float, parsed with NumberStyles.Any under the current culture.
        /// </summary>
        public static bool IsNumericFloat(object value)
        {
            try
            {
                float.Parse(value.ToString(), NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }

        }
        /// <summary>
        /// Returns the device limit stored under key in RangeType[0] as a string, or null when
        /// there is none, for example before a Reload or when channel 0 had no range parameter for
        /// that format. Assigning that null to a TextBox's Text shows an empty box.
        /// </summary>
        private string SetRange(String key)
        {
            if (this.RangeType[0] != null)
            {
                System.Collections.IDictionaryEnumerator rowMapEnm = this.RangeType[0].GetEnumerator();

                while (rowMapEnm.MoveNext())
                {
                    if (rowMapEnm.Key.ToString() == (key.ToString()))
                    {
                        return rowMapEnm.Value.ToString();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Checks an alarm set point against the current txtMinVal and txtMaxVal, parsed with the
        /// type named by the selected data format. Out-of-range or unparsable input in the set
        /// point or either bound shows a message, and Undo reverts the box's last edit. For WORD
        /// with min 0 and max 1000, "1200" is rejected, and "-5" fails because UInt16 conversion
        /// overflows.
        /// </summary>
        private void ValidateAlarmTxtBoxValues(TextBox ctrl)
        {

            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
            {
                try
                {
                    if ((Convert.ToUInt16(ctrl.Text) > Convert.ToUInt16(txtMaxVal.Text)) || (Convert.ToUInt16(ctrl.Text) < Convert.ToUInt16(txtMinVal.Text)))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
            {
                try
                {
                    if ((Convert.ToInt16(ctrl.Text) > Convert.ToInt16(txtMaxVal.Text)) || (Convert.ToInt16(ctrl.Text) < Convert.ToInt16(txtMinVal.Text)))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
            {
                try
                {
                    if ((Convert.ToSingle(ctrl.Text) > Convert.ToSingle(txtMaxVal.Text)) || (Convert.ToSingle(ctrl.Text) < Convert.ToSingle(txtMinVal.Text)))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            }
        }
        /// <summary>
        /// Checks a min or max box against the device limits for the selected format; IsWithinRange
        /// returns true for a value to reject. e1.Cancel is never set, so focus still leaves the
        /// box after the message and Undo alone restores the text.
        /// </summary>
        private void ValidateTextBoxValues(TextBox ctrl, string ValType, CancelEventArgs e1)
        {
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
            {
                if (ValType == "MIN")
                {
                    if (IsWithinRange(ctrl.Text, "WORD_MAX", "WORD_MIN", "word"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                else
                {
                    if (IsWithinRange(ctrl.Text, "WORD_MAX", "WORD_MIN", "word"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
            {

                if (ValType == "MIN")
                {
                    if (IsWithinRange(ctrl.Text, "INT_MAX", "INT_MIN", "int"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                else
                {
                    if (IsWithinRange(ctrl.Text, "INT_MAX", "INT_MIN", "int"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
            {
                if (ValType == "MIN")
                {
                    if (IsWithinRange(ctrl.Text, "REAL_MAX", "REAL_MIN", "real"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                        return;
                    }
                }
                else
                {
                    if (IsWithinRange(ctrl.Text, "REAL_MAX", "REAL_MIN", "real"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when value lies outside the limits named by type_max and type_min, or
        /// cannot be parsed. Returns false when it is inside, or when DataType is not "word", "int"
        /// or "real". A limit SetRange cannot supply parses as 0. With INT limits -32768 and 32767,
        /// "40000" gives true and "-100" gives false.
        /// </summary>
        private bool IsWithinRange(string value, string type_max, string type_min, string DataType)
        {
            try
            {
                if (DataType == "word")
                {
                    Int64 wordmax = 0;
                    Int64 wordmin = 0;
                    Int64.TryParse(SetRange(type_max), out wordmax);
                    Int64.TryParse(SetRange(type_min), out wordmin);
                    // Both WORD and INT values compare as Int64, so "-1" parses here and is then
                    // rejected only by the lower limit.
                    if ((Convert.ToInt64(value) > wordmax) || (Convert.ToInt64(value) < wordmin))
                    {
                        return true;
                    }
                }
                else
                {
                    if (DataType == "int")
                    {
                        Int64 intmax = 0;
                        Int64 intmin = 0;
                        Int64.TryParse(SetRange(type_max), out intmax);
                        Int64.TryParse(SetRange(type_min), out intmin);
                        if ((Convert.ToInt64(value) > intmax) || (Convert.ToInt64(value) < intmin))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (DataType == "real")
                        {
                            float realmax = 0;
                            float realmin = 0;
                            float.TryParse(SetRange(type_max), out realmax);
                            float.TryParse(SetRange(type_min), out realmin);
                            if ((Convert.ToSingle(value) > realmax) || (Convert.ToSingle(value) < realmin))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (FormatException)
            {
                return true;
            }
            catch (OverflowException)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Validating the minimum first zeroes all four alarm set points, then checks the value.
        /// The page is marked changed even when the entry was rejected.
        /// </summary>
        private void txtMinVal_Validating(object sender, CancelEventArgs e)
        {
            this.Initialize_Alarm_Boxes();
            ValidateTextBoxValues(txtMinVal, "MIN", e);
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Outside Reload, a format change zeroes the alarm set points and shows the device limits
        /// for the new format in the min/max boxes. Selecting INT loads INT_MIN and INT_MAX from
        /// RangeType[0]. Formats other than WORD, INT and REAL leave the boxes unchanged.
        /// </summary>
        private void cmbDataFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            this.Initialize_Alarm_Boxes();
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
            {
                txtMinVal.Text = SetRange("WORD_MIN");
                txtMaxVal.Text = SetRange("WORD_MAX");
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
            {
                txtMinVal.Text = SetRange("INT_MIN");
                txtMaxVal.Text = SetRange("INT_MAX");
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
            {
                txtMinVal.Text = SetRange("REAL_MIN");
                txtMaxVal.Text = SetRange("REAL_MAX");
            }
            SetProjectChange(sender, e);
        }

        private void chkDisAlrms_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            // The alarm set points are editable only while the box is checked. Their text is kept
            // either way and is still written back by UpdateHashTableElements.
            if (!chkDisAlrms.Checked)
            {
                this.txtHi.Enabled = false;
                this.txtLow.Enabled = false;
                this.txtLowLow.Enabled = false;
                this.txtHiHi.Enabled = false;
            }
            else
            {
                this.txtHi.Enabled = true;
                this.txtLow.Enabled = true;
                this.txtLowLow.Enabled = true;
                this.txtHiHi.Enabled = true;
            }
            SetProjectChange(sender, e);
        }
        /// <summary>
        /// Resets the four set points to "0" in the controls only. The tables change when
        /// UpdateHashTableElements runs on a channel switch or Save.
        /// </summary>
        private void Initialize_Alarm_Boxes()
        {
            this.txtHi.Text = (0).ToString();
            this.txtLow.Text = (0).ToString();
            this.txtLowLow.Text = (0).ToString();
            this.txtHiHi.Text = (0).ToString();
        }
        /// <summary>
        /// Same as the minimum check, and also drops a pending reload so that a paint-triggered
        /// Reload does not overwrite the typed value.
        /// </summary>
        private void txtMaxVal_Validating(object sender, CancelEventArgs e)
        {
            this.Initialize_Alarm_Boxes();
            ValidateTextBoxValues(txtMaxVal, "MAX",e);
            _bReload = false;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Checked against the current min/max boxes. Unlike the min/max handlers, the set point
        /// handlers do not zero each other.
        /// </summary>
        private void txtHi_Validating(object sender, CancelEventArgs e)
        {
            ValidateAlarmTxtBoxValues(txtHi);
            _bReload = false;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Same check as txtHi, against the same min/max boxes.
        /// </summary>
        private void txtHiHi_Validating(object sender, CancelEventArgs e)
        {
            ValidateAlarmTxtBoxValues(txtHiHi);
            _bReload = false;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Same check as txtHi, against the same min/max boxes.
        /// </summary>
        private void txtLow_Validating(object sender, CancelEventArgs e)
        {
            ValidateAlarmTxtBoxValues(txtLow);
            _bReload = false;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Same check as txtHi, against the same min/max boxes.
        /// </summary>
        private void txtLowLow_Validating(object sender, CancelEventArgs e)
        {
            ValidateAlarmTxtBoxValues(txtLowLow);
            _bReload = false;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// The digital filter is enabled only when averaging reads "No Averaging" (spaces and
        /// letter case ignored) and the averaging box is itself enabled. While averaging is
        /// disabled, the filter's state is left alone.
        /// </summary>
        private void cmbAvgSmp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            string selection = cmbAvgSmp.SelectedItem.ToString().ToUpper().Trim();
            selection = System.Text.RegularExpressions.Regex.Replace(selection, @"\s", "");
            if (cmbAvgSmp.Enabled)
            {
                if (selection == "NoAveraging".ToUpper())
                {
                    cmbDigFilter.Enabled = true;
                }
                else
                {
                    cmbDigFilter.Enabled = false;
                }
            }
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Only records the change. The value is read from the control when the channel is written
        /// back.
        /// </summary>
        private void cmbDigFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Only records the change. The value is read from the control when the channel is written
        /// back.
        /// </summary>
        private void cmbOCV_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Only records the change. UpdateGlobalPara reads the selection during Save.
        /// </summary>
        private void cmbNSuppFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Skipped during Reload like the combo handlers, so loading the address does not trigger
        /// validation or mark the page changed.
        /// </summary>
        private void txtStartAddr_Validating(object sender, CancelEventArgs e)
        {
            if (_bReloadActive)
                return;
            ValidateStartAddr(txtStartAddr, e);
            SetProjectChange(sender, e);
        }
        /// <summary>
        /// Accepts any text Convert.ToUInt32 reads, from 0 to 4294967295. Empty text, letters or
        /// negative numbers show a message, and Undo reverts the last edit. e1.Cancel is not set.
        /// </summary>
        private void ValidateStartAddr(TextBox ctrl, CancelEventArgs e1)
        {
            try
            {
                Convert.ToUInt32(ctrl.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("Value is not allowed");
                ctrl.Undo();
            }
            catch (OverflowException)
            {
                MessageBox.Show("Value is not allowed");
                ctrl.Undo();
            }
        }
    }
    #endregion
}
