/*
 * Reads an EtherCAT device description XML stream and appends ETCDevice objects, and ETCModule
 * objects for slot modules, to the _devdescbuilders list. The stream is loaded once into an
 * XmlDocument. A document rooted at EtherCATModule is rewound and handed to
 * ReadEthercatModuleFile; any other root must be EtherCATInfo. For each device, the Info, Eeprom,
 * Profile, Sm, Fmmu, Dc, Mailbox, ESC, RxPdo, TxPdo and Slots children are parsed in that order,
 * using the file-wide InfoReference list and Vendor node. A device is added only when its Physics
 * attribute starts with Y or K, along with hidden copies for its HideType revisions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Xml;
using Evsatro.CYTATRO;
using static Evsatro.CYTATRO.AP;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Ethercat.EtherCATModuleClass;

namespace _3S.ElreVia.Ethercat
{
    public partial class EthercatDeviceDescriptionConverter : _3S.ElreVia.DeviceObject.IDeviceDescriptionConverter
    {
        /// <summary>
        /// fsSource must allow setting Position, because the EtherCATModule branch rewinds it to 0
        /// after XmlDocument.Load has read it through. fsName is resolved with Path.GetFullPath to
        /// give each description its file name, and it is also the key for modules embedded in this
        /// file. A wrong root, missing Devices or a missing device Name is reported through
        /// Deps.Engine.MessageService and ends the method. Exceptions raised while parsing
        /// propagate to the caller.
        /// </summary>
        private void ReadEthercatXMLFile(Stream fsSource, string fsName)
        {
            try
            {
                XmlDocument lxml;
                // lxmlAttrib is used only further down, to read the RevisionNo of HideType
                // elements.
                XmlAttribute lxmlAttrib;
                // With XmlResolver set to null, the reader resolves no external resources, such as
                // a DTD or external entities, while the document loads.
                XmlTextReader ltextRead = new XmlTextReader(fsSource);
                ltextRead.XmlResolver = null;
                // The from-IEC converter is fetched once and reused for every PDO.
                // ConvertHelper.ConvertToUInt16 uses it to turn IEC-style index strings into the
                // ushort indexes of PDOs and of their expanded entries.
                IConverterFromIEC converter = Deps.LanguageModelMgr.GetConverterFromIEC();

                lxml = new XmlDocument();
                lxml.Load(ltextRead);

                // The XmlDocument indexer returns the first child element with the given name,
                // which here is the root element. Load has already consumed the stream, so
                // Position is reset to 0 and the module reader starts again from the beginning.
                if (lxml["EtherCATModule"] != null)
                {
                    fsSource.Position = 0;
                    ReadEthercatModuleFile(fsSource, fsName);
                    return;
                }

                // Any root other than EtherCATModule or EtherCATInfo is reported as a non-EtherCAT
                // file, and nothing is added to _devdescbuilders.
                XmlNode modulexml = lxml["EtherCATInfo"];
                if (modulexml == null)
                {
                    Deps.Engine.MessageService.Error(Strings.NotEtherCATXML);
                    ltextRead.Close();
                    return;
                }
                // The whole document is already held in memory, so the reader can be closed before
                // any device is parsed.
                ltextRead.Close();
                ltextRead = null;



                // Collects the text of each child of InfoReference. The same list instance is
                // assigned to every device parsed from this file. During Slot processing, each
                // entry is treated as a file path and opened with File.Open when it exists.
                List<string> references = new List<string>();

                XmlNode infoReferenceNode = modulexml["InfoReference"];
                if (infoReferenceNode != null)
                {
                    foreach (XmlNode item in infoReferenceNode.ChildNodes)
                    {
                        references.Add(item.InnerText);
                    }
                }

                // Devices is looked up below Descriptions. descriptionsNode is kept because Slot
                // processing later reads its Modules child as well.
                XmlNode descriptionsNode = modulexml["Descriptions"];
                XmlNode devicesNode = null;
                if (descriptionsNode != null)
                {
                    devicesNode = descriptionsNode["Devices"];
                }

                // Vendor is read once and used for every device. Its Id and Name fill sID and
                // sVendorName, and its outer XML is copied into the in-memory module document
                // built for embedded Modules.
                XmlNode VendorNode = modulexml["Vendor"];


                // Each non-comment child of Devices becomes one device description. A missing
                // Descriptions or Devices node is reported like a missing EtherCATInfo root.
                if (devicesNode == null)
                {
                    Deps.Engine.MessageService.Error(Strings.NotEtherCATXML);
                    return;
                }
                // Enumerating an XmlNode yields only its direct child nodes. Nested elements are
                // reached solely through the explicit lookups below.
                foreach (XmlNode tempcompnode in devicesNode)
                {
                    if (tempcompnode is XmlComment)
                        continue;

                    Ethercat.ETCDevice devDescToBuild = new Ethercat.ETCDevice();
                    devDescToBuild.liInfoReferences = references;
                    // bCheckProductCode starts true for every device. It is cleared later when the
                    // device has Invisible="1" or when its Type has no ProductCode attribute.
                    devDescToBuild.bCheckProductCode = true;
                    devDescToBuild.bInvisible = false;

                    // Path.GetFullPath resolves a relative fsName against the process's current
                    // directory. The same name can therefore give a different stored path if that
                    // directory changes between calls.
                    string FileLocation = Path.GetFullPath(fsName);
                    devDescToBuild.sFileName = FileLocation;
                    if (tempcompnode["Name"] != null)
                    {
                        devDescToBuild.sfullName = tempcompnode["Name"].InnerText;
                    }
                    else
                    {
                        // Returning here ends the whole method, not just this device. Devices
                        // earlier in the file are already in _devdescbuilders; later ones are not
                        // read at all.
                        Deps.Engine.MessageService.Error(string.Format(Strings.ErrorXmlNameMissing, fsName));
                        return;
                    }

                    // EoESubNode holds the Profile element. Its DictionaryFile and
                    // Dictionary/DataTypes children are read in the profile region below.
                    XmlNode EoESubNode = tempcompnode["Profile"];
                    XmlNode infoSubNode = tempcompnode["Info"];

                    #region Parse info sub node (state machine and mailbox timeouts)
                    // All state machine and mailbox timeouts are optional. A missing element
                    // leaves its field at the ETCDevice default.
                    if (infoSubNode != null)
                    {
                        XmlNode stateMachine = infoSubNode["StateMachine"];
                        if (stateMachine != null)
                        {
                            XmlNode timeout = stateMachine["Timeout"];
                            if (timeout != null)
                            {
                                XmlNode preopTimeout = timeout["PreopTimeout"];
                                if (preopTimeout != null)
                                {
                                    // uint.TryParse accepts only plain decimal text. When parsing
                                    // fails it writes 0 into the field, so text such as "#x1000"
                                    // or "1000ms" stores 0 instead of keeping an earlier value.
                                    uint.TryParse(preopTimeout.InnerText, out devDescToBuild.uiPreOpTimeout);
                                }
                                XmlNode safeopTimeout = timeout["SafeopOpTimeout"];
                                if (safeopTimeout != null)
                                {
                                    uint.TryParse(safeopTimeout.InnerText, out devDescToBuild.uiSafeOpTimeout);
                                }
                                XmlNode backToInitTimeout = timeout["BackToInitTimeout"];
                                if (backToInitTimeout != null)
                                {
                                    uint.TryParse(backToInitTimeout.InnerText, out devDescToBuild.uiBackToInitTimeout);
                                }
                                XmlNode backToSafeopTimeout = timeout["BackToSafeopTimeout"];
                                if (backToSafeopTimeout != null)
                                {
                                    uint.TryParse(backToSafeopTimeout.InnerText, out devDescToBuild.uiBackToSafeopTimeout);
                                }
                            }
                        }
                        // This mailbox response timeout comes from Info/Mailbox/Timeout. It is
                        // separate from the device's own Mailbox element, which is parsed later
                        // and describes the mailbox protocols.
                        XmlNode mailboxInfo = infoSubNode["Mailbox"];
                        if (mailboxInfo != null)
                        {
                            XmlNode timeout = mailboxInfo["Timeout"];
                            if (timeout != null)
                            {
                                XmlNode responseTimeout = timeout["ResponseTimeout"];
                                if (responseTimeout != null)
                                {
                                    uint.TryParse(responseTimeout.InnerText, out devDescToBuild.uiMailboxTimeout);
                                }
                            }
                        }
                    }
                    #endregion
                    #region Parse eeprom sub node
                    XmlNode eepromSubNode = tempcompnode["Eeprom"];
                    if (eepromSubNode != null)
                    {
                        int length;
                        XmlNode bootStrapNode = eepromSubNode["BootStrap"];
                        if (bootStrapNode != null)
                        {
                            // GetBytes converts the BootStrap text into the stored EEPROM
                            // bootstrap value. ConfigData is converted the same way just below.
                            devDescToBuild.uiEepromBootstrap = GetBytes(bootStrapNode.InnerText, out length);
                        }
                        XmlNode byteSizeNode = eepromSubNode["ByteSize"];
                        if (byteSizeNode != null)
                        {
                            // ByteSize follows the same TryParse rule as the timeouts: text that
                            // is not plain decimal stores 0.
                            uint.TryParse(byteSizeNode.InnerText, out devDescToBuild.uiEepromByteSize);
                        }
                        XmlNode configDataNode = eepromSubNode["ConfigData"];
                        if (configDataNode != null)
                        {
                            devDescToBuild.uiEepromConfigData = GetBytes(configDataNode.InnerText, out length);
                        }
                    }
                    #endregion
                    #region Parse profile sub node
                    XmlNodeList dataTypesList = null;
                    if (EoESubNode != null)
                    {
                        XmlNode dictionaryFileNode = EoESubNode["DictionaryFile"];
                        if (dictionaryFileNode != null)
                        {
                            devDescToBuild.stDictionaryFile = dictionaryFileNode.InnerText;
                        }
                        XmlNode dictionaryNode = EoESubNode["Dictionary"];
                        if (dictionaryNode != null)
                        {
                            XmlNode datatypesNode = dictionaryNode["DataTypes"];
                            if (datatypesNode != null)
                            {
                                // SelectNodes("DataType") returns only the direct DataType
                                // children of DataTypes. The list stays null when the device has
                                // no Profile/Dictionary/DataTypes. In that case PDO entries skip
                                // the DT lookup and convert their data type name exactly as
                                // written.
                                dataTypesList = datatypesNode.SelectNodes("DataType");
                            }
                        }
                    }
                    #endregion
                    // Physics decides at the end whether the device is added at all and whether
                    // its HideType entries produce hidden copies.
                    if (tempcompnode.Attributes["Physics"] != null)
                    {
                        devDescToBuild.sdevicePhys = tempcompnode.Attributes["Physics"].Value;
                    }
                    // Only the exact value "1" makes the device invisible and turns off the
                    // product code check. Any other value just clears bInvisible and leaves
                    // bCheckProductCode as it was.
                    if (tempcompnode.Attributes["Invisible"] != null)
                    {
                        if (tempcompnode.Attributes["Invisible"].Value == "1")
                        {
                            devDescToBuild.bCheckProductCode = false;
                            devDescToBuild.bInvisible = true;
                        }
                        else
                        {
                            devDescToBuild.bInvisible = false;
                        }
                    }

                    // Both Vendor children must exist for either field to be set. Leading zeros
                    // are stripped from the hex form, so a GetStringValueHex result of "0002" is
                    // stored as "2".
                    if ((VendorNode["Id"] != null) && (VendorNode["Name"] != null))
                    {
                        devDescToBuild.sID = GetStringValueHex(VendorNode["Id"].InnerText).TrimStart('0');
                        devDescToBuild.sVendorName = VendorNode["Name"].InnerText;
                    }

                    // sName and sfullName both come from the first Name child. The indexer returns
                    // the first matching element even when the device has several localized Name
                    // elements.
                    XmlNode typenames = tempcompnode["Name"];
                    if (typenames != null)
                        devDescToBuild.sName = typenames.InnerText;

                    XmlNode typeNode = tempcompnode["Type"];
                    if (typeNode != null)
                    {
                        devDescToBuild.sInstanceName = typeNode.InnerText;
                        // An empty Type text falls back to the device name. For example, a Type
                        // element with only a ProductCode attribute gives sInstanceName equal to
                        // sName.
                        if (devDescToBuild.sInstanceName == string.Empty)
                            devDescToBuild.sInstanceName = devDescToBuild.sName;

                        // Without a ProductCode attribute, the product code is generated from the
                        // device name by genProductID, and bCheckProductCode is cleared so no
                        // product code check is requested.
                        XmlAttribute typeattrib = typeNode.Attributes["ProductCode"];
                        if (typeattrib != null)
                        {
                            // ProductCode, RevisionNo, ProductRevision and SerialNo all pass
                            // through GetStringValueHex. Unlike the vendor sID, their leading
                            // zeros are not trimmed.
                            devDescToBuild.sProductCode = GetStringValueHex(typeattrib.Value);
                        }
                        else
                        {
                            devDescToBuild.bCheckProductCode = false;
                            string templ = genProductID(devDescToBuild.sName);
                            devDescToBuild.sProductCode = templ;
                        }
                        typeattrib = typeNode.Attributes["RevisionNo"];
                        if (typeattrib != null)
                        {
                            devDescToBuild.sProductRevisionNo = GetStringValueHex(typeattrib.Value);
                        }
                        typeattrib = typeNode.Attributes["ProductRevision"];
                        if (typeattrib != null)
                        {
                            devDescToBuild.sProductRevision = GetStringValueHex(typeattrib.Value);
                        }
                        typeattrib = typeNode.Attributes["SerialNo"];

                        if (typeattrib != null)
                        {
                            devDescToBuild.sSerialNo = GetStringValueHex(typeattrib.Value);
                        }
                        devDescToBuild.sSerialNo = "0";
                        typeattrib = typeNode.Attributes["CheckProductCode"];
                        if (typeattrib != null)
                        {
                            // bNoProductCheck is false only when the attribute equals "eq" in any
                            // letter case. For example, "EQ" gives false and "gt" gives true.
                            // Without the attribute the field keeps its default.
                            devDescToBuild.bNoProductCheck = (typeattrib.Value.ToLowerInvariant() == "eq" ? false : true);
                        }
                    }


                    // SelectNodes with a bare name matches direct children only. nNumberofSYNCMs
                    // is the count of Sm elements, and each one yields one ETCSM appended to sm in
                    // document order.
                    XmlNodeList nodeList = tempcompnode.SelectNodes("Sm");
                    devDescToBuild.nNumberofSYNCMs = nodeList.Count;
                    foreach (XmlNode sm in nodeList)
                    {
                        ETCSM temp = new ETCSM();
                        if (sm.Attributes["MinSize"] != null)
                            temp.sMinSize = sm.Attributes["MinSize"].Value.Replace("#x", "16#");
                        if (sm.Attributes["MaxSize"] != null)
                            temp.sMaxSize = sm.Attributes["MaxSize"].Value.Replace("#x", "16#");
                        if (sm.Attributes["DefaultSize"] != null)
                            temp.sDefaultSize = sm.Attributes["DefaultSize"].Value.Replace("#x", "16#");
                        // StartAddress and ControlByte are converted with GetStringValueHex rather
                        // than by the "#x" replacement used for the sizes. Enable is stored as
                        // written.
                        if (sm.Attributes["StartAddress"] != null)
                            temp.sStartAddress = GetStringValueHex(sm.Attributes["StartAddress"].Value);
                        if (sm.Attributes["ControlByte"] != null)
                            temp.sControlByte = GetStringValueHex(sm.Attributes["ControlByte"].Value);
                        if (sm.Attributes["Enable"] != null)
                            temp.sEnable = sm.Attributes["Enable"].Value;
                        temp.sType = sm.InnerText;
                        // A sync manager whose text is MBoxIn or MBoxOut in any letter case adds
                        // one to uiMlbxEntries. A device with both mailbox directions therefore
                        // counts 2.
                        if (temp.sType.ToUpperInvariant() == "MBOXIN" || (temp.sType.ToUpperInvariant() == "MBOXOUT"))
                            devDescToBuild.uiMlbxEntries++;
                        devDescToBuild.sm.Add(temp);
                    }

                    nodeList = tempcompnode.SelectNodes("Fmmu");
                    devDescToBuild.nNumberofFMMUs = nodeList.Count;
                    foreach (XmlNode fmmu in nodeList)
                    {
                        ETCFMMU temp = new ETCFMMU();
                        if (fmmu.Attributes["OpOnly"] != null)
                            temp.sOpOnly = fmmu.Attributes["OpOnly"].Value;
                        temp.sType = fmmu.InnerText;
                        // An FMMU of type MBoxState in any letter case marks the device as having
                        // a mailbox state FMMU. Every FMMU is still appended to fmmu, whatever its
                        // type.
                        if (fmmu.InnerText.ToUpperInvariant() == "MBOXSTATE")
                            devDescToBuild.bhasMailboxState = true;

                        if (fmmu.Attributes["Sm"] != null)
                            temp.sSm = fmmu.Attributes["Sm"].Value;
                        if (fmmu.Attributes["Su"] != null)
                            temp.sSu = fmmu.Attributes["Su"].Value;
                        devDescToBuild.fmmu.Add(temp);
                    }

                    XmlNode DcNode = tempcompnode.SelectSingleNode("Dc");
                    if (DcNode != null)
                    {
                        // Each OpMode under Dc becomes one DCOPMODE appended to dc. Name and
                        // AssignActivate are read through the indexer without a presence check,
                        // while Desc is optional.
                        nodeList = DcNode.SelectNodes("OpMode");
                        foreach (XmlNode OpNode in nodeList)
                        {
                            DCOPMODE temp = new DCOPMODE();
                            if (OpNode["Name"].InnerText != null)
                                temp.sName = OpNode["Name"].InnerText;
                            if (OpNode["Desc"] != null)
                                temp.sDesc = OpNode["Desc"].InnerText;
                            if (OpNode["AssignActivate"].InnerText != null)
                                temp.sAssignActivate = OpNode["AssignActivate"].InnerText;
                            devDescToBuild.dc.Add(temp);
                        }
                    }


                    // At most one MLBX is added per device. stEDSFile starts empty and changes
                    // only if the CoE element carries an EdsFile attribute.
                    XmlNode mailbox = tempcompnode.SelectSingleNode("Mailbox");
                    if (mailbox != null)
                    {
                        MLBX tempMlbx = new MLBX();
                        tempMlbx.stEDSFile = string.Empty;

                        #region EOE
                        // The EoE and CoE blocks both write sSdoInfo. CoE runs second, so when
                        // both protocols carry SdoInfo, the CoE value is kept.
                        XmlNode eoeNode = mailbox["EoE"];
                        if (eoeNode != null)
                        {
                            //has ethercat over ethernet
                            if (eoeNode.Attributes["SdoInfo"] != null)
                                tempMlbx.sSdoInfo = eoeNode.Attributes["SdoInfo"].Value;
                        }
                        #endregion

                        #region COE
                        XmlNode coeNode = mailbox["CoE"];
                        if (coeNode != null)
                        {
                            // CoE attributes are stored as raw strings, with no hex or IEC
                            // conversion. Only the InitCmd indexes below are converted.
                            if (coeNode.Attributes["SdoInfo"] != null)
                                tempMlbx.sSdoInfo = coeNode.Attributes["SdoInfo"].Value;
                            if (coeNode.Attributes["DS402Channels"] != null)
                                tempMlbx.sDS402Channels = coeNode.Attributes["DS402Channels"].Value;
                            if (coeNode.Attributes["PdoAssign"] != null)
                                tempMlbx.sPdoAssign = coeNode.Attributes["PdoAssign"].Value;
                            if (coeNode.Attributes["PdoConfig"] != null)
                                tempMlbx.sPdoConfig = coeNode.Attributes["PdoConfig"].Value;
                            if (coeNode.Attributes["EdsFile"] != null)
                                tempMlbx.stEDSFile = coeNode.Attributes["EdsFile"].Value;
                            if (coeNode.Attributes["CompleteAccess"] != null)
                                tempMlbx.sCompleteAccess = coeNode.Attributes["CompleteAccess"].Value;

                            // The array is sized to the number of InitCmd elements and filled by
                            // count in document order. Enumerating an XmlNodeList yields no null
                            // items, so every slot receives an object.
                            XmlNodeList coeInitCmdNodeList = coeNode.SelectNodes("InitCmd");
                            tempMlbx.CoeInitcomand = new XMLCOEINITCMDS[coeInitCmdNodeList.Count];

                            int count = 0;
                            foreach (XmlNode item in coeInitCmdNodeList)
                            {
                                if (item != null)
                                {
                                    tempMlbx.CoeInitcomand[count] = new XMLCOEINITCMDS();
                                    // bool.TryParse accepts only "true" or "false" in any letter
                                    // case. A value of "1" or "0" fails and leaves bCompleteAccess
                                    // false.
                                    if (item.Attributes["CompleteAccess"] != null)
                                        bool.TryParse(item.Attributes["CompleteAccess"].InnerText, out tempMlbx.CoeInitcomand[count].bCompleteAccess);
                                    // Transition, Index, SubIndex and Data are read through the
                                    // indexer without a presence check; only Comment is tested for
                                    // existence. Index and SubIndex go through HexParseString,
                                    // while Data is stored as written.
                                    if (item["Transition"].InnerText != null)
                                        tempMlbx.CoeInitcomand[count].sTransition = item["Transition"].InnerText;
                                    if (item["Index"].InnerText != null)
                                        tempMlbx.CoeInitcomand[count].sIndex = XmlStrToIecStrConv.HexParseString(item["Index"].InnerText);
                                    if (item["SubIndex"].InnerText != null)
                                        tempMlbx.CoeInitcomand[count].sSubIndex = XmlStrToIecStrConv.HexParseString(item["SubIndex"].InnerText);
                                    if (item["Data"].InnerText != null)
                                        tempMlbx.CoeInitcomand[count].sData = item["Data"].InnerText;
                                    if (item["Comment"] != null && item["Comment"].InnerText != null)
                                        tempMlbx.CoeInitcomand[count].sComment = item["Comment"].InnerText;
                                    count++;
                                }
                            }

                        }
                        #endregion

                        #region FOE
                        XmlNode foeNode = mailbox.SelectSingleNode("FoE");
                        if (foeNode != null)
                        {
                            if (foeNode.HasChildNodes)
                            {
                                string sdoinfo = foeNode.Attributes["SdoInfo"].Value;
                            }
                        }
                        #endregion

                        #region SOE (for EL7301 and EL7342)
                        XmlNode soeNode = mailbox["SoE"];
                        if (soeNode != null)
                        {
                            // SoE is handled after CoE, so the forced sPdoConfig below also
                            // overrides any PdoConfig value the CoE block stored for the same
                            // mailbox.
                            tempMlbx.bIsSoE = true;

                            tempMlbx.sPdoConfig = "1"; // because Pdo and Soe cant be set together
                            XmlNodeList soeInitCmdNodeList = soeNode.SelectNodes("InitCmd");
                            // SoE init commands use the same array-by-count scheme as CoE. Chn is
                            // parsed with int.TryParse, so a non-numeric channel stores 0, and IDN
                            // passes through HexParseString.
                            tempMlbx.SoeInitcomand = new SOEINITCMDS[soeInitCmdNodeList.Count];

                            int count = 0;
                            foreach (XmlNode item in soeInitCmdNodeList)
                            {
                                if (item != null)
                                {
                                    tempMlbx.SoeInitcomand[count] = new SOEINITCMDS();
                                    if (item.Attributes["Chn"] != null)
                                        int.TryParse(item.Attributes["Chn"].InnerText, out tempMlbx.SoeInitcomand[count].iChn);
                                    if (item["Transition"].InnerText != null)
                                        tempMlbx.SoeInitcomand[count].sTransition = item["Transition"].InnerText;
                                    if (item["IDN"].InnerText != null)
                                        tempMlbx.SoeInitcomand[count].sIDN = XmlStrToIecStrConv.HexParseString(item["IDN"].InnerText);
                                    if (item["Data"].InnerText != null)
                                        tempMlbx.SoeInitcomand[count].sData = item["Data"].InnerText;
                                    if (item["Comment"] != null && item["Comment"].InnerText != null)
                                        tempMlbx.SoeInitcomand[count].sComment = item["Comment"].InnerText;
                                    count++;
                                }
                            }

                        }
                        #endregion

                        devDescToBuild.mlbx.Add(tempMlbx);
                    }



                    XmlNode ESCNode = tempcompnode.SelectSingleNode("ESC");
                    if (ESCNode != null)
                    {
                        // One WATCHDOG is added per ESC element. Each register present gets "16#"
                        // placed before the GetStringValueHex result, so the stored values are IEC
                        // hex literals; an absent register leaves its field at the default.
                        WATCHDOG watchtemp = new WATCHDOG();
                        if (ESCNode["Reg0400"] != null && ESCNode["Reg0400"].InnerText != null)
                            watchtemp.stReg0400 = "16#" + GetStringValueHex(ESCNode["Reg0400"].InnerText);
                        if (ESCNode["Reg0410"] != null && ESCNode["Reg0410"].InnerText != null)
                            watchtemp.stReg0410 = "16#" + GetStringValueHex(ESCNode["Reg0410"].InnerText);
                        if (ESCNode["Reg0420"] != null && ESCNode["Reg0420"].InnerText != null)
                            watchtemp.stReg0420 = "16#" + GetStringValueHex(ESCNode["Reg0420"].InnerText);
                        devDescToBuild.watchdog.Add(watchtemp);
                    }

                    #region RXPDO description
                    // nNumberofRxPDOs counts the RxPdo elements as written, before OSMax
                    // expansion. With OSMax, the rxpdo list can therefore hold more entries than
                    // this count.
                    nodeList = tempcompnode.SelectNodes("RxPdo");
                    devDescToBuild.nNumberofRxPDOs = nodeList.Count;
                    foreach (XmlNode rxpdo in nodeList)
                    {
                        // incrementer receives OSMax, the number of copies to generate.
                        // OSMaxincrementer receives OSIndexInc, the step added to entry indexes
                        // for each copy. Both stay 0 when the attribute is absent or unparsable.
                        int incrementer = 0;
                        int OSMaxincrementer = 0;
                        RXTXPDO temp = new RXTXPDO();
                        temp.Type = PDOTYPE.RX;
                        //Manage attribute "Fixed"
                        if (rxpdo.Attributes["Fixed"] != null)
                        {
                            // For Fixed, Mandatory and Virtual, only the value "1" means true. Any
                            // other value sets false, and a missing attribute leaves the RXTXPDO
                            // default.
                            if (rxpdo.Attributes["Fixed"].Value == "1")
                            {
                                temp.bFixed = true;
                            }
                            else
                            {
                                temp.bFixed = false;
                            }
                        }
                        //Manage attribute "Mandatory"
                        if (rxpdo.Attributes["Mandatory"] != null)
                        {
                            if (rxpdo.Attributes["Mandatory"].Value == "1")
                            {
                                temp.bMandatory = true;
                            }
                            else
                            {
                                temp.bMandatory = false;
                            }
                        }
                        //Manage attribute "Virtual"
                        if (rxpdo.Attributes["Virtual"] != null)
                        {
                            if (rxpdo.Attributes["Virtual"].Value == "1")
                            {
                                temp.bVirtual = true;
                            }
                            else
                            {
                                temp.bVirtual = false;
                            }
                        }
                        //Manage node "Sm".
                        bool SmDefined = false;
                        // SmDefined becomes true whenever the attribute exists, even if
                        // Convert.ToInt16 throws. In that case the exception text is reported and
                        // iSm keeps its prior value.
                        if (rxpdo.Attributes["Sm"] != null)
                        {
                            try
                            {
                                temp.iSm = Convert.ToInt16(rxpdo.Attributes["Sm"].Value);
                            }
                            catch (Exception e)
                            {
                                Deps.Engine.MessageService.Error(e.ToString());
                            }
                            SmDefined = true;
                            // The bit lengths of all entries of every Sm-assigned RxPdo add up in
                            // the device-wide uidefaultOutputBitsize. For example, one PDO with
                            // entries of 16 and 8 bits and another with one 32-bit entry give 56.
                            // sdefaultOutputDesc ends up holding the name of the last such entry.
                            XmlNodeList entrynodes = rxpdo.SelectNodes("Entry");
                            foreach (XmlNode entrynode in entrynodes)
                            {
                                if (entrynode != null)
                                {
                                    if (entrynode["BitLen"] != null)
                                    {
                                        if (entrynode["BitLen"].InnerText != null)
                                        {
                                            try
                                            {
                                                // Convert.ToUInt16 expects decimal text. A BitLen
                                                // such as "#x10" throws FormatException, which is
                                                // reported, and the running sum stays unchanged for
                                                // that entry.
                                                devDescToBuild.uidefaultOutputBitsize = devDescToBuild.uidefaultOutputBitsize + Convert.ToUInt16(entrynode["BitLen"].InnerText);
                                            }
                                            catch (Exception e)
                                            {
                                                Deps.Engine.MessageService.Error(e.ToString());
                                            }
                                        }
                                    }
                                    if (entrynode["Name"] != null)
                                    {
                                        if (entrynode["Name"].InnerText != null)
                                        {
                                            devDescToBuild.sdefaultOutputDesc = entrynode["Name"].InnerText;
                                        }
                                    }
                                }
                            }

                        }
                        if (rxpdo.Attributes["Su"] != null)
                        {
                            try
                            {
                                temp.iSu = Convert.ToInt16(rxpdo.Attributes["Su"].Value);
                            }
                            catch (Exception e)
                            {
                                Deps.Engine.MessageService.Error(e.ToString());
                            }
                        }
                        else
                        {
                            // Without an Su attribute, the PDO takes its sync unit from iSm. That
                            // is the parsed Sm value, or the RXTXPDO default when Sm is absent or
                            // failed to parse.
                            temp.iSu = temp.iSm;
                        }
                        //Manage Node "Index".
                        if (rxpdo["Index"] != null)
                        {
                            if (rxpdo["Index"].InnerText != null)
                            {
                                // The XML index is normalised with HexParseString and then turned
                                // into a ushort by ConvertHelper, using the IEC converter fetched
                                // at the start of the method.
                                string index = XmlStrToIecStrConv.HexParseString(rxpdo["Index"].InnerText);
                                ConvertHelper.ConvertToUInt16(converter, index, out ushort tempUint);
                                temp.uiIndex = tempUint;
                            }
                        }
                        //Manage Node "Name".
                        if (rxpdo["Name"] != null)
                        {
                            if (rxpdo["Name"].InnerText != null)
                            {
                                temp.sName = rxpdo["Name"].InnerText;
                            }
                        }
                        //Manage attribute "OSMax".
                        if (rxpdo.Attributes["OSMax"] != null)
                        {
                            if (rxpdo.Attributes["OSMax"].InnerText != null)
                            {
                                // OSMax accepts only decimal text. A value that fails to parse
                                // leaves incrementer at 0, so the PDO is added once, without
                                // expansion.
                                Int32.TryParse(rxpdo.Attributes["OSMax"].InnerText, out incrementer);
                            }
                        }
                        //Manage attribute "OSIndexInc".
                        if (rxpdo.Attributes["OSIndexInc"] != null)
                        {
                            if (rxpdo.Attributes["OSIndexInc"].InnerText != null)
                            {
                                Int32.TryParse(rxpdo.Attributes["OSIndexInc"].InnerText, out OSMaxincrementer);
                            }
                        }
                        //Manage Node "Exclude".
                        XmlNodeList excludenodes = rxpdo.SelectNodes("Exclude");
                        // The Exclude array holds one string per Exclude element, each normalised
                        // with HexParseString. An element's InnerText is an empty string rather
                        // than null when it has no text, so j advances for every element.
                        temp.iExcludeCount = excludenodes.Count;
                        temp.Exclude = new string[excludenodes.Count];
                        int j = 0;
                        foreach (XmlNode excludenode in excludenodes)
                        {
                            if (excludenode.InnerText != null)
                            {
                                temp.Exclude[j] = XmlStrToIecStrConv.HexParseString(excludenode.InnerText);
                                j += 1;
                            }
                        }
                        //Manage Node "Entry".
                        XmlNodeList nodes = rxpdo.SelectNodes("Entry");
                        int i1 = 0;
                        temp.iPdoEntryCount = nodes.Count;
                        // The Entry array is sized to the number of Entry elements and filled in
                        // document order through i1. Index is read through the indexer without a
                        // presence check, while BitLen, DataType, SubIndex and Comment are
                        // optional.
                        temp.Entry = new XMLPDOENTRY[temp.iPdoEntryCount];
                        foreach (XmlNode node in nodes)
                        {
                            if (node != null)
                            {
                                temp.Entry[i1] = new XMLPDOENTRY();
                                if (node["Index"].InnerText != null)
                                {
                                    if (node["Index"].InnerText != null)
                                    {
                                        temp.Entry[i1].sIndex = XmlStrToIecStrConv.HexParseString(node["Index"].InnerText);
                                    }
                                }
                                if (node["BitLen"] != null)
                                {
                                    if (node["BitLen"].InnerText != null)
                                    {
                                        temp.Entry[i1].sSize = XmlStrToIecStrConv.HexParseString(node["BitLen"].InnerText);
                                    }
                                }
                                // Entries whose normalised index is exactly "16#0" or "0" get no
                                // name. A zero written in another form, such as "16#0000", does
                                // not match and keeps its Name.
                                if (temp.Entry[i1].sIndex != "16#0" && temp.Entry[i1].sIndex != "0")
                                {
                                    if (node["Name"] != null)
                                    {
                                        if (node["Name"].InnerText != null)
                                        {
                                            temp.Entry[i1].sName = node["Name"].InnerText;
                                        }
                                    }
                                }
                                if (node["DataType"] != null)
                                {
                                    if (node["DataType"].InnerText != null)
                                    {
                                        string temp4 = node["DataType"].InnerText;
                                        // A data type name starting with DT in any letter case is
                                        // looked up among the profile's DataType elements by exact
                                        // Name. The first match that has a BaseType supplies the
                                        // name to convert instead; for example, an entry type
                                        // DT1600 whose DataType has BaseType UINT is converted as
                                        // UINT. Without a match, the original name goes to
                                        // InOutType.ConvertTypes unchanged.
                                        if (temp4.ToUpperInvariant().StartsWith("DT") && dataTypesList != null)
                                        {
                                            foreach (XmlNode dtForDT in dataTypesList)
                                            {
                                                if (dtForDT["Name"].InnerText == temp4)
                                                {
                                                    //range given
                                                    XmlNode bt = dtForDT["BaseType"];
                                                    if (bt != null)
                                                    {
                                                        if (bt.InnerText != null)
                                                        {
                                                            temp4 = bt.InnerText;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        temp.Entry[i1].sDataType = InOutType.ConvertTypes(temp4);
                                    }
                                }
                                if (node["SubIndex"] != null)
                                {
                                    if (node["SubIndex"].InnerText != null)
                                    {
                                        temp.Entry[i1].sSubIndex = XmlStrToIecStrConv.HexParseString(node["SubIndex"].InnerText);
                                    }
                                }
                                if (node["Comment"] != null)
                                {
                                    if (node["Comment"].InnerText != null)
                                    {
                                        temp.Entry[i1].sComment = node["Comment"].InnerText;
                                    }
                                }
                                // When the PDO has an Sm attribute, every entry's sDefault is the
                                // PDO's iSm as text. For example, Sm="2" gives "2".
                                if (SmDefined == true)
                                {
                                    temp.Entry[i1].sDefault = Convert.ToString(temp.iSm);
                                }

                                ++i1;
                            }
                        }
                        // OSMax expands one PDO into incrementer copies, and the unexpanded PDO
                        // itself is not added. Copy i2 gets uiIndex plus i2 and the name suffix "
                        // i2", and every copy after the first gets iSm -1. For OSMax="3" on PDO
                        // 0x1600 named Out, the copies are 0x1600 "Out 0", 0x1601 "Out 1" and
                        // 0x1602 "Out 2".
                        if (incrementer > 0)
                        {
                            // This to-IEC converter renders the adjusted entry indexes back to
                            // text in hexadecimal display mode.
                            IConverterToIEC conv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);

                            for (int i2 = 0; i2 < incrementer; ++i2)
                            {
                                RXTXPDO temp2 = new RXTXPDO();
                                temp2.Clone(temp);
                                temp2.uiIndex = temp2.uiIndex + (uint)i2;
                                temp2.sName = temp2.sName + " " + i2;
                                if (i2 > 0)
                                {
                                    temp2.iSm = -1;
                                }

                                foreach (XMLPDOENTRY XmlEntry in temp2.Entry)
                                {
                                    // Each entry index is parsed to a ushort and raised by i2
                                    // times OSIndexInc; with OSIndexInc 16, copy 2 adds 32. The
                                    // sum is narrowed to ushort, so a result above 65535 wraps
                                    // around. Copies after the first also clear sDefault, matching
                                    // their iSm of -1.
                                    ConvertHelper.ConvertToUInt16(converter, XmlEntry.sIndex, out ushort tempUint);
                                    tempUint += (ushort)(i2 * OSMaxincrementer);
                                    XmlEntry.sIndex = conv.GetInteger(tempUint, TypeClass.UInt);

                                    XmlEntry.sName = XmlEntry.sName + " " + i2;
                                    if (i2 > 0)
                                    {
                                        XmlEntry.sDefault = string.Empty;
                                    }
                                }

                                devDescToBuild.rxpdo.Add(temp2);
                            }
                        }
                        else
                        {
                            devDescToBuild.rxpdo.Add(temp);
                        }
                    }
                    #endregion

                    // The TxPdo loop follows the same rules as the RxPdo loop. It differs in
                    // setting PDOTYPE.TX, adding to the input totals uidefaultInputBitsize and
                    // sdefaultInputputDesc, and appending to txpdo. nNumberofTxPDOs also counts
                    // elements before OSMax expansion.
                    nodeList = tempcompnode.SelectNodes("TxPdo");
                    devDescToBuild.nNumberofTxPDOs = nodeList.Count;
                    foreach (XmlNode txpdo in nodeList)
                    {
                        int incrementer = 0;
                        int OSMaxincrementer = 0;
                        RXTXPDO temp = new RXTXPDO();
                        bool SmDefined = false;
                        temp.Type = PDOTYPE.TX;
                        //Manage attribute "Fixed"
                        if (txpdo.Attributes["Fixed"] != null)
                        {
                            if (txpdo.Attributes["Fixed"].Value == "1")
                            {
                                temp.bFixed = true;
                            }
                            else
                            {
                                temp.bFixed = false;
                            }
                        }
                        //Manage attribute "Mandatory"
                        if (txpdo.Attributes["Mandatory"] != null)
                        {
                            if (txpdo.Attributes["Mandatory"].Value == "1")
                            {
                                temp.bMandatory = true;
                            }
                            else
                            {
                                temp.bMandatory = false;
                            }
                        }
                        //Manage attribute "Virtual"
                        if (txpdo.Attributes["Virtual"] != null)
                        {
                            if (txpdo.Attributes["Virtual"].Value == "1")
                            {
                                temp.bVirtual = true;
                            }
                            else
                            {
                                temp.bVirtual = false;
                            }
                        }
                        //Manage node "Sm".
                        if (txpdo.Attributes["Sm"] != null)
                        {
                            try
                            {
                                temp.iSm = Convert.ToInt16(txpdo.Attributes["Sm"].Value);
                            }
                            catch (Exception e)
                            {
                                Deps.Engine.MessageService.Error(e.ToString());
                            }
                            // As for RxPdo, SmDefined is set whenever Sm is present, even if its
                            // parse failed, and the entries below are then summed into the input
                            // totals.
                            SmDefined = true;
                            XmlNodeList entrynodes = txpdo.SelectNodes("Entry");
                            foreach (XmlNode entrynode in entrynodes)
                            {
                                if (entrynode != null)
                                {
                                    if (entrynode["BitLen"] != null)
                                    {
                                        if (entrynode["BitLen"].InnerText != null)
                                        {
                                            try
                                            {
                                                // All Sm-assigned TxPdos of the device add into the
                                                // one running uidefaultInputBitsize. Two such PDOs
                                                // with 16 bits each give 32; a BitLen that is not
                                                // decimal is reported and skipped.
                                                devDescToBuild.uidefaultInputBitsize = devDescToBuild.uidefaultInputBitsize + Convert.ToUInt16(entrynode["BitLen"].InnerText);
                                            }
                                            catch (Exception e)
                                            {
                                                Deps.Engine.MessageService.Error(e.ToString());
                                            }
                                        }
                                    }
                                    if (entrynode["Name"] != null)
                                    {
                                        if (entrynode["Name"].InnerText != null)
                                        {
                                            devDescToBuild.sdefaultInputputDesc = entrynode["Name"].InnerText;
                                        }
                                    }
                                }
                            }
                        }
                        if (txpdo.Attributes["Su"] != null)
                        {
                            try
                            {
                                temp.iSu = Convert.ToInt16(txpdo.Attributes["Su"].Value);
                            }
                            catch (Exception e)
                            {
                                Deps.Engine.MessageService.Error(e.ToString());
                            }
                        }
                        else
                        {
                            // Su falls back to iSm here as well, so a TxPdo with Sm="3" and no Su
                            // gets sync unit 3.
                            temp.iSu = temp.iSm;
                        }
                        //Manage node "Index".
                        if (txpdo["Index"] != null)
                        {
                            if (txpdo["Index"].InnerText != null)
                            {
                                string index = XmlStrToIecStrConv.HexParseString(txpdo["Index"].InnerText);
                                ConvertHelper.ConvertToUInt16(converter, index, out ushort tempUint);
                                temp.uiIndex = tempUint;
                            }
                        }
                        //Manage node "Name".
                        if (txpdo["Name"] != null)
                        {
                            if (txpdo["Name"].InnerText != null)
                            {
                                temp.sName = txpdo["Name"].InnerText;
                            }
                        }
                        //Manage attribute "OSMax".
                        if (txpdo.Attributes["OSMax"] != null)
                        {
                            if (txpdo.Attributes["OSMax"].InnerText != null)
                            {
                                // A non-numeric OSMax leaves incrementer at 0, and the TxPdo is
                                // then added once, as parsed.
                                Int32.TryParse(txpdo.Attributes["OSMax"].InnerText, out incrementer);
                            }
                        }
                        //Manage attribute "OSIndexInc".
                        if (txpdo.Attributes["OSIndexInc"] != null)
                        {
                            if (txpdo.Attributes["OSIndexInc"].InnerText != null)
                            {
                                Int32.TryParse(txpdo.Attributes["OSIndexInc"].InnerText, out OSMaxincrementer);
                            }
                        }
                        //Manage node "Exclude".
                        XmlNodeList excludenodes = txpdo.SelectNodes("Exclude");
                        temp.iExcludeCount = excludenodes.Count;
                        temp.Exclude = new string[excludenodes.Count];
                        int j = 0;
                        foreach (XmlNode excludenode in excludenodes)
                        {
                            if (excludenode.InnerText != null)
                            {
                                temp.Exclude[j] = XmlStrToIecStrConv.HexParseString(excludenode.InnerText);
                                j += 1;
                            }
                        }
                        //Manage node "Entry".
                        XmlNodeList nodes = txpdo.SelectNodes("Entry");
                        int i1 = 0;
                        temp.iPdoEntryCount = nodes.Count;
                        temp.Entry = new XMLPDOENTRY[temp.iPdoEntryCount];
                        foreach (XmlNode node in nodes)
                        {
                            if (node != null)
                            {
                                temp.Entry[i1] = new XMLPDOENTRY();
                                if (node["Index"].InnerText != null)
                                {
                                    if (node["Index"].InnerText != null)
                                    {
                                        temp.Entry[i1].sIndex = XmlStrToIecStrConv.HexParseString(node["Index"].InnerText);
                                    }
                                }
                                if (node["BitLen"] != null)
                                {
                                    if (node["BitLen"].InnerText != null)
                                    {
                                        temp.Entry[i1].sSize = XmlStrToIecStrConv.HexParseString(node["BitLen"].InnerText);
                                    }
                                }
                                // The same zero-index rule applies: only the exact strings "16#0"
                                // and "0" suppress the entry name.
                                if (temp.Entry[i1].sIndex != "16#0" && temp.Entry[i1].sIndex != "0")
                                {
                                    if (node["Name"] != null)
                                    {
                                        if (node["Name"].InnerText != null)
                                        {
                                            temp.Entry[i1].sName = node["Name"].InnerText;
                                        }
                                    }
                                }
                                if (node["DataType"] != null)
                                {
                                    if (node["DataType"].InnerText != null)
                                    {
                                        string temp4 = node["DataType"].InnerText;
                                        // DT-prefixed data types resolve through the same profile
                                        // DataTypes list as the RxPdo entries. The first DataType
                                        // with a matching Name and a BaseType wins.
                                        if (temp4.ToUpperInvariant().StartsWith("DT") && dataTypesList != null)
                                        {
                                            foreach (XmlNode dtForDT in dataTypesList)
                                            {
                                                if (dtForDT["Name"].InnerText == temp4)
                                                {
                                                    //range given
                                                    XmlNode bt = dtForDT["BaseType"];
                                                    if (bt != null)
                                                    {
                                                        if (bt.InnerText != null)
                                                        {
                                                            temp4 = bt.InnerText;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        temp.Entry[i1].sDataType = InOutType.ConvertTypes(temp4);
                                    }
                                }
                                if (node["SubIndex"] != null)
                                {
                                    if (node["SubIndex"].InnerText != null)
                                    {
                                        temp.Entry[i1].sSubIndex = XmlStrToIecStrConv.HexParseString(node["SubIndex"].InnerText);
                                    }
                                }
                                if (node["Comment"] != null)
                                {
                                    if (node["Comment"].InnerText != null)
                                    {
                                        temp.Entry[i1].sComment = node["Comment"].InnerText;
                                    }
                                }
                                // Every entry of a TxPdo with an Sm attribute gets sDefault set to
                                // that sync manager number as text.
                                if (SmDefined == true)
                                {
                                    temp.Entry[i1].sDefault = Convert.ToString(temp.iSm);
                                }

                                ++i1;
                            }
                        }
                        // For a TxPdo 0x1A00 with OSMax="2" and OSIndexInc="16", copy 0 keeps
                        // index 0x1A00 and adds nothing to its entry indexes. Copy 1 becomes
                        // 0x1A01 with iSm -1, and each entry index it reads is raised by 16.
                        if (incrementer > 0)
                        {
                            IConverterToIEC conv = Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);

                            for (int i2 = 0; i2 < incrementer; ++i2)
                            {
                                RXTXPDO temp2 = new RXTXPDO();
                                temp2.Clone(temp);
                                temp2.uiIndex = temp2.uiIndex + (uint)i2;
                                temp2.sName = temp2.sName + " " + i2;
                                if (i2 > 0)
                                {
                                    temp2.iSm = -1;
                                }

                                foreach (XMLPDOENTRY XmlEntry in temp2.Entry)
                                {
                                    // The entry index is converted to a ushort with the from-IEC
                                    // converter and written back in hexadecimal through the to-IEC
                                    // converter. The offset is narrowed to ushort, so large
                                    // products wrap.
                                    ConvertHelper.ConvertToUInt16(converter, XmlEntry.sIndex, out ushort tempUint);
                                    tempUint += (ushort)(i2 * OSMaxincrementer);
                                    XmlEntry.sIndex = conv.GetInteger(tempUint, TypeClass.UInt);


                                    XmlEntry.sName = XmlEntry.sName + " " + i2;
                                    if (i2 > 0)
                                    {
                                        XmlEntry.sDefault = string.Empty;
                                    }
                                }
                                devDescToBuild.txpdo.Add(temp2);
                            }
                        }
                        else
                        {
                            devDescToBuild.txpdo.Add(temp);
                        }
                    }

                    // The direct children of Slots are walked. ModulePdoGroup and Slot elements
                    // are handled, and any other child is ignored.
                    XmlNode modulesNode = tempcompnode.SelectSingleNode("Slots");
                    if (modulesNode != null)
                    {
                        foreach (XmlNode moduleNode in modulesNode)
                        {
                            if (moduleNode.Name == "ModulePdoGroup")
                            {
                                ETCModulePdoGroup tempModPdo = new ETCModulePdoGroup();
                                if (moduleNode.Attributes["Alignment"] != null)
                                {
                                    tempModPdo.stAlignment = moduleNode.Attributes["Alignment"].InnerText;
                                }
                                if (moduleNode.Attributes["RxPdo"] != null)
                                {
                                    // The RxPdo and TxPdo group attributes go through
                                    // ConvertToIEC, while Alignment is stored as written.
                                    tempModPdo.stRxPdo = ConvertToIEC(moduleNode.Attributes["RxPdo"].InnerText);
                                }
                                if (moduleNode.Attributes["TxPdo"] != null)
                                {
                                    tempModPdo.stTxPdo = ConvertToIEC(moduleNode.Attributes["TxPdo"].InnerText);
                                }




                                devDescToBuild.liModulePdoGroup.Add(tempModPdo);
                            }
                            else if (moduleNode.Name == "Slot")
                            {
                                ETCSlot slots = new ETCSlot();

                                if (moduleNode.Attributes["MinInstances"] != null)
                                {
                                    // MinInstances and MaxInstances parse as decimal, and text
                                    // that fails to parse stores 0.
                                    UInt32.TryParse(moduleNode.Attributes["MinInstances"].InnerText, out slots.uiMinInstances);
                                }
                                if (moduleNode.Attributes["MaxInstances"] != null)
                                {
                                    UInt32.TryParse(moduleNode.Attributes["MaxInstances"].InnerText, out slots.uiMaxInstances);
                                }

                                foreach (XmlNode classNode in moduleNode)
                                {
                                    if (classNode.Name == "ModuleClass")
                                    {
                                        ETCModuleClass classes = new ETCModuleClass();
                                        foreach (XmlNode node in classNode)
                                        {
                                            if (node.Name == "Class")
                                            {
                                                classes.stClass = node.InnerText;
                                            }
                                            if (node.Name == "Name")
                                            {
                                                NameType nametype = new NameType();
                                                nametype.Value = node.InnerText;
                                                if (node.Attributes["LcId"] != null)
                                                {
                                                    nametype.LcId = node.Attributes["LcId"].InnerText;
                                                }
                                                else
                                                {
                                                    // A ModuleClass Name without an LcId attribute gets
                                                    // LcId "1031". Each ModuleClass collects its Class
                                                    // text and all its Name elements; these names are
                                                    // later copied onto the matching module types.
                                                    nametype.LcId = "1031";
                                                }
                                                classes.liNames.Add(nametype);
                                            }
                                        }
                                        slots.liClasses.Add(classes);
                                    }
                                }

                                devDescToBuild.liSlotInfo.Add(slots);

                                // liModules is rebuilt for every Slot element, so referenced files
                                // are opened and parsed again for each slot. Its key is the file
                                // path. SortedList.Add throws ArgumentException on a repeated key,
                                // so a path listed twice in InfoReference ends the method through
                                // the outer catch.
                                SortedList<string, EtherCATModule> liModules = new SortedList<string, EtherCATModule>();
                                if (devDescToBuild.liInfoReferences != null)
                                {
                                    if (devDescToBuild.liInfoReferences.Count > 0)
                                    {
                                        foreach (string referenceFile in devDescToBuild.liInfoReferences)
                                        {
                                            // File.Exists resolves a relative reference path
                                            // against the process's current directory, not the
                                            // directory of fsName. Paths that do not exist are
                                            // skipped without a message.
                                            if (File.Exists(referenceFile))
                                            {
                                                FileStream moduleStream = File.Open(referenceFile, FileMode.Open);
                                                if (moduleStream != null)
                                                {
                                                    EtherCATModule module = ReadModuleFile(moduleStream);
                                                    if (module != null)
                                                    {
                                                        //referenced modules are only availabe for this device description!
                                                        liModules.Add(referenceFile, module);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Modules embedded in this file are wrapped in a stand-alone
                                // EtherCATModule document in memory, with the Vendor element
                                // copied in, so ReadModuleFile can parse them like a referenced
                                // module file. Any exception inside this block is swallowed, and
                                // slot processing continues with the modules gathered so far.
                                if (descriptionsNode["Modules"] != null)
                                {
                                    try
                                    {
                                        MemoryStream memStream = new MemoryStream();
                                        XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);

                                        xmlTextWriter.Formatting = Formatting.Indented;

                                        xmlTextWriter.WriteStartDocument(false);
                                        xmlTextWriter.WriteStartElement("EtherCATModule");

                                        if (VendorNode != null)
                                        {
                                            xmlTextWriter.WriteRaw(VendorNode.OuterXml);
                                        }

                                        xmlTextWriter.WriteStartElement("Modules");
                                        xmlTextWriter.WriteRaw(descriptionsNode["Modules"].InnerXml);
                                        xmlTextWriter.WriteEndElement();
                                        xmlTextWriter.WriteEndElement();
                                        xmlTextWriter.WriteEndDocument();
                                        xmlTextWriter.Flush();

                                        // GetBuffer returns the whole internal buffer, which can
                                        // be longer than the written XML. The read stream is
                                        // therefore limited to Position bytes, which is the amount
                                        // written.
                                        MemoryStream readMemStream = new MemoryStream(memStream.GetBuffer(), 0, (int)memStream.Position);
                                        EtherCATModule mainModule = ReadModuleFile(readMemStream);
                                        if (mainModule != null)
                                        {
                                            // The first parse adds every embedded module type as a
                                            // visible ETCModule carrying the full path of fsName.
                                            // This runs once per Slot element, so a device with
                                            // two Slot elements adds each embedded module twice.
                                            foreach (ModuleType toCopy in mainModule.Modules)
                                            {
                                                ETCModule toCopyToBuild = new ETCModule();
                                                toCopyToBuild.Vendor = mainModule.Vendor;
                                                toCopyToBuild.Module = toCopy;
                                                toCopyToBuild.sFileName = Path.GetFullPath(fsName);
                                                _devdescbuilders.Add(toCopyToBuild);
                                            }
                                        }

                                        // The same bytes are parsed a second time, and the result
                                        // is stored under fsName as given rather than its full
                                        // path. Class matching below works on this second result,
                                        // and the key becomes the sFileName of the hidden modules
                                        // taken from it.
                                        readMemStream = new MemoryStream(memStream.GetBuffer(), 0, (int)memStream.Position);
                                        mainModule = ReadModuleFile(readMemStream);
                                        if (mainModule != null)
                                        {
                                            //referenced modules are only availabe for this device description!
                                            liModules.Add(fsName, mainModule);
                                        }

                                        memStream.Close();
                                    }
                                    catch
                                    {
                                    }
                                }

                                // tempModuleTypeIdents holds the ModuleIdent values already used
                                // in this slot. A module type whose ident appears again, under
                                // another class or in another source, is added only once. Classes
                                // are visited in slot order and sources in the sorted key order of
                                // liModules, and the first match wins.
                                Hashtable tempModuleTypeIdents = new Hashtable();
                                foreach (ETCModuleClass moduleClass in slots.liClasses)
                                {

                                    foreach (KeyValuePair<string, EtherCATModule> moduleRef in liModules)
                                    {
                                        foreach (ModuleType type in moduleRef.Value.Modules)
                                        {
                                            if (type.Type.ModuleClass == moduleClass.stClass)
                                            {
                                                XMLFileHelper.GetHexValue(type.Type.ModuleIdent, out int val);
                                                if (!tempModuleTypeIdents.Contains(val))
                                                {
                                                    tempModuleTypeIdents.Add(val, type);
                                                    if (moduleClass.liNames.Count > 0)
                                                    {
                                                        // When the ModuleClass has names, they replace the
                                                        // module type's Name array, so the hidden module
                                                        // carries the slot class names. Each hidden
                                                        // ETCModule records its source path as sFileName.
                                                        type.Name = new NameType[moduleClass.liNames.Count];
                                                        moduleClass.liNames.CopyTo(type.Name);
                                                    }

                                                    ETCModule toCopyToBuild = new ETCModule();
                                                    toCopyToBuild.Vendor = moduleRef.Value.Vendor;
                                                    toCopyToBuild.Module = type;
                                                    toCopyToBuild.sFileName = moduleRef.Key;
                                                    toCopyToBuild.bHide = true;
                                                    _devdescbuilders.Add(toCopyToBuild);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    //Analyze the physics for hides and add descriptions only for a portion of physics!
                    if (devDescToBuild.sdevicePhys != null && devDescToBuild.sdevicePhys != string.Empty)
                    {
                        // Devices whose Physics is missing, empty or does not start with Y or K
                        // are not added to _devdescbuilders, although module entries from their
                        // slots were already added above. StartsWith is case-sensitive here, so a
                        // lower-case y or k does not match.
                        if (devDescToBuild.sdevicePhys.StartsWith("Y") || devDescToBuild.sdevicePhys.StartsWith("K"))
                        {
                            //only on these physics are hides possible!
                            XmlNodeList hideNodes = tempcompnode.SelectNodes("HideType");
                            // Each HideType with a RevisionNo adds a clone of the finished device,
                            // marked bHide and carrying that revision, before the device itself is
                            // added. HideType elements without RevisionNo are ignored.
                            foreach (XmlNode hideNode in hideNodes)
                            {
                                lxmlAttrib = hideNode.Attributes["RevisionNo"];
                                if (lxmlAttrib != null)
                                {
                                    Ethercat.ETCDevice hideToIdentity = devDescToBuild.Clone();
                                    hideToIdentity.bHide = true;
                                    hideToIdentity.sProductRevisionNo = GetStringValueHex(lxmlAttrib.Value);
                                    _devdescbuilders.Add(hideToIdentity);
                                }
                            }

                            _devdescbuilders.Add(devDescToBuild);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while parsing leaves the method here. Descriptions already
                // appended to _devdescbuilders stay in the list.
                throw ex;
            }
        }
    }
}
