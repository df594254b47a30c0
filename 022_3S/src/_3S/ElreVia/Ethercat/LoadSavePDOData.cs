/*
 * Converts EtherCAT PDO configuration between a connector's host parameter set and an ArrayList of
 * PDOITEM objects. LoadDataFromConfig reads each stored PDO header, its excludes, its entries and
 * the channel variable mappings into items. AddPDOItem and EditPDOItem write items back through
 * AddConfigData and AddAndUpdateEntries, and the delete methods remove slots and entries. For a
 * PDO with a sync manager, AddAndUpdateEntries then calls SaveMappingToConfig, which rebuilds the
 * input or output channel parameters and the sync manager and FMMU lengths. All methods share one
 * ID layout: slot n has its header at the RX or TX ENTRIES base + n × ETX_RXPDO_INCREMENT,
 * excludes at + 1, entries from + 2, entry infos at the same offsets from the INFOENTRIES bases,
 * and ETC_NORXPDO and ETC_NOTXPDO hold the slot counts.
 */
using System;
using System.Collections;
using System.Linq;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Ethercat.ModularDevice;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Has no fields, so every method works only on the PDO list and connector passed in. Channel
    /// parameters are numbered by position from ETC_OUT + 1 and ETC_INP + 1, so list order, iSm and
    /// bNoChannels decide which channel an entry owns. Loading and saving must count channels the
    /// same way.
    /// </summary>
    public class LoadSavePDOData
    {
        public LoadSavePDOData()
        {
        }

        /// <summary>
        /// Looks up a named child of a data element. A null father throws. A father without
        /// sub-elements yields null. Any exception from the indexer, such as one raised for an
        /// unknown identifier, is swallowed, so the caller also gets null in that case.
        /// </summary>
        public IDataElement GetComponent(IDataElement father, string identifier)
        {
            if (father == null)
            {
                throw new ArgumentNullException("father");
            }
            if (father.HasSubElements)
            {
                try
                {
                    return father.SubElements[identifier];
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Builds one PDOITEM from a PDO header parameter and appends it to PDOItems. lId is the
        /// header's parameter ID: its excludes sit at lId + 1 and its entries at lId + 2 onward,
        /// while entry names and types come from lInfoID + 2 onward. Everything runs inside one try
        /// block whose catch is empty. A failed parse, a missing sub-element or a value above the
        /// 16-bit range therefore drops the whole PDO without a message, and the list stays
        /// unchanged because the Add is the last step.
        /// </summary>
        private void AddData(ArrayList PDOItems, IParameter PDOParams, PDOTYPE type, IConnector con, int iIndex, long lId, long lInfoID)
        {
            if (con == null)
                return;
            try
            {
                PDOITEM item = new PDOITEM();
                uint NumberOfExcludes;
                // TryParse leaves 0 on failure, so an unreadable count means no excludes and no
                // entries are read, rather than an error.
                uint.TryParse(PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES].Value, out NumberOfExcludes);
                uint NumberOfEntries;
                uint.TryParse(PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES].Value, out NumberOfEntries);
                // AddConfigData, UpdateExcludes and AddAndUpdateEntries format values with the IEC
                // converter in hexadecimal display mode, so they are read back through the
                // matching IEC parser rather than int.Parse.
                IConverterFromIEC conv = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

                item.iPdoEntryCount = (int)NumberOfEntries;
                item.Type = type;
                item.iConfigIndex = iIndex;

                TypeClass tc;
                object o;

                string sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_INDEX].Value;

                // Every 16-bit value below is handled in the same way. The parsed object is
                // unboxed as ulong and anything above ushort.MaxValue raises FormatException,
                // which the outer catch turns into skipping this PDO.
                conv.GetInteger(sTemp, out o, out tc);
                ulong dValue = (ulong)o;
                if (dValue < ushort.MinValue || dValue > ushort.MaxValue)
                {
                    throw new FormatException();
                }
                else
                {
                    item.uiIndex = (uint)dValue;
                }
                item.sName = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_NAME].Value;
                // AddConfigData stores the name wrapped in single quotes, so every apostrophe is
                // stripped on load. That includes any apostrophe inside the name itself.
                item.sName = item.sName.Replace("'", "");
                sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_FIXED].Value;
                // AddConfigData writes these flags with bool.ToString, giving "True" or "False",
                // which bool.TryParse accepts. An unparsable value leaves the flag false.
                bool.TryParse(sTemp, out item.bFixed);
                sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_MANDATORY].Value;
                bool.TryParse(sTemp, out item.bMandatory);
                sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_VIRTUAL].Value;
                bool.TryParse(sTemp, out item.bVirtual);
                sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value;
                // Later code treats an iSm below zero as unassigned. A failed parse here yields 0,
                // however, which counts as sync manager 0.
                int.TryParse(sTemp, out item.iSm);
                sTemp = PDOParams.SubElements[ETCConstants.ETC_PARAMETER_PDO_SU].Value;
                int.TryParse(sTemp, out item.iSyncUnit);

                // Excludes are optional. UpdateExcludes stores them at the header ID + 1, either
                // as a single UINT or as a bracketed, comma-separated array.
                if (con.HostParameterSet.Contains(lId + 1))
                {
                    string sIndices = con.HostParameterSet.GetParameter(lId + 1).Value;
                    // The brackets are dropped and the rest is split on spaces and commas into at
                    // most NumberOfExcludes pieces, so "[a,b]" gives "a" and "b". With a count of
                    // 0 the split returns no pieces and no excludes are read.
                    var splittedIndices = sIndices.Replace("[", "").Replace("]", "").Split(" ,".ToCharArray(), (int)NumberOfExcludes);
                    foreach (string sTemp2 in splittedIndices)
                    {
                        conv.GetInteger(sTemp2, out o, out tc);
                        dValue = (ulong)o;
                        if (dValue < ushort.MinValue || dValue > ushort.MaxValue)
                        {
                            throw new FormatException();
                        }
                        else
                        {
                            item.Exclude.Add((uint)dValue);
                        }
                    }
                }

                // i is the slot offset of the current entry relative to lId + 2 and lInfoID + 2.
                // It runs separately from iCount because of the jump below.
                int i = 0;
                for (int iCount = 0; iCount < (long)NumberOfEntries; iCount++)
                {
                    // When the low 16 bits of the offset reach 0xFE, the offset jumps to the next
                    // multiple of 0x10000. For example, 0xFE becomes 0x10000 and 0x100FE becomes
                    // 0x20000. AddAndUpdateEntries applies the same jump when writing, so reader
                    // and writer agree on which ID holds entry n.
                    if ((i & 0xFFFF) == 0xFE)
                        i = (i & 0xFFFF00) + 0x10000;
                    PDOITEMENTRY entry = new PDOITEMENTRY();
                    // The name and data type come from the info parameter, with quotes stripped.
                    // If that parameter is missing, both stay at the entry's defaults.
                    IParameter ipInfoParam = con.HostParameterSet.GetParameter(lInfoID + 2 + i);
                    if (ipInfoParam != null)
                    {
                        entry.sName = ipInfoParam.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_NAME].Value;
                        entry.sName = entry.sName.Replace("'", "");
                        entry.sDataType = ipInfoParam.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE].Value;
                        entry.sDataType = entry.sDataType.Replace("'", "");
                    }
                    IParameter ip = con.HostParameterSet.GetParameter(lId + 2 + i);
                    // An entry whose parameter is absent is not added to item.Entry, but i still
                    // advances, so later entries keep their slots. As a result item.Entry.Count
                    // can be smaller than iPdoEntryCount, which PDOSize and AddAndUpdateEntries
                    // allow for.
                    if (ip != null)
                    {
                        if (ip.SubElements.Contains(ETCConstants.ETC_PARAMETER_ENTRY_INDEX))
                        {
                            sTemp = ip.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_INDEX].Value;
                            conv.GetInteger(sTemp, out o, out tc);
                            dValue = (ulong)o;
                            if (dValue < ushort.MinValue || dValue > ushort.MaxValue)
                            {
                                throw new FormatException();
                            }
                            else
                            {
                                entry.uiIndex = (uint)dValue;
                            }
                        }

                        if (ip.SubElements.Contains(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX))
                        {
                            sTemp = ip.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX].Value;
                            // An empty subindex leaves usSubIndex at its default instead of
                            // failing the parse.
                            if (!string.IsNullOrEmpty(sTemp))
                            {
                                conv.GetInteger(sTemp, out o, out tc);
                                dValue = (ulong)o;
                                if (dValue < ushort.MinValue || dValue > ushort.MaxValue)
                                {
                                    throw new FormatException();
                                }
                                else
                                {
                                    entry.usSubIndex = (ushort)dValue;
                                }
                            }
                        }
                        if (ip.SubElements.Contains(ETCConstants.ETC_PARAMETER_ENTRY_SIZE))
                        {
                            sTemp = ip.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_SIZE].Value;
                            conv.GetInteger(sTemp, out o, out tc);
                            dValue = (ulong)o;
                            if (dValue < ushort.MinValue || dValue > ushort.MaxValue)
                            {
                                throw new FormatException();
                            }
                            else
                            {
                                entry.uiSize = (uint)dValue;
                            }
                        }

                        // RX entries recover the variable mapped to their output channel. TX
                        // entries do the same with input channels in the else branch.
                        if (item.Type == PDOTYPE.RX)
                        {
                            if (item.iSm >= 0 && !item.bNoChannels)
                            {
                                // The channel ID is positional. The count covers the channels of
                                // every earlier RX PDO in the list that has a sync manager and
                                // channels, plus those of this PDO's entries already read. That
                                // gives the number of channels before the current entry, in the
                                // same order SaveMappingToConfig numbers output channels. Example:
                                // earlier PDOs yield 5 channels and this PDO already holds one
                                // untyped 8-bit entry, so iOutCount is 6 and the entry's first
                                // channel is ETC_OUT + 7.
                                int iOutCount = 0;
                                // read all entries to determine current output count
                                foreach (PDOITEM PDOTemp in PDOItems)
                                {
                                    if (PDOTemp.iSm >= 0 && PDOTemp.Type == item.Type && !PDOTemp.bNoChannels)
                                    {
                                        CalcInOutParamCount(PDOTemp, ref iOutCount);
                                    }
                                }
                                // The current entry is not in item.Entry yet, so this adds only
                                // the entries before it.
                                CalcInOutParamCount(item, ref iOutCount);

                                long lEntry = ETCConstants.ETC_OUT + iOutCount + 1;

                                IParameter tempip = null;
                                // variable mapping
                                if (con.HostParameterSet.Contains(lEntry))
                                {
                                    // Only the first variable mapping of the entry's first channel
                                    // is copied. SaveMappingToConfig later writes that one
                                    // variable to every channel of the entry.
                                    tempip = con.HostParameterSet.GetParameter(lEntry);
                                    if (tempip.IoMapping != null && tempip.IoMapping.VariableMappings != null && tempip.IoMapping.VariableMappings.Count > 0)
                                    {
                                        entry.stMappingVariable = tempip.IoMapping.VariableMappings[0].Variable;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same positional lookup as the RX branch, counted over TX PDOs and
                            // based on ETC_INP.
                            if (item.iSm >= 0 && !item.bNoChannels)
                            {
                                int iIncCount = 0;
                                foreach (PDOITEM PDOTemp in PDOItems)
                                {
                                    if (PDOTemp.iSm >= 0 && PDOTemp.Type == item.Type && !PDOTemp.bNoChannels)
                                    {
                                        CalcInOutParamCount(PDOTemp, ref iIncCount);
                                    }
                                }
                                CalcInOutParamCount(item, ref iIncCount);

                                long lEntryInc = ETCConstants.ETC_INP + iIncCount + 1;

                                IParameter tempipInc = null;
                                // variable mapping
                                if (con.HostParameterSet.Contains(lEntryInc))
                                {
                                    tempipInc = con.HostParameterSet.GetParameter(lEntryInc);
                                    if (tempipInc.IoMapping != null && tempipInc.IoMapping.VariableMappings != null && tempipInc.IoMapping.VariableMappings.Count > 0)
                                    {
                                        entry.stMappingVariable = tempipInc.IoMapping.VariableMappings[0].Variable;
                                    }
                                }
                            }
                        }
                        item.Entry.Add(entry);

                    }
                    i++;
                }
                // Reached only when every parse above has succeeded.
                PDOItems.Add(item);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts the channels an entry list produces. A typed entry gives one channel, or one per
        /// bit when its type is BIT. For untyped entries, sizes 1, 8, 16 and 32 give one channel
        /// each; any other size gives one channel per bit. For example, untyped sizes 8, 4 and 16
        /// give 1 + 4 + 1 = 6.
        /// </summary>
        private void CalcInOutParamCount(PDOITEM item, ref int iCount)
        {
            foreach (PDOITEMENTRY entry in item.Entry)
            {
                // Data types are matched case-insensitively, and a null type counts as untyped.
                // These rules mirror the RX branch of SaveMappingToConfig. If the two drift apart,
                // AddData reads variable mappings from the wrong channel IDs.
                string stDataType = entry.sDataType == null ? string.Empty : entry.sDataType.ToUpperInvariant();
                if (stDataType == "BIT" || stDataType == "BOOL")
                {
                    iCount += entry.uiSize > 1 ? (int)entry.uiSize : 1;
                    continue;
                }
                if (stDataType != string.Empty)
                {
                    iCount++;
                    continue;
                }
                switch (entry.uiSize)
                {
                    case 1:
                    case 8:
                    case 16:
                    case 32:
                        iCount++;
                        break;
                    default:
                        iCount += (int)entry.uiSize;
                        break;
                }
            }
        }

        /// <summary>
        /// Fills PDOItems from the parameter set, RX headers first and then TX headers. Each
        /// direction is read from consecutive slots at its ENTRIES base + n × ETX_RXPDO_INCREMENT
        /// until the first missing slot. The list is appended to, not cleared, and AddData counts
        /// the items already present when locating channels, so items already in the list shift the
        /// channel positions found for new ones.
        /// </summary>
        public void LoadDataFromConfig(ArrayList PDOItems, IConnector con)
        {
            if (con == null)
                return;
            int iIndex = 0;

            int i = 0;
            while (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + i))
            {
                IParameter ipRxPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + i);
                // Hidden PDOs are skipped, but iIndex still advances. Each loaded item's
                // iConfigIndex therefore equals its slot number, and later writes hit the right
                // IDs.
                if (CustomTagUtil.VerifyIsHidden(ipRxPDO) == false)
                {
                    AddData(PDOItems, ipRxPDO, PDOTYPE.RX, con, iIndex, ETCConstants.ETC_RXPDO_ENTRIES + i, ETCConstants.ETC_RXPDO_INFOENTRIES + i);
                }
                i += (int)ETCConstants.ETX_RXPDO_INCREMENT;
                iIndex++;
            }

            i = 0;
            iIndex = 0;

            // Same walk for TX PDOs. Slot spacing uses ETX_RXPDO_INCREMENT here as well, like the
            // other ID computations in this class.
            while (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + i))
            {
                IParameter ipRxPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + i);
                if (CustomTagUtil.VerifyIsHidden(ipRxPDO) == false)
                {
                    AddData(PDOItems, ipRxPDO, PDOTYPE.TX, con, iIndex, ETCConstants.ETC_TXPDO_ENTRIES + i, ETCConstants.ETC_TXPDO_INFOENTRIES + i);
                }
                i += (int)ETCConstants.ETX_RXPDO_INCREMENT;
                iIndex++;
            }
        }

        /// <summary>
        /// Assigns iExpectedSm to each item of the given type from the candidate sync managers in
        /// liSyncs, whose elements are unboxed as int. In pass one, a single candidate goes to
        /// every item. With more candidates, an assigned iSm wins, and an item still at -1 takes
        /// the candidate at its sync unit index when that index exists. In pass two, items still at
        /// -1 take the value of an excluded PDO (matched by uiIndex) that has one, the last match
        /// winning, and finally fall back to the first candidate. An item with a negative iSm whose
        /// iExpectedSm is not -1 keeps its earlier value.
        /// </summary>
        public void SetExcpectedSyncMan(ArrayList PDOItems, PDOTYPE type, ArrayList liSyncs)
        {
            foreach (PDOITEM item in PDOItems)
            {
                if (item.Type == type)
                {
                    if (liSyncs.Count == 1)
                    {
                        item.iExpectedSm = (int)liSyncs[0];
                    }
                    else
                    {
                        if (item.iSm >= 0)
                            item.iExpectedSm = item.iSm;

                        // Example: with candidates [2, 3], iSyncUnit 1 gives iExpectedSm 3. With
                        // iSyncUnit 2 the list is too short, and the item waits for pass two.
                        if (item.iExpectedSm == -1 && liSyncs.Count > item.iSyncUnit)
                            item.iExpectedSm = (int)liSyncs[item.iSyncUnit];
                    }
                }
            }
            // A separate pass is used so that values resolved in pass one are visible to exclude
            // partners regardless of list order.
            foreach (PDOITEM item in PDOItems)
            {
                if (item.Type == type)
                {
                    if (item.iExpectedSm == -1)
                    {
                        foreach (uint iTemp in item.Exclude)
                        {
                            foreach (PDOITEM item2 in PDOItems)
                            {
                                if (item2.uiIndex == iTemp && item2.iExpectedSm != -1)
                                    item.iExpectedSm = item2.iExpectedSm;
                            }
                        }
                    }
                    if (item.iExpectedSm == -1 && liSyncs.Count > 0)
                        item.iExpectedSm = (int)liSyncs[0];
                }
            }
        }


        /// <summary>
        /// Returns the bit length of the PDO at position iIndex in the list. It sums uiSize over
        /// its first iPdoEntryCount entries and ignores counts beyond the entries actually loaded.
        /// Example: sizes 16, 8 and 1 give 25. Callers round the result up to bytes with (size + 7)
        /// / 8.
        /// </summary>
        private uint PDOSize(ArrayList PDOItems, int iIndex)
        {
            uint size = 0;
            PDOITEM item = (PDOITEM)PDOItems[iIndex];

            for (int i = 0; i < item.iPdoEntryCount; i++)
            {
                if (i < item.Entry.Count)
                {
                    PDOITEMENTRY entry = item.Entry[i];
                    size += entry.uiSize;
                }
            }
            return size;
        }

        /// <summary>
        /// Overload that rebuilds channels only for PDOs with an assigned sync manager.
        /// </summary>
        public void SaveMappingToConfig(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            SaveMappingToConfig(PDOItems, item, con, false);
        }

        /// <summary>
        /// 将PDO项目的映射信息保存到配置中
        /// </summary>
        /// <param name="PDOItems">PDO项目集合</param>
        /// <param name="item">当前要处理的PDO项目</param>
        /// <param name="con">设备连接器</param>
        /// <param name="forceCreate">是否强制创建映射参数</param>
        public void SaveMappingToConfig(ArrayList PDOItems, PDOITEM item, IConnector con, bool forceCreate)
        {
            // 如果是模块化设备，则委托给模块化设备的映射数据处理
            if (con != null && ModularDeviceManager.Instance.CheckModularDevice(con.GetDeviceObject()))
            {
                // Modular devices are handed to PDOMappingData and the method returns at once.
                // Neither the channel rebuild nor the sync manager and FMMU updates below run for
                // them.
                PDOMappingData pdoMappingData = new PDOMappingData();
                pdoMappingData.SaveMappingToConfig(PDOItems, item, con);
                return;
            }

            if (con == null)
                return;

            // 获取参数集的字符串表
            IStringTable table = null;

            try
            {
                // When the set does not implement IParameterSet2, the cast yields null and the
                // property access throws. The catch then leaves table null, so renamed RX channels
                // are recreated instead of renamed in place.
                table = (con.HostParameterSet as IParameterSet2).StringTable;
            }
            catch
            {
            }

            // 获取语言模型的IEC转换器，用于解析IEC格式的数值
            IConverterFromIEC conv = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            // The item's sync manager is written to its header before the channels are rebuilt.
            SaveSMToConfig(item, con);
            // The device's child objects are scanned. If any of them is a device whose
            // identification type is 2051, channel parameters created in this call get
            // AlwaysMapping set. Channels that are kept are not touched.
            bool bAlwaysMap = false;
            IDeviceObject dev = con.GetDeviceObject();
            if (dev != null && dev.MetaObject != null && dev.MetaObject.SubObjectGuids != null)
            {
                foreach (Guid subObj in dev.MetaObject.SubObjectGuids)
                {
                    IMetaObject metaObjStub = AP.Deps.ObjectMgr.GetObjectToRead(dev.MetaObject.ProjectHandle,
                        subObj);
                    if (metaObjStub != null && typeof(IDeviceObject).IsAssignableFrom(metaObjStub.Object.GetType()) &&
                        (metaObjStub.Object as IDeviceObject).DeviceIdentification.Type == 2051)
                    {
                        bAlwaysMap = true;
                    }
                }
            }

            int i;
            if (item.Type == PDOTYPE.RX)
            {
                int iMapOut = 0;
                // The previous output channel count is used after the loop to delete channels left
                // over from a larger layout. A missing or unparsable count gives 0.
                if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
                {
                    int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value, out iMapOut);
                }

                int iConfigCount = 0;

                // Output channels are numbered ETC_OUT + 1, + 2 and so on across all RX PDOs in
                // list order. Only PDOs with a sync manager count, or all of them when forceCreate
                // is set, and PDOs marked bNoChannels are skipped. The item argument only selects
                // RX versus TX; the channels of every qualifying PDO are rewritten.
                foreach (PDOITEM PDOTemp in PDOItems)
                {
                    if (forceCreate || PDOTemp.iSm >= 0)
                    {
                        if (PDOTemp.Type == item.Type && !PDOTemp.bNoChannels)
                        {
                            foreach (PDOITEMENTRY entry in PDOTemp.Entry)
                            {
                                string stDataType = string.Empty;
                                if (entry.sDataType != null)
                                {
                                    stDataType = entry.sDataType.ToUpperInvariant();
                                }
                                // Type aliases are folded into the names the channel type is built
                                // from: BOOL becomes BIT, FLOAT and REAL32 become REAL, and REAL64
                                // becomes LREAL.
                                switch (stDataType)
                                {
                                    case "BOOL":
                                        stDataType = "BIT";
                                        break;
                                    case "FLOAT":
                                        stDataType = "REAL";
                                        break;
                                    case "REAL32":
                                        stDataType = "REAL";
                                        break;
                                    case "REAL64":
                                        stDataType = "LREAL";
                                        break;
                                }

                                // Each entry produces iCount channels. A BIT entry wider than one
                                // bit gets one BIT channel per bit; any other typed entry gets one
                                // channel.
                                int iCount = 1;
                                AccessRight ar = AccessRight.ReadWrite;
                                if (stDataType == "BIT")
                                {
                                    if (entry.uiSize > 1)
                                    {
                                        iCount = (int)entry.uiSize;
                                    }
                                }
                                // Untyped entries get access right None and a type derived from
                                // their size. A size other than 1, 8, 16 or 32 becomes one BIT
                                // channel per bit, so size 12 gives 12 channels. These rules must
                                // stay in step with CalcInOutParamCount.
                                if (stDataType == string.Empty)
                                {
                                    ar = AccessRight.None;
                                    // no type, then we derive the type from the size
                                    switch (entry.uiSize)
                                    {
                                        case 1:
                                            stDataType = "BIT";
                                            break;
                                        case 8:
                                            stDataType = "USINT";
                                            break;
                                        case 16:
                                            stDataType = "INT";
                                            break;
                                        case 32:
                                            stDataType = "DWORD";
                                            break;
                                        default:
                                            stDataType = "BIT";
                                            iCount = (int)entry.uiSize;
                                            break;
                                    }
                                }

                                // multiple channel
                                for (int j = 0; j < iCount; j++)
                                {
                                    // add variable mapping
                                    long lEntry = ETCConstants.ETC_OUT + iConfigCount + 1;

                                    IParameter10 ipCurrentEntry = null;
                                    // An existing parameter at this ID is kept only if its type,
                                    // name and access right still fit. Otherwise it is removed and
                                    // added again below, and its mapping is restored from
                                    // stMappingVariable.
                                    if (con.HostParameterSet.Contains(lEntry))
                                    {
                                        ipCurrentEntry = con.HostParameterSet.GetParameter(lEntry) as IParameter10;
                                        string sCurrentTypeName = EthercatDeviceDescriptionConverter.BuildIecIdentifier(stDataType);
                                        // Takes the type name after the first colon of ParamType,
                                        // for example "INT" from "std:INT". A ParamType without a
                                        // colon yields null and never triggers recreation here.
                                        string sCurrentTypeFromParameter = ipCurrentEntry.ParamType.Split(':').Skip(1).FirstOrDefault();

                                        // The channel is recreated only when both the full
                                        // ParamType and its suffix differ from the wanted type.
                                        // Both comparisons ignore case, and the suffix is compared
                                        // against BuildIecIdentifier of the folded type name.
                                        if (sCurrentTypeFromParameter != null
                                            && !StringComparer.OrdinalIgnoreCase.Equals(ipCurrentEntry.ParamType, stDataType)
                                            && !StringComparer.OrdinalIgnoreCase.Equals(sCurrentTypeFromParameter, sCurrentTypeName))
                                        {
                                            // something differs, so the current entry must be recreated
                                            con.HostParameterSet.RemoveParameter(lEntry);
                                            ipCurrentEntry = null;
                                        }
                                        // A changed entry name is applied in place through the
                                        // string table when one is available, which keeps the
                                        // parameter and its mapping. Without a table the parameter
                                        // is recreated.
                                        if (ipCurrentEntry != null && (ipCurrentEntry as IDataElement).VisibleName != entry.sName)
                                        {
                                            if (ipCurrentEntry != null && table != null)
                                            {
                                                IStringRef strChannelShortInt = table.CreateStringRef("", "", entry.sName);
                                                ipCurrentEntry.SetName(strChannelShortInt);
                                            }
                                            else
                                            {
                                                con.HostParameterSet.RemoveParameter(lEntry);
                                                ipCurrentEntry = null;
                                            }
                                        }

                                        // Comparing the access right means that switching an entry
                                        // between typed (ReadWrite) and untyped (None) forces
                                        // recreation.
                                        if (ipCurrentEntry != null && ipCurrentEntry.GetAccessRight(false) != ar)
                                        {
                                            con.HostParameterSet.RemoveParameter(lEntry);
                                            ipCurrentEntry = null;
                                        }
                                    }

                                    if (ipCurrentEntry == null)
                                    {
                                        // choose correct datatype
                                        if (entry.sDataType != null && entry.sDataType.ToLower().StartsWith("localtypes:"))
                                        {
                                            // Types starting with "localTypes:", in any case, are
                                            // used as written. All other types get the "std:"
                                            // prefix on the folded name, so REAL32 becomes
                                            // "std:REAL".
                                            ipCurrentEntry = con.HostParameterSet.AddParameter(lEntry, entry.sName, ar, ar, ChannelType.Output, entry.sDataType) as IParameter10;
                                        }
                                        else
                                        {
                                            ipCurrentEntry = con.HostParameterSet.AddParameter(lEntry, entry.sName, ar, ar, ChannelType.Output, "std:" + stDataType) as IParameter10;
                                        }
                                        if (ipCurrentEntry != null)
                                        {
                                            ipCurrentEntry.AlwaysMapping = bAlwaysMap;
                                        }
                                    }

                                    // Keeps the first variable mapping in step with the entry. A
                                    // non-empty stMappingVariable creates or overwrites mapping 0,
                                    // with CreateVariable set only when the name contains no dot.
                                    // An empty one removes mapping 0. Every channel of a
                                    // multi-channel entry receives the same variable.
                                    if (ipCurrentEntry != null)
                                    {
                                        IVariableMappingCollection mappings = ipCurrentEntry.IoMapping.VariableMappings;
                                        if (!string.IsNullOrEmpty(entry.stMappingVariable))
                                        {
                                            if (mappings.Count == 0)
                                            {
                                                mappings.AddMapping(entry.stMappingVariable, !entry.stMappingVariable.Contains("."));
                                            }
                                            else
                                            {
                                                mappings[0].Variable = entry.stMappingVariable;
                                                mappings[0].CreateVariable = !entry.stMappingVariable.Contains(".");
                                            }
                                        }
                                        else if (mappings.Count > 0)
                                        {
                                            // no variable, so remove mapping
                                            mappings.RemoveAt(0);
                                        }
                                    }

                                    iConfigCount++;
                                } //end for
                            }
                        }
                    }
                }

                // Deletes channel IDs from the new count through the old count inclusive. Example:
                // the old count was 10 and 7 channels were built now, so i runs from 7 to 10 and
                // ETC_OUT + 8 through ETC_OUT + 11 are removed where present.
                for (i = iConfigCount; i <= iMapOut; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_OUT + i + 1))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_OUT + i + 1);
                    }
                }
                iMapOut = iConfigCount;

                // The new count is stored in both the output count and the output info count
                // parameters, each created as std:DWORD when missing. The next call reads the
                // output count back as iMapOut.
                string v = iMapOut.ToString();

                if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTS))
                {
                    con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFOUTPUTS, AccessRight.ReadWrite,
                        AccessRight.ReadWrite, ChannelType.None, "std:DWORD");
                }
                con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTS).Value = v;

                if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS))
                {
                    con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS, ETCConstants.ETC_NAME_NUMBEROFOUTPUTINFO, AccessRight.ReadWrite,
                        AccessRight.ReadWrite, ChannelType.None, "std:DWORD");
                }
                con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS).Value = v;
            }

            // input channel
            if (item.Type == PDOTYPE.TX)
            {
                // Inputs follow the output scheme with ETC_INP and the input counters, with two
                // differences. Entries whose sDataType is null get no channel at all. A renamed
                // channel is always recreated, since no string table rename is tried.
                int iMapIn = 0;

                if (con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
                {
                    int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value, out iMapIn);
                }
                int iConfigCount = 0;
                foreach (PDOITEM PDOTemp in PDOItems)
                {
                    if (forceCreate || PDOTemp.iSm >= 0)
                    {
                        if (PDOTemp.Type == item.Type && !PDOTemp.bNoChannels)
                        {
                            foreach (PDOITEMENTRY entry in PDOTemp.Entry)
                            {
                                if (entry.sDataType != null)
                                {
                                    string stDataType = entry.sDataType.ToUpperInvariant();
                                    switch (stDataType)
                                    {
                                        case "BOOL":
                                            stDataType = "BIT";
                                            break;
                                        case "FLOAT":
                                            stDataType = "REAL";
                                            break;
                                        case "REAL32":
                                            stDataType = "REAL";
                                            break;
                                        case "REAL64":
                                            stDataType = "LREAL";
                                            break;
                                    }

                                    int iCount = 1;
                                    AccessRight ar = AccessRight.ReadWrite;
                                    if (stDataType == "BIT")
                                    {
                                        if (entry.uiSize > 1)
                                        {
                                            iCount = (int)entry.uiSize;
                                        }
                                    }
                                    if (stDataType == string.Empty)
                                    {
                                        ar = AccessRight.None;
                                        // no type, then we derive the type from the size
                                        switch (entry.uiSize)
                                        {
                                            case 1:
                                                stDataType = "BIT";
                                                break;
                                            case 8:
                                                stDataType = "USINT";
                                                break;
                                            case 16:
                                                stDataType = "INT";
                                                break;
                                            case 32:
                                                stDataType = "DWORD";
                                                break;
                                            default:
                                                stDataType = "BIT";
                                                iCount = (int)entry.uiSize;
                                                break;
                                        }
                                    }
                                    // multiple channel
                                    for (int j = 0; j < iCount; j++)
                                    {
                                        // add variable mapping
                                        long lEntry = ETCConstants.ETC_INP + iConfigCount + 1;

                                        IParameter10 ipCurrentEntry = null;
                                        if (con.HostParameterSet.Contains(lEntry))
                                        {
                                            ipCurrentEntry = con.HostParameterSet.GetParameter(lEntry) as IParameter10;
                                            string sCurrentTypeName = EthercatDeviceDescriptionConverter.BuildIecIdentifier(stDataType);
                                            string sCurrentTypeFromParameter = ipCurrentEntry.ParamType.Split(':').Skip(1).FirstOrDefault();

                                            if (sCurrentTypeFromParameter != null
                                                && !StringComparer.OrdinalIgnoreCase.Equals(ipCurrentEntry.ParamType, stDataType)
                                                && !StringComparer.OrdinalIgnoreCase.Equals(sCurrentTypeFromParameter, sCurrentTypeName))
                                            {
                                                // something differs, so the current entry must be recreated
                                                con.HostParameterSet.RemoveParameter(lEntry);
                                                ipCurrentEntry = null;
                                            }
                                            if (ipCurrentEntry != null && (ipCurrentEntry as IDataElement).VisibleName != entry.sName)
                                            {
                                                con.HostParameterSet.RemoveParameter(lEntry);
                                                ipCurrentEntry = null;
                                            }
                                            if (ipCurrentEntry != null && ipCurrentEntry.GetAccessRight(false) != ar)
                                            {
                                                con.HostParameterSet.RemoveParameter(lEntry);
                                                ipCurrentEntry = null;
                                            }
                                        }

                                        if (ipCurrentEntry == null)
                                        {
                                            // choose correct datatype
                                            if (entry.sDataType.ToLower().StartsWith("localtypes:"))
                                            {
                                                ipCurrentEntry = con.HostParameterSet.AddParameter(lEntry, entry.sName, ar, ar, ChannelType.Input, entry.sDataType) as IParameter10;
                                            }
                                            else
                                            {
                                                ipCurrentEntry = con.HostParameterSet.AddParameter(lEntry, entry.sName, ar, ar, ChannelType.Input, "std:" + stDataType) as IParameter10;
                                            }
                                            if (ipCurrentEntry != null)
                                            {
                                                ipCurrentEntry.AlwaysMapping = bAlwaysMap;
                                            }
                                        }

                                        if (ipCurrentEntry != null)
                                        {
                                            IVariableMappingCollection mappings = ipCurrentEntry.IoMapping.VariableMappings;
                                            if (!string.IsNullOrEmpty(entry.stMappingVariable))
                                            {
                                                if (mappings.Count == 0)
                                                {
                                                    mappings.AddMapping(entry.stMappingVariable, !entry.stMappingVariable.Contains("."));
                                                }
                                                else
                                                {
                                                    mappings[0].Variable = entry.stMappingVariable;
                                                    mappings[0].CreateVariable = !entry.stMappingVariable.Contains(".");
                                                }
                                            }
                                            else if (mappings.Count > 0)
                                            {
                                                // no variable, so remove mapping
                                                mappings.RemoveAt(0);
                                            }
                                        }

                                        iConfigCount++;
                                    } //end for

                                }
                            }
                        }
                    }
                }

                // Same cleanup of stale channels for inputs, from the new count through the old
                // one inclusive.
                for (i = iConfigCount; i <= iMapIn; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_INP + i + 1))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_INP + i + 1);
                    }
                }
                iMapIn = iConfigCount;

                string v = iMapIn.ToString();

                if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTS))
                {
                    con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFINPUTS, AccessRight.ReadWrite,
                        AccessRight.ReadWrite, ChannelType.None, "std:DWORD");
                }
                con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTS).Value = v;

                if (!con.HostParameterSet.Contains(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS))
                {
                    con.HostParameterSet.AddParameter(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS, ETCConstants.ETC_NAME_NUMBEROFINPUTINFO, AccessRight.ReadWrite,
                        AccessRight.ReadWrite, ChannelType.None, "std:DWORD");
                }
                con.HostParameterSet.GetParameter(ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS).Value = v;
            }

            // ETC_SYNCMANPARAADR holds the sync manager count, and manager j sits at that ID + j,
            // with j counting from 1 while iSm counts from 0. Each manager whose type matches the
            // item's direction (0x01 with RX, 0x00 with TX) gets its length recomputed from the
            // PDOs assigned to it.
            uint PhysAddress = 0x0000;
            int iSMCount = 0;

            if (con.HostParameterSet.Contains(ETCConstants.ETC_SYNCMANPARAADR))
            {
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR).Value, out iSMCount);
                for (uint j = 1; j <= iSMCount; j++)
                {
                    IParameter ipSync = con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR + j);

                    ETCStructSyncChannel structSync = new ETCStructSyncChannel();

                    ushort tempUi;
                    string sTemp = ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR].Value;
                    ConvertHelper.ConvertToUInt16(conv, sTemp, out tempUi);
                    structSync.uiPhysStartAdr = tempUi;
                    sTemp = ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value;
                    ConvertHelper.ConvertToUInt16(conv, sTemp, out tempUi);
                    structSync.uiLength = tempUi;
                    sTemp = ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_TYPE].Value;
                    ConvertHelper.ConvertToByte(conv, sTemp, out structSync.byType);

                    if ((structSync.byType == 0x01 && item.Type == PDOTYPE.RX) || (structSync.byType == 0x00 && item.Type == PDOTYPE.TX))
                    {
                        PhysAddress = structSync.uiPhysStartAdr;
                        uint size = 0;
                        // Sums the bits of every PDO in the list whose iSm is j - 1, whatever its
                        // direction. Example: PDOs of 16 and 9 bits on index 1 give 25 bits, so
                        // manager 2 gets control flag 1 and length (25 + 7) / 8 = 4 bytes. An
                        // unused manager gets flag and length 0.
                        for (int i2 = 0; i2 < PDOItems.Count; i2++)
                        {
                            if (((PDOITEM)PDOItems[i2]).iSm == j - 1)
                                size += PDOSize(PDOItems, i2);
                        }

                        if (size == 0)
                        {
                            int iFlagCtrl = 0x00;
                            ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL].Value = iFlagCtrl.ToString();
                            ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value = iFlagCtrl.ToString();
                        }
                        else
                        {
                            int iFlagCtrl = 0x01;
                            ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL].Value = iFlagCtrl.ToString();
                            ipSync.SubElements[ETCConstants.ETC_PARAMETER_SYNC_LENGTH].Value = ((size + 7) / 8).ToString();
                        }
                    }
                }
            }

            // ETC_FMMUPARAADR holds the FMMU count, and FMMU n sits at that ID + n. Each FMMU's
            // length and end bit are recomputed from the sync managers at its physical start. This
            // uses iSMCount from the pass above, which stays 0 when no sync manager count exists,
            // in which case nothing changes.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_FMMUPARAADR))
            {
                int iMMUCount;
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR).Value, out iMMUCount);

                for (int i2 = 1; i2 <= iMMUCount; i2++)
                {
                    IParameter ipMMU = con.HostParameterSet.GetParameter(ETCConstants.ETC_FMMUPARAADR + i2);

                    ETCStructMMUChannel structMMU = new ETCStructMMUChannel();

                    if (ipMMU != null)
                    {
                        string sTemp = ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value;
                        ushort tempUi;
                        ConvertHelper.ConvertToUInt16(conv, sTemp, out tempUi);
                        structMMU.uiLength = tempUi;
                        sTemp = ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR].Value;
                        ConvertHelper.ConvertToUInt16(conv, sTemp, out tempUi);
                        structMMU.uiPhysStartAdr = tempUi;
                        sTemp = ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_ACCESS].Value;
                        ConvertHelper.ConvertToByte(conv, sTemp, out structMMU.byAccess);
                        sTemp = ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_STARTBIT].Value;
                        ConvertHelper.ConvertToByte(conv, sTemp, out structMMU.byStartBit);
                        sTemp = ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value;
                        ConvertHelper.ConvertToByte(conv, sTemp, out structMMU.byEndBit);

                        // offset sums the bits of PDOs by iSm and mappedoffset by iExpectedSm.
                        // Both accumulate across all matching managers of this FMMU and are not
                        // reset per manager. A manager matches when its address equals the FMMU
                        // start or the start plus mappedoffset / 8. Example: after 16 mapped bits,
                        // a manager at start + 2 also matches.
                        uint offset = 0;
                        uint mappedoffset = 0;
                        for (int j = 1; j <= iSMCount; j++)
                        {
                            sTemp = con.HostParameterSet.GetParameter(ETCConstants.ETC_SYNCMANPARAADR + j).SubElements[ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR].Value;
                            ushort tmpUi;
                            ConvertHelper.ConvertToUInt16(conv, sTemp, out tmpUi);
                            PhysAddress = tmpUi;
                            if (PhysAddress == structMMU.uiPhysStartAdr ||
                                PhysAddress == structMMU.uiPhysStartAdr + mappedoffset / 8)
                            {
                                for (int i3 = 0; i3 < PDOItems.Count; i3++)
                                {
                                    PDOITEM iteminner = (PDOITEM)PDOItems[i3];
                                    if (iteminner.iSm == j - 1 && j != -1)
                                        offset += PDOSize(PDOItems, i3);
                                    if (iteminner.iExpectedSm == j - 1 && j != -1)
                                        mappedoffset += PDOSize(PDOItems, i3);
                                }

                                if (offset == 0)
                                {
                                    int iFlags = 0x00;
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = iFlags.ToString();
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = iFlags.ToString();
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = iFlags.ToString();
                                }
                                else
                                {
                                    // Example: start bit 0 and 20 bits give length (0 + 20 + 7) /
                                    // 8 = 3 bytes and end bit (0 + 20 - 1) % 8 = 3. Start bit 4
                                    // with the same bits gives length 3 and end bit 7. With zero
                                    // bits, the flags, length and end bit are all set to 0.
                                    int iFlags = 0x01;
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_FLAGS].Value = iFlags.ToString();
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_LENGTH].Value = ((structMMU.byStartBit + offset + 7) / 8).ToString();
                                    ipMMU.SubElements[ETCConstants.ETC_PARAMETER_MMU_ENDBIT].Value = ((structMMU.byStartBit + offset - 1) % 8).ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes item.iSm into the SM field of the item's header at its ENTRIES base +
        /// iConfigIndex × ETX_RXPDO_INCREMENT. Does nothing when that header does not exist.
        /// </summary>
        public void SaveSMToConfig(PDOITEM item, IConnector con)
        {
            if (con != null)
            {
                if (item.Type == PDOTYPE.RX && con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT))
                {
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT).SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value = item.iSm.ToString();
                }
                if (item.Type == PDOTYPE.TX && con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT))
                {
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT).SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value = item.iSm.ToString();
                }
            }
        }

        /// <summary>
        /// Rewrites the exclude parameter at header ID + 1 from item.Exclude, deleting the old one
        /// first so the ID is free for AddParameter. Callers pass a non-empty list, because the
        /// single-value branch reads Exclude[0]. AddConfigData calls this only when Exclude.Count
        /// &gt; 0.
        /// </summary>
        public void UpdateExcludes(PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            // Values are formatted in hexadecimal display mode. AddData parses them back through
            // the IEC converter.
            IConverterToIEC conv = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            IParameter ipCurrentPDO = null;
            DeleteExcludes(item.Type, item.iConfigIndex, con);

            long id;
            if (item.Type == PDOTYPE.RX)
            {
                id = ETCConstants.ETC_RXPDO_ENTRIES;
            }
            else
            {
                id = ETCConstants.ETC_TXPDO_ENTRIES;
            }

            IParameterSection2 section = null;
            IParameterSet2 paramset = null;
            IStringTable table = null;

            try
            {
                paramset = (con.HostParameterSet as IParameterSet2);
                table = paramset.StringTable;
            }
            catch
            {
            }

            string sTemp;
            if (item.Type == PDOTYPE.RX)
            {
                sTemp = "RxPDO";
            }
            else
            {
                sTemp = "TxPDO";
            }
            // Parameters go into a section for the direction, "RxPDO" or "TxPDO", and below it
            // into one section per PDO named with the 1-based slot number. For example, slot 0
            // goes into "RxPDO1".
            section = SectionHelper.GetOrCreateSection(paramset, null, sTemp);
            if (section != null)
            {
                IStringRef ipNameEmpty = table.CreateStringRef("", "", "");
                IStringRef strPDOExclude = table.CreateStringRef("", "", ETCConstants.ETC_PARAMETER_PDO_EXCLUDE);
                IParameterSection2 section2 = SectionHelper.GetOrCreateSection(paramset, section, sTemp + (item.iConfigIndex + 1).ToString());
                if (section2 != null)
                {
                    // Several excludes become an array of UINT whose value is written as "[a,b,c]"
                    // with no spaces, the form AddData splits. Three excludes give the type
                    // "std:ARRAY[0..2] OF UINT". A single exclude is stored as a plain std:UINT.
                    if (item.Exclude.Count > 1)
                    {
                        //aray of uint
                        string arrtype = null;
                        arrtype = StdTypes.BuildArrayType(BaseTypes.UInt, item.Exclude.Count);
                        ipCurrentPDO = paramset.AddParameter(id + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1, strPDOExclude, ipNameEmpty,
                            AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, arrtype, section2);
                        if (ipCurrentPDO != null)
                        {
                            string sValues = "[";
                            for (int j = 0; j < item.Exclude.Count; j++)
                            {
                                string stemp = conv.GetInteger(item.Exclude[j], TypeClass.Int);
                                sValues += stemp;
                                if (item.Exclude.Count > j + 1)
                                {
                                    sValues += ",";
                                }
                            }
                            sValues += "]";
                            ipCurrentPDO.Value = sValues;
                        }
                    }
                    else
                    {
                        //uint
                        ipCurrentPDO = paramset.AddParameter(id + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1, strPDOExclude, ipNameEmpty,
                            AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:UINT", section2);
                        if (ipCurrentPDO != null)
                        {
                            string stemp = conv.GetInteger(item.Exclude[0], TypeClass.Int);
                            ipCurrentPDO.Value = stemp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the exclude parameter at header ID + 1 for the given direction and slot. Absent
        /// parameters are left alone.
        /// </summary>
        public void DeleteExcludes(PDOTYPE type, int iIndex, IConnector con)
        {
            if (con == null)
                return;
            if (type == PDOTYPE.RX && con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + iIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1))
            {
                con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + iIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1);
            }
            if (type == PDOTYPE.TX && con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + iIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1))
            {
                con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + iIndex * ETCConstants.ETX_RXPDO_INCREMENT + 1);
            }
        }

        /// <summary>
        /// Writes the item's entries into the parameter set, trims leftovers and then refreshes the
        /// channels. Entry n goes to the ENTRIES base + slot × ETX_RXPDO_INCREMENT + 2 + offset,
        /// with its name and type at the matching INFOENTRIES ID. The offset follows the same 0xFE
        /// jump as AddData, so the loader finds each entry again.
        /// </summary>
        public void AddAndUpdateEntries(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            IConverterToIEC conv = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            IParameter ipCurrentPDO = null;
            IParameter ipCurrentPDOInfo = null;
            IParameterSection2 section = null;
            IParameterSet2 paramset = null;
            IStringTable table = null;

            try
            {
                paramset = (con.HostParameterSet as IParameterSet2);
                table = paramset.StringTable;
            }
            catch
            {
            }

            string sTemp;
            if (item.Type == PDOTYPE.RX)
            {
                sTemp = "RxPDO";
            }
            else
            {
                sTemp = "TxPDO";
            }
            section = SectionHelper.GetOrCreateSection(paramset, null, sTemp);
            int j;
            if (section != null)
            {
                IParameterSection2 section2 = SectionHelper.GetOrCreateSection(paramset, section, sTemp + (item.iConfigIndex + 1).ToString());
                if (section2 != null)
                {
                    int index = 0;

                    // Only entries that exist in item.Entry are written, up to iPdoEntryCount.
                    // index advances only for written entries.
                    for (int i = 0; i < item.iPdoEntryCount; i++)
                    {
                        if (i < item.Entry.Count)
                        {
                            PDOITEMENTRY entry = item.Entry[i];
                            string stTemp = entry.sName;
                            // An unnamed entry uses ETC_PARAMETER_PDO_ENTRY as both its section
                            // name and its parameter name.
                            if (stTemp == null || stTemp == "")
                            {
                                stTemp = ETCConstants.ETC_PARAMETER_PDO_ENTRY;
                            }
                            IParameterSection2 section3 = SectionHelper.GetOrCreateSection(paramset, section2, stTemp);
                            if (section3 != null)
                            {
                                IStringRef ipNameEmpty = table.CreateStringRef("", "", "");
                                IStringRef strPDOIndex = table.CreateStringRef("", "", stTemp);

                                //add parameter PDO entry
                                long lNumberEntries = 0;
                                long lNumberEntriesInfo = 0;
                                if ((index & 0xFFFF) == 0xFE)
                                    index = (index & 0xFFFF00) + 0x10000;
                                if (item.Type == PDOTYPE.RX)
                                {
                                    lNumberEntries = ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 2 + index;
                                    lNumberEntriesInfo = ETCConstants.ETC_RXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 2 + index;
                                }
                                else
                                {
                                    lNumberEntries = ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 2 + index;
                                    lNumberEntriesInfo = ETCConstants.ETC_TXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT + 2 + index;
                                }

                                ipCurrentPDO = null;
                                // An existing entry parameter is reused only when its visible name
                                // equals the entry name. Otherwise it is removed and recreated so
                                // the name is right. The info parameter below follows the same
                                // rule and is created with its first access right set to None.
                                if (con.HostParameterSet.Contains(lNumberEntries))
                                {
                                    ipCurrentPDO = con.HostParameterSet.GetParameter(lNumberEntries);
                                    if ((ipCurrentPDO as IDataElement).VisibleName != stTemp)
                                    {
                                        con.HostParameterSet.RemoveParameter(lNumberEntries);
                                        ipCurrentPDO = null;
                                    }
                                }

                                if (ipCurrentPDO == null)
                                {
                                    ipCurrentPDO = paramset.AddParameter(lNumberEntries, strPDOIndex, ipNameEmpty,
                                    AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "localTypes:" + ETCConstants.ETC_PARAMETER_PDO_ENTRY, section3);
                                }

                                ipCurrentPDOInfo = null;
                                if (con.HostParameterSet.Contains(lNumberEntriesInfo))
                                {
                                    ipCurrentPDOInfo = con.HostParameterSet.GetParameter(lNumberEntriesInfo);
                                    if ((ipCurrentPDOInfo as IDataElement).VisibleName != stTemp)
                                    {
                                        con.HostParameterSet.RemoveParameter(lNumberEntriesInfo);
                                        ipCurrentPDOInfo = null;
                                    }
                                }
                                if (ipCurrentPDOInfo == null)
                                {
                                    ipCurrentPDOInfo = paramset.AddParameter(lNumberEntriesInfo, strPDOIndex, ipNameEmpty,
                                        AccessRight.None, AccessRight.ReadWrite, ChannelType.None, "localTypes:" + ETCConstants.ETC_PARAMETER_PDO_INFO, section3);
                                }

                                if (ipCurrentPDO != null)
                                {
                                    // The index is written through the hexadecimal converter; the
                                    // subindex, size and offset are written in decimal.
                                    string stemp = conv.GetInteger(entry.uiIndex, TypeClass.Int);
                                    ipCurrentPDO.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_INDEX].Value = stemp;
                                    ipCurrentPDO.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX].Value = entry.usSubIndex.ToString();
                                    ipCurrentPDO.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_SIZE].Value = entry.uiSize.ToString();
                                    ipCurrentPDO.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_OFFSET].Value = entry.uiOffs.ToString();
                                }
                                if (ipCurrentPDOInfo != null)
                                {
                                    // The name and type are wrapped in single quotes, which
                                    // AddData strips on load. Default and comment are written as
                                    // empty quoted strings.
                                    ipCurrentPDOInfo.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_NAME].Value = "'" + entry.sName + "'";
                                    ipCurrentPDOInfo.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE].Value = "'" + entry.sDataType + "'";
                                    ipCurrentPDOInfo.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT].Value = "''";
                                    ipCurrentPDOInfo.SubElements[ETCConstants.ETC_PARAMETER_ENTRY_COMMENT].Value = "''";
                                }
                            }
                            index++;
                        }
                    }
                }
            }
            // look for entries that have to be deleted
            if (item.Type == PDOTYPE.RX)
            {
                // Removes entry parameters upward from slot 2 + iPdoEntryCount until the first
                // gap, so a PDO that shrank loses its old tail. Example: 5 entries cut to 3
                // removes slots 2 + 3 and 2 + 4.
                j = item.iPdoEntryCount;
                while (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                    2 + j))
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                        2 + j);
                    j++;
                }
                j = item.iPdoEntryCount;
                while (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                    2 + j))
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                        2 + j);
                    j++;
                }
            }

            if (item.Type == PDOTYPE.TX)
            {
                j = item.iPdoEntryCount;
                while (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                    2 + j))
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                         2 + j);
                    j++;
                }
                j = item.iPdoEntryCount;
                while (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                    2 + j))
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                        2 + j);
                    j++;
                }
            }

            // Channels are rebuilt only when the PDO has a sync manager. For an unassigned PDO the
            // channel layout is left as it is.
            if (item.iSm > -1)
                SaveMappingToConfig(PDOItems, item, con);
        }

        /// <summary>
        /// Removes the item's entry and info parameters at slots 2 through 2 + iPdoEntryCount - 1
        /// and leaves the header and excludes to the caller. The item stays in PDOItems, so the
        /// channel rebuild at the end still counts its entries.
        /// </summary>
        public void DeleteAllEntries(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            if (item.Type == PDOTYPE.RX)
            {
                for (int i = 0; i < item.iPdoEntryCount; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT
                        + 2 + i))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                            2 + i);
                    }
                }
                for (int i = 0; i < item.iPdoEntryCount; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                         2 + i))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                            2 + i);
                    }
                }
            }

            if (item.Type == PDOTYPE.TX)
            {
                for (int i = 0; i < item.iPdoEntryCount; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                        2 + i))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                            2 + i);
                    }
                }
                for (int i = 0; i < item.iPdoEntryCount; i++)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                        2 + i))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_INFOENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT +
                            2 + i);
                    }
                }
            }
            if (item.iSm > -1)
                SaveMappingToConfig(PDOItems, item, con);
        }

        /// <summary>
        /// Copies the item's header fields into rxtxpdo, then syncs the excludes, then the entries.
        /// The entry step ends by rebuilding channels and sync manager lengths when the PDO has a
        /// sync manager.
        /// </summary>
        public void AddConfigData(IParameter rxtxpdo, ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            IConverterToIEC conv = AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES].Value = item.Exclude.Count.ToString();
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES].Value = item.iPdoEntryCount.ToString();
            // The index is written in hexadecimal converter format and the name in single quotes.
            // The flags are written as "True" or "False", forms AddData parses back.
            string tempstr = conv.GetInteger(item.uiIndex, TypeClass.Int);
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_INDEX].Value = tempstr;
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_NAME].Value = "'" + item.sName + "'";
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_FIXED].Value = item.bFixed.ToString();
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_MANDATORY].Value = item.bMandatory.ToString();
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_VIRTUAL].Value = item.bVirtual.ToString();
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_SM].Value = item.iSm.ToString();
            rxtxpdo.SubElements[ETCConstants.ETC_PARAMETER_PDO_SU].Value = item.iSyncUnit.ToString();

            // An empty exclude list deletes any stored exclude parameter instead of writing one,
            // so UpdateExcludes never runs with an empty list.
            if (item.Exclude.Count > 0)
            {
                UpdateExcludes(item, con);
            }
            else
            {
                DeleteExcludes(item.Type, item.iConfigIndex, con);
            }

            AddAndUpdateEntries(PDOItems, item, con);
        }

        /// <summary>
        /// Appends the item as a new slot at the end. The current count (ETC_NORXPDO or
        /// ETC_NOTXPDO, which must exist) becomes its iConfigIndex, and the header is created or
        /// reused at that slot. The count is then raised by one and AddConfigData fills in the
        /// data. Example: with 2 RX PDOs stored, the item becomes slot 2 in section "RxPDO3" and
        /// the count becomes 3.
        /// </summary>
        public void AddPDOItem(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            // create the parameter sections
            IParameter ipAddPDO = null;
            IParameterSection2 section = null;
            IParameterSet2 paramset = null;
            IStringTable table = null;

            try
            {
                paramset = (con.HostParameterSet as IParameterSet2);
                table = paramset.StringTable;
            }
            catch
            {
            }

            string stPDOType;
            int iRx = 0;
            int iTx = 0;

            if (item.Type == PDOTYPE.RX)
            {
                stPDOType = "RxPDO";
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value, out iRx);
                item.iConfigIndex = iRx;
            }
            else
            {
                stPDOType = "TxPDO";
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value, out iTx);
                item.iConfigIndex = iTx;
            }

            section = SectionHelper.GetOrCreateSection(paramset, null, stPDOType);
            if (section != null)
            {
                IParameterSection2 section2 = SectionHelper.GetOrCreateSection(paramset, section, stPDOType + (item.iConfigIndex + 1).ToString());
                if (section2 != null)
                {
                    IStringRef ipNameEmpty = table.CreateStringRef("", "", "");
                    IStringRef strPDOExclude = table.CreateStringRef("", "", ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
                    if (item.Type == PDOTYPE.RX)
                    {
                        //add parameter rxpdo
                        if (!con.HostParameterSet.Contains(ETCConstants.ETC_RXPDO_ENTRIES + iRx * ETCConstants.ETX_RXPDO_INCREMENT))
                        {
                            ipAddPDO = paramset.AddParameter(ETCConstants.ETC_RXPDO_ENTRIES + iRx * ETCConstants.ETX_RXPDO_INCREMENT, strPDOExclude, ipNameEmpty,
                                AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "localTypes:" + ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, section2);
                        }
                        else
                        {
                            ipAddPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + iRx * ETCConstants.ETX_RXPDO_INCREMENT);
                        }

                        item.iConfigIndex = iRx;

                        iRx++;
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value = iRx.ToString();
                    }

                    if (item.Type == PDOTYPE.TX)
                    {
                        //add parameter txpdo
                        if (!con.HostParameterSet.Contains(ETCConstants.ETC_TXPDO_ENTRIES + iTx * ETCConstants.ETX_RXPDO_INCREMENT))
                        {
                            ipAddPDO = paramset.AddParameter(ETCConstants.ETC_TXPDO_ENTRIES + iTx * ETCConstants.ETX_RXPDO_INCREMENT, strPDOExclude, ipNameEmpty,
                                AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "localTypes:" + ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, section2);
                        }
                        else
                        {
                            ipAddPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + iTx * ETCConstants.ETX_RXPDO_INCREMENT);
                        }

                        item.iConfigIndex = iTx;

                        iTx++;
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value = iTx.ToString();
                    }
                }
            }

            // If section creation failed, no header exists and nothing is written, although
            // iConfigIndex has already been set to the count.
            if (ipAddPDO != null)
            {
                AddConfigData(ipAddPDO, PDOItems, item, con);
            }
        }

        /// <summary>
        /// Rewrites an existing slot in place at the item's iConfigIndex. Unlike AddPDOItem, it
        /// leaves the count and sections untouched.
        /// </summary>
        public void EditPDOItem(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            IParameter ipAddPDO = null;
            if (item.Type == PDOTYPE.RX)
            {
                ipAddPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_RXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT);
            }

            if (item.Type == PDOTYPE.TX)
            {
                ipAddPDO = con.HostParameterSet.GetParameter(ETCConstants.ETC_TXPDO_ENTRIES + item.iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT);
            }

            if (ipAddPDO != null)
            {
                AddConfigData(ipAddPDO, PDOItems, item, con);
            }
        }

        /// <summary>
        /// Clears every stored PDO of each direction that appears in PDOItems. For each slot below
        /// the count it removes the header and excludes, plus the entries of list items with that
        /// slot, and then sets the count to 0. Later items of an already cleared direction see
        /// count 0 and do nothing. PDOItems itself is not changed.
        /// </summary>
        public void DeleteAllPdos(IConnector con, ArrayList PDOItems)
        {
            if (con == null)
                return;
            foreach (PDOITEM item in PDOItems)
            {
                if (item.Type == PDOTYPE.RX)
                {
                    int iRx;
                    int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value, out iRx);
                    for (int i = 0; i < iRx; i++)
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + i * ETCConstants.ETX_RXPDO_INCREMENT);
                        DeleteExcludes(item.Type, i, con);
                        foreach (PDOITEM temp in PDOItems)
                        {
                            if (temp.Type == item.Type && temp.iConfigIndex == i && temp.iPdoEntryCount > 0)
                                DeleteAllEntries(PDOItems, temp, con);
                        }
                    }
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value = "0";
                }

                if (item.Type == PDOTYPE.TX)
                {
                    int iTx;
                    int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value, out iTx);
                    for (int i = 0; i < iTx; i++)
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + i * ETCConstants.ETX_RXPDO_INCREMENT);
                        DeleteExcludes(item.Type, i, con);
                        foreach (PDOITEM temp in PDOItems)
                        {
                            if (temp.Type == item.Type && temp.iConfigIndex == i && temp.iPdoEntryCount > 0)
                                DeleteAllEntries(PDOItems, temp, con);
                        }
                    }
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value = "0";
                }
            }
        }

        /// <summary>
        /// Removes one PDO from the parameter set. The last slot is deleted directly and the count
        /// lowered. Any other slot triggers a full rebuild: all slots of that direction are
        /// deleted, the count reset to 0 and every other item of that direction re-added through
        /// AddPDOItem, which renumbers them densely in list order. Example: with RX slots 0, 1 and
        /// 2, deleting slot 1 re-adds slot 0 as 0 and slot 2 as 1.
        /// </summary>
        public void DeletePDOItem(ArrayList PDOItems, PDOITEM item, IConnector con)
        {
            if (con == null)
                return;
            if (item.Type == PDOTYPE.RX)
            {
                int iRx;
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value, out iRx);
                int iConfigIndex = item.iConfigIndex;
                if (iConfigIndex + 1 == iRx)
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT);
                    DeleteExcludes(item.Type, iConfigIndex, con);
                    if (item.iPdoEntryCount > 0)
                    {
                        DeleteAllEntries(PDOItems, item, con);
                    }
                    iRx--;
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value = iRx.ToString();
                }
                else
                {
                    int i = 0;
                    int iIndex = 0;

                    //delete all
                    for (i = 0; i < iRx; i++)
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_RXPDO_ENTRIES + i * ETCConstants.ETX_RXPDO_INCREMENT);
                        DeleteExcludes(item.Type, i, con);
                        // Pairs slot i with the next RX item in list order, skipping TX items, and
                        // deletes that item's entries.
                        if (iIndex < PDOItems.Count)
                        {
                            PDOITEM temp = (PDOITEM)PDOItems[iIndex];
                            while (temp.Type != PDOTYPE.RX && iIndex < PDOItems.Count)
                            {
                                iIndex++;
                                if (iIndex < PDOItems.Count)
                                    temp = (PDOITEM)PDOItems[iIndex];
                            }
                            if (temp.iPdoEntryCount > 0 && temp.Type == PDOTYPE.RX)
                            {
                                DeleteAllEntries(PDOItems, temp, con);
                                iIndex++;
                            }
                        }
                    }

                    //add all except item
                    i = 0;
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NORXPDO).Value = i.ToString();
                    foreach (PDOITEM temp in PDOItems)
                    {
                        // Items are compared with the saved slot of the removed item. That item
                        // stays in PDOItems and is only left out of the re-add here.
                        if (temp.Type == PDOTYPE.RX && temp.iConfigIndex != iConfigIndex)
                        {
                            AddPDOItem(PDOItems, temp, con);
                        }
                    }

                }
            }
            if (item.Type == PDOTYPE.TX)
            {
                int iTx;
                int.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value, out iTx);
                int iConfigIndex = item.iConfigIndex;
                if (iConfigIndex + 1 == iTx)
                {
                    con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + iConfigIndex * ETCConstants.ETX_RXPDO_INCREMENT);
                    DeleteExcludes(item.Type, iConfigIndex, con);
                    if (item.iPdoEntryCount > 0)
                    {
                        DeleteAllEntries(PDOItems, item, con);
                    }
                    iTx--;
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value = iTx.ToString();
                }
                else
                {
                    int i = 0;
                    int iIndex = 0;

                    //delete all
                    for (i = 0; i < iTx; i++)
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_TXPDO_ENTRIES + i * ETCConstants.ETX_RXPDO_INCREMENT);
                        DeleteExcludes(item.Type, i, con);
                        // Same pairing for TX: slot i is matched with the next TX item in list
                        // order, whose entries are then deleted.
                        if (iIndex < PDOItems.Count)
                        {
                            PDOITEM temp = (PDOITEM)PDOItems[iIndex];
                            while (temp.Type != PDOTYPE.TX && iIndex < PDOItems.Count)
                            {
                                iIndex++;
                                if (iIndex < PDOItems.Count)
                                    temp = (PDOITEM)PDOItems[iIndex];
                            }
                            if (temp.iPdoEntryCount > 0 && temp.Type == PDOTYPE.TX)
                            {
                                DeleteAllEntries(PDOItems, temp, con);
                                iIndex++;
                            }
                        }

                    }

                    //add all except item
                    i = 0;
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_NOTXPDO).Value = i.ToString();
                    foreach (PDOITEM temp in PDOItems)
                    {
                        // Each re-added TX item receives the next free slot from AddPDOItem,
                        // closing the gap left by the removed one.
                        if (temp.Type == PDOTYPE.TX && temp.iConfigIndex != iConfigIndex)
                        {
                            AddPDOItem(PDOItems, temp, con);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Base IEC type names used to compose parameter type strings. The class is abstract, so it
        /// is used only through its static fields.
        /// </summary>
        internal abstract class BaseTypes
        {
            public static readonly string UInt = "UINT";
            public static readonly string Array = "ARRAY";
        }

        internal abstract class StdTypes
        {
            private static readonly string PREFIX_STD = "std:";
            public static readonly string UInt = PREFIX_STD + BaseTypes.UInt;
            public static readonly string Array = PREFIX_STD + BaseTypes.Array;

            /// <summary>
            /// Builds an IEC array type string with zero-based bounds. For example, ("UINT", 3)
            /// gives "std:ARRAY[0..2] OF UINT"; Array here is this class's own field, not
            /// System.Array. A negative length throws.
            /// </summary>
            public static string BuildArrayType(string stBaseType, int nLength)
            {
                if (nLength < 0)
                {
                    throw new ArgumentOutOfRangeException("nLength", nLength, "Length has to be >= 0");
                }
                // ST Array
                return string.Format("{0}[0..{1}] OF {2}", Array, nLength - 1, stBaseType);
            }
        }
    }
}
