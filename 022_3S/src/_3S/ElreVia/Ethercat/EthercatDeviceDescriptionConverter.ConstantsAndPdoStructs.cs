/*
 * Defines the naming constants (namespace prefixes, std: IEC type names, interface names) that the
 * EtherCAT converter uses when writing a device description, and builds the PDO parameters.
 * CreatePdoStructs declares three struct types on the builder: a PDO entry, an entry info record
 * and a PDO header. FillPdoStructs then adds one numbered parameter section per PDO. It creates
 * value types named after those struct types and fills them element by element, using the same
 * component names. Parameter ids come from two caller-supplied bases that both advance by a fixed
 * increment per PDO. ConvertToIEC rewrites "#x" hex text as IEC "16#" literals.
 */
using System;
using System.Text;
using System.Reflection;

using _3S.ElreVia;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder;
using _3S.ElreVia.Utilities;

using ETCConstants = Evsatro.CYTATRO.ETCConstants;

namespace _3S.ElreVia.Ethercat
{
  /// <summary>
  /// Converter for Ethercat device to DCF.
  /// </summary>
  public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
  {
    //prefix
    /// <summary>
    /// The prefix for common interfaces
    /// </summary>
    public static readonly String PREFIX_COMMON = "Common";               // for common interface
    /// <summary>
    /// The prefix of string paramters
    /// this can set to each Parameter type as an attribute
    /// ex: AddParameter(10, "std:WSTRING", refName, defV, false).As<IBuilderParameter>().SetParameterStringType(EthercatDeviceDescriptionConverter.PREFIX_LOCAL + ":" + "LocalizableString");
    /// </summary>
    public static readonly String PREFIX_LOCAL = "local";                 // for enum
    /// <summary>
    /// The prefix of local types
    /// </summary>
    public static readonly String PREFIX_LOCAL_TYPES = "localTypes";                 // localTypes

    /// <summary>
    /// The prefix of physicals address parameter
    /// </summary>
    public static readonly String PREFIX_PHYSICALADDRESS = "physicalAddress";
    /// <summary>
    /// prefix of global start address
    /// </summary>
    public static readonly String PREFIX_GLOBALSTARTADDR = "globstartadr";

    /// <summary>
    /// The fileid of embeded image
    /// </summary>
    public static readonly String FILEID_DEVICEIMAGE = "DeviceImage";
    /// <summary>
    /// The fileid for the dniymage
    /// </summary>
    public static readonly String FILEID_DEVICEICON = "DeviceIcon";

    /// <summary>
    /// prefix for std name space
    /// </summary>
    public static readonly string PREFIX_STD = "std";

    /// <summary>
    /// std:BIT
    /// </summary>
    public static readonly String PREFIX_STD_BIT = PREFIX_STD + ":BIT";
    /// <summary>
    /// std:BOOL
    /// </summary>
    public static readonly String PREFIX_STD_BOOL = PREFIX_STD + ":BOOL";
    /// <summary>
    /// std:INT
    /// </summary>
    public static readonly String PREFIX_STD_INT = PREFIX_STD + ":INT";
    /// <summary>
    /// std:SINT
    /// </summary>
    public static readonly String PREFIX_STD_SINT = PREFIX_STD + ":SINT";
    /// <summary>
    /// std:DINT
    /// </summary>
    public static readonly String PREFIX_STD_DINT = PREFIX_STD + ":DINT";
    /// <summary>
    /// std:UDINT
    /// </summary>
    public static readonly String PREFIX_STD_UDINT = PREFIX_STD + ":UDINT";
    /// <summary>
    /// std:UINT
    /// </summary>
    public static readonly String PREFIX_STD_UINT = PREFIX_STD + ":UINT";
    /// <summary>
    /// std:USINT
    /// </summary>
    public static readonly String PREFIX_STD_USINT = PREFIX_STD + ":USINT";
    /// <summary>
    /// std:BYTE
    /// </summary>
    public static readonly String PREFIX_STD_BYTE = PREFIX_STD + ":BYTE";
    /// <summary>
    /// std:WORD
    /// </summary>
    public static readonly String PREFIX_STD_WORD = PREFIX_STD + ":WORD";
    /// <summary>
    /// std:DWORD
    /// </summary>
    public static readonly String PREFIX_STD_DWORD = PREFIX_STD + ":DWORD";
    /// <summary>
    /// std:STRING
    /// </summary>
    public static readonly String PREFIX_STD_STRING = PREFIX_STD + ":STRING";
    /// <summary>
    /// std:REAL
    /// </summary>
    public static readonly String PREFIX_STD_REAL = PREFIX_STD + ":REAL";
    /// <summary>
    /// std:LREAL
    /// </summary>
    public static readonly String PREFIX_STD_LREAL = PREFIX_STD + ":LREAL";
    /// <summary>Represents the Iec_tyoe name Array. Is described through the DeviceDescription attribute "Array".</summary>
    public static readonly string Array = "ARRAY";

    /// <summary>The predefined iec type INT</summary>
    public static readonly string INT_TYPE = "INT";

    //Type defines
    internal abstract class BaseTypes
    {
      /// <summary>
      /// BaseTypes is abstract and only holds static type-name strings, so it cannot be created
      /// directly and needs no constructor logic.
      /// </summary>
      protected BaseTypes()
      {
      }

      /// <summary>
      /// Iec_tyoe name DeviceDescriptionConvertHelp.UInt.
      /// </summary>
      public static readonly string UInt = "UINT";

      /// <summary>Represents the Iec_tyoe name Array. Is described through the DeviceDescription attribute "Array"</summary>
      public static readonly string Array = "ARRAY";
    }

    // fields
    static private readonly Guid GUID_DEVICEDESCRIPTIONBUILDER = new Guid("{7BAC9D1C-3D8C-4ce4-B614-108CF39EEEF3}");
    private System.Collections.ArrayList _devdescbuilders = new System.Collections.ArrayList();

    /// legacy modules version
    /// 1.0.0.0   Initial version
    public static readonly string MODULE_VERSION = "1.0.0.0";
    /// <summary>
    /// ethercat interface
    /// </summary>
    public static readonly String INTERFACE_ETHC = "Ethercat";
    /// <summary>
    /// common ethercat interface
    /// </summary>
    public static readonly String INTERFACE_COMMON_ETHC = PREFIX_COMMON + "." + INTERFACE_ETHC;
    /// <summary>
    /// module interface (An EtherCAT slave)
    /// </summary>
    public static readonly String INTERFACE_COMMON_ETHC_MODULE = PREFIX_COMMON + "." + INTERFACE_ETHC + ".Module";

    #region IDeviceDescriptionConverter

    #region helper methods

    /// <summary>
    /// Registers English string refs and declares the entry, entry-info and PDO header struct
    /// types. The component names used here are the element names FillPdoStructs assigns, so
    /// renaming one side means renaming the other.
    /// </summary>
    private void CreatePdoStructs(IBuilder3 builder)
    {
        IBuilderStringRef rxtx = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_ENTRY, ETCConstants.ETC_PARAMETER_PDO_ENTRY);

        // Each string ref uses its constant both as identifier and as text, so the English label
        // equals the component name.
        IBuilderStringRef index = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_INDEX, ETCConstants.ETC_PARAMETER_ENTRY_INDEX);
        IBuilderStringRef subindex = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX);
        IBuilderStringRef size = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_SIZE, ETCConstants.ETC_PARAMETER_ENTRY_SIZE);
        IBuilderStringRef offset = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, ETCConstants.ETC_PARAMETER_ENTRY_OFFSET);
        IBuilderStringRef name = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_NAME, ETCConstants.ETC_PARAMETER_ENTRY_NAME);
        IBuilderStringRef datatype = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE);
        IBuilderStringRef def = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT);
        IBuilderStringRef info = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, ETCConstants.ETC_PARAMETER_ENTRY_COMMENT);

        // The entry struct carries the numeric mapping data and the info struct the descriptive
        // text. FillPdoStructs later names both as value types.
        IBuilderStructType entrystruct = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_ENTRY);
        IBuilderStructType entryinfostruct = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_INFO);

        // All four numeric components are std:UINT and get the string ref both as name and as
        // description. FillPdoStructs writes offset as an empty value.
        entrystruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_INDEX, PREFIX_STD_UINT, null, index).SetDescription(index);
        entrystruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, PREFIX_STD_UINT, null, subindex).SetDescription(subindex);
        entrystruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_SIZE, PREFIX_STD_UINT, null, size).SetDescription(size);
        entrystruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, PREFIX_STD_UINT, null, offset).SetDescription(offset);

        //this is not a PDO entry, this is for only the avoid adding "unknown" paramters.
        entryinfostruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_NAME, PREFIX_STD_STRING, null, name).SetDescription(name);
        // Info components are all std:STRING, which is why FillPdoStructs wraps their values in
        // single quotes.
        entryinfostruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, PREFIX_STD_STRING, null, datatype).SetDescription(datatype);
        entryinfostruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, PREFIX_STD_STRING, null, def).SetDescription(def);
        entryinfostruct.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, PREFIX_STD_STRING, null, info).SetDescription(info);

        // The two counts are typed std:INT, while the PDO index below is std:UINT.
        IBuilderStringRef numberofexcludes = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES);
        IBuilderStringRef numberofentries = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES);

        IBuilderStringRef pdoindex = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_INDEX, ETCConstants.ETC_PARAMETER_PDO_INDEX);
        IBuilderStringRef pdoname = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_NAME, ETCConstants.ETC_PARAMETER_PDO_NAME);
        IBuilderStringRef pdofixed = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_FIXED, ETCConstants.ETC_PARAMETER_PDO_FIXED);
        IBuilderStringRef pdomandatory = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_MANDATORY, ETCConstants.ETC_PARAMETER_PDO_MANDATORY);
        IBuilderStringRef pdovirtual = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, ETCConstants.ETC_PARAMETER_PDO_VIRTUAL);
        IBuilderStringRef pdosm = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_SM, ETCConstants.ETC_PARAMETER_PDO_SM);
        IBuilderStringRef pdosu = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_SU, ETCConstants.ETC_PARAMETER_PDO_SU);
        // Unlike the entry structs, the header components get no SetDescription call, only the
        // string ref as their name.
        IBuilderStructType PdoStruct = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, PREFIX_STD_INT, null, numberofexcludes);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, PREFIX_STD_INT, null, numberofentries);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_INDEX, PREFIX_STD_UINT, null, pdoindex);
        // The three flags are std:BOOL; FillPdoStructs writes "FALSE" for each one the source does
        // not specify.
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_FIXED, PREFIX_STD_BOOL, null, pdofixed);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, PREFIX_STD_BOOL, null, pdomandatory);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, PREFIX_STD_BOOL, null, pdovirtual);
        // Sync manager and sync unit are std:INT; FillPdoStructs writes "0" when they are not
        // specified.
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_SM, PREFIX_STD_INT, null, pdosm);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_SU, PREFIX_STD_INT, null, pdosu);
        PdoStruct.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NAME, PREFIX_STD_STRING, null, pdoname);
    }

    /// <summary>
    /// Each PDO section holds an optional exclude array, then one subsection per entry with an
    /// entry and an info parameter, and finally the PDO header parameter. For the n-th PDO
    /// (counting from 0), with base b = iPdoIds + n × increment: the header is at b, the exclude
    /// array at b+1 and entry SN at b+SN+1. Info parameters use iInfoPdoIds the same way. Both ids
    /// are passed by value, so the caller's copies are unchanged.
    /// </summary>
    private void FillPdoStructs(IBuilder3 builder, IBuilderConnector2 connector, IBuilderParameterSection section, 
        EtherCATModuleClass.PdoType[] pdos, int iPdoIds, int iInfoPdoIds)
    {
        // This variable is reused for the exclude array, entry, info and header values; each use
        // starts with a new CreateValueType before filling.
        IBuilderValueType valuetype;
        // The exclude and header name refs are created once and shared by every PDO section.
        IBuilderStringRef pdoexcludes = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_EXCLUDE, ETCConstants.ETC_PARAMETER_PDO_EXCLUDE);
        IBuilderStringRef pdo = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
        // Section numbering starts at 1, e.g. three PDOs give the RX section constant with
        // suffixes "1", "2" and "3".
        int iPdoNo = 1;
        foreach(EtherCATModuleClass.PdoType dynpdo in pdos)
        {
            // Every PDO in pdos gets the RX section constant as its name prefix, whatever array
            // the caller passes.
            IBuilderStringRef pdosectionname = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETERSECTION_RX + iPdoNo.ToString(), ETCConstants.ETC_PARAMETERSECTION_RX + iPdoNo.ToString());
            IBuilderParameterSection pdosection = section.AddParameterSection(pdosectionname);
            iPdoNo++;
            #region excludes
            string arrayexcludereferenced = null;
            int iCountExcludes = 0;
            // A null Exclude array counts as zero excludes, so no array parameter is added for
            // that PDO.
            if (dynpdo.Exclude != null)
            {
                iCountExcludes = dynpdo.Exclude.Length;
            }
            if (iCountExcludes > 0)
            {
                // The array length equals the exclude count, e.g. 3 excludes give a UINT array of
                // 3 elements.
                arrayexcludereferenced = StdTypes.BuildArrayType(BaseTypes.UInt, iCountExcludes);
                valuetype = builder.CreateValueType(arrayexcludereferenced);
                StringBuilder sbdefaultvalue = new StringBuilder();
                sbdefaultvalue.Append("[");
                // Builds the default literal with commas only between elements: values a, b, c
                // give "[a,b,c]", and a single value a gives "[a]".
                for (int i = 0; i < iCountExcludes; i++)
                {
                    sbdefaultvalue.Append(Convert.ToString(dynpdo.Exclude[i]));
                    if (iCountExcludes > i + 1) sbdefaultvalue.Append(",");
                }
                sbdefaultvalue.Append("]");
                valuetype.SetDefaultValue(sbdefaultvalue.ToString());
                // The exclude array takes id iPdoIds+1, right after the header id. It is editable
                // offline but not downloaded.
                IBuilderParameter parameter = pdosection.AddParameter(iPdoIds + 1, arrayexcludereferenced, pdoexcludes, valuetype);
                parameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                parameter.SetAttributeDownload(false);
            }
            #endregion excludes
            // SN numbers the entries of one PDO from 1 and feeds both the reference-name suffix
            // and the parameter ids.
            int SN = 1;
            // A null Entry array iterates nothing; the header then reports "0" entries.
            foreach (EtherCATModuleClass.PdoTypeEntry pdoentry in dynpdo.Entry ?? new EtherCATModuleClass.PdoTypeEntry[0])
            {
                // create parameter group
                IBuilderStringRef pdoentryname;
                string referencename;
                if (pdoentry.Name != null)
                {
                    // Appending SN keeps reference names apart when entries share a text, e.g. two
                    // entries named "Status" become "Status1" and "Status2" before identifier
                    // conversion.
                    referencename = pdoentry.Name[0].Value + SN.ToString();
                    referencename = BuildIecIdentifier(referencename);
                    // When conversion leaves only "_", "RX" and SN are appended, e.g. SN 4 gives
                    // "_RX4".
                    if (referencename == "_")
                        referencename = referencename + "RX" + SN.ToString();
                    pdoentryname = CreateNameType(builder, referencename, pdoentry.Name);
                }
                else
                {
                    // Without a name, the reference name is the entry constant plus "RX" and SN,
                    // but the visible text is the plain constant, so unnamed entries share one
                    // label.
                    string remain = ETCConstants.ETC_PARAMETER_PDO_ENTRY;
                    referencename = remain + "RX" + SN.ToString();
                    pdoentryname = builder.AddStringRef(ETCConstants.LANG_E, referencename, remain);
                }
                // Each entry gets its own subsection named by its string ref, and both the entry
                // and the info parameter go into it.
                IBuilderParameterSection pdoentrysection = pdosection.AddParameterSection(pdoentryname);

                // The element names match the entry struct components. Index and subindex pass
                // through ConvertToIEC, size is BitLen as text, and offset stays empty.
                valuetype = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_ENTRY);
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_INDEX, ConvertToIEC(pdoentry.Index.Value));
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, ConvertToIEC(pdoentry.SubIndex));
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SIZE, System.Convert.ToString(pdoentry.BitLen));
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, string.Empty);
                // The entry parameter id is iPdoIds+SN+1, so the first entry lands at iPdoIds+2,
                // after the header and exclude ids. It is downloaded.
                IBuilderParameter entryparameter = pdoentrysection.AddParameter(iPdoIds + SN + 1, ETCConstants.ETC_PARAMETER_PDO_ENTRY, pdoentryname, valuetype);
                entryparameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                entryparameter.SetAttributeDownload(true);

                // Name and datatype elements are omitted when missing, and default stays empty.
                // The comment is always quoted; a null Comment concatenates to "''".
                valuetype = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_INFO);
                if (pdoentry.Name != null && pdoentry.Name.Length >= 1)
                    valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_NAME, "'" + pdoentry.Name[0].Value + "'");
                if (pdoentry.DataType != null)
                    valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, "'" + pdoentry.DataType.Value + "'");
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, string.Empty);
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, "'" + pdoentry.Comment + "'");
                // The info parameter uses the iInfoPdoIds base with the same SN offset, and it is
                // not downloaded.
                IBuilderParameter entryinfoparameter = pdoentrysection.AddParameter(iInfoPdoIds + SN + 1, ETCConstants.ETC_PARAMETER_PDO_INFO, pdoentryname, valuetype);
                entryinfoparameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                entryinfoparameter.SetAttributeDownload(false);
                // skip next SN if this SN is 254
                if ((SN & 0xFFFF) == 254)
                    SN = (SN & 0xFFFF00) + 0x10000;
                // Traced with the check above: at SN 254, SN & 0xFFFF00 is 0, so SN becomes
                // 0x10000 and this increment makes it 0x10001. At 0x100FE it becomes 0x20000 and
                // then 0x20001. After every 254 entries the high part steps by 0x10000 and the low
                // part restarts at 1.
                SN++;
            }
            valuetype = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
            // The counts come from the array lengths, and a null array yields "0".
            if (dynpdo.Exclude != null)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, Convert.ToString(dynpdo.Exclude.Length));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, Convert.ToString("0"));
            }
            if (dynpdo.Entry != null)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, Convert.ToString(dynpdo.Entry.Length));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, Convert.ToString("0"));
            }
            // The header value is built after all entries, with its index text normalised by
            // ConvertToIEC.
            valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_INDEX, ConvertToIEC(dynpdo.Index.Value));
            // The name element is only written when the Name array has at least one element.
            if (dynpdo.Name.Length != 0)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NAME, "'" + dynpdo.Name[0].Value + "'");
            }
            // Each optional field uses the source value only when its Specified flag is set.
            // Otherwise it falls back to "FALSE" for the flags and "0" for Sm and Su.
            if (dynpdo.FixedSpecified)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_FIXED, Convert.ToString(dynpdo.Fixed));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_FIXED, "FALSE");
            }
            if (dynpdo.MandatorySpecified)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, Convert.ToString(dynpdo.Mandatory));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, "FALSE");
            }
            if (dynpdo.VirtualSpecified)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, Convert.ToString(dynpdo.Virtual));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, "FALSE");
            }
            if (dynpdo.SmSpecified)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SM, Convert.ToString(dynpdo.Sm));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SM, "0");
            }
            if (dynpdo.SuSpecified)
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SU, Convert.ToString(dynpdo.Su));
            }
            else
            {
                valuetype.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SU, "0");
            }
            // The header takes the base id iPdoIds itself and is downloaded.
            IBuilderParameter pdoparameter = pdosection.AddParameter(iPdoIds, ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, pdo, valuetype);
            pdoparameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
            pdoparameter.SetAttributeDownload(true);
            // Both bases advance together, so the next PDO's header, exclude, entry and info ids
            // start one increment further.
            iPdoIds += (int)ETCConstants.ETX_RXPDO_INCREMENT;
            iInfoPdoIds += (int)ETCConstants.ETX_RXPDO_INCREMENT;
        }
    }

    /// <summary>
    /// Null or empty input returns an empty string. Otherwise the whole text is upper-cased and
    /// every "#X" becomes "16#": "#x1a00" → "#X1A00" → "16#1A00", while a decimal "7" is returned
    /// unchanged.
    /// </summary>
    private string ConvertToIEC(string stValue)
    {
        if (!String.IsNullOrEmpty(stValue))
        {
            stValue = stValue.ToUpperInvariant().Replace("#X", "16#");
            return stValue;
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion helper methods
    #endregion
  }
}
