/*
 * Holds the shared numeric ids and text keys for the CIP device editor. These cover device type
 * codes, DeviceNet and EtherNet/IP parameter ids, base ids for numbered connections, channels and
 * parameters, and the names of struct members, sections and keying flags. CIPHelper turns several
 * type codes into CIPDeviceType values, and UpdateParameterFactory checks type codes and one
 * scanner parameter id. Apart from one static Version field, every member is a compile-time
 * constant.
 */
using System;

namespace _3S.ElreVia.DeviceEditorCIP
{
	public abstract class CIPConstants
	{
		#region Constants
		/// <summary>
		/// Two language keys, kept as plain lowercase text.
		/// </summary>
		public const string LANG_DE			= "de-de";
		public const string LANG_EN			= "en-en";

		/// <summary>
		/// Device type codes as read from DeviceIdentification.Type or
		/// IExplicitConProperty.ModuleType. CIPHelper.GetCIPDeviceType maps 48, 49, 100, 101 and
		/// 102 to CIPDeviceType values, while 15 (CANBUS_TYPE) and 120 (ETHERNETIPADAPTER_TYPE)
		/// come out as NONE there.
		/// </summary>
		public const int CANBUS_TYPE						= 15;
		public const int DEVICENETSCANNER_TYPE				= 48;
		public const int DEVICENETTARGET_TYPE				= 49;

		/// <summary>
		/// DeviceNet parameter ids: the node id at 256, UCMM and fragmentation settings at 261 to
		/// 263, and the config assembly info, path and data at 8192 to 8194. The number 256 is also
		/// used by ETHERNETIPSCANNER_IPADDRESS and ETHERNETIP_IPADDRESS.
		/// </summary>
		public const int DEVICENET_NODEID					= 256;
        public const int DEVICENET_UCMM_SUPPORT             = 261;
        public const int DEVICENET_UCMM_GROUP               = 262;
        public const int DEVICENET_FRAG_TIMEOUT             = 263;
        public const int DEVICENET_CONFIGDATAINFO           = 8192;
		public const int DEVICENET_CONFIGDATAPATH			= 8193;
		public const int DEVICENET_CONFIGDATA				= 8194;

        /// <summary>
        /// UpdateParameterFactory.GetMatch accepts 100 and 101 from this group, together with the
        /// DeviceNet codes 48 and 49, but not 102 or 120.
        /// </summary>
        public const int ETHERNETIPSCANNER_TYPE             = 100;
        public const int ETHERNETIPTARGET_TYPE              = 101;
        public const int ETHERNETIPMODUL_TYPE               = 102;
        public const int ETHERNETIPADAPTER_TYPE             = 120;
        /// <summary>
        /// Both scanner device ids are strings with an embedded space, so they must be compared as
        /// exact text, not as numbers.
        /// </summary>
        public const string ETHERNETIP_CIFX_SCANNER_DEVICE_ID    = "0000 100A";
        public const string ETHERNETIP_CDS_SCANNER_DEVICE_ID    = "0000 100B";
        public const string PREFIX_COMMON                   = "Common";
        public const string INTERFACE_EDS                   = "EDS";
        public const string FILEID_NATIVEDESCRIPTION        = "NativeDescription";
        /// <summary>
        /// This key is concatenated at compile time from the three constants above, giving
        /// "Common.File.EDS.NativeDescription". Editing any of those three changes this key as
        /// well.
        /// </summary>
        public const string FILEKEY_COMMON_EDS              = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + FILEID_NATIVEDESCRIPTION;

        /// <summary>
        /// The numeric value and its text name describe the same state, so keep the pair in step.
        /// </summary>
        public const int CIPTARGET_INITIALIZED              = 16;
        public const string CIPTARGET_INITIALIZED_NAME      = "INITIALIZED";

		/// <summary>
		/// Scanner parameter ids: 256 to 258 for IP address, subnet mask and gateway, 272 and 273
		/// for the deprecated configuration and the TCP flags, and 2007 and 2008 for the remote
		/// adapter instance and options.
		/// </summary>
		public const int ETHERNETIPSCANNER_SUPPORTED_FUNCTIONS       = 0;
        public const int ETHERNETIPSCANNER_IPADDRESS				= 256;
        public const int ETHERNETIPSCANNER_SUBNETMASK               = 257;
        public const int ETHERNETIPSCANNER_GATEWAYADDRESS           = 258;
        public const int ETHERNETIPSCANNER_CONFIGURATION_DEPRECATED = 272;
        public const int ETHERNETIPSCANNER_TCPFLAGS                 = 273;
        /// <summary>
        /// UpdateParameterFactory.MergeParameter merges the parameter with this id even when its
        /// access right is not Settable.
        /// </summary>
        public const int ETHERNETIPSCANNER_REMOTEADAPTERINSTANCE = 2007;
        public const int ETHERNETIPSCANNER_OPTIONS = 2008;
        [Obsolete("Parameter ID has never been registered in FS_DeviceTree! Intersection with other Parameter IDs possible!")]
        public const int ETHERNETIPSCANNER_TOTALCNTINPUTS			= 2009;
        [Obsolete("Parameter ID has never been registered in FS_DeviceTree! Intersection with other Parameter IDs possible!")]
        public const int ETHERNETIPSCANNER_TOTALCNTOUTPUTS			= 2010;

		/// <summary>
		/// This has the same value as VERSION_PARAM (0x70001000), so both names refer to one
		/// number.
		/// </summary>
		public const int ETHERNETIP_CONFIG_VERSION           = 0x70001000;
        public const int ETHERNETIP_REQUIRED_CONFIG_VERSION  = 2009; //should not exceed CIP_CONFIG_VERSION

		/// <summary>
		/// EtherNet/IP identity ids are grouped by block: 0x0100 and 0x0101 for addresses, 0x0200
		/// to 0x0206 for vendor, product, revision, keying and vendor name, and 0x0220 and 0x0221
		/// for BOOTP and storing the IP. ETHERNETIPSCAN_SERIALNUMER at 0x66 lies outside these
		/// blocks.
		/// </summary>
		public const int ETHERNETIP_DUMMY					 = 0x01;
		public const int ETHERNETIP_IPADDRESS				 = 0x0100;
		public const int ETHERNETIP_MACADDRESS				 = 0x0101;
		public const int ETHERNETIP_VENDCODE                 = 0x0200;
		public const int ETHERNETIP_PRODTYPE                 = 0x0201;
		public const int ETHERNETIP_PRODCODE                 = 0x0202;
		public const int ETHERNETIP_MAJREV				     = 0x0203;
		public const int ETHERNETIP_MINREV					 = 0x0204;
        public const int ETHERNETIPSCAN_SERIALNUMER          = 0x66;
        public const int ETHERNETIP_KEYING                   = 0x0205;
        public const int ETHERNETIP_VENDORNAME               = 0x0206;
        public const int ETHERNETIP_BOOTP                    = 0x0220;
        public const int ETHERNETIP_STOREIP                  = 0x0221;
        
		/// <summary>
		/// Connection ids: the count sits at 0x10000000. The first connection, its config data and
		/// its path start at 0x10000001, 0x10001001 and 0x10002001, so for the same offset from
		/// each base the three ids stay 0x1000 apart.
		/// </summary>
		public const int CIP_NUMBEROFCONNECTIONS			 = 0x10000000;
		public const int ETHERNETIP_FIRSTCONNECTION			 = 0x10000001;
		public const int ETHERNETIP_FIRSTCONNECTIONCONFIGDATA= 0x10001001;
		public const int ETHERNETIP_FIRSTCONNECTIONPATH		 = 0x10002001;
		
		/// <summary>
		/// Adding DEVICENET_CONNECTIONINCREMENT once to 0x10010000 gives 0x11010000. The
		/// input/output entry, path and channel bases run from 0x10020000 to 0x10070000, each
		/// 0x10000 apart, and channels step by 1.
		/// </summary>
		public const int DEVICENET_FIRSTCONNECTION			 = 0x10010000;
        public const int DEVICENET_CONNECTIONINCREMENT       = 0x01000000;
        public const int DEVICENET_FIRSTINPUTCONNECTIONENTRY = 0x10020000;
		public const int DEVICENET_FIRSTINPUTCONNECTIONPATH  = 0x10030000;
		public const int DEVICENET_FIRSTOUTPUTCONNECTIONENTRY= 0x10040000;
		public const int DEVICENET_FIRSTOUTPUTCONNECTIONPATH = 0x10050000;
		public const int DEVICENET_FIRSTINPUTCHANNEL		 = 0x10060000;
		public const int DEVICENET_INPUTCHANNELINCREMENT	 = 0x00000001;
		public const int DEVICENET_FIRSTOUTPUTCHANNEL		 = 0x10070000;
		public const int DEVICENET_OUTPUTCHANNELINCREMENT	 = 0x00000001;

		/// <summary>
		/// These EtherNet/IP channel and parameter bases use the same numbers, 0x10010000 to
		/// 0x10070000, as the DeviceNet bases above, and continue to 0x10080000, each 0x10000
		/// apart.
		/// </summary>
		public const int ETHERNETIP_FIRSTINPUTCHANNEL = 0x10010000;
		public const int ETHERNETIP_FIRSTOUTPUTCHANNEL = 0x10020000;
		public const int ETHERNETIP_FIRSTINPUTPARAM = 0x10030000;
		public const int ETHERNETIP_FIRSTOUTPUTPARAM = 0x10040000;
		public const int ETHERNETIP_FIRSTINPUTCIPBASEPARAMN = 0x10050000;
		public const int ETHERNETIP_FIRSTOUTPUTCIPBASEPARAMN = 0x10060000;
		public const int ETHERNETIP_FIRSTINPUTCIPPARAMN = 0x10070000;
		public const int ETHERNETIP_FIRSTOUTPUTCIPPARAMN = 0x10080000;

		/// <summary>
		/// Temporary and swap ids count down from 0x1000FFFF to 0x1000FFFB. They fall between the
		/// connection ids that start at 0x10000000 and the first channel base at 0x10010000.
		/// </summary>
		public const int ETHERNETIP_TMPCHANNEL				 = 0x1000FFFF;
		public const int ETHERNETIP_TMPBASEPARAMN			 = 0x1000FFFE;
		public const int ETHERNETIP_SWAPBASEPARAM			 = 0x1000FFFD;
		public const int ETHERNETIP_TMPPARAMN				 = 0x1000FFFC;
		public const int ETHERNETIP_SWAPPARAM				 = 0x1000FFFB;

		public const int VERSION_PARAM				 = 0x70001000;

        /// <summary>
        /// Parameter ids use the same layout as connections: the count at 0x20000000, then the
        /// first parameter, its path and its value 0x1000 apart.
        /// </summary>
        public const int ETHERNETIP_NUMBEROFPARAMETERS       = 0x20000000;
        public const int ETHERNETIP_FIRSTPARAMETER           = 0x20000001;
        public const int ETHERNETIP_FIRSTPARAMETERPATH       = 0x20001001;
        public const int ETHERNETIP_FIRSTPARAMETERVALUE      = 0x20002001;

		/// <summary>
		/// The keying bit field name, followed by the names of its check bits and the compatibility
		/// bit.
		/// </summary>
		public const string KEYINGBITFIELD			 = "Keying";
		public const string KEYING_DEVICETYPE		 = "CheckDeviceType";
		public const string KEYING_VENDORCODE		 = "CheckVendorCode";
		public const string KEYING_PRODUCTCODE		 = "CheckProductCode";
		public const string KEYING_MAJORREV			 = "CheckMajorRevision";
		public const string KEYING_MINORREV			 = "CheckMinorRevision";
        public const string KEYING_COMPBIT           = "CompatibilityBit";
        /// <summary>
        /// The CIP parameter struct name and its member names. "Size" and "PathSize" are the same
        /// strings as the DeviceNet connection entry members.
        /// </summary>
        public const string STRUCTCIPPARAMETER       = "StructCIPParameter";
        public const string CIP_PARAMETER_SIZE       = "Size";
        public const string CIP_PARAMETER_PATHSIZE   = "PathSize";
        public const string CIP_PARAMETER_ABORTIFERROR = "AbortIfError";
        public const string CIP_PARAMETER_JUMPTOLINE = "JumpToLine";
        public const string CIP_PARAMETER_LINE       = "Line";

		/// <summary>
		/// Member names of the EtherNet/IP connection struct. Its "RPI" is the same string as
		/// DEVICENET_CONNECTION_RPI.
		/// </summary>
		public const string STRUCTETHERNETIPCONNECTION = "StructEthernetIPConnection";
		public const string ETHERNETIP_CONNECTION_CONNECTIONNUMBER = "ConnectionNumber";
		public const string ETHERNETIP_CONNECTION_RPI = "RPI";
		public const string ETHERNETIP_CONNECTION_TIMEOUTMULTIPLIER = "TimeoutMultiplier";
		public const string ETHERNETIP_CONNECTION_OTCONNECTIONPARAMS = "OTConnectionParams";
		public const string ETHERNETIP_CONNECTION_TOCONNECTIONPARAMS = "TOConnectionParams";
		public const string ETHERNETIP_CONNECTION_TRANSPORTTYPE = "TransportType";
		public const string ETHERNETIP_CONNECTION_TRANSMISSIONINHIBITSCANNER = "TransmissionInhibitTimeScanner";
		public const string ETHERNETIP_CONNECTION_TRANSMISSIONINHIBITTARGET = "TransmissionInhibitTimeTarget";
		public const string ETHERNETIP_CONNECTION_CONNECTIONFLAGS = "ConnectionFlags";
		public const string ETHERNETIP_CONNECTION_CONNECTIONPATHSIZE = "ConnectionPathSize";
		public const string ETHERNETIP_CONNECTION_CONFIG1SIZE = "Config1Size";
		public const string ETHERNETIP_CONNECTION_CONFIG2SIZE = "Config2Size";

		/// <summary>
		/// Member names of the DeviceNet connection struct.
		/// </summary>
		public const string STRUCTDEVICENETCONNECTION			   = "StructDeviceNetConnection";
		public const string DEVICENET_CONNECTION_RPI			   = "RPI";
		public const string DEVICENET_CONNECTION_PROD_INHIBITTIME  = "ProductionInhibitTime";
		public const string DEVICENET_CONNECTION_ACK_TIMER	       = "AcknowledgeTimer";
		public const string DEVICENET_CONNECTION_CONNECTIONTYPE	   = "ConnectionType";
		public const string DEVICENET_CONNECTION_WATCHDOG_TIMEOUTACTION = "WatchdogTimeoutAction";
		public const string DEVICENET_CONNECTION_USE_OUTPUTBIT = "UseOutputBit";
		
		public const string STRUCTDEVICENETCONNECTIONENTRY		   = "StructDeviceNetConnectionEntry";
		public const string DEVICENET_CONNECTIONENTRY_ENABLE       = "Enable";
		public const string DEVICENET_CONNECTIONENTRY_PATHSIZE     = "PathSize";
		public const string DEVICENET_CONNECTIONENTRY_SIZE	       = "Size";

		/// <summary>
		/// The DeviceNet config assembly info struct and its two size members.
		/// </summary>
		public const string STRUCTDEVICENETCONFIGINFO			   = "StructDeviceNetConfigAssemblyInfo";
		public const string DEVICENET_CONFIGINFO_PATHSIZE		   = "ConfigPathSize";
		public const string DEVICENET_CONFIGINFO_SIZE			   = "ConfigSize";

		/// <summary>
		/// Parameter and connection section names come with description texts. These pairs fit the
		/// name and description arguments of SectionHelper.GetOrCreateSection. The three DeviceNet
		/// section names have no description constant.
		/// </summary>
		public const string ETHERNETIP_PARAMETER_SECTION = "ParameterSection";
        public const string ETHERNETIP_PARAMETER_SECTION_DESCRIPTION = "Device parameters";
        public const string CIP_CONNECTION_SECTION = "Connections";
        public const string CIP_CONNECTION_SECTION_DESCRIPTION = "Device connections";
		public const string DEVICENET_CONFIG_SECTION	= "Configuration";
		public const string DEVICENET_INPUT_SECTION		= "Input";
		public const string DEVICENET_OUTPUT_SECTION	= "Output";
		
		public const string ETHERNETIP_PARAMETER_PATH = "ParameterPath";
		public const string ETHERNETIP_CONNECTION_PATH = "ConnectionPath";

		// Landvariablen zur Behandlung von BitFeldern in Structs
		// (um z.B. "StructParamN.Fault : BIT;" zu parsen, muß der Parser vorher
		// eine lokale Deklaration 'StructParamN : STRUCT Fault : BIT; END_STRUCT;' finden)
		public const string LOCAL_BITFIELD_BYTE		= "TBitFieldByte";
		public const string LOCAL_BITFIELD_WORD		= "TBitFieldWord";
		public const string LOCAL_BITFIELD_DWORD	= "TBitFieldDWord";
		public const string LOCAL_TYPES				= "localTypes:";
		public const string STANDARD_TYPES			= "std:";

		/// <summary>
		/// Entry names for CIPParamN and CIPBaseParamN and their member names. Scaling and linking
		/// each have a multiplier, divisor, base and offset, plus one flag for each support.
		/// </summary>
		public const string CIP_PARAMN_ENTRY     = "CIPParamN";
		public const string CIP_BASEPARAMN_ENTRY = "CIPBaseParamN";
		public const string CIP_PARAMN_NAME      = "Name";
		public const string CIP_PARAMN_HELPSTRING = "HelpString";
		public const string CIP_PARAMN_READONLY  = "ReadOnly";
		public const string CIP_PARAMN_BITSIZE   = "BitSize";
		public const string CIP_PARAMN_DATASIZE  = "DataSize";
		public const string CIP_PARAMN_DATATYPE  = "DataType";
		public const string CIP_PARAMN_MINVALUE  = "MinValue";
		public const string CIP_PARAMN_MAXVALUE  = "MaxValue";
		public const string CIP_PARAMN_DEFAULTVALUE = "DefaultValue";
		public const string CIP_PARAMN_SCALING_MULTIPLIER = "ScalingMultiplier";
		public const string CIP_PARAMN_SCALING_DIVISOR    = "ScalingDivisor";
		public const string CIP_PARAMN_SCALING_BASE       = "ScalingBase";
		public const string CIP_PARAMN_SCALING_OFFSET     = "ScalingOffset";
		public const string CIP_PARAMN_LINKING_MULTIPLIER = "LinkingMultiplier";
		public const string CIP_PARAMN_LINKING_DIVISOR    = "LinkingDivisor";
		public const string CIP_PARAMN_LINKING_BASE       = "LinkingBase";
		public const string CIP_PARAMN_LINKING_OFFSET     = "LinkingOffset";
		public const string CIP_PARAMN_SUPPORTS_SCALING   = "SupportsScaling";
		public const string CIP_PARAMN_SUPPORTS_SCALINGLINKS   = "SupportsScalingLinks";
		/// <summary>
		/// A format string that wraps a value in single quotes: string.Format(IECSTRING, "abc")
		/// gives 'abc'.
		/// </summary>
		public const string IECSTRING		  = "'{0}'";

		public const int DEFAULT_EDS_SPACING        = 8;
		public const int DEFAULT_EDS_COMMENTSPACING	= 24;
		#endregion

        #region Properties
        /// <summary>
        /// This is a public static field, neither const nor readonly, so any code can reassign it.
        /// It starts at 3.5.6.0.
        /// </summary>
        public static Version targetRequiredConfigVersion = new Version(3, 5, 6, 0); // die größte minimale Config-Version aller Features, für die in der target CAA-Lib Limit gelten
        #endregion

		/// <summary>
		/// Because the class is abstract with a protected constructor, it has no instances. A
		/// derived class can still use every constant by its simple name.
		/// </summary>
		protected CIPConstants()
		{
			
		}
	}
}
