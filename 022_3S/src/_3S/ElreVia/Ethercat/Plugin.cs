/*
 * Holds the data and helpers for turning EtherCAT XML device descriptions into device descriptions
 * built through IBuilder. The nested helpers in EthercatDeviceDescriptionConverter map XML type
 * names and hex literals to IEC-style strings, and CreateInOutType passes the mapped name to the
 * builder as a value type. EthercatDeviceDescriptionConverterFactory hands out a new converter on
 * each call. The remaining classes are plain field containers for devices, modules, sync managers,
 * FMMUs, PDOs, mailbox init commands, DC modes and watchdogs. ETCDevice and ETCModule also build
 * identifier strings from their own fields.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using System;
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.Ethercat
{
    public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
    {
        /// <summary>
        /// Used only through its static members; being abstract, it cannot be instantiated
        /// directly.
        /// </summary>
        internal abstract class StdTypes
        {
            /// <summary>
            /// Static field initializers run in textual order, so this field must stay above UInt
            /// and Array. If it came after them, it would still be null when they are concatenated,
            /// and the prefix would be lost.
            /// </summary>
            private static readonly string PREFIX_STD = "std:";
            public static readonly string UInt = PREFIX_STD + BaseTypes.UInt;
            public static readonly string Array = PREFIX_STD + BaseTypes.Array;

            /// <summary>
            /// Builds an IEC array type string with a zero-based range. For example,
            /// BuildArrayType("BYTE", 4) gives the Array string followed by "[0..3] OF BYTE".
            /// </summary>
            public static string BuildArrayType(string stBaseType, int nLength)
            {
                // Only negative lengths are rejected. A length of 0 passes and yields the range
                // "[0..-1]".
                if (nLength < 0)
                    throw new ArgumentOutOfRangeException("nLength", nLength, "Length has to be >= 0");
                return string.Format("{0}[0..{1}] OF {2}", Array, nLength - 1, stBaseType);
            }


        }
        #region Xml to Iec String Type Converters
        /// <summary>
        /// Converts string forms found in the XML into IEC literal syntax.
        /// </summary>
        public class XmlStrToIecStrConv
        {
            /// <summary>
            /// Uppercases the input and keeps only the text after the last 'X', prefixed with
            /// "16#". So "0x1a2B" becomes "16#1A2B", and an input ending in "x" gives just "16#". A
            /// null input throws on the ToUpperInvariant call.
            /// </summary>
            public static string HexParseString(string s)
            {
                int nPos;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                s = s.ToUpperInvariant();
                // LastIndexOf means that with several X characters, only the text after the final
                // one survives. For example, "0X0X1" gives "16#1".
                nPos = s.LastIndexOf("X");
                if (nPos >= 0)
                {
                    s = s.Substring(nPos + 1);
                    sb.Append("16#");
                    sb.Append(s); 
                    return sb.ToString();    
                }
                // Without any X, the input comes back uppercased but with no "16#" prefix. For
                // example, "255" stays "255".
                return s;
            }
        }
        #endregion
        /// <summary>
        /// Maps the type names used for inputs and outputs in the XML onto the IEC elementary type
        /// names that the builder receives.
        /// </summary>
        public class InOutType
        {
            #region converters
            /// <summary>
            /// Returns the IEC type name for an XML type string. Several spellings fold into one
            /// result, and any unmatched name still produces a value, so the result is never empty.
            /// </summary>
            public static string ConvertTypes(string stype)
            {
                string svalueType = string.Empty;

                // The switch compares the uppercased form, so "uint16", "UInt16" and "UINT16" all
                // match the same case. A null stype throws here.
                switch (stype.ToUpperInvariant())
                {
                    // Boolean values are mapped to BIT rather than BOOL.
                    case "BIT":
                    case "BOOL":
                        {
                            svalueType = "BIT";
                            break;
                        }
                    case "BYTE":
                        {
                            svalueType = "BYTE";
                            break;
                        }
                    case "INT":
                    case "INT16":
                        {
                            svalueType = "INT";
                            break;
                        }
                    case "UINT":
                    case "UINT16":
                        {
                            svalueType = "UINT";
                            break;
                        }
                    case "USINT":
                    case "UINT8":
                        {
                            svalueType = "USINT";
                            break;
                        }
                    case "SINT":
                    case "INT8":
                        {
                            svalueType = "SINT";
                            break;
                        }
                    case "DINT":
                    case "INT32":
                        {
                            svalueType = "DINT";
                            break;
                        }
                    case "UDINT":
                    case "UINT32":
                        {
                            svalueType = "UDINT";
                            break;
                        }
                    case "DWORD":
                        {
                            svalueType = "DWORD";
                            break;
                        }
                    case "WORD":
                        {
                            svalueType = "WORD";
                            break;
                        }
                    // Three spellings, including FLOAT, all select the 32-bit REAL.
                    case "REAL":
                    case "FLOAT":
                    case "REAL32":
                        {
                            svalueType = "REAL";
                            break;
                        }
                    case "LREAL":
                    case "REAL64":
                        {
                            svalueType = "LREAL";
                            break;
                        }
                    case "LWORD":
                        {
                            svalueType = "LWORD";
                            break;
                        }
                    case "LINT":
                        {
                            svalueType = "LINT";
                            break;
                        }
                    case "ULINT":
                        {
                            svalueType = "ULINT";
                            break;
                        }
                    // Names not listed above end up here. Note that plain "BIT" never reaches this
                    // branch because it has its own case.
                    default:
                        {
                            // The prefix test catches sized forms such as "BIT3" or "BIT16", which
                            // become a single BIT. Every other unknown name, for example "STRING",
                            // falls back to BYTE.
                            if (stype.ToUpperInvariant().StartsWith("BIT"))
                            {
                                svalueType = "BIT";
                            }
                            else
                            {
                                svalueType = "BYTE"; 
                            }
                            break;
                        }
                }
                return svalueType;
            }
            #endregion

            #region conversion to ESI_InOut types
            /// <summary>
            /// This static routine does the actual conversion
            /// of TR2 Input/Output types into ESI_InOut types
            /// </summary>
            /// <param name="stype">String containing the TR2 input or output type
            /// </param>
            /// <param name="tr2builder">TR2 builder being used to create valueType
            /// </param>
            /// <param name="svalueType">String return containing a description of the
            /// valueType being created
            /// </param>
            /// <returns>The TR2 builder's representation of an ESI_InOut type
            /// </returns>
            public static IBuilderValueType CreateInOutType(string stype, IBuilder builder, out string svalueType)
            {
                // The output string is the converter's PREFIX_STD, a colon and the ConvertTypes
                // result. It is assigned before CreateValueType runs, and the builder receives
                // exactly that string.
                svalueType = EthercatDeviceDescriptionConverter.PREFIX_STD + ":" + ConvertTypes(stype);
                return builder.CreateValueType(svalueType);
            }
            #endregion

        }

    }
    /// <summary>
    /// The TypeGuid attribute gives this factory type a fixed identifier.
    /// </summary>
    [_3S.ElreVia.Core.Components.TypeGuid("{e152f639-726b-4778-84a0-f2ec4f7c0bf1}")]
    public class EthercatDeviceDescriptionConverterFactory : IDeviceDescriptionConverterFactory
    {
        public string Name
        {
            // Reads the display name from the string resources, not from a literal.
            get { return Evsatro.CYTATRO.Strings.EthercatDeviceDescriptionConverter_Name; }
        }
        /// <summary>
        /// Returns a new converter on every call, so converters created by one factory share no
        /// instance state.
        /// </summary>
        public IDeviceDescriptionConverter Create()
        {
            return new EthercatDeviceDescriptionConverter();
        }
        /// <summary>
        /// The open-file filter also comes from the string resources.
        /// </summary>
        public string FileFilter
        {
            get
            {
                return Evsatro.CYTATRO.Strings.EthercatDeviceDescriptionConverter_Filter;
            }
        }
    }

    /// <summary>
    /// Class containing the information relevant to the
    /// design of the image without accessing any files
    /// 
    /// </summary>
    public class ETCXmlDevice
    {
        /// <summary>
        /// Device and Vendor are separate parsed nodes from the same EtherCATInfo document, kept
        /// together with the name of the file they came from.
        /// </summary>
        public EtherCATInfoClass.EtherCATInfoDescriptionsDevice Device;
        /// <summary>
        /// Starts empty rather than null, so callers can use string methods on it before it is set.
        /// </summary>
        public string sFileName = string.Empty;
        public EtherCATInfoClass.EtherCATInfoVendor Vendor;
    }

    /// <summary>
    /// Groups one parsed module type with its vendor node and source file. It also produces an
    /// identifier string for the module.
    /// </summary>
    public class ETCModule
    {
        public EtherCATModuleClass.EtherCATModuleVendor Vendor;
        public string sFileName = string.Empty;
        public EtherCATModuleClass.ModuleType Module;
        /// <summary>
        /// When set, GetDeviceIdString leaves the module class and value out of the identifier.
        /// </summary>
        public bool bHide;

        /// <summary>
        /// Builds vendor id in hex, "_", module ident padded to 8 characters, "_", then either "0"
        /// or class "_" value. For example, vendor 2, ident "1234" and bHide true give
        /// "2_00001234_0".
        /// </summary>
        public string GetDeviceIdString()
        {
            System.Text.StringBuilder stName = new System.Text.StringBuilder();
            int value = 0;
            
            // The vendor id is read as hex and written back as uppercase hex with no leading
            // zeros. If the parse leaves value unchanged, the initial 0 is written.
            XMLFileHelper.GetHexValue(Vendor.Id, out value);
            stName.Append(value.ToString("X"));
            stName.Append("_");
            
            string stID = EthercatDeviceDescriptionConverter.GetStringValueHex(Module.Type.ModuleIdent);
            // PadLeft only adds zeros to reach eight characters. A longer ident is kept whole, so
            // the field width is not fixed.
            stID = stID.PadLeft(8, '0');
            stName.Append(stID);
            stName.Append("_");
            
            // A hidden module always ends in "_0", so hidden modules with the same vendor and
            // ident produce the same string.
            if (bHide)
            {
                stName.Append("0");
            }
            else
            {
                stID = Module.Type.ModuleClass;
                stName.Append(stID);
                stName.Append("_");
                stID = Module.Type.Value;
                stName.Append(stID); 
            }
            return stName.ToString();
        }

    }

    /// <summary>
    /// Class containing the information relevant to the
    /// Device without access to the TR2 file
    /// 
    /// </summary>
    public class ETCDevice
    {
        /// <summary>
        /// Used as the first segment of GetDeviceIdString; the constructor sets it to "unknown".
        /// </summary>
        public string sID;
        public string sVendorName;
        public string sName;
        public string sInstanceName = string.Empty;
        public string sfullName;
        public string sdevicePhys;
        public bool bInvisible;
        /// <summary>
        /// These untyped ArrayLists are shared by reference, not duplicated, when the copy
        /// constructor runs.
        /// </summary>
        public ArrayList sm = new System.Collections.ArrayList();
        public ArrayList fmmu = new System.Collections.ArrayList();
        public ArrayList rxpdo = new System.Collections.ArrayList();
        public ArrayList txpdo = new System.Collections.ArrayList();
        public ArrayList mlbx = new System.Collections.ArrayList();
        public ArrayList dc = new System.Collections.ArrayList(); //DC supported
        public ArrayList watchdog = new System.Collections.ArrayList();
        /// <summary>
        /// Kept as text, not as a number, and left-padded to eight characters in GetDeviceIdString.
        /// </summary>
        public string sProductCode;
        public bool bCheckProductCode;
        public string sProductRevision;
        public string sProductRevisionNo;
        public string sSerialNo;
        public string sTcSmClass;
        public string sTcCfgModeSafeOp; // optional attribute
        /// <summary>
        /// These counts are separate fields, and no shown code derives them from the lengths of the
        /// matching lists.
        /// </summary>
        public int  nNumberofFMMUs;
        public int  nNumberofSYNCMs;
        public int  nNumberofRxPDOs;
        public int  nNumberofTxPDOs;
        public uint uidefaultOutputBitsize;
        public uint uidefaultInputBitsize;
		public string sdefaultOutputDesc;
        public string sOutpType;
		public string sdefaultInputputDesc;
		public string sFileName;
        public bool bhasMailboxState;
        public uint uiMlbxEntries;
        /// <summary>
        /// Filled only when the description declares slots. The copy constructor shares this list
        /// only when it is non-empty.
        /// </summary>
        public System.Collections.Generic.List<ETCSlot> liSlotInfo = new System.Collections.Generic.List<ETCSlot>(); // optional element
        public bool bHide;
        public uint uiEepromByteSize;
        public byte[] uiEepromConfigData;
        public byte[] uiEepromBootstrap;
        public bool bNoProductCheck; // optional element
        public System.Collections.Generic.List <ETCModulePdoGroup> liModulePdoGroup = new System.Collections.Generic.List<ETCModulePdoGroup>();
        public System.Collections.Generic.List<string> liInfoReferences= new System.Collections.Generic.List<string>(); // optional element
        /// <summary>
        /// Default timeout values. The copy constructor does not assign these five fields, so a
        /// clone always starts with these initializer values.
        /// </summary>
        public uint uiPreOpTimeout = 3000;
        public uint uiSafeOpTimeout = 10000;
        public uint uiMailboxTimeout = 1000;
        public uint uiBackToInitTimeout = 5000;
        public uint uiBackToSafeopTimeout = 200;
        
        //additional object dictionary
        public string stDictionaryFile = string.Empty;

        /// <summary>
        /// The defaults make GetDeviceIdString work on an unfilled instance, yielding
        /// "unknown_0000000000000000".
        /// </summary>
        public ETCDevice()
        {
            sID = "unknown";
            sVendorName = "unknown";
            sName = "unknown";
            sProductCode = "0";
            sProductRevisionNo = "0";
        }

        /// <summary>
        /// Concatenates sID, "_", the product code padded to eight characters and the revision
        /// number padded to eight characters.
        /// </summary>
        public string GetDeviceIdString()
        {
            System.Text.StringBuilder stName = new System.Text.StringBuilder();
            
            stName.Append(this.sID);
            stName.Append("_");
            
            // No separator comes between code and revision. For example, sID "2", code "1A" and
            // revision "3" give "2_0000001A00000003".
            string stID = this.sProductCode.PadLeft(8, '0');
            stName.Append(stID);
            
            stID = this.sProductRevisionNo.PadLeft(8, '0');
            stName.Append(stID);
            return stName.ToString();
        }

        /// <summary>
        /// Returns the revision-number text with the characters at positions 2 and 3 removed. For
        /// example, "12345678" gives "125678".
        /// </summary>
        public string GetDeviceVersionString()
        {
            System.Text.StringBuilder stVersion = new System.Text.StringBuilder();
                              
            stVersion.Append(this.sProductRevisionNo);
            // StringBuilder.Remove throws ArgumentOutOfRangeException when the text has fewer than
            // four characters.
            stVersion.Remove(2, 2);
            return stVersion.ToString();
        }

        //copy constructor
        public ETCDevice(ETCDevice original)
        {
            // Makes a shallow copy. Strings and value fields are copied, while the ArrayLists
            // below are the same instances as in original, so adding to clone.sm also changes
            // original.sm. The EEPROM size and arrays are not assigned here, so they keep their
            // defaults of zero and null.
            this.sID = original.sID;
            this.sVendorName = original.sVendorName;
            this.sName = original.sName;
            this.sInstanceName = original.sInstanceName;
            this.sfullName = original.sfullName;
            this.sdevicePhys = original.sdevicePhys;
            this.bInvisible = original.bInvisible;
            // Shares the same ArrayList reference with original instead of copying its items.
            this.sm = original.sm;
            this.fmmu = original.fmmu;
            this.rxpdo = original.rxpdo;
            this.txpdo = original.txpdo;
            this.mlbx = original.mlbx;
            this.dc = original.dc;
            this.sProductCode = original.sProductCode;
            this.bCheckProductCode = original.bCheckProductCode;
            this.sProductRevision = original.sProductRevision;
            this.sProductRevisionNo = original.sProductRevisionNo;
            this.sSerialNo = original.sSerialNo;
            this.sTcSmClass = original.sTcSmClass;
            this.sTcCfgModeSafeOp = original.sTcCfgModeSafeOp;
            this.nNumberofFMMUs = original.nNumberofFMMUs;
            this.nNumberofSYNCMs = original.nNumberofSYNCMs;
            this.nNumberofRxPDOs = original.nNumberofRxPDOs;
            this.nNumberofTxPDOs = original.nNumberofTxPDOs;
            this.uidefaultInputBitsize = original.uidefaultInputBitsize;
            this.uidefaultOutputBitsize = original.uidefaultOutputBitsize;
            this.sdefaultInputputDesc = original.sdefaultInputputDesc;
            this.sdefaultOutputDesc = original.sdefaultOutputDesc;
            this.sOutpType = original.sOutpType;
            this.sFileName = original.sFileName;
            this.bhasMailboxState = original.bhasMailboxState;
            this.uiMlbxEntries = original.uiMlbxEntries;
            this.watchdog = original.watchdog;
            this.bHide = original.bHide;
		    this.bNoProductCheck = original.bNoProductCheck;
            
            // A list is shared only when the original's list is non-null and non-empty. Otherwise
            // the copy keeps its own fresh empty list from the field initializer.
            if (original.liInfoReferences != null && original.liInfoReferences.Count > 0)
            {
                this.liInfoReferences = original.liInfoReferences;
            }

            if (original.liSlotInfo != null && original.liSlotInfo.Count > 0)
            {
                this.liSlotInfo = original.liSlotInfo;
            }

            if (original.liModulePdoGroup != null && original.liModulePdoGroup.Count > 0)
            {
                this.liModulePdoGroup = original.liModulePdoGroup;
            }

            // Copied after the lists, so a non-empty value from the original replaces the empty
            // default.
            this.stDictionaryFile = original.stDictionaryFile;
        }

        /// <summary>
        /// Returns a shallow copy through the copy constructor, with the same sharing of lists and
        /// the same fields left at their defaults.
        /// </summary>
        public ETCDevice Clone()
        {
            return new ETCDevice(this);
        }
    }

    /// <summary>
    /// One module class name together with its localized names.
    /// </summary>
    public class ETCModuleClass
    {
        public string stClass = string.Empty;
        public System.Collections.Generic.List<EtherCATModuleClass.NameType> liNames = new System.Collections.Generic.List<EtherCATModuleClass.NameType>();
    }

    /// <summary>
    /// A slot's allowed instance range and the module classes it accepts. No shown code checks that
    /// min is at most max.
    /// </summary>
    public class ETCSlot
    {
        public uint uiMinInstances;
        public uint uiMaxInstances;
        public System.Collections.Generic.List<ETCModuleClass> liClasses = new System.Collections.Generic.List<ETCModuleClass>();
    }

    /// <summary>
    /// Links an alignment to an RxPDO and a TxPDO, all kept as raw text.
    /// </summary>
    public class ETCModulePdoGroup
    {
        public string stAlignment;
        public string stRxPdo;
        public string stTxPdo;
    }

    /// <summary>
    /// Holds a sync manager both as XML attribute strings and as numeric register fields. No shown
    /// code converts between the two forms.
    /// </summary>
    public class ETCSM
    {
        public string sMinSize;
        public string sMaxSize;
        public string sDefaultSize;
        public string sStartAddress;
        public string sControlByte;
        public string sEnable;
        public string sType;
        public short wPhysStartAdr;
        public uint uiLength;
        public byte byFlagTypeDir;
        public byte byFlagEvent;
        public byte byFlagCtrl;
        public byte byreserved;
    }

    /// <summary>
    /// Holds the FMMU attributes as strings, and below them the numeric mapping fields.
    /// </summary>
    public class ETCFMMU
    {
        public string sOpOnly;
        public string sType;
        public string sSm;
        public string sSu;

        /// <summary>
        /// General form:
        /// 0x0004 0000 2000
        /// where the first 2 bytes (0x0004) are the Flags settings
        /// The 2nd two bytes of the 4 that makeup 2-bit words (0x0000) are reserved and must be 0
        /// The third 4 bytes (0x2000) mark the Logical Physical Start Address @16 (this is 0x00040000 >> 16)
        /// </summary>
        public uint dwGlobStartAdr; // offset
        public uint uiLength;
        public byte byStartBit;
        public byte byEndBit;
        public uint uiPhysStartAdr;
        public byte byLogicalStartBit;
        public byte byAccess;
        /// <summary>
        /// Flags value kept apart from dwGlobStartAdr, which the summary above describes as also
        /// carrying flag bits.
        /// </summary>
        public uint dwFlags;
    }

    /// <summary>
    /// One PDO entry kept as the raw XML strings, with index, subindex, size and offset still
    /// unparsed.
    /// </summary>
    public class XMLPDOENTRY
    {
        public string sIndex;
        public string sSubIndex;
        public string sSize;
        public string sOffs;
        public string sName;
        public string sDataType;
        public string sDefault;
        public string sComment;

        /// <summary>
        /// Copies all eight strings into this existing instance instead of returning a new one.
        /// </summary>
        public void Clone(XMLPDOENTRY original)
        {
            this.sIndex = original.sIndex;
            this.sSubIndex = original.sSubIndex;
            this.sSize = original.sSize;
            this.sOffs = original.sOffs;
            this.sName = original.sName;
            this.sDataType = original.sDataType;
            this.sDefault = original.sDefault;
            this.sComment = original.sComment;
        }
    }

    /// <summary>
    /// One receive or transmit PDO with its entries and the PDO names it excludes.
    /// </summary>
    public class RXTXPDO
    {
        public int iPdoCount;
        public int iPdoEntryCount;
        public int iExcludeCount;
        public PDOTYPE Type;
        public uint uiIndex;
        public string sName;
        public string[] Exclude;
        public XMLPDOENTRY[] Entry;
        public bool bFixed;
        public bool bMandatory;
        public bool bVirtual;
        /// <summary>
        /// Starts at -1 and keeps that value unless a sync manager index is assigned.
        /// </summary>
        public int iSm = -1;
        public int iSu;

        /// <summary>
        /// Overwrites this instance with original's values. Unlike ETCDevice, the arrays are given
        /// new storage.
        /// </summary>
        public void Clone(RXTXPDO original)
        {
            this.iPdoCount = original.iPdoCount;
            this.iPdoEntryCount = original.iPdoEntryCount;
            this.iExcludeCount = original.iExcludeCount;
            this.Type = original.Type;
            this.uiIndex = original.uiIndex;
            this.sName = original.sName;

            // Each entry is a new XMLPDOENTRY filled by its own Clone, so changing a cloned entry
            // does not affect the original. If original.Entry is null, this instance's Entry is
            // left as it was.
            if (original.Entry != null)
            {
                this.Entry = new XMLPDOENTRY[original.Entry.Length];
                for (int i = 0; i < original.Entry.Length; i++)
                {
                    this.Entry[i] = new XMLPDOENTRY();
                    this.Entry[i].Clone(original.Entry[i]);
                }
            }

            // A new string array is made. The strings themselves are immutable, so copying the
            // references is enough. A null source leaves this instance's Exclude unchanged.
            if (original.Exclude != null)
            {
                this.Exclude = new string[original.Exclude.Length];
                for (int i = 0; i < original.Exclude.Length; i++)
                {
                    this.Exclude[i] = original.Exclude[i];
                }

            }

            this.bFixed = original.bFixed;
            this.bMandatory = original.bMandatory;
            this.bVirtual = original.bVirtual;
            this.iSm = original.iSm;
            this.iSu = original.iSu;
        }
    }

    /// <summary>
    /// Holds the mailbox settings of a device; the capability flags are kept as raw strings.
    /// </summary>
    public class MLBX
    {
        public string sDS402Channels;
        public string sSdoInfo;
        public string sPdoAssign;
        public string sPdoConfig;
        /// <summary>
        /// The three init-command arrays are separate per protocol, and any of them may stay null.
        /// </summary>
        public XMLCOEINITCMDS[] CoeInitcomand;
        public SOEINITCMDS[] SoeInitcomand;
        public EOEINITCMDS[] EoeInitcomand;
        public string stEDSFile;
        public string sCompleteAccess;
        public bool bIsSoE; // Servo Device over EtherCat
    }

    /// <summary>
    /// Numeric form of a CoE init command, unlike XMLCOEINITCMDS, which keeps the raw strings.
    /// </summary>
    public class COEINITCMDS
    {
        public string sTransition;
        public uint uiIndex;
        public ushort usSubIndex;
        public uint uiOffs;
        public string sData;
        public string sComment;
    }

    public class XMLCOEINITCMDS
    {
        /// <summary>
        /// The transition defaults to "PS" when the XML gives none.
        /// </summary>
        public string sTransition = "PS";
        public string sIndex;
        public string sSubIndex;
        public string sOffs;
        public string sData;
        public string sComment;
        public bool bCompleteAccess;
    }

    /// <summary>
    /// SoE init command; iChn selects the channel, and the transition has the same "PS" default.
    /// </summary>
    public class SOEINITCMDS
    {
        public string sTransition = "PS";
        public string sIDN;
        public string sData;
        public string sComment;
        public int iChn;
    }

    /// <summary>
    /// Unlike the CoE and SoE command classes, this one has no default transition, so sTransition
    /// stays null until set.
    /// </summary>
    public class EOEINITCMDS
    {
        public string sTransition;
        public string sData;
        public string sComment;
    }

    /// <summary>
    /// A distributed-clock operation mode whose sync cycle and shift values are still text.
    /// </summary>
    public class DCOPMODE
    {
        public string sName;
        public string sDesc;
        public string sAssignActivate;
        public string sCycleTSync0;
        public string sShiftTSync0;
        public string sCycleTSync1;
        public string sShiftTSync1;
    }

    /// <summary>
    /// Holds the three watchdog register values as text.
    /// </summary>
    public class WATCHDOG
    {
        public string stReg0400;
        public string stReg0410;
        public string stReg0420;
    }

    /// <summary>
    /// These are static readonly fields, not const, so they cannot be used as case labels in a
    /// switch.
    /// </summary>
    abstract class ModuleTypeIds
    {
        public static readonly int EthMaster = 64;
        public static readonly int EthSlave = 65;
        public static readonly int PciMaster = 256;
        public static readonly int PciSlave = 257;
    }
}
