/*
 * Reads an EtherCAT device description and turns it into capability flags, distributed-clock
 * modes, module PDO groups and an object directory. The description is an XML file attached to the
 * device, plus an optional separate dictionary XML, or an EDS file. The class also moves SDO and
 * IDN startup lists between SDOITEM lists and the device's host parameters. DeviceFound matches
 * described devices by the product code and revision stored in the connectors' host parameters, so
 * it decides which device feeds every later step. ReadDescription keeps the first deserialized
 * description in _ethercatdevice and fills the shared fields that the queries return; some getters
 * do not call it and only reflect an earlier call. The object directory in _sdoarray is built by
 * either the XML or the EDS path and supplies enum texts to the lists that the Load methods read
 * from numbered parameter slots and the Save methods write back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.EdsFiles;
using _3S.ElreVia.Ethercat.EtherCATInfoClass;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// One instance serves one device object, and its fields cache the parsed description, the
    /// object directory and the startup lists. Results therefore depend on which methods already
    /// ran on the same instance.
    /// </summary>
    public class XMLFileHelper
    {
        /// <summary>
        /// Device whose additional files, connectors and host parameters every method reads; the
        /// constructor stores it as given.
        /// </summary>
        private IDeviceObject _device;

        /// <summary>
        /// True only while the common XML stream is being opened. If OpenFileStream throws, the
        /// flag stays true, and OpenXMLFile returns null on every later call of this instance.
        /// </summary>
        private bool _bXMLFileMissing;
        /// <summary>
        /// Plays the same role as _bXMLFileMissing, for the separate dictionary XML opened by
        /// OpenDictXMLFile.
        /// </summary>
        private bool _bXMLDictFileMissing;
        /// <summary>
        /// EEPROM size reported by EEpromSize. It stays 2048 unless a matching device lists a
        /// ByteSize entry, and a ByteSize that fails to parse leaves 0 because uint.TryParse writes
        /// 0 on failure.
        /// </summary>
        private uint _uiEEpromSize = 2048;
        /// <summary>
        /// Configured product code, read from connector parameters by DeviceFound. While it and
        /// uiRevision are both 0, they are read again on each call; after that the cached pair is
        /// used.
        /// </summary>
        private uint uiProductcode = 0;
        private uint uiRevision = 0;
        /// <summary>
        /// Deserialized description. ReadDescription returns at once when this is set, so a
        /// successful parse happens only once per instance.
        /// </summary>
        private EtherCATInfo _ethercatdevice;
        /// <summary>
        /// These capability flags are only ever set to true by ReadDescription, from the matched
        /// device's mailbox CoE, SoE and FoE elements, its Eeprom AssignToPdi and its Dc element.
        /// </summary>
        private bool _bHasCanOpen;
        private bool _bHasDistributedClock;
        private bool _bHasAssignToPdi;
        private bool _bHasSercos;
        private bool _bHasEoE;
        private bool _bNeedsEoEIPAddress;
        private bool _bHasFileOverEtherCAT;
        /// <summary>
        /// Holds one entry per Dc OpMode of the last matching device; it is cleared at each match,
        /// so earlier matches leave nothing behind.
        /// </summary>
        private List<DistributedClockItem> _listDistributedClockSettings = new List<DistributedClockItem>();
        /// <summary>
        /// Module PDO groups from matching devices' Slots. Unlike the clock list it is never
        /// cleared, so groups of every match are appended.
        /// </summary>
        private List<ModulePdoGroup> _liModulePdoGroup = new List<ModulePdoGroup>();
        /// <summary>
        /// Physics string of the matched device; "YY" remains when no description was read or no
        /// device matched.
        /// </summary>
        private string _stPhysics = "YY";
        /// <summary>
        /// Channel count used by NbrSercosChannels; it starts at 1.
        /// </summary>
        private int _iNbrSoEChannels = 1;
        /// <summary>
        /// Returned by ConfigData, which replaces a null value with a new empty array.
        /// </summary>
        private byte[] _byConfigData;
        private InfoTypeStationAliasSupported _StationAlias;

        /// <summary>
        /// Startup SDO list built by LoadSDOFromConfig and written back by SaveSDOToConfig: regular
        /// slot items come first, then the no-downable parameters.
        /// </summary>
        private ArrayList _sdoList = new ArrayList();

        /// <summary>
        /// Startup IDN list, the SoE counterpart of _sdoList, filled by LoadIDNFromConfig and
        /// written by SaveIDNToConfig.
        /// </summary>
        private ArrayList _idnList = new ArrayList();

        /// <summary>
        /// Object directory: an ArrayList of ArrayLists with one inner list per object index,
        /// holding that index's SDOITEMs in insertion order. The first element's uiIndex identifies
        /// the inner list, and both CreateObjectDirectory methods return the cached list once it
        /// has entries.
        /// </summary>
        private ArrayList _sdoarray;
        /// <summary>
        /// Stream behind the current EDS parser; CloseEdsFile closes it.
        /// </summary>
        private Stream _stream;
        private CanEdsFile _edsFile;

        /// <summary>
        /// Set after opening the EDS throws; further open attempts on this instance are then
        /// skipped.
        /// </summary>
        private bool _bEDSFileMissing;

        public IDeviceObject Device
        {
            get { return _device; }
        }

        public XMLFileHelper(IDeviceObject device)
        {
            _device = device;
        }

        /// <summary>
        /// Returns a new stream on the common description file. The result is null when there is no
        /// device info, no such file, or when an earlier open on this instance threw; the caller
        /// must close the stream.
        /// </summary>
        public Stream OpenXMLFile()
        {
            Stream myStream = null;
            if (_device != null && _device.DeviceInfo != null)
            {
                IRepositoryFileReference xmlFile = _device.DeviceInfo.AdditionalFiles[ETCConstants.FILEKEY_COMMON_XML];
                if (xmlFile != null)
                {
                    if (!_bXMLFileMissing)
                    {
                        // The flag is raised before the open and lowered after it, so only a
                        // throwing OpenFileStream leaves it set.
                        _bXMLFileMissing = true;
                        myStream = xmlFile.OpenFileStream();
                        _bXMLFileMissing = false;
                    }
                }
            }
            return myStream;
        }

        /// <summary>
        /// Same pattern as OpenXMLFile for the dictionary file key, returning null in the same
        /// cases.
        /// </summary>
        public Stream OpenDictXMLFile()
        {
            Stream myStream = null;
            if (_device != null && _device.DeviceInfo != null)
            {
                IRepositoryFileReference xmlFile = _device.DeviceInfo.AdditionalFiles[ETCConstants.FILEKEY_COMMON_XML_DICT];

                if (xmlFile != null)
                {
                    if (!_bXMLDictFileMissing)
                    {
                        _bXMLDictFileMissing = true;
                        myStream = xmlFile.OpenFileStream();
                        _bXMLDictFileMissing = false;
                    }
                }
            }
            return myStream;
        }

        /// <summary>
        /// Decides whether a described device is the configured one. The configured product code
        /// and revision are compared with the device's Type values, and failing that with each
        /// HideType revision under the same product code.
        /// </summary>
        private bool DeviceFound(EtherCATInfoDescriptionsDevice device)
        {
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            // Both fields at 0 means nothing is cached yet. Every connector of slave or logical
            // module type is then read, and a later connector overwrites values taken from an
            // earlier one.
            if (uiProductcode == 0 && uiRevision == 0)
            {
                ConnectorCollection cons = _device.Connectors;
                foreach (IConnector con in cons)
                {
                    if (con.ModuleType == ETCConstants.SLAVE_TYPE || con.ModuleType == ETCConstants.LOGICAL_TYPE)
                    {
                        if (con.HostParameterSet.Contains(ETCConstants.ETC_PRODUCTCODESLAVE))
                        {
                            int iValue;
                            ConvertHelper.ConvertToInt32(converter, con.HostParameterSet.GetParameter(ETCConstants.ETC_PRODUCTCODESLAVE).Value, out iValue);
                            // The cast keeps the 32-bit pattern in the default unchecked context,
                            // so a negative iValue becomes a large unsigned code.
                            uiProductcode = (uint)iValue;
                        }
                        if (con.HostParameterSet.Contains(ETCConstants.ETC_REVNUMBEROFSLAVE))
                        {
                            int iValue;
                            ConvertHelper.ConvertToInt32(converter, con.HostParameterSet.GetParameter(ETCConstants.ETC_REVNUMBEROFSLAVE).Value, out iValue);
                            uiRevision = (uint)iValue;
                        }
                    }
                }
            }
            // Description values use the "#x" hex form. ConvertToIEC rewrites them to IEC literals
            // so the same converter parses both sides; for example, "#x0000abcd" becomes
            // "16#0000ABCD".
            string stProductcode = ConvertToIEC(device.Type.ProductCode);
            string stRevision = ConvertToIEC(device.Type.RevisionNo);
            uint uiProductcode1, uiRevision1;
            ConvertHelper.ConvertToUInt32(converter, stProductcode, out uiProductcode1);
            ConvertHelper.ConvertToUInt32(converter, stRevision, out uiRevision1);

            // In effect the result depends only on product code and revision both being equal; the
            // device name is not required to match.
            if ((device.Name[0].Value == _device.DeviceInfo.Name && uiProductcode == uiProductcode1 && uiRevision == uiRevision1) ||
                (uiProductcode == uiProductcode1 && uiRevision == uiRevision1))
            {
                return true;
            }
            // HideType lists further revisions that this description also covers. Each is compared
            // with the configured revision, while the product code still comes from device.Type.
            // For example, a HideType revision "#x00010000" matches a slave configured with
            // revision 16#00010000 even when Type names a newer revision.
            if (device.HideType != null)
            {
                foreach (DeviceTypeHideType item in device.HideType)
                {
                    stRevision = ConvertToIEC(item.RevisionNo);
                    ConvertHelper.ConvertToUInt32(converter, stRevision, out uiRevision1);
                    if ((device.Name[0].Value == _device.DeviceInfo.Name && uiProductcode == uiProductcode1 && uiRevision == uiRevision1) ||
                        (uiProductcode == uiProductcode1 && uiRevision == uiRevision1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deserializes the separate dictionary XML and passes its Dictionary to ReadDictionary,
        /// which appends to _sdoarray. Any exception, including a missing or malformed file, is
        /// swallowed and keeps entries added before it.
        /// </summary>
        private void ReadDictDescription()
        {
            try
            {
                Stream myStream = OpenDictXMLFile();
                if (myStream != null)
                {
                    XmlTextReader r = new XmlTextReader(myStream);
                    // With no resolver, DTDs and external entities referenced by the file are not
                    // fetched.
                    r.XmlResolver = null;

                    XmlSerializer s = new XmlSerializer(typeof(EtherCATDict));
                    // CanDeserialize checks that the root element fits EtherCATDict; a file with
                    // another root is skipped without error.
                    if (s.CanDeserialize(r))
                    {
                        Object o = s.Deserialize(r);
                        if (o is EtherCATDict)
                        {
                            EtherCATDict item = o as EtherCATDict;
                            if (item.Dictionary != null)
                            {
                                ReadDictionary(item.Dictionary);
                            }
                        }
                    }
                    r.Close();
                    myStream.Close();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Parses the common description once and copies the data of every matching device into the
        /// instance fields. With several matches, scalar fields and the clock list end up with the
        /// last match, while module PDO groups accumulate. Exceptions are swallowed, and
        /// _ethercatdevice stays null if deserialization failed, so the next query tries again.
        /// </summary>
        private void ReadDescription()
        {
            if (_ethercatdevice == null)
            {
                try
                {
                    Stream myStream = OpenXMLFile();
                    if (myStream != null)
                    {
                        XmlTextReader r = new XmlTextReader(myStream);
                        r.XmlResolver = null;

                        XmlSerializer s = new XmlSerializer(typeof(EtherCATInfo));
                        if (s.CanDeserialize(r))
                        {
                            Object o = s.Deserialize(r);
                            Type t = o.GetType();
                            if (o is EtherCATInfo)
                            {
                                _ethercatdevice = (EtherCATInfo)o;
                            }
                        }
                        if (_ethercatdevice != null && _ethercatdevice.Descriptions != null)
                        {
                            foreach (EtherCATInfoDescriptionsDevice item in _ethercatdevice.Descriptions.Devices)
                            {
                                if (DeviceFound(item))
                                {
                                    _listDistributedClockSettings.Clear();
                                    _stPhysics = item.Physics;
                                    if (item.Info != null)
                                    {
                                        // The alias setting is copied only when the file states
                                        // it; otherwise _StationAlias keeps its previous value.
                                        if(item.Info.StationAliasSupportedSpecified)
                                        {
                                            _StationAlias = item.Info.StationAliasSupported;
                                        }
                                    }
                                    if (item.Slots != null)
                                    {
                                        if (item.Slots.ModulePdoGroup != null)
                                        {
                                            foreach (DeviceTypeSlotsModulePdoGroup mypdo in item.Slots.ModulePdoGroup)
                                            {
                                                ModulePdoGroup modPdGrp = new ModulePdoGroup();
                                                int iValue;
                                                // Each value is stored only when GetHexValue parses
                                                // it; a failed parse leaves that ModulePdoGroup
                                                // field at its initial value. For example, an
                                                // Alignment of "#x10" gives 16.
                                                if (GetHexValue(mypdo.Alignment, out iValue))
                                                {
                                                    modPdGrp.uiAlignment = (uint)iValue;
                                                }
                                                if (GetHexValue(mypdo.RxPdo, out iValue))
                                                {
                                                    modPdGrp.usRxPdo = (ushort)iValue;
                                                }
                                                if (GetHexValue(mypdo.TxPdo, out iValue))
                                                {
                                                    modPdGrp.usTxPdo = (ushort)iValue;
                                                }
                                                _liModulePdoGroup.Add(modPdGrp);
                                            }
                                        }
                                    }
                                    // The presence of a CoE, SoE or FoE element is enough; its
                                    // content is not inspected.
                                    if (item.Mailbox != null)
                                    {
                                        if (item.Mailbox.CoE != null)
                                            _bHasCanOpen = true;
                                        if (item.Mailbox.SoE != null)
                                            _bHasSercos = true;
                                        if (item.Mailbox.FoE != null)
                                            _bHasFileOverEtherCAT = true;

                                    }
                                    if (item.Eeprom != null)
                                    {
                                        // Eeprom.Items is a choice array that runs parallel to
                                        // ItemsElementName. Only entries tagged ByteSize are
                                        // parsed, and a later one overwrites an earlier one.
                                        for (int i = 0; i < item.Eeprom.Items.Length; i++)
                                        {
                                            if (item.Eeprom.ItemsElementName[i] == ItemsChoiceType2.ByteSize)
                                                uint.TryParse(item.Eeprom.Items[i].ToString(), out _uiEEpromSize);
                                        }
                                        // AssignToPdi is copied only when the file marks it as
                                        // specified; otherwise the flag keeps its prior value.
                                        if (item.Eeprom.AssignToPdiSpecified)
                                            _bHasAssignToPdi = item.Eeprom.AssignToPdi;
                                    }
                                    if (item.Dc != null)
                                    {
                                        _bHasDistributedClock = true;
                                        // Each OpMode becomes one DistributedClockItem. Cycle and
                                        // shift times are copied raw, and their Factor values and
                                        // Specified markers are kept in separate fields.
                                        foreach (DeviceTypeDCOpMode mode in item.Dc.OpMode)
                                        {
                                            DistributedClockItem distributedClock = new DistributedClockItem();
                                            if (mode.Name != null)
                                            {
                                                distributedClock.stName = mode.Name;
                                            }
                                            if (mode.Desc != null)
                                            {
                                                distributedClock.stDescription = mode.Desc;
                                            }
                                            if (mode.CycleTimeSync0 != null)
                                            {
                                                if (mode.CycleTimeSync0.FactorSpecified)
                                                {
                                                    distributedClock.iCycleTimeSync0Factor = mode.CycleTimeSync0.Factor;
                                                    distributedClock.bSync0FactorSpecified = true;
                                                }
                                                distributedClock.iSync0Factor = mode.CycleTimeSync0.Value;
                                            }
                                            if (mode.CycleTimeSync1 != null)
                                            {
                                                if (mode.CycleTimeSync1.FactorSpecified)
                                                {
                                                    distributedClock.iCycleTimeSync1Factor = mode.CycleTimeSync1.Factor;
                                                    distributedClock.bSync1FactorSpecified = true;
                                                }
                                                distributedClock.iSync1Factor = mode.CycleTimeSync1.Value;
                                            }
                                            if (mode.ShiftTimeSync0 != null)
                                            {
                                                if (mode.ShiftTimeSync0.FactorSpecified)
                                                {
                                                    distributedClock.iShiftTimeSync0Factor = mode.ShiftTimeSync0.Factor;
                                                    distributedClock.bShiftTime0FactorSpecified = true;
                                                }
                                                distributedClock.iShiftTimeSync0 = mode.ShiftTimeSync0.Value;
                                            }
                                            if (mode.ShiftTimeSync1 != null)
                                            {
                                                if (mode.ShiftTimeSync1.FactorSpecified)
                                                {
                                                    distributedClock.iShiftTimeSync1Factor = mode.ShiftTimeSync1.Factor;
                                                    distributedClock.bShiftTime1FactorSpecified = true;
                                                }
                                                distributedClock.iShiftTimeSync1 = mode.ShiftTimeSync1.Value;
                                            }
                                            if (mode.AssignActivate != null)
                                            {
                                                // AssignActivate is parsed as a 32-bit number: bits
                                                // 8, 9 and 10 set the clock, Sync0 and Sync1 enable
                                                // flags, and the low byte is the cyclic unit
                                                // control. For example, "#x0300" gives bDCEnabled
                                                // and bSync0Enabled true, bSync1Enabled false and
                                                // byCyclicUnitControl 0.
                                                string stValue = ConvertToIEC(mode.AssignActivate);
                                                UInt32 uiActivate = 0;
                                                ConvertHelper.ConvertToUInt32(AP.Deps.LanguageModelMgr.GetConverterFromIEC(), stValue, out uiActivate);
                                                distributedClock.bDCEnabled = (uiActivate & 0x100) != 0;
                                                distributedClock.bSync0Enabled = (uiActivate & 0x200) != 0;
                                                distributedClock.bSync1Enabled = (uiActivate & 0x400) != 0;
                                                distributedClock.byCyclicUnitControl = (byte)(uiActivate & 0xff);
                                            }
                                            if (mode.Sm != null)
                                            {
                                                // For each sync manager, every PDO number listed in
                                                // the mode is looked up in both the device's TxPdo
                                                // and RxPdo lists, so that its OSMin and OSMax can
                                                // be attached.
                                                foreach (DeviceTypeDCOpModeSM item2 in mode.Sm)
                                                {
                                                    DistributedClockSm distributedClockSm = new DistributedClockSm();
                                                    distributedClockSm.iNumber = item2.No;
                                                    if (item2.Pdo != null)
                                                    {
                                                        foreach (DeviceTypeDCOpModeSMPdo pdo in item2.Pdo)
                                                        {
                                                            DistributedClockSmPdo smPdo = new DistributedClockSmPdo();
                                                            int iNumber = 0;
                                                            // An unparsable PDO number leaves iNumber at 0,
                                                            // which then matches only a PDO whose index also
                                                            // parses to 0.
                                                            GetHexValue(pdo.Value, out iNumber);
                                                            smPdo.iPdo = iNumber;
                                                            FindRxTxForSm(smPdo, item.TxPdo);
                                                            FindRxTxForSm(smPdo, item.RxPdo);
                                                            if (pdo.OSFacSpecified)
                                                            {
                                                                smPdo.iPdoOsFac = pdo.OSFac;
                                                            }
                                                            distributedClockSm.liSmPdo.Add(smPdo);
                                                        }
                                                    }
                                                    distributedClock.liSm.Add(distributedClockSm);
                                                }
                                            }
                                            _listDistributedClockSettings.Add(distributedClock);
                                        }
                                    }
                                }
                            }
                        }
                        r.Close();
                        myStream.Close();
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Copies oversampling limits from every PDO whose parsed index equals smPdo.iPdo. A later
        /// match overwrites an earlier one, and limits a PDO does not specify are left untouched.
        /// </summary>
        private void FindRxTxForSm(DistributedClockSmPdo smPdo, PdoType[] RxTxPdo)
        {
            if (RxTxPdo != null)
            {
                foreach (PdoType pdo in RxTxPdo)
                {
                    if (pdo.Index != null)
                    {
                        int iNumber;
                        GetHexValue(pdo.Index.Value, out iNumber);
                        if (iNumber == smPdo.iPdo)
                        {
                            if (pdo.OSMinSpecified)
                            {
                                smPdo.iPdoOsMin = pdo.OSMin;
                            }
                            if (pdo.OSMaxSpecified)
                            {
                                smPdo.iPdoOsMax = pdo.OSMax;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Upper-cases the text and turns every "#X" into "16#"; for example, "#x1a00" becomes
        /// "16#1A00". Text without that marker only changes case, and a null argument throws.
        /// </summary>
        internal static string ConvertToIEC(string stValue)
        {
            stValue = stValue.ToUpperInvariant().Replace("#X", "16#");
            return stValue;
        }

        /// <summary>
        /// Parses text containing "#x" as hexadecimal and anything else as decimal, returning the
        /// TryParse result, with iValue set to 0 on failure. For example, "#x1A00" gives 6656 and
        /// "100" gives 100. Hex text with eight digits parses as a two's-complement int, so
        /// "#xFFFFFFFF" gives -1.
        /// </summary>
        internal static bool GetHexValue(string stValue, out int iValue)
        {
            iValue = 0;
            stValue = stValue.ToUpperInvariant();
            if (stValue.Contains("#X"))
            {
                stValue = stValue.Replace("#X", "");
                return int.TryParse(stValue, System.Globalization.NumberStyles.HexNumber,
                    null, out iValue);
            }
            else
            {
                return int.TryParse(stValue, out iValue);
            }
        }

        /// <summary>
        /// This query and the other Has queries that call ReadDescription first report the flag of
        /// the matched device, even when called before any other method.
        /// </summary>
        public bool HasCanOpen()
        {
            ReadDescription();
            return _bHasCanOpen;
        }

        public bool HasSercos()
        {
            ReadDescription();
            return _bHasSercos;
        }

        public bool HasEoE()
        {
            ReadDescription();
            return _bHasEoE;
        }

        public bool NeedsEoEIPAddress()
        {
            ReadDescription();
            return _bNeedsEoEIPAddress;
        }

        /// <summary>
        /// Reads _bHasSercos without calling ReadDescription, so it yields 0 until another query
        /// has parsed the description. A positive channel count is returned as is, and any other
        /// count as 1.
        /// </summary>
        public int NbrSercosChannels
        {
            get
            {
                if (_bHasSercos)
                {
                    if (_iNbrSoEChannels > 0)
                    {
                        return _iNbrSoEChannels;
                    }
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Never returns null: missing configuration data yields a fresh empty array on each call.
        /// </summary>
        public byte[] ConfigData
        {
            get
            {
                if (_byConfigData != null)
                {
                    return _byConfigData;
                }
                return new byte[0];
            }
        }

        /// <summary>
        /// Unlike the other Has queries, it does not call ReadDescription, so it reports false
        /// until some other call has parsed the description.
        /// </summary>
        public bool HasFoE()
        {
            return _bHasFileOverEtherCAT;
        }

        /// <summary>
        /// Does not trigger ReadDescription; it reflects only a description already read by another
        /// call.
        /// </summary>
        public InfoTypeStationAliasSupported StationAlias
        {
            get
            {
                return _StationAlias;
            }
        }

        /// <summary>
        /// Loads the description first, so the result is false when the file lacks AssignToPdi or
        /// cannot be read.
        /// </summary>
        public bool AssignToPdi()
        {
            ReadDescription();
            return _bHasAssignToPdi;
        }

        public bool HasDistributedClock()
        {
            ReadDescription();
            return _bHasDistributedClock;
        }

        /// <summary>
        /// Does not load the description itself; before ReadDescription has run, it returns 2048.
        /// </summary>
        public uint EEpromSize
        {
            get { return _uiEEpromSize; }
        }

        /// <summary>
        /// Returns the live list rather than a copy: caller changes affect this helper, and a later
        /// ReadDescription match clears it.
        /// </summary>
        public List<DistributedClockItem> DistributedClockSettings
        {
            get { return _listDistributedClockSettings; }
        }


        /// <summary>
        /// Loads the description, then reports whether any module PDO group was collected from any
        /// matching device.
        /// </summary>
        public bool HasModulePdoGroup()
        {
            ReadDescription();
            if (_liModulePdoGroup.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the live list; it is filled only by ReadDescription and keeps growing with each
        /// matching device.
        /// </summary>
        public List<ModulePdoGroup> ModulePdoGroup
        {
            get { return _liModulePdoGroup; }
        }

        /// <summary>
        /// Linear search for the inner list whose first item has the given index. Empty inner lists
        /// are skipped, null means no match, and _sdoarray must not be null.
        /// </summary>
        private ArrayList FindItemsInArray(uint uiIndex)
        {
            for (int i = 0; i < _sdoarray.Count; i++)
            {
                ArrayList subitems = (ArrayList)_sdoarray[i];
                if (subitems.Count > 0)
                {
                    if (((SDOITEM)(subitems[0])).uiIndex == uiIndex)
                    {
                        return subitems;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Groups items by index: the item is appended to the existing inner list, or a new one is
        /// started at the end of _sdoarray. Objects keep first-seen order, and subentries keep
        /// insertion order.
        /// </summary>
        private void AddSDOItem(SDOITEM item)
        {
            ArrayList subitems = FindItemsInArray(item.uiIndex);
            if (subitems == null)
            {
                subitems = new ArrayList();
                _sdoarray.Add(subitems);
            }
            subitems.Add(item);
        }

        /// <summary>
        /// Reverses the byte order of a hex string two characters at a time and prefixes "16#". For
        /// example, "34120000" yields "16#00001234". The input must have even length, which
        /// GetDefaultData guarantees by padding every byte to two digits.
        /// </summary>
        private string GetDefaultValue(string stDefaultValue)
        {
            //16#XX
            //16#XXXXXXXX
            //16#XXXXXXXXXXXXXXXX
            string stDefault = "16#";
            string stValue = "";
            for (int i = 0; i < stDefaultValue.Length; i = i + 2)
            {
                stValue = stDefaultValue.Substring(i, 2) + stValue;
            }
            return stDefault + stValue;
        }

        /// <summary>
        /// Turns a DefaultData byte array into the item's default value. String types get one
        /// character per byte, and other types get a byte-reversed hex literal via GetDefaultValue.
        /// For example, bytes 0x34, 0x12 give "16#1234" on a UINT item, and bytes 0x41, 0x42 give
        /// "AB" on a STRING item.
        /// </summary>
        private void GetDefaultData(byte[] byDataArray, SDOITEM item)
        {
            string stData = string.Empty;
            if (item.sDataType.ToUpperInvariant().Contains("STRING"))
            {
                foreach (byte val in byDataArray)
                {
                    stData += ((char)val).ToString();
                }
                item.sDefault = stData;
            }
            else
            {
                foreach (byte val in byDataArray)
                {
                    stData += val.ToString("x").PadLeft(2, '0');
                }
                item.sDefault = GetDefaultValue(stData);
            }
        }

        /// <summary>
        /// Walks an Info choice array for an object. DefaultData sets the default, and a SubItem
        /// whose Name equals item.sName is searched recursively through its own Info, so a subentry
        /// can find its default inside the parent object's Info; other element kinds are ignored.
        /// </summary>
        private void GetObjectInfoType(object[] items, ItemsChoiceType1[] ItemInfo, SDOITEM item)
        {
            if (items != null)
            {
                // items and ItemInfo are parallel arrays: ItemInfo[i] tells what kind of value
                // items[i] holds, and the cast in each case relies on that.
                for (int i = 0; i < items.Length; i++)
                {
                    //AdditionalInfo
                    //AuxiliaryValue
                    //BitAlignment
                    //BitOffset
                    //BitSize
                    //DefaultData
                    //DefaultValue
                    //Descriptions ignored
                    //Flags
                    //FlagsAccess
                    //FlagsCategory
                    //FlagsObligation
                    //FlagsPdoMapping
                    //Info
                    //MaxValue
                    //MinValue
                    //Name
                    //ReadRestrictions
                    //SubItem
                    //Type
                    //VarInfo
                    //WriteRestrictions
                    switch (ItemInfo[i])
                    {
                        case ItemsChoiceType1.DefaultData:
                            byte[] byDataArray = (byte[])items[i];
                            GetDefaultData(byDataArray, item);
                            break;
                        case ItemsChoiceType1.SubItem:
                            ObjectInfoTypeSubItem subitem = (ObjectInfoTypeSubItem)items[i];
                            if (subitem.Name == item.sName && subitem.Info != null)
                            {
                                GetObjectInfoType(subitem.Info.Items, subitem.Info.ItemsElementName, item);
                            }
                            break;
                        default:
                            break;//nothing
                    }
                }
            }
        }

        /// <summary>
        /// Variant for the other choice enum. Only DefaultValue and DefaultData change the item;
        /// DefaultValue is converted to IEC form, so "#x0a" becomes "16#0A".
        /// </summary>
        void GetObjectInfoType(object[] items, ItemsChoiceType[] ItemInfo, SDOITEM item)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    //MaxValue
                    //MinValue
                    //Info
                    //DefaultData
                    //DefaultValue
                    switch (ItemInfo[i])
                    {
                        case ItemsChoiceType.DefaultValue:
                            if (items[i] is string)
                            {
                                item.sDefault = (string)items[i];
                                item.sDefault = ConvertToIEC(item.sDefault);
                            }
                            break;
                        case ItemsChoiceType.MinValue:
                            if (items[i] is string)
                            {
                                string stValue = (string)items[i];
                                stValue = ConvertToIEC(stValue);
                            }
                            break;
                        case ItemsChoiceType.MaxValue:
                            if (items[i] is string)
                            {
                                string stValue = (string)items[i];
                                stValue = ConvertToIEC(stValue);
                            }
                            break;
                        case ItemsChoiceType.DefaultData:
                            byte[] byDataArray = (byte[])items[i];
                            GetDefaultData(byDataArray, item);
                            break;
                        default:
                            break;
                    }
                }
            }
        }



        /// <summary>
        /// Builds the object directory from the description. For each matching device, a profile
        /// holding a string leads to reading the separate dictionary file, and a profile holding an
        /// inline dictionary is read directly. Once _sdoarray has entries it is returned unchanged;
        /// an empty result is rebuilt on the next call.
        /// </summary>
        public ArrayList CreateObjectDirectoryFromXML()
        {
            // _sdoarray is shared with CreateObjectDirectoryFromEDS, so whichever path fills it
            // first supplies the directory for both.
            if (_sdoarray != null && _sdoarray.Count > 0)
            {
                return _sdoarray;
            }
            ReadDescription();

            _sdoarray = new ArrayList();
            try
            {
                if (_ethercatdevice != null && _ethercatdevice.Descriptions != null && _ethercatdevice.Descriptions.Devices != null)
                {
                    foreach (EtherCATInfoDescriptionsDevice device in _ethercatdevice.Descriptions.Devices)
                    {
                        if (DeviceFound(device))
                        {
                            if (device.Profile != null)
                            {
                                foreach (DeviceTypeProfile profile in device.Profile)
                                {
                                    if (profile.Item is string)
                                    {
                                        // The profile string's content is not used to locate the
                                        // file; OpenDictXMLFile always opens the fixed dictionary
                                        // file key.
                                        ReadDictDescription();
                                    }
                                    if (profile.Item is DictionaryType)
                                    {
                                        DictionaryType dictionary = (DictionaryType)profile.Item;
                                        ReadDictionary(dictionary);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { return null; }
            // On an exception the method returned null above, and entries added before the failure
            // stay in _sdoarray.
            return _sdoarray;
        }

        /// <summary>
        /// Converts each dictionary object into one SDOITEM and adds it to _sdoarray by index. For
        /// objects typed by a named DT data type, it also adds one SDOITEM per subitem or array
        /// element. Types resolve through dictionary.DataTypes, and enum texts attach to the item
        /// that uses the enum type. Types that cannot be reduced to a base type leave the entry
        /// without type, size and default, so it is listed but holds no value.
        /// </summary>
        private void ReadDictionary(DictionaryType dictionary)
        {
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            foreach (ObjectType objType in dictionary.Objects)
            {
            
              // With SoE present, objects wider than 32 bits are dropped entirely; without SoE,
              // every object is kept.
              if (objType.BitSize <= 32 || !_bHasSercos)
              {
                SDOITEM item = new SDOITEM();
                if (_bHasSercos)
                {
                    item.bIsSercos3 = true;
                }
                if (objType.Index != null)
                {
                    string stIndex = ConvertToIEC(objType.Index.Value);
                    // The "#x" index is rewritten as an IEC literal and parsed; for example,
                    // "#x6040" becomes index 24640.
                    ConvertHelper.ConvertToUInt32(converter, stIndex, out item.uiIndex);
                }
                if (objType.Name != null)
                {
                    item.sName = objType.Name[0].Value;
                }
                if (objType.Flags != null)
                {
                    // For SoE, the Attribute is read as a number. Any of bits 28 to 30 (mask
                    // 0x70000000) makes the entry writable with flag "W", and every SoE entry that
                    // has flags is mappable. For example, "#x30000000" gives a writable entry.
                    if (_bHasSercos)
                    {
                        uint outvalue = 0;
                        string stValue = ConvertToIEC(objType.Flags.Attribute);
                        ConvertHelper.ConvertToUInt32(converter, stValue, out outvalue);
                        if ((outvalue & 0x70000000) != 0)
                        {
                            item.bIsWritable = true;
                            item.sFlags = "W";
                        }
                        //SDO are mapable
                        item.bIsMappable = true;
                    }
                    else
                    {
                        // For CoE, the entry is writable when the upper-cased Access enum name
                        // contains W. A PdoMapping name containing R makes it mappable and
                        // writable, and one containing T makes it mappable only.
                        item.sFlags = objType.Flags.Access.ToString().ToUpperInvariant();
                        item.bIsWritable = item.sFlags.Contains("W");

                        string stPDOmapping = objType.Flags.PdoMapping.ToString();
                        if (stPDOmapping.ToUpperInvariant().Contains("R"))
                        {
                            item.bIsMappable = true;
                            item.bIsWritable = true;
                        }
                        if (stPDOmapping.ToUpperInvariant().Contains("T"))
                        {
                            item.bIsMappable = true;
                        }
                    }
                }
                item.uiSize = (uint)objType.BitSize;
                if (objType.Type != null)
                {
                    item.sDataType = objType.Type;
                }
                if (objType.Info != null)
                {
                    GetObjectInfoType(objType.Info.Items, objType.Info.ItemsElementName, item);
                }

                // Only DT-named types, and only when the dictionary has DataTypes, need resolving
                // and expansion; other objects go straight to the final AddSDOItem.
                if (item.sDataType.ToUpperInvariant().StartsWith("DT") && dictionary.DataTypes != null)//data type
                {
                    string stResolveDataType = item.sDataType;
                    // Objects without access flags skip resolution and are blanked by the check
                    // below.
                    if (item.sFlags != string.Empty)
                    {
                        foreach (DataTypeType type in dictionary.DataTypes)
                        {
                            // A DT alias with a base type takes that base type. A structure
                            // without one is typed by size: 8, 16 and 32 bits map to USINT, UINT
                            // and UDINT, and any other size to a byte array, so 48 bits give
                            // "ARRAY [0..5] OF USINT". The loop does not stop at the first match.
                            if (type.Name == stResolveDataType)
                            {
                                if (type.BaseType != null)
                                {
                                    item.sDataType = type.BaseType;
                                }
                                else
                                {
                                    //it is a structure, show as data
                                    switch (item.uiSize)
                                    {
                                        case 8:
                                            item.sDataType = "USINT";
                                            break;
                                        case 16:
                                            item.sDataType = "UINT";
                                            break;
                                        case 32:
                                            item.sDataType = "UDINT";
                                            break;
                                        default:
                                            item.sDataType = string.Format("ARRAY [0..{0}] OF USINT", (item.uiSize / 8) - 1);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // A type still starting with DT here means that no DataTypes entry with a base
                    // type matched the name.
                    if (item.sFlags == string.Empty || item.sDataType.ToUpperInvariant().StartsWith("DT"))
                    {
                        //no access to the index, we will not be able to enter any values, so exit it
                        item.sFlags = "";
                        item.sDataType = "";
                        item.uiSize = 0;
                        item.sDefault = "";
                    }
                    // The object row is added before its subentries, so it is the first element of
                    // its inner list and defines the index that FindItemsInArray matches on.
                    AddSDOItem(item);

                    // The same DT name is looked up again to expand its members: enum texts go to
                    // the object row, and each SubItem becomes a separate entry.
                    foreach (DataTypeType type in dictionary.DataTypes)
                    {
                        if (type.Name == stResolveDataType)
                        {
                            // iSubIndex counts positions across members and gives array elements
                            // their subindex, advancing once per member and once per element. For
                            // example, a SubIdx 0 member followed by a 4-element array yields
                            // element subindexes 1 to 4, and the counter ends at 6.
                            int iSubIndex = 0;
                            if (type.Items != null)
                            {
                                foreach (object typeitem in type.Items)
                                {
                                    if (typeitem is EnumInfoType)
                                    {
                                        EnumInfoType enumitem = (EnumInfoType)typeitem;
                                        // For a duplicate enum value the first text is kept, and
                                        // only the first Text entry is used.
                                        if (!item.htEnumTexts.ContainsKey(enumitem.Enum))
                                        {
                                            item.htEnumTexts.Add(enumitem.Enum, enumitem.Text[0].Value);
                                        }
                                    }
                                    if (typeitem is SubItemType) //subitems are created per
                                    {
                                        SubItemType subtype = (SubItemType)typeitem;
                                        SDOITEM subitem = new SDOITEM();
                                        // Each member shares the object's index, so AddSDOItem
                                        // files it in the same inner list.
                                        subitem.uiIndex = item.uiIndex;
                                        string stElements;
                                        if (subtype.SubIdx != null)
                                        {
                                            String stNameIndex = subtype.SubIdx;
                                            stNameIndex = ConvertToIEC(stNameIndex);
                                            // SubIdx is parsed from its "#x" form; a member
                                            // without SubIdx keeps the subindex a new SDOITEM
                                            // starts with.
                                            ConvertHelper.ConvertToUInt16(converter, stNameIndex, out subitem.usSubIndex);
                                        }
                                        if (subtype.Name != null)
                                        {
                                            subitem.sName = subtype.Name;
                                        }
                                        if (subtype.Flags != null)
                                        {
                                            subitem.sFlags = subtype.Flags.Access.ToString().ToUpperInvariant();
                                            subitem.bIsWritable = subitem.sFlags.Contains("W");

                                            SubItemTypeFlagsPdoMapping stPDOmappingEnum = subtype.Flags.PdoMapping;
                                            string stPDOmapping = stPDOmappingEnum.ToString().ToUpperInvariant();
                                            if (stPDOmapping.Contains("R"))
                                            {
                                                subitem.bIsMappable = true;
                                                subitem.bIsWritable = true;
                                            }
                                            if (stPDOmapping.Contains("T"))
                                            {
                                                subitem.bIsMappable = true;
                                            }

                                        }
                                        stElements = string.Empty;
                                        subitem.uiSize = (uint)subtype.BitSize;
                                        if (subtype.Type != null)
                                        {
                                            subitem.sDataType = subtype.Type;
                                        }
                                        // Array-typed members, whose DT name ends in ARR, are
                                        // expanded element by element from the array data type.
                                        // The element count comes from ArrayInfo, and the total
                                        // bit size is split evenly; for example, BitSize 128 with
                                        // Elements "#x4" gives four 32-bit entries.
                                        if (subitem.sDataType.ToUpperInvariant().StartsWith("DT") && subitem.sDataType.ToUpperInvariant().EndsWith("ARR"))
                                        //Or it is an array, which we can only add as an array -> array not handled by Beckhoff :-(
                                        {
                                            foreach (DataTypeType itemType in dictionary.DataTypes)
                                            {
                                                if (itemType.Name == subitem.sDataType)
                                                {
                                                    uint uiTotalSize = 0;
                                                    uint uiElements = 1;
                                                    string stBaseType = string.Empty;

                                                    uiTotalSize = (uint)itemType.BitSize;
                                                    if (itemType.BaseType != null)
                                                    {
                                                        stBaseType = itemType.BaseType;
                                                    }

                                                    foreach (object subitemType in itemType.Items)
                                                    {
                                                        if (subitemType is ArrayInfoType)
                                                        {
                                                            ArrayInfoType subsubtype = (ArrayInfoType)subitemType;
                                                            if (subsubtype.Elements != null)
                                                            {
                                                                stElements = subsubtype.Elements;
                                                                stElements = ConvertToIEC(stElements);
                                                                ConvertHelper.ConvertToUInt32(converter, stElements, out uiElements);
                                                            }

                                                            for (UInt32 i = 0; i < uiElements; i++) //Add al lthe the subitems
                                                            {
                                                                SDOITEM myitem = new SDOITEM();
                                                                myitem.uiIndex = subitem.uiIndex;
                                                                myitem.sName = subitem.sName;
                                                                myitem.sFlags = subitem.sFlags;
                                                                myitem.sDataType = stBaseType;
                                                                myitem.bIsWritable = subitem.bIsWritable;
                                                                myitem.bIsMappable = subitem.bIsMappable;
                                                                // Integer division truncates when the total size is
                                                                // not a multiple of the element count.
                                                                myitem.uiSize = uiTotalSize / uiElements;
                                                                myitem.usSubIndex = (ushort)iSubIndex;
                                                                //need to get defaults
                                                                if ((objType.Info != null) && (objType.Info.Items.Length > myitem.usSubIndex))
                                                                {
                                                                    object typeinfo = objType.Info.Items[myitem.usSubIndex];
                                                                    if (typeinfo is ObjectInfoTypeSubItem)
                                                                    {
                                                                        ObjectInfoTypeSubItem subinfotype = (ObjectInfoTypeSubItem)typeinfo;
                                                                        myitem.sName = subinfotype.Name;
                                                                        if (subinfotype.Info != null)
                                                                        {
                                                                            GetObjectInfoType(subinfotype.Info.Items, subinfotype.Info.ItemsElementName, myitem);
                                                                        }
                                                                    }
                                                                }
                                                                // Elements named only "Elements" are renamed from
                                                                // their subindex as three hex digits; for example,
                                                                // subindex 10 gives "SubIndex 00A".
                                                                if (myitem.sName == "Elements")
                                                                {
                                                                    string stNewName = string.Format("SubIndex {0:X03}", myitem.usSubIndex);
                                                                    myitem.sName = stNewName;
                                                                }
                                                                AddSDOItem(myitem);
                                                                iSubIndex++;
                                                            }
                                                        }
                                                    }

                                                    // The first array data type with a matching name
                                                    // ends the search.
                                                    break;
                                                }
                                            }
                                        }
                                        else if (subitem.usSubIndex > 0)
                                        {
                                            {
                                                // Reached only for members with SubIdx above 0, so a
                                                // SubIdx 0 member adds no entry but still advances
                                                // iSubIndex. Defaults come first from the member's
                                                // own items and then from the object's Info, where
                                                // only a SubItem named like the member contributes;
                                                // later values overwrite earlier ones.
                                                if (subtype.Items != null)
                                                {
                                                    GetObjectInfoType(subtype.Items, subtype.ItemsElementName, subitem);
                                                }
                                                if (objType.Info != null)
                                                {
                                                    GetObjectInfoType(objType.Info.Items, objType.Info.ItemsElementName, subitem);
                                                }

                                                // A DT member type picks up its type's enum texts
                                                // and, if present, its base type. A DT name still
                                                // left afterwards is cleared, so the member has no
                                                // type.
                                                if (subitem.sDataType.ToUpperInvariant().StartsWith("DT"))//data type
                                                {
                                                    foreach (DataTypeType itemType in dictionary.DataTypes)
                                                    {
                                                        if (itemType.Name == subitem.sDataType)
                                                        {
                                                            if (itemType.Items != null)
                                                            {
                                                                foreach (object subtypeitem in itemType.Items)
                                                                {
                                                                    if (subtypeitem is EnumInfoType)
                                                                    {
                                                                        EnumInfoType enumitem = (EnumInfoType)subtypeitem;
                                                                        if (!subitem.htEnumTexts.ContainsKey(enumitem.Enum))
                                                                        {
                                                                            subitem.htEnumTexts.Add(enumitem.Enum, enumitem.Text[0].Value);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // The search stops at the first match that has a
                                                            // base type; a match without one lets the loop
                                                            // continue.
                                                            if (itemType.BaseType != null)
                                                            {
                                                                subitem.sDataType = itemType.BaseType;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (subitem.sDataType.ToUpperInvariant().StartsWith("DT"))
                                                    {
                                                        subitem.sDataType = string.Empty;
                                                    }

                                                }
                                                AddSDOItem(subitem);
                                            }
                                        }
                                        // Advances once per member whether or not an entry was
                                        // added, keeping positions aligned with the member order.
                                        iSubIndex++;
                                    }
                                }
                            }
                            // Only the first data type with the object's DT name is expanded.
                            break;
                        }
                    }

                }
                else
                {
                    // Objects with a plain type, or a dictionary without DataTypes, are added as a
                    // single entry.
                    AddSDOItem(item);
                }
            }
            }
        }

        /// <summary>
        /// Rebuilds _sdoList from the first connector's host parameters. The stored count says how
        /// many numbered slots to read from ETC_SDO_START_ADDRESS on, each accessible slot becomes
        /// one SDOITEM with a running line number from 1, and the no-downable SDO parameters are
        /// appended last. Enum texts are attached only if the object directory was built before.
        /// </summary>
        public void LoadSDOFromConfig()
        {
            IConnector con = _device.Connectors[0];
            if (con == null)
                return;
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            int iNbrSDO = 0;
            _sdoList.Clear();
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                string stConfigCnt = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                if (stConfigCnt != null && stConfigCnt != "")
                {
                    // A count that is missing or fails to parse means no slots are read, but the
                    // no-downable parameters are still loaded.
                    int.TryParse(stConfigCnt, out iNbrSDO);
                }
            }
            int iLine = 1;
            int iSectionFirstLine = 0;
            bool bSectionFound = false;
            for (int i = 0; i < iNbrSDO; i++)
            {
                IParameter param;
                Int64 lAddr = ETCConstants.ETC_SDO_START_ADDRESS + i;
                param = con.HostParameterSet.GetParameter(lAddr);
                // iSectionFirstLine records the first slot that lies in the SDO section, and
                // enabled jump targets are shifted down by it. For example, if that is slot 2 and
                // an item's stored line is 5, its uiJumpLine becomes 3.
                if (param != null && param.Section.Name == ETCConstants.ETC_PARAMETERSECTION_SDO && !bSectionFound)
                {
                    bSectionFound = true;
                    iSectionFirstLine = i;
                }
                // Each slot has its own try, so a failing slot is skipped without stopping the
                // rest or using up a line number.
                try
                {
                    // A slot is taken when its access right shares a bit with ReadWrite, and
                    // bReadOnly is set only for exactly ReadOnly. Missing or inaccessible slots
                    // add nothing.
                    if (param != null && ((param.GetAccessRight(false) & AccessRight.ReadWrite) > AccessRight.NoAccess))
                    {
                        AccessRight access = param.GetAccessRight(false);
                        SDOITEM item = new SDOITEM();
                        item.bReadOnly = access == AccessRight.ReadOnly;

                        // A null or empty sub-element value leaves the matching SDOITEM field at
                        // its initial value.
                        string stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_INDEX].Value;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt32(converter, stValue, out item.uiIndex);
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_SUBINDEX].Value;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out item.usSubIndex);
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_SIZE].Value;
                        UInt16 uiTemp;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out uiTemp);
                            item.uiSize = uiTemp;
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value;
                        if (stValue != null && stValue != "")
                        {
                            item.sValue = stValue;
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR].Value;
                        if (stValue != null && stValue != "")
                        {
                            item.bAbortWhenError = converter.GetBoolean(stValue);
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE].Value;
                        if (stValue != null && stValue != "")
                        {
                            item.bJumpLineWhenError = converter.GetBoolean(stValue);
                        }
                        stValue = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_LINE].Value;
                        if (stValue != null && stValue != "")
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out uiTemp);
                            item.uiJumpLine = uiTemp;
                            if (item.bJumpLineWhenError)
                            {
                                item.uiJumpLine -= (uint)iSectionFirstLine;
                            }
                        }
                        if (param.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_TRANSITION))
                        {
                            IDataElement eleTrans = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_TRANSITION];
                            if (eleTrans.IsEnumeration)
                            {
                                item.sTransition = eleTrans.EnumerationValue.VisibleName;
                            }
                        }
                        if (param.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_COMPLETE))
                        {
                            bool.TryParse(param.SubElements[ETCConstants.CAN_PARAMETER_SDO_COMPLETE].Value, out item.bCompleteAccess);
                        }
                        // Line numbers count loaded items only, so skipped slots leave no gaps in
                        // uiLine.
                        item.uiLine = (uint)iLine++;
                        item.sName = param.VisibleName;
                        item.sComment = param.Description;
                        // Enum texts come from the directory entry with the same index and
                        // subindex, and the last matching entry wins. They exist only when a
                        // CreateObjectDirectory method has run on this instance before.
                        if (_sdoarray != null)
                        {
                            ArrayList arIndex = FindItemsInArray(item.uiIndex);
                            if (arIndex != null)
                            {
                                for (int iSub = 0; iSub < arIndex.Count; iSub++)
                                {
                                    SDOITEM subitem = (SDOITEM)arIndex[iSub];
                                    if (subitem.uiIndex == item.uiIndex && subitem.usSubIndex == item.usSubIndex)
                                    {
                                        item.htEnumTexts = subitem.htEnumTexts;
                                    }
                                }
                            }
                        }

                        // A parameter at the matching extended address holds the full value, as
                        // written by SaveSDOItem for complete access or REAL types. Its brackets
                        // are removed, so "[01 02]" becomes "01 02", and its base type replaces
                        // sDataType.
                        lAddr = ETCConstants.ETC_SDO_START_ADDRESS_EXTENDED + i;
                        if (con.HostParameterSet.Contains(lAddr))
                        {
                            IParameter paramTemp = con.HostParameterSet.GetParameter(lAddr);
                            if (!string.IsNullOrEmpty(paramTemp.Value))
                            {
                                item.sValue = paramTemp.Value.Replace("[", string.Empty).Replace("]", string.Empty);
                            }
                            if (paramTemp != null && paramTemp is IDataElement2 && (paramTemp as IDataElement2).HasBaseType)
                            {
                                item.sDataType = paramTemp.BaseType;
                            }
                        }
                        // Keeps the source parameter so SaveSDOItem can reuse its id and copy
                        // structured value sub-elements from it.
                        item.parameter = param;
                        _sdoList.Add(item);
                    }
                }
                catch
                { }
            }
            // No-downable parameters continue the same line numbering after the last regular item.
            LoadNoDownableSdoParameters(con, ref iLine);
        }
        /// <summary>
        /// IDN counterpart of LoadSDOFromConfig, using the IDN addresses and section. Only slots
        /// with exactly ReadWrite access are loaded, every item is marked SoE and not read-only,
        /// and the channel number is read. The presence of an extended parameter alone sets
        /// complete access, and no no-downable parameters are appended.
        /// </summary>
        public void LoadIDNFromConfig()
        {
            IConnector con = _device.Connectors[0];
            if (con == null)
                return;
            IConverterFromIEC converter = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            int iNbrSDO = 0;
            _idnList.Clear();
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
            {
                string stConfigCnt = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS).Value;
                if (!string.IsNullOrEmpty(stConfigCnt))
                {
                    int.TryParse(stConfigCnt, out iNbrSDO);
                }
            }
            int iLine = 1;
            int iSectionFirstLine = 0;
            bool bSectionFound = false;
            for (int i = 0; i < iNbrSDO; i++)
            {
                IParameter param;
                Int64 lAddr = ETCConstants.ETC_IDN_START_ADDRESS + i;
                param = con.HostParameterSet.GetParameter(lAddr);
                if (param != null && param.Section.Name == ETCConstants.ETC_PARAMETERSECTION_IDN && !bSectionFound)
                {
                    bSectionFound = true;
                    iSectionFirstLine = i;
                }
                try
                {
                    if (param != null && param.GetAccessRight(false) == AccessRight.ReadWrite)
                    {
                        SDOITEM item = new SDOITEM();
                        item.bIsSercos3 = true;
                        item.bReadOnly = false;

                        string stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_IDN].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            ConvertHelper.ConvertToUInt32(converter, stValue, out item.uiIndex);
                        }
                        stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_SIZE].Value;
                        UInt16 uiTemp;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out uiTemp);
                            item.uiSize = uiTemp;
                        }
                        stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            item.sValue = stValue;
                        }
                        stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            item.bAbortWhenError = converter.GetBoolean(stValue);
                        }
                        stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            item.bJumpLineWhenError = converter.GetBoolean(stValue);
                        }
                        stValue = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_LINE].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            ConvertHelper.ConvertToUInt16(converter, stValue, out uiTemp);
                            item.uiJumpLine = uiTemp;
                            if (item.bJumpLineWhenError)
                            {
                                item.uiJumpLine -= (uint)iSectionFirstLine;
                            }
                        }
                        if (param.SubElements.Contains(ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION))
                        {
                            IDataElement eleTrans = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION];
                            if (eleTrans.IsEnumeration)
                            {
                                item.sTransition = eleTrans.EnumerationValue.VisibleName;
                            }
                        }
                        if (param.SubElements.Contains(ETCConstants.SERCOS_PARAMETER_SOE_CHN))
                        {
                            // A channel that fails to parse becomes 0, because int.TryParse writes
                            // 0 on failure.
                            int.TryParse(param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_CHN].Value, out item.iSercosChannel);
                        }
                        item.uiLine = (uint)iLine++;
                        item.sName = param.VisibleName;
                        item.sComment = param.Description;
                        if (_sdoarray != null)
                        {
                            ArrayList arIndex = FindItemsInArray(item.uiIndex);
                            if (arIndex != null)
                            {
                                for (int iSub = 0; iSub < arIndex.Count; iSub++)
                                {
                                    SDOITEM subitem = (SDOITEM)arIndex[iSub];
                                    if (subitem.uiIndex == item.uiIndex && subitem.usSubIndex == item.usSubIndex)
                                    {
                                        item.htEnumTexts = subitem.htEnumTexts;
                                    }
                                }
                            }
                        }

                        // Unlike the SDO path, an extended IDN parameter always means complete
                        // access; its value is stored without brackets.
                        lAddr = ETCConstants.ETC_IDN_START_ADDRESS_EXTENDED + i;
                        if (con.HostParameterSet.Contains(lAddr))
                        {
                            item.bCompleteAccess = true;
                            stValue = con.HostParameterSet.GetParameter(lAddr).Value;
                            item.sValue = stValue.Replace("[", string.Empty).Replace("]", string.Empty);
                        }
                        _idnList.Add(item);
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Writes one SDOITEM into a CAN SDO structure parameter and keeps its companion at the
        /// extended address in step. The companion exists only for complete access or REAL types
        /// and holds the actual value, while the structure's value field is then left empty.
        /// Parameters whose name, comment, access or type no longer fit are removed and recreated
        /// rather than edited.
        /// </summary>
        private void SaveSDOItem(SDOITEM item, int iAddress, IParameterSet2 paramset, IParameterSection2 section)
        {
            string stValue;
            IConverterToIEC converter = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            IStringTable tab = paramset.StringTable;
            IStringRef refComment, refVisible;
            string stVisibleName = item.sName;
            // An unnamed item is labelled with its index and subindex in the converter's
            // hexadecimal form, joined by a colon.
            if (stVisibleName == "")
            {
                string stIndex = converter.GetInteger(item.uiIndex, TypeClass.UInt);
                string stSubIndex = converter.GetInteger(item.usSubIndex, TypeClass.USInt);
                stVisibleName = stIndex + ":" + stSubIndex;
            }

            Int64 lAddr = ETCConstants.ETC_SDO_START_ADDRESS + iAddress;
            // A loaded item keeps the id of the parameter it came from, even when that differs
            // from the slot derived from iAddress, while the extended companion still uses
            // iAddress. item.parameter must be set, which holds for items from LoadSDOFromConfig.
            if (item.parameter.Id != lAddr)
            {
                lAddr = item.parameter.Id;
            }
            // Any type name containing "real" in any letter case counts, such as "REAL", "LREAL"
            // or "real64".
            bool bRealValue = item.sDataType.ToLowerInvariant().Contains("real");

            refVisible = tab.CreateStringRef("", "", stVisibleName);
            refComment = tab.CreateStringRef("", "", item.sComment);
            //Import parameter
            AccessRight rwrAccess = AccessRight.ReadWrite;
            if (item.bReadOnly)
            {
                rwrAccess = AccessRight.ReadOnly;
            }
            //Parameter will alwys be added
            try
            {
                IParameter param = null;
                if (paramset.Contains(lAddr))
                {
                    param = paramset.GetParameter(lAddr);
                    // Recreation is needed when the visible name or comment changed, or when a
                    // writable parameter must become read-only; the opposite change keeps the
                    // existing parameter.
                    bool bChangedAccessRight = (param.GetAccessRight(false) != AccessRight.ReadOnly && item.bReadOnly);
                    if ((param.VisibleName != stVisibleName || param.Description != item.sComment) || bChangedAccessRight)
                    {
                        paramset.RemoveParameter(lAddr);
                        param = null;
                    }
                }
                if (param == null)
                {
                    param = paramset.AddParameter(lAddr,
                                        refVisible,
                                        refComment,
                                        AccessRight.ReadOnly,
                                        rwrAccess,
                                        ChannelType.None,
                                        "localTypes:" + ETCConstants.CAN_STRUCT_SDO,
                                        section);
                }
                stValue = converter.GetInteger(item.uiIndex, TypeClass.UInt);
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_INDEX].Value = stValue;
                stValue = converter.GetInteger(item.usSubIndex, TypeClass.USInt);
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_SUBINDEX].Value = stValue;
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_SIZE].Value = item.uiSize.ToString();
                IDataElement de = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                // A structured value copies each sub-element by identifier from the item's source
                // parameter; identifiers missing in the target are skipped.
                if (de.HasSubElements)
                {
                    foreach (IDataElement subitem in item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].SubElements)
                    {
                        IDataElement element = de.SubElements[subitem.Identifier];
                        if (element != null)
                        {
                            element.Value = subitem.Value;
                        }
                    }
                }
                else
                {
                    // Complete-access and REAL values are held only by the extended companion, so
                    // the structure's own value field is emptied.
                    if (!item.bCompleteAccess && !bRealValue)
                    {
                        de.Value = item.sValue;
                    }
                    else
                    {
                        de.Value = string.Empty;
                    }
                }
                // Booleans are stored as "TRUE" or "FALSE" and the jump line as a decimal number.
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR].Value = item.bAbortWhenError.ToString().ToUpperInvariant();
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE].Value = item.bJumpLineWhenError.ToString().ToUpperInvariant();
                param.SubElements[ETCConstants.CAN_PARAMETER_SDO_LINE].Value = item.uiJumpLine.ToString();
                if (param.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_TRANSITION))
                {
                    IDataElement eleTrans = param.SubElements[ETCConstants.CAN_PARAMETER_SDO_TRANSITION];
                    if (eleTrans.IsEnumeration)
                    {
                        IEnumerationDataElement eletNum = eleTrans as IEnumerationDataElement;
                        // The transition is matched by visible name; when nothing matches, the
                        // current enumeration value stays.
                        foreach (IEnumerationValue eleValue in eletNum.EnumerationValues)
                        {
                            if (eleValue.VisibleName == item.sTransition)
                            {
                                eleTrans.EnumerationValue = eleValue;
                                break;
                            }
                        }
                    }
                }

                if (param.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_COMPLETE))
                {
                    // Complete access is written as "True" or "False", which bool.TryParse in
                    // LoadSDOFromConfig reads back.
                    param.SubElements[ETCConstants.CAN_PARAMETER_SDO_COMPLETE].Value = item.bCompleteAccess.ToString();
                }
            }
            catch
            { }
            //For REAL values write also the parameter as Real32 or Real64
            if (item.bCompleteAccess || bRealValue)
            {
                // The companion sits at ETC_SDO_START_ADDRESS_EXTENDED plus iAddress, the same
                // offset LoadSDOFromConfig reads for slot i.
                IParameter param = null;
                lAddr = ETCConstants.ETC_SDO_START_ADDRESS_EXTENDED + iAddress;
                string stTypeDefintion = string.Empty;

                if (item.bCompleteAccess)
                {
                    // Complete access is typed as a byte array covering uiSize bits; for example,
                    // uiSize 32 gives "std:ARRAY[0..3] OF BYTE".
                    stTypeDefintion = string.Format("std:ARRAY[0..{0}] OF BYTE", (item.uiSize / 8) - 1);
                }
                else
                {
                    // Only "real", "real32" and "real64" have a mapping; other names containing
                    // "real" leave the type definition empty.
                    switch (item.sDataType.ToLowerInvariant())
                    {
                        case "real":
                        case "real32":
                            stTypeDefintion = "std:REAL";
                            break;
                        case "real64":
                            stTypeDefintion = "std:LREAL";
                            break;
                        default:
                            //is is not real value, so skip it
                            break;
                    }
                }
                if (paramset.Contains(lAddr))
                {
                    param = paramset.GetParameter(lAddr);
                    // GetTypeString comes without the "std:" prefix, so the prefix is added before
                    // comparing with the wanted definition.
                    string currentType = "std:" + param.GetTypeString();
                    if ((param.VisibleName != stVisibleName || param.Description != item.sComment) ||
                        currentType != stTypeDefintion)
                    {
                        paramset.RemoveParameter(lAddr);
                        param = null;
                    }
                }
                if (param == null)
                {
                    param = paramset.AddParameter(lAddr,
                                 refVisible,
                                 refComment,
                                 AccessRight.ReadOnly,
                                 rwrAccess,
                                 ChannelType.None,
                                 stTypeDefintion,
                            section);
                }

                if (param != null)
                {
                    if (item.bCompleteAccess)
                    {
                        // Array values get their brackets back, the reverse of the stripping done
                        // on load.
                        param.Value = "[" + item.sValue + "]";
                    }
                    else
                    {
                        param.Value = item.sValue;
                    }
                }
            }
            else
            {
                // Without complete access or a REAL type, a companion left over from an earlier
                // save is removed.
                lAddr = ETCConstants.ETC_SDO_START_ADDRESS_EXTENDED + iAddress;
                if (paramset.Contains(lAddr))
                {
                    paramset.RemoveParameter(lAddr);
                }
            }
        }

        /// <summary>
        /// Returns the live list that SaveSDOToConfig writes, so edits made through it are what
        /// gets saved.
        /// </summary>
        public ArrayList GetSDOList
        {
            get
            {
                return _sdoList;
            }
        }

        /// <summary>
        /// Returns the live IDN list that SaveIDNToConfig writes back.
        /// </summary>
        public ArrayList GetIDNList
        {
            get
            {
                return _idnList;
            }
        }

        /// <summary>
        /// Writes _sdoList back to the SDO section. Parameters that are not downloaded only get
        /// their value updated and do not take a slot. The stored count is set to the number of
        /// regular items.
        /// </summary>
        public void SaveSDOToConfig()
        {
            IConnector con = _device.Connectors[0];
            if (con == null)
                return;
            
            // The previous count decides which numbered slots may be left over from an earlier
            // save.
            int iNbrSDO = 0;
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                string stConfigCnt = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                if (stConfigCnt != null && stConfigCnt != "")
                {
                    int.TryParse(stConfigCnt, out iNbrSDO);
                }
            }
            int iNewNbrSDO = 0;
            foreach (SDOITEM sdo in _sdoList)
            {
                if (!sdo.bIsNoDownableParameter)
                {
                    iNewNbrSDO++;
                }
            }
            // Removes the slots beyond the new number of regular items that were written before.
            for (int i = iNewNbrSDO; i < iNbrSDO; i++)
            {
                Int64 lAddr = ETCConstants.ETC_SDO_START_ADDRESS + i;
                if (con.HostParameterSet.Contains(lAddr))
                {
                    con.HostParameterSet.RemoveParameter(lAddr);
                }
            }
            //Add all the items
            IParameterSet2 paramset = null;
            IStringTable tab = null;
            try
            {
                // The cast fails for parameter sets without IParameterSet2. Nothing is written
                // then, though surplus slots were already removed above.
                paramset = (IParameterSet2)con.HostParameterSet;
                tab = paramset.StringTable;
            }
            catch
            {
            }
            if (paramset != null)
            {
                IParameterSection2 section = SectionHelper.GetOrCreateSection(paramset, null, ETCConstants.ETC_PARAMETERSECTION_SDO);
                if (section != null)
                {
                    IStringRef availableRef = tab.CreateStringRef("", "", "");
                    IStringRef visibleRef = tab.CreateStringRef("", "", ETCConstants.ETC_NAME_NUMBER_OF_SDO_CONFIGS);
                    IParameter param;
                    if (!paramset.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
                    {
                        param = paramset.AddParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS, visibleRef, availableRef,
                                                AccessRight.ReadOnly, AccessRight.ReadWrite,
                                                ChannelType.None, "std:UINT", section);
                    }
                    else
                    {
                        param = paramset.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS);
                    }
                    if (param != null)
                    {
                        param.Value = iNewNbrSDO.ToString();
                    }
                    uint iDif = 0;
                    int iLine = 0;
                    // Regular items go to consecutive slots from 0 in list order, and no-downable
                    // items are not counted. Slots that were skipped on load therefore come back
                    // packed together.
                    for (int i = 0; i < _sdoList.Count; i++)
                    {
                        SDOITEM item = (SDOITEM)_sdoList[i];
                        if (item.bIsNoDownableParameter)
                        {
                            // No-downable items only have their value written to the parameter
                            // they were loaded from.
                            SaveNoDownableSdoParameters(item, paramset);
                        }
                        else
                        {
                            if (item.bJumpLineWhenError)
                            {
                                item.uiJumpLine += iDif;
                            }
                            SaveSDOItem(item, iLine, paramset, section);

                            iLine++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IDN counterpart of SaveSDOItem. It writes the Sercos IDN structure at the slot given by
        /// iAddress, recreates it when name or comment changed, and keeps a byte-array companion at
        /// the extended IDN address only for complete access. The whole body is in one try, so a
        /// failure also skips the companion handling.
        /// </summary>
        private void SaveIDNItem(SDOITEM item, int iAddress, IParameterSet2 paramset, IParameterSection2 section)
        {
            string stValue;
            IConverterToIEC converter = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            IStringTable tab = paramset.StringTable;
            IStringRef refComment, refVisible;
            string stVisibleName = item.sName;
            if (stVisibleName == "")
            {
                string stIndex = converter.GetInteger(item.uiIndex, TypeClass.UInt);
                string stSubIndex = converter.GetInteger(item.usSubIndex, TypeClass.USInt);
                stVisibleName = stIndex + ":" + stSubIndex;
            }

            Int64 lAddr = ETCConstants.ETC_IDN_START_ADDRESS + iAddress;

            refVisible = tab.CreateStringRef("", "", stVisibleName);
            refComment = tab.CreateStringRef("", "", item.sComment);
            //Import parameter
            AccessRight rwrAccess = AccessRight.ReadWrite;
            if (item.bReadOnly)
            {
                rwrAccess = AccessRight.ReadOnly;
            }
            //Parameter will alwys be added
            try
            {
                IParameter param = null;
                if (paramset.Contains(lAddr))
                {
                    param = paramset.GetParameter(lAddr);
                    if ((param.VisibleName != stVisibleName || param.Description != item.sComment))
                    {
                        paramset.RemoveParameter(lAddr);
                        param = null;
                    }
                }
                if (param == null)
                {
                    param = paramset.AddParameter(lAddr,
                                        refVisible,
                                        refComment,
                                        AccessRight.ReadOnly,
                                        rwrAccess,
                                        ChannelType.None,
                                        "localTypes:" + ETCConstants.SERCOS_STRUCT_IDN,
                                        section);
                }
                stValue = converter.GetInteger(item.uiIndex, TypeClass.UInt);
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_IDN].Value = stValue;
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_SIZE].Value = item.uiSize.ToString();
                if (!item.bCompleteAccess)
                {
                    param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value = item.sValue;
                }
                else
                {
                    param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value = string.Empty;
                }
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR].Value = item.bAbortWhenError.ToString().ToUpperInvariant();
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE].Value = item.bJumpLineWhenError.ToString().ToUpperInvariant();
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_LINE].Value = item.uiJumpLine.ToString();
                // The channel is written as a decimal number, which LoadIDNFromConfig reads back
                // with int.TryParse.
                param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_CHN].Value = item.iSercosChannel.ToString();
                if (param.SubElements.Contains(ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION))
                {
                    IDataElement eleTrans = param.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION];
                    if (eleTrans.IsEnumeration)
                    {
                        IEnumerationDataElement eletNum = eleTrans as IEnumerationDataElement;
                        foreach (IEnumerationValue eleValue in eletNum.EnumerationValues)
                        {
                            if (eleValue.VisibleName == item.sTransition)
                            {
                                eleTrans.EnumerationValue = eleValue;
                                break;
                            }
                        }
                    }
                }
                if (item.bCompleteAccess)
                {
                    param = null;
                    lAddr = ETCConstants.ETC_IDN_START_ADDRESS_EXTENDED + iAddress;

                    // uiSize in bits sets the byte array bound; for example, 64 bits give
                    // "std:ARRAY[0..7] OF BYTE".
                    string stTypeDefintion = string.Format("std:ARRAY[0..{0}] OF BYTE", (item.uiSize / 8) - 1);

                    if (paramset.Contains(lAddr))
                    {
                        param = paramset.GetParameter(lAddr);
                        string currentType = "std:" + param.GetTypeString();
                        if ((param.VisibleName != stVisibleName || param.Description != item.sComment) ||
                            currentType != stTypeDefintion)
                        {
                            paramset.RemoveParameter(lAddr);
                            param = null;
                        }
                    }
                    if (param == null)
                    {
                        param = paramset.AddParameter(lAddr,
                                     refVisible,
                                     refComment,
                                     AccessRight.ReadOnly,
                                     rwrAccess,
                                     ChannelType.None,
                                     stTypeDefintion,
                                section);
                    }

                    if (param != null)
                    {
                        param.Value = "[" + item.sValue + "]";
                    }
                }
                else
                {
                    lAddr = ETCConstants.ETC_IDN_START_ADDRESS_EXTENDED + iAddress;
                    if (paramset.Contains(lAddr))
                    {
                        paramset.RemoveParameter(lAddr);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Writes _idnList back. Surplus slots from the old count are removed, the count parameter
        /// is created or set to the list size, and each item is saved to the slot equal to its
        /// position.
        /// </summary>
        public void SaveIDNToConfig()
        {
            IConnector con = _device.Connectors[0];
            if (con == null)
                return;
            
            int iNbrIDN = 0;
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
            {
                string stConfigCnt = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS).Value;
                if (!string.IsNullOrEmpty(stConfigCnt))
                {
                    int.TryParse(stConfigCnt, out iNbrIDN);
                }
            }
            // For example, an old count of 5 with 3 items removes slots 3 and 4.
            for(int i = _idnList.Count;i < iNbrIDN; i++)
            {
                Int64 lAddr = ETCConstants.ETC_IDN_START_ADDRESS + i;
                if (con.HostParameterSet.Contains(lAddr))
                {
                    con.HostParameterSet.RemoveParameter(lAddr);
                }
            }
            //Add all the items
            IParameterSet2 paramset = null;
            IStringTable tab = null;
            try
            {
                paramset = (IParameterSet2)con.HostParameterSet;
                tab = paramset.StringTable;
            }
            catch
            {
            }
            if (paramset != null)
            {
                IParameterSection2 section = SectionHelper.GetOrCreateSection(paramset, null, ETCConstants.ETC_PARAMETERSECTION_IDN);
                if (section != null)
                {
                    IStringRef availableRef = tab.CreateStringRef("", "", "");
                    IStringRef visibleRef = tab.CreateStringRef("", "", ETCConstants.ETC_NAME_NUMBER_OF_IDN_CONFIGS);
                    IParameter param;
                    if (!paramset.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
                    {
                        param = paramset.AddParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS, visibleRef, availableRef,
                                                AccessRight.ReadOnly, AccessRight.ReadWrite,
                                                ChannelType.None, "std:UINT", section);
                    }
                    else
                    {
                        param = paramset.GetParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS);
                    }
                    if (param != null)
                    {
                        param.Value = _idnList.Count.ToString();
                    }
                    uint iDif = 0;
                    int iLine = 0;
                    for (int i = 0; i < _idnList.Count; i++)
                    {
                        SDOITEM item = (SDOITEM)_idnList[i];
                        if (item.bJumpLineWhenError)
                        {
                            item.uiJumpLine += iDif;
                        }
                        SaveIDNItem(item, iLine, paramset, section);
                        
                        iLine++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the device's EDS parser, or null when there is none. Each call without a prior
        /// failure opens a fresh stream and parser, replacing _stream and _edsFile; after a
        /// failure, the last parser, if any, is returned.
        /// </summary>
        public CanEdsFile OpenEdsFile()
        {
            if (_device != null && _device.DeviceInfo != null)
            {
                IRepositoryFileReference eds = _device.DeviceInfo.AdditionalFiles[ETCConstants.FILEKEY_COMMON_EDS];
                if (eds != null)
                {
                    try
                    {
                        // After one failed open, this instance does not try its EDS file again.
                        if (!_bEDSFileMissing)
                        {
                            _stream = eds.OpenFileStream();
                            _edsFile = new CanEdsFile(_stream, eds.Name + ".eds");
                        }
                    }
                    catch
                    {
                        _bEDSFileMissing = true;
                    }
                }
            }
            return _edsFile;
        }

        /// <summary>
        /// Closes only the current stream; _edsFile stays referenced.
        /// </summary>
        public void CloseEdsFile()
        {
            if (_stream != null)
            {
                _stream.Close();
            }
        }

        /// <summary>
        /// Builds one SDOITEM from the EDS for an index and subindex. When subentries exist,
        /// subindex 0 is read as -1, meaning the object itself, and gets no type, size or default;
        /// the stored subindex is still 0.
        /// </summary>
        private SDOITEM GetItemData(int iIndex, int iSubIndex, int iMaxSub)
        {
            SDOITEM item = new SDOITEM();
            item.uiIndex = (uint)iIndex;
            if (iMaxSub > 0 && iSubIndex == 0) //is we have subitems, we do not need to read the default values
            {
                iSubIndex = -1; //so we return nothing for default and datatype and defaut values and size
            }
            // Mapping and write access are read with the adjusted subindex, so for an object with
            // subentries they come from the object entry.
            item.bIsMappable = _edsFile.GetPDOMapping(iIndex, iSubIndex);
            item.bIsWritable = _edsFile.GetAccessTypeString(iIndex, iSubIndex).ToUpperInvariant().Contains("W");

            if (iMaxSub == 0 || iSubIndex > 0)
            {
                // Data type codes 1 to 8 map to the IEC types listed below with their bit sizes;
                // any other code gives size 0 and an empty type.
                int value = _edsFile.GetDataTypeIndex(iIndex, iSubIndex);
                switch (value)
                {
                    case 1:
                        item.uiSize = 1;
                        item.sDataType = "BOOL";
                        break;
                    case 2:
                        item.uiSize = 8;
                        item.sDataType = "SINT";
                        break;
                    case 3:
                        item.uiSize = 16;
                        item.sDataType = "INT";
                        break;
                    case 4:
                        item.uiSize = 32;
                        item.sDataType = "DINT";
                        break;
                    case 5:
                        item.uiSize = 8;
                        item.sDataType = "USINT";
                        break;
                    case 6:
                        item.uiSize = 16;
                        item.sDataType = "UINT";
                        break;
                    case 7:
                        item.uiSize = 32;
                        item.sDataType = "UDINT";
                        break;
                    case 8:
                        item.uiSize = 32;
                        item.sDataType = "REAL";
                        break;
                    default:
                        item.uiSize = 0;
                        item.sDataType = "";
                        break;
                }
                //Default Value
                string stDefault = _edsFile.GetDefaultValue(iIndex, iSubIndex);
                // Hex defaults written as "0x" become IEC literals; for example, "0x1f" becomes
                // "16#1F". The default also seeds sValue.
                stDefault = stDefault.ToUpperInvariant().Replace("0X", "16#");
                item.sDefault = stDefault;
                item.sValue = stDefault;
            }
            else
            {
                item.sDataType = "";
                item.sDefault = "";
                item.sValue = "";
            }
            //Flags
            item.sFlags = _edsFile.GetAccessTypeString(iIndex, iSubIndex).ToUpperInvariant();
            // An access string of "0" is stored as empty flags.
            if (item.sFlags == "0")
            {
                item.sFlags = "";
            }
            //Name
            item.sName = _edsFile.GetParameterName(iIndex, iSubIndex);
            //install
            if (iSubIndex == -1) iSubIndex = 0;
            // The value -1 was mapped back to 0 above, since a ushort cannot hold it.
            item.usSubIndex = (ushort)iSubIndex;
            return item;
        }

        /// <summary>
        /// Same grouping as AddSDOItem(SDOITEM), for an item read from the EDS.
        /// </summary>
        private void AddSDOItem(int iIndex, int iSubIndex, int iMaxSub)
        {
            SDOITEM item = GetItemData(iIndex, iSubIndex, iMaxSub);
            ArrayList subitems = FindItemsInArray((uint)iIndex);
            if (subitems == null)
            {
                subitems = new ArrayList();
                _sdoarray.Add(subitems);
            }
            subitems.Add(item);
        }
        /// <summary>
        /// Builds the object directory from the EDS. Objects are enumerated by 1-based position
        /// within 0 to 0xFFFF, and each existing subentry below the sub count is added. Objects
        /// without subentries are added once through subindex -1. The result is null without an
        /// EDS, and the cached directory once it has entries.
        /// </summary>
        public ArrayList CreateObjectDirectoryFromEDS()
        {
            _edsFile = OpenEdsFile();

            if (_edsFile == null)
            {
                return null;
            }
            if (_sdoarray != null && _sdoarray.Count > 0)
            {
                return _sdoarray;
            }
            _sdoarray = new ArrayList();


            for (int i = 1; i <= _edsFile.nSupportedObjects; i++)
            {
                int iIndex = (int)_edsFile.GetObjectIndexInRange(0, 0xffff, i);
                // Index 4135 is left out of the directory.
                if ( iIndex != 4135 )
                {
                    // The sub count bounds the loop, and subindexes that HasObject rejects are
                    // skipped, so gaps leave no entries.
                    int iMaxSub = _edsFile.GetSubNumber(iIndex, true);

                    for (int j = 0; j < iMaxSub; j++)
                    {
                        if (_edsFile.HasObject(iIndex, j))
                        {
                            AddSDOItem(iIndex, j, iMaxSub);
                        }
                    }
                    if (iMaxSub == 0)
                    {
                        if (_edsFile.HasObject(iIndex, -1))
                        {
                            AddSDOItem(iIndex, -1, iMaxSub);
                        }
                    }
                }
            }
            // The stream opened at the start is closed once the directory is filled.
            CloseEdsFile();
            return _sdoarray;
        }

        #region device physics
        /// <summary>
        /// Returns the device physics from Device desc as a string. 
        /// If nothing is set, "YY" is returned as default.
        /// </summary>
        public string DevicePhysics
        {
            // Triggers the description read, unlike EEpromSize or StationAlias.
            get
            {
                ReadDescription();
                return _stPhysics;
            }

        }
        #endregion

        #region NoDownable SDO Parameters 3/19/2021
        /// <summary>
        /// Inclusive id range marking a no-downable SDO parameter.
        /// </summary>
        private static bool IsNoDownableSdoParameter(Int64 parameterId)
        {
            return parameterId >= ETCConstants.ETC_NO_DOWN_SDO_PARMETERS_START &&
                parameterId <= ETCConstants.ETC_NO_DOWN_SDO_PARMETERS_END;
        }

        /// <summary>
        /// Both the SDO section name and the id range must fit; a parameter without a section never
        /// qualifies.
        /// </summary>
        private static bool IsNoDownableSdoParameter(IParameter param)
        {
            return param.Section != null
                && param.Section.Name == ETCConstants.ETC_PARAMETERSECTION_SDO
                && IsNoDownableSdoParameter(param.Id);
        }

        /// <summary>
        /// Appends one SDOITEM per no-downable SDO parameter, in the order the parameter set
        /// enumerates them. It copies name, comment, base type and value, and keeps id and
        /// parameter for saving.
        /// </summary>
        private void LoadNoDownableSdoParameters(IConnector con, ref int iLine)
        {
            foreach (IParameter p in con.HostParameterSet)
            {
                // Restrict to SDO parameters
                if (IsNoDownableSdoParameter(p))
                {
                    AccessRight access = p.GetAccessRight(false);
                    SDOITEM item = new SDOITEM();
                    item.uiLine = (uint)iLine++;
                    item.sName = p.VisibleName;
                    item.sComment = p.Description;
                    item.sDataType = p.BaseType;
                    item.sValue = p.Value;
                    // Without the redundancy parameter, read-only follows the access right. With
                    // it, each custom item overwrites bReadOnly, so the last custom item decides.
                    // A BlockerRedundancy item whose var type text is "1" makes the entry
                    // read-only exactly when the redundancy parameter's value is "1"; any other
                    // item falls back to the access right.
                    IParameter parentParam = con.HostParameterSet.GetParameter(ETCConstants.ETC_MODULE_NETWORKREDUNDANTDEVICE);
                    if (parentParam == null)
                    {
                        item.bReadOnly = access == AccessRight.ReadOnly;
                    }
                    else
                    {
                        if (p.CustomItems.Count > 0)
                        {
                            for (int i = 0; i < p.CustomItems.Count; i++)
                            {
                                if ((p.CustomItems[i].Name == "BlockerRedundancy") && (CYTATROUtils.GetVarTypeName(p, i).ToString() == "1"))
                                {
                                    item.bReadOnly = parentParam.Value == "1";
                                }
                                else
                                {
                                    item.bReadOnly = access == AccessRight.ReadOnly;
                                }
                            }
                        }
                        else
                        {
                            item.bReadOnly = access == AccessRight.ReadOnly;
                        }
                    }
                    item.lParameterId = p.Id;
                    item.bIsNoDownableParameter = true;
                    item.parameter = p; // for editing the custom items
                    _sdoList.Add(item);
                }
            }
        }

        /// <summary>
        /// Byte size of an upper-case IEC elementary type name; for example, "UINT" gives 2 and
        /// "LREAL" gives 8. Names not listed, REAL and lower-case spellings included, give 0.
        /// </summary>
        private static UInt32 GetSize(string type)
        {
            switch (type)
            {
                case "BYTE":
                case "SINT":
                case "USINT":
                    return 1;

                case "WORD":
                case "UINT":
                case "INT":
                    return 2;

                case "DINT":
                case "DWORD":
                case "UDINT":
                    return 4;

                case "LINT":
                case "LWORD":
                case "ULINT":
                case "LREAL":
                    return 8;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Writes only the value back to the parameter with the stored id. The assert checks the
        /// flag in debug builds only.
        /// </summary>
        private void SaveNoDownableSdoParameters(SDOITEM item, IParameterSet2 paramset)
        {
            System.Diagnostics.Debug.Assert(item.bIsNoDownableParameter);

            // Save the value
            IParameter param = paramset.GetParameter(item.lParameterId);
            param.Value = item.sValue;
        }
        #endregion
    }
}
