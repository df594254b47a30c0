using System;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;


namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
	/// <summary>
	///  This class lists different values used by the local EtherNet/IP Adapter for UI lookups, Field Settings, etc.
	/// </summary>
	public abstract class LocalAdapterConstants
	{
        #region Parameter IDs
        /// <summary>
        /// Index of the parameter for providing a reference of the dummy module
        /// which holds general information about the EDS-file of the local adapter.
        /// </summary>
		public const int PARAMETERID_MODULE_SELECTEDMODULEKEY = 1;
        /// <summary>
        /// Index of the parameter for providing device information like Vendor ID, Device ID, Product Code, Vendor Name, Product Name 
        /// Major Revision, Minor Revision, etc.
        /// </summary>
        public const int PARAMETERID_DEVICEINFO = 2;
        /// <summary>
        /// Array holding all assemblies.
        /// </summary>
        public const int PARAMETERID_ASSEMBLY_ARRAY = 10;
        /// <summary>
        /// Integer holding the length of the Assembly-Array
        /// </summary>
        public const int PARAMETERID_ASSEMBLY_ARRAY_LENGTH = 11;
        /// <summary>
        /// Number of connections.
        /// </summary>
		public const int PARAMETERID_NUMOFCONNECTIONS = 1000;
        /// <summary>
        /// Connection data.
        /// </summary>
		public const int PARAMETERID_FIRSTCONNECTION = 1001;
        /// <summary>
        /// First connection path.
        /// </summary>
		public const int PARAMETERID_FIRSTCONNECTIONPATH = 2000;
        #endregion

        #region ModuleParameter IDs
        /// <summary>
        /// Index of the parameter for the Input Channels
        /// </summary>
		public const int PARAMETERID_MODULE_INPUTCHANNEL_ASSEMBLY = 10;
        /// <summary>
        /// Index of the parameter for the Output Channels
        /// </summary>
		public const int PARAMETERID_MODULE_OUTPUTCHANNEL_ASSEMBLY = 11;
        /// <summary>
        /// Index of the temporary channel. Used for module data collection.
        /// </summary>
		public const int PARAMETERID_MODULE_TMP_CHANNEL = 9999;
        /// <summary>
        /// Index of the first input channel.
        /// </summary>
		public const int PARAMETERID_MODULE_FIRSTINPUTCHANNEL = 10000;
        /// <summary>
        /// Index of the first output channel.
        /// </summary>
		public const int PARAMETERID_MODULE_FIRSTOUTPUTCHANNEL = 20000;
        /// <summary>
        /// Index of the first input parameter.
        /// </summary>
		public const int PARAMETERID_MODULE_FIRSTINPUT_PARAMN = 30000;
        /// <summary>
        /// Index of the last input parameter.
        /// </summary>
		public const int PARAMETERID_MODULE_LASTINPUT_PARAMN = 39999;
        /// <summary>
        /// Index of the first output parameter.
        /// </summary>
		public const int PARAMETERID_MODULE_FIRSTOUTPUT_PARAMN = 40000;
        /// <summary>
        /// Index of the last output parameter.
        /// </summary>
		public const int PARAMETERID_MODULE_LASTOUTPUT_PARAMN = 49999;
        #endregion

        #region ChannelPropertyNames
        /// <summary>
        /// Prefix for all LocalTypes.
        /// </summary>
		public const string LOCALTYPE = "localTypes:";
        /// <summary>
        /// Local Type of the Connection
        /// </summary>
		public const string LOCALTYPE_CONNECTION = "localTypes:Connection";
        /// <summary>
        /// Basetype of all parameters.
        /// </summary>
		public const string LOCALTYPE_BASEPARAMN = "localTypes:CIPBaseParamN";        
        #endregion

        #region SubParameterNames

        //Communication Settings Properties
        /// <summary>
        /// IP-Address
        /// </summary>
        public const string SUBPARAM_NAME_IPADDRESS = "IPAddress";
        /// <summary>
        /// MAC-Address
        /// </summary>
        public const string SUBPARAM_NAME_MACADDRESS = "MACAddress";
        /// <summary>
        /// Protocoll Slot for the TCP Port
        /// </summary>
        public const string SUBPARAM_NAME_TCPPORT = "TCPPort";
        /// <summary>
        /// PRotocoll Slot for the UDPP Port
        /// </summary>
        public const string SUBPARAM_NAME_UDPPORT = "UDPPort";
        /// <summary>
        /// Vendor Name
        /// </summary>
        public const string SUBPARAM_NAME_VENDORNAME = "VendorName";
        /// <summary>
        /// Vendor ID
        /// </summary>
        public const string SUBPARAM_NAME_VENDORID = "VendorID";
        /// <summary>
        /// Product Name
        /// </summary>
        public const string SUBPARAM_NAME_PRODUCTNAME = "ProductName";
        /// <summary>
        /// Product Code
        /// </summary>
        public const string SUBPARAM_NAME_PRODUCTCODE = "ProductCode";
        /// <summary>
        /// Major Revision
        /// </summary>
        public const string SUBPARAM_NAME_MAJORREVISION = "MajorRevision";
        /// <summary>
        /// Minor Revision
        /// </summary>
        public const string SUBPARAM_NAME_MINORREVISION = "MinorRevision";


        //Connection Settings Properties
        /// <summary>
        /// Number of the Connection
        /// </summary>
		public const string SUBPARAM_CONNECTION_NUMBER = "ConnectionNumber";
        /// <summary>
        /// Transport Logic of the Connection
        /// </summary>
		public const string SUBPARAM_CONNECTION_TRIGGER = "TriggerTransport";
        /// <summary>
        /// Connection Parameters
        /// </summary>
		public const string SUBPARAM_CONNECTION_PARAMETERS = "ConnectionParameters";
        /// <summary>
        /// OT RPI
        /// </summary>
		public const string SUBPARAM_CONNECTION_OTRPI = "OTRPI";
        /// <summary>
        /// TO RPI
        /// </summary>
		public const string SUBPARAM_CONNECTION_TORPI = "TORPI";
        /// <summary>
        /// TO Size
        /// </summary>
		public const string SUBPARAM_CONNECTION_TOSIZE = "TOSize";
        /// <summary>
        /// OT Size
        /// </summary>
		public const string SUBPARAM_CONNECTION_OTSIZE = "OTSize";
        /// <summary>
        /// Target Configuration Format
        /// </summary>
		public const string SUBPARAM_CONNECTION_TARGETCONFIGSIZE = "TargetConfigSize";
        /// <summary>
        /// Connection Pathsize
        /// </summary>
		public const string SUBPARAM_CONNECTION_PATHSIZE = "ConnectionPathSize";
		

        //Parameter Properties
        /// <summary>
        /// Read Only
        /// </summary>
		public const string SUBPARAM_BASEPARAMN_READONLY = "ReadOnly";
        /// <summary>
        /// Bit-Size
        /// </summary>
		public const string SUBPARAM_BASEPARAMN_BITSIZE = "BitSize";
        /// <summary>
        /// Data Size
        /// </summary>
		public const string SUBPARAM_BASEPARAMN_DATASIZE = "DataSize";
        #endregion

		#region Names
        /// <summary>
        /// Device Parameters
        /// </summary>
		public const string PARAM_SECTION_DEVICEPARAMETERS = "DeviceParamters";
        /// <summary>
        /// Connections
        /// </summary>
		public const string PARAM_SECTION_DEVICECONNECTIONS = "Connections";

		public const string PREFIX_COMMON = "Common";
		public const string INTERFACE_EDS = "EDS";
		public const string ADAPTER_DEVICE = "Adapter";
		public const string EDSTYPE_MODULE = "Module";
		public const string EDSTYPE_CHASSIS = "Chassis";

        /// <summary>
        /// File-Key to resolve the path to the EDS-File which describes a Chassis.
        /// </summary>
        public const string FILEKEY_CHASSIS_EDS = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + ADAPTER_DEVICE + "." + EDSTYPE_CHASSIS;
        /// <summary>
        /// File-Key to re-solve the path top the EDS-File which describes a Module
        /// </summary>
		public const string FILEKEY_MODULE_EDS = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + ADAPTER_DEVICE + "." + EDSTYPE_MODULE;

		/// <summary>
		/// Namespace of the EtherNet/IP Adaper
		/// </summary>
		public const string ETHERNETIP_ADAPTER_NAMESPACE = "IoDrvEtherNetIPAdapter";
		/// <summary>
		/// Namespace of the CIP Objects
		/// </summary>
		public const string CIPOBJECT_NAMESPACE = "CIP_Object";
		/// <summary>
		/// Type of Proxy Assemblies
		/// </summary>
		public const string PROXY_ASSEMBLY_DATATYPE = "ProxyAssembly";
		#endregion

		#region LogTokens
		public const string DeviceDescriptionConverterError = "DeviceDescriptionConverterError";
		public const string ImportError = "ImportError";
		#endregion

		#region MaxSizeValues
		/// <summary>
		/// These are the highest OT (consumed) and TO (produced) sizes reported for a connection
		/// that fails its size check.
		/// </summary>
		public const int MAXOTSIZE = 505;
		public const int MAXTOSIZE = 509;
		#endregion
	}
}
