/*
 * Represents one EtherNet/IP connection entry of an EDS file, in two forms: the raw words the EDS
 * declares as supported, and the settings actually chosen for the connection, each packed into bit
 * fields behind properties. ParseConnectionLine fills both forms from one comma-separated
 * "Connection" line, looks up assemblies and parameters in the given CIPEDSFile, builds default
 * configuration bytes and then copies the EDS choices into the chosen settings. CreateAssemblies
 * links or creates the config, producing and consuming assemblies, using the assembly instances
 * found in ConnectionPath. The size setters call CreateAssemblies at once unless the shared
 * _InParseConnectionLine flag is set, so parsing defers it to a single call at the end.
 * GetEdsContent writes the entry back out in the same field order, with explanatory "$" comment
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
	/// <summary>
	/// Chosen settings live in usOTConnectionParams, usTOConnectionParams, usConnectionFlags and
	/// byTransportClass_Trigger; EDS capabilities live in uiEDSTriggerTransportMask and
	/// uiEDSConnectionParams. Most fields are public, so callers can write them without going
	/// through the properties that keep sizes and assemblies in step.
	/// </summary>
	public class EthernetIPConnection
	{
		/// <summary>
		/// Upper RPI bound in milliseconds; it is the starting value of uiMaxOTRPI and uiMaxTORPI
		/// and the fallback when an RPI parameter's maximum does not parse.
		/// </summary>
		public const uint MAXRPI = 4294967;
		public uint uiRPI = 10;
		/// <summary>
		/// Masks into uiEDSTriggerTransportMask: bit 31 is direction, bits 24 to 27 are application
		/// types and bits 16 to 18 are trigger kinds, matching the "$" comment layout GetEdsContent
		/// writes. They are static but not readonly, so an assignment anywhere changes every
		/// instance's decoding.
		/// </summary>
		public static uint SERVER = 0x80000000;
		public static uint LISTEN_ONLY = 0x1000000;
		public static uint INPUT_ONLY = 0x2000000;
		public static uint EXCLUSIVEOWNER = 0x4000000;
		public static uint REDUNDANTOWNER = 0x8000000;
		public static uint TRIGGERCYCLIC = 0x10000;
		public static uint TRIGGERCOS = 0x20000;
		public static uint TRIGGERAPPLICATION = 0x40000;
		/// <summary>
		/// Set to true only by GenericConnection and copied by the clone methods;
		/// ParseConnectionLine does not reset it.
		/// </summary>
		private bool bGenericConnection = false;
		//ID of the connection
		public UInt16 usConnectionNumber;
		public uint uiTransmissionInhibitScanner;
		public byte byTransmissionInhibitTarget;
		/// <summary>
		/// Low nibble is the transport class, bits 4 to 6 the production trigger and bit 7 the
		/// direction; the default 0x01 decodes as class 1, trigger 0, direction 0.
		/// </summary>
		public byte byTransportClass_Trigger = 0x01;
		public byte byTimeoutMultiplier;
		//O->T Parametern des EDS Files
		public UInt16 usOTConnectionParams;
		//T->O Parametern des EDS Files
		public UInt16 usTOConnectionParams;
		//Connection Flags
		public UInt16 usConnectionFlags = 0x0400;
		/// <summary>
		/// Current configuration bytes, proxy part first and target part after it;
		/// ParseConnectionLine sets it to null at the start and, when config sizes exist, refills
		/// it from byDefData at the end.
		/// </summary>
		public byte[] byConfigData;
		public byte[] byDefData; // default value for configuration
		/// <summary>
		/// Field 0 of the EDS connection line, parsed as is and written back in hex by
		/// GetEdsContent.
		/// </summary>
		public uint uiEDSTriggerTransportMask;
		/// <summary>
		/// Field 1 of the EDS connection line: size support bits 0 to 3, real time formats in bits
		/// 8 to 10 and 12 to 14, connection types in bits 16 to 22 and priority nibbles in bits 24
		/// to 27 and 28 to 31.
		/// </summary>
		public uint uiEDSConnectionParams;
		// Scanner To Adapter
		public uint uiOTRPI;
		/// <summary>
		/// Holds whether the O-&gt;T RPI field resolved when parsing; when false, GetEdsContent
		/// writes that field empty instead of uiOTRPI.
		/// </summary>
		public bool bOTRPIValid;
		// Adapter To Scanner
		public uint uiTORPI;
		public bool bTORPIValid;

		public String stConnectionName = String.Empty;
		public String stHelpString = string.Empty;
		/// <summary>
		/// T-&gt;O side: CheckConnectionSizes and CreateAssemblies compare it against uiTOSize,
		/// while ConsumingAssembly is compared against uiOTSize.
		/// </summary>
		public CIPAssembly ProducingAssembly;
		public CIPAssembly ConsumingAssembly;
		public EPath ConnectionPath;
		/// <summary>
		/// RPI limits in milliseconds; ParseConnectionLine sets them only when the RPI field refers
		/// to a parameter, and otherwise they keep their earlier values.
		/// </summary>
		public uint uiMinOTRPI = 1;
		public uint uiMaxOTRPI = MAXRPI;
		public uint uiMinTORPI = 1;
		public uint uiMaxTORPI = MAXRPI;
		/// <summary>
		/// Set by ref from fields 3 and 4 of the connection line; the Minimum and Maximum size
		/// properties read its stMinimum and stMaximum text.
		/// </summary>
		public CIPParameter OTParameter;
		public CIPParameter TOParameter;
		/// <summary>
		/// Sticky: ParseConnectionLine only ORs a successful size parse into it, so one valid size
		/// field is enough to mark the size valid.
		/// </summary>
		public bool bOTSizeValid;
		/// <summary>
		/// Records whether field 3 (the size) parsed, so that field 4 (the format) may supply
		/// uiOTSize only when field 3 did not.
		/// </summary>
		private bool bOTSizeParamValid;
		public bool bTOSizeValid;
		private bool bTOSizeParamValid;
		private uint _uiProxyConfigSize;
		/// <summary>
		/// Setting this outside parsing calls CreateAssemblies, so a changed config size at once
		/// rebuilds a generic proxy config assembly of the new size.
		/// </summary>
		public uint uiProxyConfigSize
		{
			get
			{
				return _uiProxyConfigSize;
			}
			set
			{
				_uiProxyConfigSize = value;
				if (!_InParseConnectionLine) //if der Size geändert wird dann muss auch immer die Assembly aktualisert sein, zum Paremetrieren
					CreateAssemblies();
			}
		}
		private bool bProxyConfigSizeParamValid;
		/// <summary>
		/// Public backing field; writing it directly skips the CreateAssemblies call that the
		/// uiTargetConfigSize property makes.
		/// </summary>
		public uint _uiTargetConfigSize;
		public uint uiTargetConfigSize
		{
			get
			{
				return _uiTargetConfigSize;
			}
			set
			{
				_uiTargetConfigSize = value;
				if (!_InParseConnectionLine) //if der Size geändert wird dann muss auch immer die Assembly aktualisert sein, zum Paremetrieren
					CreateAssemblies();
			}
		}
		private bool bTargetConfigSizeParamValid;
		/// <summary>
		/// Format fields 7 and 4 of the connection line as they were read; EqualsFormat compares
		/// them and GetEdsContent writes them back.
		/// </summary>
		public string stTOFormat = string.Empty;
		public string stOTFormat = string.Empty;
		public CIPAssembly proxyConfigAssembly;
		public CIPAssembly targetConfigAssembly;
		public CIPParameter proxyConfigParameter;
		public CIPParameter targetConfigParameter;

		/// <summary>
		/// Set only by ParseConnectionLine and CloneOnlyEDSData; CreateAssemblies looks up "Assem"
		/// keys here only when it is not null.
		/// </summary>
		public CIPEDSFile EDS
		{
			get
			{
				return _eds;
			}
		}
		private CIPEDSFile _eds;


		public bool IsGenericConnection
		{
			get
			{
				return bGenericConnection;
			}
		}

		/// <summary>
		/// Returns true only when the O-&gt;T side (uiOTSize and ConsumingAssembly) is at most 505
		/// bytes and the T-&gt;O side (uiTOSize and ProducingAssembly) is at most 509; a null
		/// assembly counts as passing. Example: uiOTSize 506 gives false whatever the T-&gt;O side
		/// holds.
		/// </summary>
		public bool CheckConnectionSizes()
		{
			if (uiOTSize <= 505 && (ConsumingAssembly == null || ConsumingAssembly.uiSize <= 505)) // no Class1 Connection can have more then 505 Bytes
			{
				if (uiTOSize <= 509 && (ProducingAssembly == null || ProducingAssembly.uiSize <= 509)) // no Class1 Connection can have more then 509 Bytes
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}


		/// <summary>
		/// The low 9 bits store the wire size, which is the data size plus 2 bytes, plus 4 more
		/// when OTRealTimeFormat is PURE_DATA. Example: raw low bits 32 read as 26 with PURE_DATA
		/// and as 30 with any other format.
		/// </summary>
		public uint uiOTSize
		{
			get
			{
				UInt32 Size = (usOTConnectionParams & Convert.ToUInt32(0x01ff)); //Mask lower 9 Bits
				// A raw size of 0 is returned as 0 with nothing subtracted, so an unset size does
				// not wrap around below zero.
				if (Size > 0)
				{
					Size -= 2; //0 Byte Size biete 2 Byte SequenceInfo Count OCM
					RealTimeFormatType format = OTRealTimeFormat;
					if (format == RealTimeFormatType.PURE_DATA)
						Size -= 4; //0 Byte Size is possible same as 0100 real time 3					
				}
				return Size;
			}
			// Inverse of the getter: 26 with PURE_DATA is stored as 32, and 0 with another format
			// is stored as 2. Because both directions read OTRealTimeFormat, the format must
			// already be set when a size is assigned.
			set
			{
				UInt32 Size = value;
				Size += 2; //0 Byte Size biete 2 Byte SequenceInfo Count OCM		
				RealTimeFormatType format = OTRealTimeFormat;
				if (format == RealTimeFormatType.PURE_DATA)
					Size += 4; //0 Byte Size is possible same as 0100 real time 3
				// 511 is the largest value the 9-bit field holds; larger totals throw before
				// usOTConnectionParams is touched.
				if (Size > 0x01ff)
					throw new Exception(Strings.MaximalIoSizeExceeded);
				// 0xFE00 keeps bits 9 to 15 (transmission type, priority, connection type,
				// redundant owner), so only the size bits change.
				usOTConnectionParams = (UInt16)((usOTConnectionParams & 0xFE00) | Size); //Mask High 7 Bits
				if (!_InParseConnectionLine) //if der Size geändert wird dann muss auch immer die Assembly aktualisert sein, zum Paremetrieren
					CreateAssemblies();
			}
		}

		/// <summary>
		/// Same encoding as uiOTSize but on usTOConnectionParams, with the 4-byte adjustment
		/// governed by TORealTimeFormat.
		/// </summary>
		public uint uiTOSize
		{
			get
			{
				UInt32 Size = (usTOConnectionParams & Convert.ToUInt32(0x01ff)); //Mask lower 9 Bits
				if (Size > 0)
				{
					Size -= 2; //0 Byte Size biete 2 Byte SequenceInfo Count OCM
					RealTimeFormatType format = TORealTimeFormat;
					if (format == RealTimeFormatType.PURE_DATA)
						Size -= 4; //0 Byte Size is possible same as 0100 real time 3
				}
				return Size;

			}
			set
			{
				UInt32 Size = value;
				Size += 2; //0 Byte Size biete 2 Byte SequenceInfo Count OCM		
				RealTimeFormatType format = TORealTimeFormat;
				if (format == RealTimeFormatType.PURE_DATA)
					Size += 4; //0 Byte Size is possible same as 0100 real time 3
				if (Size > 0x01ff)
					throw new Exception(Strings.MaximalIoSizeExceeded);
				usTOConnectionParams = (UInt16)((usTOConnectionParams & 0xFE00) | Size); //Mask High 7 Bits
				if (!_InParseConnectionLine) //if der Size geändert wird dann muss auch immer die Assembly aktualisert sein, zum Paremetrieren
					CreateAssemblies();
			}
		}

		/// <summary>
		/// Priority sits in bits 10 and 11 of the O-&gt;T word; the setter clears those two bits
		/// before shifting the new value in, so other bits survive.
		/// </summary>
		public ConnectionPriority OTPriority
		{
			get
			{
				return (ConnectionPriority)((usOTConnectionParams & 0xC00) >> 10);
			}
			set
			{
				usOTConnectionParams = (UInt16)((usOTConnectionParams & ~0xC00) | ((int)value << 10));
			}
		}

		public ConnectionPriority TOPriority
		{
			get
			{
				return (ConnectionPriority)((usTOConnectionParams & 0xC00) >> 10);
			}
			set
			{
				usTOConnectionParams = (UInt16)((usTOConnectionParams & ~0xC00) | ((int)value << 10));
			}
		}

		/// <summary>
		/// Bit 15 of the O-&gt;T word; clearing masks with 0x7fff, which leaves bits 0 to 14 alone.
		/// </summary>
		public bool OTRedundantOwner
		{
			get
			{
				return ((usOTConnectionParams >> 15) & 0x1) > 0;
			}
			set
			{
				if (value)
				{
					usOTConnectionParams |= 0x8000;
				}
				else
				{
					usOTConnectionParams &= 0x7fff;
				}
			}
		}

		public bool TORedundantOwner
		{
			get
			{
				return ((usTOConnectionParams & 0x8000) > 0);
			}
			set
			{
				if (value)
				{
					usTOConnectionParams |= 0x8000;
				}
				else
				{
					usTOConnectionParams &= 0x7fff;
				}
			}
		}

		/// <summary>
		/// Connection type sits in bits 13 and 14, just below the redundant owner bit.
		/// </summary>
		public ConnectionType OTConnectionType
		{
			get
			{
				return (ConnectionType)((usOTConnectionParams & 0x6000) >> 13);
			}
			set
			{
				usOTConnectionParams = (UInt16)((usOTConnectionParams & ~0x6000) | ((int)value << 13));
			}
		}

		public ConnectionType TOConnectionType
		{
			get
			{
				return (ConnectionType)((usTOConnectionParams & 0x6000) >> 13);
			}
			set
			{
				usTOConnectionParams = (UInt16)((usTOConnectionParams & ~0x6000) | ((int)value << 13));
			}
		}

		/// <summary>
		/// Transmission type is bit 9, just above the 9-bit size field, which is why the size
		/// setter keeps bit 9.
		/// </summary>
		public TransmissionType OTTransmissionType
		{
			get
			{
				return (TransmissionType)((usOTConnectionParams & 0x200) >> 9);
			}
			set
			{
				usOTConnectionParams = (UInt16)((usOTConnectionParams & ~0x200) | ((int)value << 9));
			}
		}

		public TransmissionType TOTransmissionType
		{
			get
			{
				return (TransmissionType)((usTOConnectionParams & 0x200) >> 9);
			}
			set
			{
				usTOConnectionParams = (UInt16)((usTOConnectionParams & ~0x200) | ((int)value << 9));
			}
		}

		/// <summary>
		/// Only the low nibble is read or written; higher bits of the value are dropped, so 0x11
		/// stores class 1.
		/// </summary>
		public byte TransportClass
		{
			get
			{
				return (byte)(byTransportClass_Trigger & 0x0f);
			}
			set
			{
				byTransportClass_Trigger = (byte)((byTransportClass_Trigger & ~0x0F) | (value & 0x0f));
			}
		}

		/// <summary>
		/// Trigger sits in bits 4 to 6; values above 7 would spill into the direction bit, since
		/// the setter does not mask the shifted value.
		/// </summary>
		public TransmissionTriggerType ProductionTriggerType
		{
			get
			{
				return (TransmissionTriggerType)((byTransportClass_Trigger & 0x70) >> 4);
			}
			set
			{
				byTransportClass_Trigger = (byte)((byTransportClass_Trigger & ~0x70) | ((int)value << 4));
			}
		}

		/// <summary>
		/// Bit 7 of byTransportClass_Trigger, separate from EDSConnectionDirection, which lives in
		/// bit 31 of the EDS mask; ParseConnectionLine copies the EDS one into this one.
		/// </summary>
		public ConnectionDirection Direction
		{
			get
			{
				return (ConnectionDirection)((byTransportClass_Trigger & 0x80) >> 7);
			}
			set
			{
				byTransportClass_Trigger = (byte)((byTransportClass_Trigger & ~0x80) | ((int)value << 7));
			}
		}

		/// <summary>
		/// Reads bits 8 to 10 of uiEDSConnectionParams: 0x000 is PURE_DATA, 0x100 zero-length idle,
		/// 0x300 heartbeat and 0x400 32-bit run/idle.
		/// </summary>
		public RealTimeFormatType OTRealTimeFormatEDS
		{
			get
			{
				uint val = (uiEDSConnectionParams & OTREALTIMEFORMATMASK);
				switch (val)
				{
					case PUREDATA:
						{
							return RealTimeFormatType.PURE_DATA;
						}
					case OTZEROLENGTHPACKET:
						{
							return RealTimeFormatType.IDLE_WITH_ZERO_LENGTH_PACKET;
						}
					case OTHEARTBEAT:
						{
							return RealTimeFormatType.HEARTBEAT;
						}
					case OT32BITRUNIDLE:
						{
							return RealTimeFormatType.RUN_IDLE_32BIT;
						}
					// Any other pattern, such as 0x200 alone or 0x500, raises a debug assertion
					// and is read as RUN_IDLE_32BIT.
					default:
						{
							Debug.Fail("OTRealTimeFormat Error: " + val.ToString("X"));
							return RealTimeFormatType.RUN_IDLE_32BIT;
						}
				}
			}
		}

		/// <summary>
		/// Same mapping shifted to bits 12 to 14, but unknown patterns fall back to PURE_DATA here
		/// rather than RUN_IDLE_32BIT.
		/// </summary>
		public RealTimeFormatType TORealTimeFormatEDS
		{
			get
			{
				uint val = (uiEDSConnectionParams & TOREALTIMEFORMATMASK);
				switch (val)
				{
					case PUREDATA:
						{
							return RealTimeFormatType.PURE_DATA;
						}
					case TOZEROLENGTHPACKET:
						{
							return RealTimeFormatType.IDLE_WITH_ZERO_LENGTH_PACKET;
						}
					case TOHEARTBEAT:
						{
							return RealTimeFormatType.HEARTBEAT;
						}
					case TO32BITRUNIDLE:
						{
							return RealTimeFormatType.RUN_IDLE_32BIT;
						}
					default:
						{
							Debug.Fail("TORealTimeFormat Error: " + val.ToString("X"));
							return RealTimeFormatType.PURE_DATA;
						}
				}
			}
		}

		/// <summary>
		/// Chosen O-&gt;T format in bits 1 to 3 of usConnectionFlags; the default flags 0x0400
		/// leave this field at 0.
		/// </summary>
		public RealTimeFormatType OTRealTimeFormat
		{
			get
			{
				return (RealTimeFormatType)((usConnectionFlags & 0x000E) >> 1);
			}
			// The data size is read before the format changes and written back after, so the
			// visible size stays the same while the stored wire size follows the new overhead.
			// Example: 26 under PURE_DATA (raw 32), switched to another format, becomes raw 28.
			set
			{
				UInt32 size = uiOTSize;
				usConnectionFlags = (UInt16)((usConnectionFlags & ~0x000E) | Convert.ToUInt16((int)value << 1));
				uiOTSize = size;
			}
		}

		/// <summary>
		/// Same as OTRealTimeFormat for bits 4 to 6, keeping uiTOSize steady across the change.
		/// </summary>
		public RealTimeFormatType TORealTimeFormat
		{
			get
			{
				return (RealTimeFormatType)((usConnectionFlags & 0x0070) >> 4);
			}
			set
			{
				UInt32 size = uiTOSize;
				usConnectionFlags = (UInt16)((usConnectionFlags & ~0x0070) | (Convert.ToUInt16((int)value << 4)));
				uiTOSize = size;
			}
		}

		/// <summary>
		/// When several application-type bits are set, the first match wins in the order exclusive
		/// owner, input only, listen only, redundant owner.
		/// </summary>
		public ApplicationType EDSConnectionApplicationType
		{
			get
			{
				if ((uiEDSTriggerTransportMask & EthernetIPConnection.EXCLUSIVEOWNER) > 0)
				{
					return ApplicationType.EXCLUSIVEOWNER;
				}
				else if ((uiEDSTriggerTransportMask & EthernetIPConnection.INPUT_ONLY) > 0)
				{
					return ApplicationType.INPUTONLY;
				}
				else if ((uiEDSTriggerTransportMask & EthernetIPConnection.LISTEN_ONLY) > 0)
				{
					return ApplicationType.LISTENONLY;
				}
				else if ((uiEDSTriggerTransportMask & EthernetIPConnection.REDUNDANTOWNER) > 0)
				{
					return ApplicationType.REDUNDANTOWNER;
				}
				// No application-type bit set also reads as EXCLUSIVEOWNER.
				return ApplicationType.EXCLUSIVEOWNER;
			}
			// All four type bits are cleared first, so exactly one is set afterward for the four
			// listed values; any other value leaves none set, which the getter then reports as
			// EXCLUSIVEOWNER.
			set
			{
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~(EXCLUSIVEOWNER | INPUT_ONLY | LISTEN_ONLY | REDUNDANTOWNER));
				switch (value)
				{
					case ApplicationType.EXCLUSIVEOWNER:
						{
							uiEDSTriggerTransportMask |= EthernetIPConnection.EXCLUSIVEOWNER;
							break;
						}
					case ApplicationType.INPUTONLY:
						{
							uiEDSTriggerTransportMask |= EthernetIPConnection.INPUT_ONLY;
							break;
						}
					case ApplicationType.LISTENONLY:
						{
							uiEDSTriggerTransportMask |= EthernetIPConnection.LISTEN_ONLY;
							break;
						}
					case ApplicationType.REDUNDANTOWNER:
						{
							uiEDSTriggerTransportMask |= EthernetIPConnection.REDUNDANTOWNER;
							break;
						}
				}
			}
		}

		/// <summary>
		/// Each trigger flag maps to one bit of uiEDSTriggerTransportMask (16 cyclic, 17 change of
		/// state, 18 application); setting or clearing one leaves the others alone.
		/// </summary>
		public bool SupportsTriggerCyclic
		{
			get
			{
				if ((uiEDSTriggerTransportMask & EthernetIPConnection.TRIGGERCYCLIC) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSTriggerTransportMask |= EthernetIPConnection.TRIGGERCYCLIC;
				else
					uiEDSTriggerTransportMask &= ~EthernetIPConnection.TRIGGERCYCLIC;
			}
		}

		public bool SupportsTriggerCoS
		{
			get
			{
				if ((uiEDSTriggerTransportMask & EthernetIPConnection.TRIGGERCOS) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSTriggerTransportMask |= EthernetIPConnection.TRIGGERCOS;
				else
					uiEDSTriggerTransportMask &= ~EthernetIPConnection.TRIGGERCOS;
			}
		}

		public bool SupportsTriggerApplication
		{
			get
			{
				if ((uiEDSTriggerTransportMask & EthernetIPConnection.TRIGGERAPPLICATION) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSTriggerTransportMask |= EthernetIPConnection.TRIGGERAPPLICATION;
				else
					uiEDSTriggerTransportMask &= ~EthernetIPConnection.TRIGGERAPPLICATION;
			}
		}

		/// <summary>
		/// Only bits 0 to 6 are mapped to classes 0 to 6; bits 7 to 15 of the class range are
		/// neither read nor changed.
		/// </summary>
		public TransportClasses SupportedTransportClasses
		{
			get
			{
				return new TransportClasses
				{
					CLASS_0 = (uiEDSTriggerTransportMask & 0x0001) > 0,
					CLASS_1 = (uiEDSTriggerTransportMask & 0x0002) > 0,
					CLASS_2 = (uiEDSTriggerTransportMask & 0x0004) > 0,
					CLASS_3 = (uiEDSTriggerTransportMask & 0x0008) > 0,
					CLASS_4 = (uiEDSTriggerTransportMask & 0x0010) > 0,
					CLASS_5 = (uiEDSTriggerTransportMask & 0x0020) > 0,
					CLASS_6 = (uiEDSTriggerTransportMask & 0x0040) > 0,
				};
			}
			// Each class bit is cleared and then set from the matching flag, so assigning a
			// TransportClasses object replaces all seven bits at once.
			set
			{
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0001u) | (value.CLASS_0 ? 0x0001u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0002u) | (value.CLASS_1 ? 0x0002u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0004u) | (value.CLASS_2 ? 0x0004u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0008u) | (value.CLASS_3 ? 0x0008u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0010u) | (value.CLASS_4 ? 0x0010u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0020u) | (value.CLASS_5 ? 0x0020u : 0);
				uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & ~0x0040u) | (value.CLASS_6 ? 0x0040u : 0);
			}
		}

		/// <summary>
		/// Bit 31 of the EDS mask, the same bit as the static SERVER mask; clearing uses 0x7FFFFFFF
		/// so the lower 31 bits stay.
		/// </summary>
		public ConnectionDirection EDSConnectionDirection
		{
			get
			{
				if ((uiEDSTriggerTransportMask & 0x80000000) > 0)
				{
					return ConnectionDirection.SERVER;
				}
				else
				{
					return ConnectionDirection.CLIENT;
				}
			}
			set
			{
				if (value == ConnectionDirection.CLIENT)
				{
					uiEDSTriggerTransportMask = (uiEDSTriggerTransportMask & 0x7FFFFFFF);
				}
				else
				{
					uiEDSTriggerTransportMask = uiEDSTriggerTransportMask | 0x80000000;
				}
			}
		}

		/// <summary>
		/// These flags each toggle one bit of uiEDSConnectionParams named by the constants below,
		/// reporting or recording what the EDS says the device supports; they do not touch the
		/// chosen settings.
		/// </summary>
		public bool OTFixedSizeSupported
		{
			get
			{
				if ((uiEDSConnectionParams & OTFIXEDSIZE) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= OTFIXEDSIZE;
				else
					uiEDSConnectionParams &= ~OTFIXEDSIZE;
			}
		}

		public bool OTVariableSizeSupported
		{
			get
			{
				if ((uiEDSConnectionParams & OTVARIABLESIZE) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= OTVARIABLESIZE;
				else
					uiEDSConnectionParams &= ~OTVARIABLESIZE;
			}
		}

		public bool TOFixedSizeSupported
		{

			get
			{
				if ((uiEDSConnectionParams & TOFIXEDSIZE) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= TOFIXEDSIZE;
				else
					uiEDSConnectionParams &= ~TOFIXEDSIZE;
			}
		}

		public bool TOVariableSizeSupported
		{
			get
			{
				if ((uiEDSConnectionParams & TOVARIABLESIZE) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= TOVARIABLESIZE;
				else
					uiEDSConnectionParams &= ~TOVARIABLESIZE;
			}
		}

		public bool OTNullSupported
		{
			get
			{
				if ((uiEDSConnectionParams & OTNULLSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= OTNULLSUPPORTED;
				else
					uiEDSConnectionParams &= ~OTNULLSUPPORTED;
			}
		}

		public bool OTMulticastSupported
		{
			get
			{
				if ((uiEDSConnectionParams & OTMULTICASTSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= OTMULTICASTSUPPORTED;
				else
					uiEDSConnectionParams &= ~OTMULTICASTSUPPORTED;
			}
		}

		public bool OTPoint2PointSupported
		{
			get
			{
				if ((uiEDSConnectionParams & OTPOINT2POINTSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= OTPOINT2POINTSUPPORTED;
				else
					uiEDSConnectionParams &= ~OTPOINT2POINTSUPPORTED;
			}
		}

		public bool TONullSupported
		{
			get
			{
				if ((uiEDSConnectionParams & TONULLSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= TONULLSUPPORTED;
				else
					uiEDSConnectionParams &= ~TONULLSUPPORTED;
			}
		}

		public bool TOMulticastSupported
		{
			get
			{
				if ((uiEDSConnectionParams & TOMULTICASTSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= TOMULTICASTSUPPORTED;
				else
					uiEDSConnectionParams &= ~TOMULTICASTSUPPORTED;
			}
		}

		public bool TOPoint2PointSupported
		{
			get
			{
				if ((uiEDSConnectionParams & TOPOINT2POINTSUPPORTED) > 0)
					return true;
				else
					return false;
			}
			set
			{
				if (value)
					uiEDSConnectionParams |= TOPOINT2POINTSUPPORTED;
				else
					uiEDSConnectionParams &= ~TOPOINT2POINTSUPPORTED;
			}
		}

		/// <summary>
		/// Reads the O-&gt;T nibble in bits 24 to 27 and checks scheduled (0x4), high (0x2), low
		/// (0x1) and urgent (0x8) in that order. Example: nibble 0x3 reads as HIGH_PRIORITY; an
		/// empty nibble reads as SCHEDULED.
		/// </summary>
		public ConnectionPriority OTEDSPriority
		{
			get
			{
				uint priorityBits = uiEDSConnectionParams >> 24;
				if ((priorityBits & 0x4) > 0)
				{
					return ConnectionPriority.SCHEDULED;
				}
				else if ((priorityBits & 0x2) > 0)
				{
					return ConnectionPriority.HIGH_PRIORITY;
				}
				else if ((priorityBits & 0x1) > 0)
				{
					return ConnectionPriority.LOW_PRIORITY;
				}
				else if ((priorityBits & 0x8) > 0)
				{
					return ConnectionPriority.URGENT;
				}
				return ConnectionPriority.SCHEDULED;
			}
			// The nibble is cleared and one bit set, so afterward exactly one priority bit is
			// present; values outside the four cases leave the word unchanged.
			set
			{
				switch (value)
				{
					case ConnectionPriority.LOW_PRIORITY: uiEDSConnectionParams = (uiEDSConnectionParams & 0xf0ffffff) | 0x01000000; break;
					case ConnectionPriority.HIGH_PRIORITY: uiEDSConnectionParams = (uiEDSConnectionParams & 0xf0ffffff) | 0x02000000; break;
					case ConnectionPriority.SCHEDULED: uiEDSConnectionParams = (uiEDSConnectionParams & 0xf0ffffff) | 0x04000000; break;
					case ConnectionPriority.URGENT: uiEDSConnectionParams = (uiEDSConnectionParams & 0xf0ffffff) | 0x08000000; break;
					default: break;
				}
			}
		}

		/// <summary>
		/// Same decoding for the T-&gt;O nibble in bits 28 to 31, which makes URGENT share bit 31
		/// with the top of the word.
		/// </summary>
		public ConnectionPriority TOEDSPriority
		{
			get
			{
				uint priorityBits = uiEDSConnectionParams >> 28;
				if ((priorityBits & 0x4) > 0)
				{
					return ConnectionPriority.SCHEDULED;
				}
				else if ((priorityBits & 0x2) > 0)
				{
					return ConnectionPriority.HIGH_PRIORITY;
				}
				else if ((priorityBits & 0x1) > 0)
				{
					return ConnectionPriority.LOW_PRIORITY;
				}
				else if ((priorityBits & 0x8) > 0)
				{
					return ConnectionPriority.URGENT;
				}
				return ConnectionPriority.SCHEDULED;
			}
			set
			{
				switch (value)
				{
					case ConnectionPriority.LOW_PRIORITY: uiEDSConnectionParams = (uiEDSConnectionParams & 0x0fffffff) | 0x10000000; break;
					case ConnectionPriority.HIGH_PRIORITY: uiEDSConnectionParams = (uiEDSConnectionParams & 0x0fffffff) | 0x20000000; break;
					case ConnectionPriority.SCHEDULED: uiEDSConnectionParams = (uiEDSConnectionParams & 0x0fffffff) | 0x40000000; break;
					case ConnectionPriority.URGENT: uiEDSConnectionParams = (uiEDSConnectionParams & 0x0fffffff) | 0x80000000; break;
					default: break;
				}
			}
		}

		/// <summary>
		/// Bit layout of uiEDSConnectionParams. The heartbeat values include the zero-length bit,
		/// so the masked heartbeat patterns are 0x300 and 0x3000.
		/// </summary>
		public const uint OTFIXEDSIZE = 0x00000001;
		public const uint OTVARIABLESIZE = 0x00000002;
		public const uint TOFIXEDSIZE = 0x00000004;
		public const uint TOVARIABLESIZE = 0x00000008;
		public const uint OTNULLSUPPORTED = 0x00010000;
		public const uint OTMULTICASTSUPPORTED = 0x00020000;
		public const uint OTPOINT2POINTSUPPORTED = 0x00040000;
		public const uint TONULLSUPPORTED = 0x00100000;
		public const uint TOMULTICASTSUPPORTED = 0x00200000;
		public const uint TOPOINT2POINTSUPPORTED = 0x00400000;
		public const uint OTREALTIMEFORMATMASK = 0x00000700;
		public const uint OTZEROLENGTHPACKET = 0x00000100;
		public const uint OTHEARTBEAT = 0x00000200 | OTZEROLENGTHPACKET;
		public const uint OT32BITRUNIDLE = 0x00000400;
		public const uint TOREALTIMEFORMATMASK = 0x00007000;
		public const uint PUREDATA = 0x00000000;
		public const uint TOZEROLENGTHPACKET = 0x00001000;
		public const uint TOHEARTBEAT = 0x00002000 | TOZEROLENGTHPACKET;
		public const uint TO32BITRUNIDLE = 0x00004000;

		/// <summary>
		/// While true, the size property setters skip CreateAssemblies; ParseConnectionLine sets it
		/// and clears it in its finally block.
		/// </summary>
		private bool _InParseConnectionLine = false;

		/// <summary>
		/// Copies the EDS-derived description from another connection without touching the chosen
		/// bit fields. Assemblies and parameters are shared by reference, while ConnectionPath is
		/// copied into a new padded EPath.
		/// </summary>
		public void CloneOnlyEDSData(EthernetIPConnection original)
		{
			// Copying from itself would be pointless, and the config data check at the end would
			// behave differently, so it returns at once.
			if (original == this)
				return;//If Connection Clone itself
			_eds = original._eds;
			bGenericConnection = original.bGenericConnection;
			uiEDSTriggerTransportMask = original.uiEDSTriggerTransportMask;
			uiEDSConnectionParams = original.uiEDSConnectionParams;
			stConnectionName = original.stConnectionName;
			stHelpString = original.stHelpString;

			// These go through the properties, so outside parsing each triggers CreateAssemblies
			// against this object's current path and assemblies before they are overwritten below.
			uiProxyConfigSize = original.uiProxyConfigSize;
			uiTargetConfigSize = original.uiTargetConfigSize;

			bOTRPIValid = original.bOTRPIValid;
			uiOTRPI = original.uiOTRPI;
			uiMinOTRPI = original.uiMinOTRPI;
			uiMaxOTRPI = original.uiMaxOTRPI;

			bOTSizeValid = original.bOTSizeValid;

			bTORPIValid = original.bTORPIValid;
			uiTORPI = original.uiTORPI;
			uiMinTORPI = original.uiMinTORPI;
			uiMaxTORPI = original.uiMaxTORPI;

			bTOSizeValid = original.bTOSizeValid;

			OTParameter = original.OTParameter;
			TOParameter = original.TOParameter;
			proxyConfigAssembly = original.proxyConfigAssembly;
			proxyConfigParameter = original.proxyConfigParameter;
			targetConfigAssembly = original.targetConfigAssembly;
			targetConfigParameter = original.targetConfigParameter;
			// When the original has no path, this object keeps whatever ConnectionPath it already
			// had.
			if (original.ConnectionPath != null)
			{
				this.ConnectionPath = new EPath(EPath.EPathType.PADDED);
				this.ConnectionPath.Clone(original.ConnectionPath);
			}
			stOTFormat = original.stOTFormat;
			stTOFormat = original.stTOFormat;

			ProducingAssembly = original.ProducingAssembly;
			ConsumingAssembly = original.ConsumingAssembly;

			// Runs after the assemblies and path are copied, so generic assemblies are rebuilt to
			// match the copied sizes and path.
			CreateAssemblies();


			// Existing configuration bytes are kept, so values already set on this connection
			// survive a refresh; the defaults are always replaced.
			if (byConfigData == null)
			{
				byConfigData = original.byConfigData;
			}
			byDefData = original.byDefData;


		}
		/// <summary>
		/// Copies the chosen bit fields first and then the EDS description through
		/// CloneOnlyEDSData.
		/// </summary>
		public void Clone(EthernetIPConnection original)
		{
			uiRPI = original.uiRPI;
			bGenericConnection = original.IsGenericConnection;
			uiTransmissionInhibitScanner = original.uiTransmissionInhibitScanner;
			byTransmissionInhibitTarget = original.byTransmissionInhibitTarget;
			byTransportClass_Trigger = original.byTransportClass_Trigger;
			byTimeoutMultiplier = original.byTimeoutMultiplier;
			usOTConnectionParams = original.usOTConnectionParams;
			usTOConnectionParams = original.usTOConnectionParams;
			usConnectionFlags = original.usConnectionFlags;
			usConnectionNumber = original.usConnectionNumber;

			// Because usConnectionFlags and both parameter words are already copied, these reads
			// and writes give back the same raw sizes; the writes still cause CreateAssemblies
			// calls when not parsing.
			uiTOSize = original.uiTOSize;
			uiOTSize = original.uiOTSize;
			CloneOnlyEDSData(original);
		}

		/// <summary>
		/// Sets up a connection that supports every trigger, connection type and size kind, with
		/// class 1, client direction, scheduled priorities and zero sizes. The formats are set
		/// before the sizes because the size setters depend on them.
		/// </summary>
		public void GenericConnection()
		{
			bGenericConnection = true;
			stConnectionName = Strings.GenericConnection;
			OTRealTimeFormat = RealTimeFormatType.RUN_IDLE_32BIT;
			TORealTimeFormat = RealTimeFormatType.PURE_DATA;
			OTTransmissionType = TransmissionType.FIXED;
			TOTransmissionType = TransmissionType.FIXED;
			OTPriority = ConnectionPriority.SCHEDULED;
			OTEDSPriority = ConnectionPriority.SCHEDULED;
			TOPriority = ConnectionPriority.SCHEDULED;
			TOEDSPriority = ConnectionPriority.SCHEDULED;
			TransportClass = 0x1;
			SupportedTransportClasses = new TransportClasses { CLASS_1 = true };
			OTRedundantOwner = false;
			TORedundantOwner = false;

			Direction = ConnectionDirection.CLIENT;
			EDSConnectionDirection = ConnectionDirection.CLIENT;

			// With the formats above, an O->T size of 0 is stored as raw 2 and a T->O size of 0
			// under PURE_DATA as raw 6; both read back as 0.
			uiOTSize = 0;
			uiTOSize = 0;

			SupportsTriggerApplication = true;
			SupportsTriggerCoS = true;
			SupportsTriggerCyclic = true;

			OTMulticastSupported = true;
			OTPoint2PointSupported = true;
			TOMulticastSupported = true;
			TOPoint2PointSupported = true;

			OTNullSupported = true;
			TONullSupported = true;

			OTVariableSizeSupported = true;
			OTFixedSizeSupported = true;
			TOVariableSizeSupported = true;
			TOFixedSizeSupported = true;

			bTOSizeValid = true;
			bOTSizeValid = true;
			CreateAssemblies();

		}

		/// <summary>
		/// Two connections match when their paths are equal and their EDS application types agree.
		/// ConnectionPath must not be null on this object, or the call throws.
		/// </summary>
		public bool Equals(EthernetIPConnection connectionToCheck)
		{
			if (ConnectionPath.Equals((object)connectionToCheck.ConnectionPath) && (EDSConnectionApplicationType == connectionToCheck.EDSConnectionApplicationType))
				return true;
			else
				return false;
		}

		/// <summary>
		/// True when either direction has the same non-empty format on both sides. Example: both
		/// stOTFormat "Assem100" gives true, while two empty format pairs give false.
		/// </summary>
		public bool EqualsFormat(EthernetIPConnection connectionToCheck)
		{
			if (stOTFormat != string.Empty && connectionToCheck.stOTFormat != string.Empty && stOTFormat == connectionToCheck.stOTFormat)
				return true;
			if (stTOFormat != string.Empty && connectionToCheck.stTOFormat != string.Empty && stTOFormat == connectionToCheck.stTOFormat)
				return true;
			return false;
		}

		/// <summary>
		/// ConnectionPath is replaced before parsing, so it holds a fresh EPath even when SetEPath
		/// returns false.
		/// </summary>
		public bool ParseConfigurationEPath(string stLine)
		{
			ConnectionPath = new EPath();
			string[] s = stLine.ToLowerInvariant().Split(' ');
			return ConnectionPath.SetEPath(stLine,false);
			
		}

		/// <summary>
		/// Field position decides the meaning: 0 trigger/transport mask, 1 connection params, 2
		/// O-&gt;T RPI, 3 and 4 O-&gt;T size and format, 5 T-&gt;O RPI, 6 and 7 T-&gt;O size and
		/// format, 8 and 9 proxy config, 10 and 11 target config, 12 name, 13 help string, 14 path.
		/// It returns false on fewer than five fields, on a path failure or on any exception, and
		/// leaves whatever was parsed up to that point in place.
		/// </summary>
		public bool ParseConnectionLine(string stLine, CIPEDSFile edsfile)
		{
			try
			{
				// Stops the size setters from building assemblies while the path and formats are
				// still being read; the finally block clears the flag on every exit.
				_InParseConnectionLine = true;
				string[] splitkey = CIPHelper.SplitLine(stLine);
				_eds = edsfile;
				int index = 0;
				// Scratch value shared by the size cases; it is only copied into a size when that
				// field's parse succeeded.
				uint uiTemp = 0;
				//alle config data entfernen
				byConfigData = null;
				NumberStyles hexorint = NumberStyles.None;
				foreach (string s in splitkey)
				{
					string stTemp = s.Trim();
					// Only a lowercase "0x" prefix switches to hex; the prefix is removed from the
					// untrimmed field, which the hex parse accepts because NumberStyles.HexNumber
					// allows surrounding white space.
					if (stTemp.StartsWith("0x"))
					{
						hexorint = NumberStyles.HexNumber;
						stTemp = s.Replace("0x", "");
					}
					else
						hexorint = NumberStyles.Integer;
					switch (index)
					{
						case 0:
							{
								// A failed TryParse writes 0, so an unreadable mask or params
								// field leaves all of its bits clear.
								UInt32.TryParse(stTemp, hexorint, null, out uiEDSTriggerTransportMask);
								break;
							}
						case 1:
							{
								UInt32.TryParse(stTemp, hexorint, null, out uiEDSConnectionParams);
								break;
							}
						case 2:
							{
								CIPParameter param = null;
								// The value may be a number or a parameter reference; when it is a
								// parameter, param is returned and its limits are applied below.
								bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiOTRPI, ref param, false);
								bOTRPIValid = res;
								// The EDS gives the RPI in ticks, and integer division turns them
								// into milliseconds. Example: 10000 becomes 10, while 500 becomes
								// 0.
								uiOTRPI = uiOTRPI / 1000; //RPI in EDS als Time Tick angegeben => umrechnen in Millisec

								// Parameter limits are converted the same way and the RPI is
								// clamped into them. Example: min "2000", max "3200000" and RPI
								// 500 give limits 2 and 3200 and an RPI of 2.
								if (param != null)
								{
									if (UInt32.TryParse(param.stMinimum, out uiMinOTRPI))
										uiMinOTRPI = uiMinOTRPI / 1000; //uiMinOTRPI in ms verrechnen
									else
										uiMinOTRPI = 1;
									if (UInt32.TryParse(param.stMaximum, out uiMaxOTRPI))
										uiMaxOTRPI = uiMaxOTRPI / 1000; //uiMaxOTRPI in ms verrechnen
									else
										uiMaxOTRPI = EthernetIPConnection.MAXRPI;
									if (uiOTRPI > uiMaxOTRPI)
										uiOTRPI = uiMaxOTRPI; //auf Max verrechnen sonst können die Intervalle Falsch sein 
									if (uiOTRPI < uiMinOTRPI)
										uiOTRPI = uiMinOTRPI; //auf Min verrechnen sonst können die Intervalle Falsch sein 	
								}
								break;
							}

						// Field 3 (size) and field 4 (format) share this case; both write
						// OTParameter by ref, so the format field's result replaces the one from
						// the size field.
						case 3:
						case 4:
							{
								{
									bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiTemp, ref OTParameter, false);
									{
										if (res)
										{
											bOTSizeValid |= res;
											// Field 4 supplies the size only when field 3 did not
											// parse, so a numeric size field takes precedence over
											// the size implied by the format.
											if (!bOTSizeParamValid)
												uiOTSize = uiTemp;
										}
										// The format text is kept even when empty; only a
										// non-empty one is looked up as the consuming assembly.
										if (index == 4)
										{
											stOTFormat = stTemp;
											if (!stTemp.Equals(string.Empty))
												ConsumingAssembly = edsfile.GetAssembly(stTemp);
										}
										else
										{
											// Set only by field 3, before field 4 is processed, so
											// the check above sees the size field's result.
											bOTSizeParamValid = res;
										}
									}
								}
								break;
							}
						case 5:
							{
								CIPParameter param = null;
								// Same tick conversion and clamping as the O->T RPI in field 2.
								bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiTORPI, ref param, false);
								bTORPIValid = res;
								uiTORPI = uiTORPI / 1000; //RPI in EDS als Time Tick angegeben => umrechnen in Millisec
								if (param != null)
								{
									if (UInt32.TryParse(param.stMinimum, out uiMinTORPI))
										uiMinTORPI = uiMinTORPI / 1000;
									else
										uiMinTORPI = 1;
									if (UInt32.TryParse(param.stMaximum, out uiMaxTORPI))
										uiMaxTORPI = uiMaxTORPI / 1000;
									else
										uiMaxTORPI = EthernetIPConnection.MAXRPI;
									if (uiTORPI > uiMaxTORPI)
										uiTORPI = uiMaxTORPI; //auf Max verrechnen sonst können die Intervalle Falsch sein 
									if (uiTORPI < uiMinTORPI)
										uiTORPI = uiMinTORPI; //auf Min verrechnen sonst können die Intervalle Falsch sein 
								}
								break;
							}

						// Mirror of fields 3 and 4 for T->O, filling TOParameter, uiTOSize,
						// stTOFormat and ProducingAssembly.
						case 6:
						case 7:
							{
								{
									bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiTemp, ref TOParameter, false);
									{
										if (res)
										{
											bTOSizeValid |= res;
											if (!bTOSizeParamValid)
												uiTOSize = uiTemp;
										}
										if (index == 7)
										{
											stTOFormat = stTemp;
											if (!stTemp.Equals(string.Empty))
												ProducingAssembly = edsfile.GetAssembly(stTemp);
										}
										else
										{
											bTOSizeParamValid = res;
										}
									}
								}
								break;
							}
						case 8:
						case 9:
							{
								// Proxy config size (8) and format (9); field 9 sets the size only
								// when field 8 did not parse.
								bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiTemp, true);
								if (res)
								{
									if (!bProxyConfigSizeParamValid)
									{
										uiProxyConfigSize = uiTemp;
										// A provisional buffer; it is rebuilt to the combined
										// proxy and target size after the loop when the line has
										// more than four fields.
										byConfigData = new byte[uiProxyConfigSize]; //unten als DefaultData angelegt
									}

									// Both proxy fields try the assembly and parameter lookups
									// whenever they parse with non-empty text, so field 9's
									// results replace those from field 8.
									if (stTemp != string.Empty)
									{
										proxyConfigAssembly = edsfile.GetAssembly(stTemp);
										proxyConfigParameter = edsfile.GetParam(stTemp);
									}
								}

								// Recorded only for the size field, so field 9 can tell whether to
								// supply the size.
								if (index == 8)
									bProxyConfigSizeParamValid = res;

								break;
							}
						case 10:
						case 11:
							{
								bool res = edsfile.TryParseValue(stTemp, hexorint, ref uiTemp, true);
								if (res)
								{
									if (!bTargetConfigSizeParamValid)
									{
										uiTargetConfigSize = uiTemp;
										// When a proxy buffer already exists, the target bytes are
										// placed after the proxy bytes in one array.
										if (byConfigData != null)
											byConfigData = new byte[uiTargetConfigSize + uiProxyConfigSize]; //unten als DefaultData Angelegt
										else
											byConfigData = new byte[uiTargetConfigSize];
									}
									// Unlike the proxy pair, only the format field (11) is looked
									// up as the target assembly and parameter.
									if (stTemp != string.Empty && index == 11)
									{
										targetConfigAssembly = edsfile.GetAssembly(stTemp);
										targetConfigParameter = edsfile.GetParam(stTemp);
									}
								}

								if (index == 10)
									bTargetConfigSizeParamValid = res;
								break;
							}
						case 12:
							{
								// Uses the raw field, not the trimmed one, and removes every
								// double quote.
								stConnectionName = s.Replace("\"", "");
								break;
							}
						case 13:
							{
								stHelpString = s.Replace("\"", "");
								break;
							}
						case 14:
							{
								// The path text may hold placeholders that refer to EDS entries;
								// they must resolve before the EPath is parsed, or the whole line
								// fails.
								this.ConnectionPath = new EPath();
								string stPh = s.Replace("\"", "");
								if (!CIPHelper.ResolvePlaceholders(ref stPh,edsfile))
									return false;
								if (!this.ConnectionPath.SetEPath(stPh, false))
								{
									return false;
								}
								break;
							}
					}
					index++;
				}

				// Lines with five or more fields count as complete enough to build defaults and
				// copy the EDS choices into the chosen settings.
				if (splitkey.Length > 4)
				{
					bool bDefDataExist = false;
					if (uiProxyConfigSize > 0 || uiTargetConfigSize > 0)
					{
						bDefDataExist = true;
						// Both buffers are sized proxy plus target, replacing any provisional
						// byConfigData from the loop.
						byDefData = new byte[uiProxyConfigSize + uiTargetConfigSize];
						byConfigData = new byte[uiProxyConfigSize + uiTargetConfigSize];
					}

					//Default Values
					if (uiProxyConfigSize > 0)
					{
						if (proxyConfigParameter != null)
						{
							CIPParameter param = proxyConfigParameter;
							// Proxy parameters are written from bit offset 0, both the single
							// parameter and each parameter of the proxy assembly.
							SetParameterDefault(0u, param);
						}
						if (proxyConfigAssembly != null && proxyConfigAssembly.AssemblyParameters.Count > 0)
						{
							foreach (CIPParameter param in proxyConfigAssembly.AssemblyParameters)
							{
								SetParameterDefault(0u, param);
							}
						}
					}

					if (uiTargetConfigSize > 0)
					{
						if (targetConfigParameter != null)
						{
							CIPParameter param = targetConfigParameter;
							// Target defaults start after the proxy bytes. Example: a proxy size
							// of 4 gives bit offset 32, so target parameters begin at byte 4.
							SetParameterDefault(uiProxyConfigSize * 8, param);
						}
						if (targetConfigAssembly != null && targetConfigAssembly.AssemblyParameters.Count > 0)
						{
							foreach (CIPParameter param in targetConfigAssembly.AssemblyParameters)
							{
								SetParameterDefault(uiProxyConfigSize * 8, param);
							}
						}
					}
					// The configuration starts as a copy of the defaults, so the two arrays do not
					// share storage.
					if (bDefDataExist)
						byDefData.CopyTo(byConfigData, 0);

					// The chosen priorities and direction are taken from the EDS bits, so a
					// freshly parsed connection reflects what the EDS declares.
					OTPriority = OTEDSPriority;
					TOPriority = TOEDSPriority;
					Direction = EDSConnectionDirection;
					// Redundant owner is set on both directions together, following the EDS
					// application type.
					if (EDSConnectionApplicationType == ApplicationType.REDUNDANTOWNER)
					{
						OTRedundantOwner = true;
						TORedundantOwner = true;
					}
					else
					{
						OTRedundantOwner = false;
						TORedundantOwner = false;
					}

					// Class 1 is preferred, then class 0, and class 1 is also used when neither is
					// declared.
					if (SupportedTransportClasses.CLASS_1)
						TransportClass = 0x1;
					else if (SupportedTransportClasses.CLASS_0)
						TransportClass = 0x0;
					else
						TransportClass = 0x1;

					CreateAssemblies();

					return true;
				}
				else
					return false;
			}
			catch
			{

				// Any exception while parsing, including index errors in SetParameterDefault, ends
				// in false rather than propagating.
				return false;
			}
			finally
			{
				_InParseConnectionLine = false;
			}
		}

		/// <summary>
		/// Writes one parameter's default value into byDefData; byDefData must already be
		/// allocated, which ParseConnectionLine does before calling it.
		/// </summary>
		private void SetParameterDefault(uint uiBitOffset, CIPParameter param)
		{
			// Read-only parameters are skipped, so their bytes stay at zero in the defaults.
			if (!param.IsReadonly) //readonly have no default value 
			{
				uint ui = byDefData[uiBitOffset / 8 + param.uiOffset / 8];

				DataType type = param.GetDataTypeInfo();
				// Byte position is the block's byte offset plus the parameter's bit offset divided
				// by 8, each divided separately. Example: block bit offset 32 and parameter
				// uiOffset 12 give byte 4 + 1 = 5.
				PrmDataUtil.SetValue(byDefData, uiBitOffset / 8 + param.uiOffset / 8, type, param.DefaultSignedValue);
			}
		}

		/// <summary>
		/// Starts from the O-&gt;T parameter's maximum, or 511 when it is missing, zero,
		/// unparseable or above 511, then trims it so that the data plus overhead (4 for PURE_DATA,
		/// 2 for class 1) fits in 511. Example: no parameter, PURE_DATA and class 1 give 511 − 6 =
		/// 505.
		/// </summary>
		public uint MaximumOTSize
		{
			get
			{
				uint uiOTSize = 0;
				uint uiAddTransSize = 0;
				if (OTParameter != null)
					UInt32.TryParse(OTParameter.stMaximum, out uiOTSize);
				if (uiOTSize > 511 || uiOTSize == 0)
					uiOTSize = 511;

				RealTimeFormatType rt = OTRealTimeFormat;
				if (rt == RealTimeFormatType.PURE_DATA)
					uiAddTransSize += 4; //0 Byte Size is possible same as 0100 real time 3
				if (TransportClass == 1)
					uiAddTransSize += 2;
				// Only trimmed when it overflows: a maximum of 500 plus 6 overhead is 506, which
				// fits, so 500 is returned unchanged.
				if (uiOTSize + uiAddTransSize > 511)
					uiOTSize = 511 - uiAddTransSize;

				return uiOTSize;
			}
		}

		/// <summary>
		/// Same computation for T-&gt;O. Example: no parameter, a format other than PURE_DATA and
		/// class 1 give 511 − 2 = 509.
		/// </summary>
		public uint MaximumTOSize
		{
			get
			{
				uint uiTOSize = 0;

				uint uiAddTransSize = 0;
				if (TOParameter != null)
					UInt32.TryParse(TOParameter.stMaximum, out uiTOSize);
				if (uiTOSize > 511 || uiTOSize == 0)
					uiTOSize = 511;

				RealTimeFormatType rt = TORealTimeFormat;
				if (rt == RealTimeFormatType.PURE_DATA)
					uiAddTransSize += 4; //0 Byte Size is possible same as 0100 real time 3
				if (TransportClass == 1)
					uiAddTransSize += 2;
				if (uiTOSize + uiAddTransSize > 511)
					uiTOSize = 511 - uiAddTransSize;

				return uiTOSize;
			}
		}

		/// <summary>
		/// Zero when there is no T-&gt;O parameter or its minimum does not parse as a uint.
		/// </summary>
		public uint MinimumTOSize
		{
			get
			{
				uint uiTOSize = 0;
				if (TOParameter != null)
					UInt32.TryParse(TOParameter.stMinimum, out uiTOSize);
				return uiTOSize;
			}
		}

		public uint MinimumOTSize
		{
			get
			{
				uint uiOTSize = 0;
				if (OTParameter != null)
					UInt32.TryParse(OTParameter.stMinimum, out uiOTSize);
				return uiOTSize;
			}
		}

		/// <summary>
		/// Fills in the config, consuming and producing assemblies. Real EDS assemblies are kept,
		/// generic ones are replaced by EDS assemblies found through the path, and generic
		/// assemblies are created or resized to match the current sizes. It reads ConnectionPath,
		/// the sizes and EDS, so callers run it after those are set.
		/// </summary>
		public void CreateAssemblies()
		{
			string strConfigParam = "Config Param";

			CIPObject proxyConfigObject = null;
			CIPObject targetConfigObject = null;
			CIPObject consumingObject = null;
			CIPObject ProducingObject = null;

			if (this.ConnectionPath != null)
			{
				// Only the path's class 4 entries are used, and their count decides their roles,
				// since each check below runs on what the earlier ones left in the queue.
				Queue<CIPObject> conpath = new Queue<CIPObject>(this.ConnectionPath.GetCIPObjects().Where(item=>item.usClass==4).ToList());
				// With four entries, the first is the proxy config; the remaining three then go on
				// to match the next check.
				if (conpath.Count == 4)
				{
					proxyConfigObject = conpath.Dequeue();

					if (proxyConfigAssembly == null || proxyConfigAssembly.IsGenericAssembly)
					{
						if (EDS != null)
						{
							proxyConfigAssembly = EDS.GetAssembly(String.Format("Assem{0}", proxyConfigObject.uiInstance)) ?? proxyConfigAssembly;
						}
					}
				}
				// With three entries left, the first is the target config. Example: instances 151,
				// 150 and 100 give target 151, consuming 150 and producing 100.
				if (conpath.Count == 3)
				{
					targetConfigObject = conpath.Dequeue();

					if (targetConfigAssembly == null || targetConfigAssembly.IsGenericAssembly)
					{
						if (EDS != null)
						{
							targetConfigAssembly = EDS.GetAssembly(String.Format("Assem{0}", targetConfigObject.uiInstance)) ?? targetConfigAssembly;
						}
					}
				}
				// With two left, they are consuming then producing. Paths with one or five or more
				// class 4 entries match no check and take no objects.
				if (conpath.Count == 2)
				{
					consumingObject = conpath.Dequeue();
					ProducingObject = conpath.Dequeue();
					if (ConsumingAssembly == null || ConsumingAssembly.IsGenericAssembly)
					{
						if (EDS != null)
						{
							// A known EDS assembly "Assem" plus the instance replaces a missing or
							// generic one; when the lookup finds nothing, the current value is
							// kept.
							ConsumingAssembly = EDS.GetAssembly(String.Format("Assem{0}", consumingObject.uiInstance)) ?? ConsumingAssembly;
						}
					}
					if (ProducingAssembly == null || ProducingAssembly.IsGenericAssembly)
					{
						if (EDS != null)
						{
							ProducingAssembly = EDS.GetAssembly(String.Format("Assem{0}", ProducingObject.uiInstance)) ?? ProducingAssembly;
						}
					}


				}
			}


			//remove assemblies
			if (proxyConfigObject == null && uiProxyConfigSize == 0)
				proxyConfigObject = null;
			if (targetConfigObject == null && uiTargetConfigSize == 0)
				targetConfigObject = null;
			// When the path gave no object and the size is zero, the data assembly is dropped, so
			// the checks below do not recreate it.
			if (consumingObject == null && uiOTSize == 0)
				ConsumingAssembly = null;
			if (ProducingObject == null && uiTOSize == 0)
				ProducingAssembly = null;

			//here with Assemblies in path
			if (proxyConfigAssembly == null || ((proxyConfigAssembly != null) && (proxyConfigAssembly.IsGenericAssembly && (proxyConfigAssembly.uiSize != uiProxyConfigSize))))
			{
				if (proxyConfigObject != null)
				{
					proxyConfigAssembly = CIPAssembly.CreateGenericAssembly(proxyConfigObject.uiInstance, uiProxyConfigSize, strConfigParam);
					proxyConfigAssembly.stName = "GenericProxyConfigAssembly";
					proxyConfigAssembly.LinkPath = proxyConfigObject.GetEPath(true, true, true);
				}
				else if (uiProxyConfigSize > 0) //without path OK
				{
					// Without a path object, instance 0 is used and no LinkPath is set.
					proxyConfigAssembly = CIPAssembly.CreateGenericAssembly(0, uiProxyConfigSize, strConfigParam);
					proxyConfigAssembly.stName = "GenericProxyConfigAssembly";
				}
			}
			// Only generic config assemblies get their parameters renamed; assemblies taken from
			// the EDS keep their names.
			if (proxyConfigAssembly?.IsGenericAssembly ?? false)
				proxyConfigAssembly?.RenameGenericParameters(strConfigParam);

			//here with Assemblies in path
			if (targetConfigAssembly == null || ((targetConfigAssembly != null) && (targetConfigAssembly.IsGenericAssembly && (targetConfigAssembly.uiSize != uiTargetConfigSize))))
			{
				if (targetConfigObject != null)
				{
					targetConfigAssembly = CIPAssembly.CreateGenericAssembly(targetConfigObject.uiInstance, uiTargetConfigSize, strConfigParam);
					targetConfigAssembly.stName = "GenericTargetConfigAssembly";
					targetConfigAssembly.LinkPath = targetConfigObject.GetEPath(true, true, true);
				}
				else if (uiTargetConfigSize > 0)//without path OK
				{
					targetConfigAssembly = CIPAssembly.CreateGenericAssembly(0, uiTargetConfigSize, strConfigParam);
					targetConfigAssembly.stName = "GenericTargetConfigAssembly";
				}
			}
			if (targetConfigAssembly?.IsGenericAssembly ?? false)
				targetConfigAssembly?.RenameGenericParameters(strConfigParam);

			//here with Assemblies in path
			if (ProducingAssembly == null || ((ProducingAssembly != null) && (ProducingAssembly.IsGenericAssembly && (ProducingAssembly.uiSize != uiTOSize))))
			{
				if (ProducingObject != null)
				{
					ProducingAssembly = CIPAssembly.CreateGenericAssembly(ProducingObject.uiInstance, bTOSizeValid ? uiTOSize : 0, "Input Param");
					ProducingAssembly.stName = "GenericInputAssembly";
					ProducingAssembly.LinkPath = ProducingObject.GetEPath(true, true, true);
				}
				else if (bTOSizeValid && uiTOSize > 0)
				{
					ProducingAssembly = CIPAssembly.CreateGenericAssembly(0, uiTOSize, "Input Param");
					ProducingAssembly.stName = "GenericInputAssembly";
				}
			}
			// Unlike the config assemblies, the rename is called on any non-null producing
			// assembly, generic or not.
			ProducingAssembly?.RenameGenericParameters("Input Param");

			//here with Assemblies in path
			if (ConsumingAssembly == null || ((ConsumingAssembly != null) && (ConsumingAssembly.IsGenericAssembly && (ConsumingAssembly.uiSize != uiOTSize))))
			{
				if (consumingObject != null)
				{
					ConsumingAssembly = CIPAssembly.CreateGenericAssembly(consumingObject.uiInstance, bOTSizeValid ? uiOTSize : 0, "Output Param");
					ConsumingAssembly.stName = "GenericOutputAssembly";
					ConsumingAssembly.LinkPath = consumingObject.GetEPath(true, true, true);
				}
				else if (bOTSizeValid && uiOTSize > 0)
				{
					ConsumingAssembly = CIPAssembly.CreateGenericAssembly(0, uiOTSize, "Output Param");
					ConsumingAssembly.stName = "GenericOutputAssembly";
				}
			}
			ConsumingAssembly?.RenameGenericParameters("Output Param");

		}

		/// <summary>
		/// Writes "ConnectionN = " followed by nine field groups in the order ParseConnectionLine
		/// reads them, each padded and followed by a "$" comment describing its fields.
		/// </summary>
		internal void GetEdsContent(uint ConnectionNumber, StringBuilder builder)
		{
			builder.AppendLine(string.Format("Connection{0} = ", ConnectionNumber));
			List<String> lines = new List<string>();

			lines.Add(string.Format("0x{0},", uiEDSTriggerTransportMask.ToString("X8")));
			lines.Add(string.Format("0x{0},", uiEDSConnectionParams.ToString("X8")));

			// RPIs are turned back into ticks by multiplying by 1000. Example: 10 ms is written as
			// 10000, so a parsed 10500 comes back as 10000.
			string value = bOTRPIValid ? (uiOTRPI * 1000).ToString() : string.Empty;
			string value2 = bOTSizeValid ? this.uiOTSize.ToString() : string.Empty;
			// When neither a valid size nor a format exists, "0" is written so the size field is
			// not left blank.
			if (string.IsNullOrEmpty(value2) && string.IsNullOrEmpty(stOTFormat))
			{
				value2 = "0";
			}
			lines.Add(string.Format("{0},{1},{2},", value, value2, stOTFormat));

			value = bTORPIValid ? (uiTORPI * 1000).ToString() : string.Empty;
			value2 = bTOSizeValid ? this.uiTOSize.ToString() : string.Empty;
			if (string.IsNullOrEmpty(value2) && string.IsNullOrEmpty(stTOFormat))
			{
				value2 = "0";
			}
			lines.Add(string.Format("{0},{1},{2},", value, value2, stTOFormat));

			// A zero config size is written as an empty field rather than 0.
			value = uiProxyConfigSize > 0 ? uiProxyConfigSize.ToString() : string.Empty;
			value2 = string.Empty;
			if (proxyConfigParameter != null)
				value2 = proxyConfigParameter.ParamKey;
			// When both are present, the assembly key wins over the parameter key.
			if (proxyConfigAssembly != null)
				value2 = proxyConfigAssembly.AssemblyKey;
			lines.Add(string.Format("{0},{1},", value, value2));

			value = uiTargetConfigSize > 0 ? uiTargetConfigSize.ToString() : string.Empty;
			value2 = string.Empty;
			if (targetConfigParameter != null)
				value2 = targetConfigParameter.ParamKey;
			if (targetConfigAssembly != null)
				value2 = targetConfigAssembly.AssemblyKey;
			lines.Add(string.Format("{0},{1},", value, value2));

			lines.Add(string.Format("\"{0}\",", stConnectionName));
			lines.Add(string.Format("\"{0}\",", stHelpString));

			// The path is written through its string form, and the trailing semicolon ends the
			// entry.
			lines.Add(string.Format("\"{0}\";", ConnectionPath));
			for (int i = 0; i < lines.Count; i++)
			{
				List<string> comments = new List<string>();
				switch (i)
				{
					case 0:
						{
							comments.Add("$ 0-15    = supported transport classes");
							comments.Add("$ 16      = trigger: cyclic");
							comments.Add("$ 17      = trigger: change of state");
							comments.Add("$ 18      = trigger: application");
							comments.Add("$ 19-23   = trigger: reserved");
							comments.Add("$ 24      = application type: listen-only");
							comments.Add("$ 25      = application type: input-only");
							comments.Add("$ 26      = application type: exclusive-owner");
							comments.Add("$ 27      = application type: redundant-owner");
							comments.Add("$ 28-30   = reserved");
							comments.Add("$ 31      = Direction: Client = 0 / Server = 1");
							break;
						}
					case 1:
						{
							comments.Add("$ 0       = O->T fixed size supported");
							comments.Add("$ 1       = O->T variable size supported");
							comments.Add("$ 2       = T->O fixed size supported");
							comments.Add("$ 3       = T->O variable size supported");
							comments.Add("$ 4-5     = O->T number of bytes per slot (obsolete)");
							comments.Add("$ 6-7     = T->O number of bytes per slot (obsolete)");
							comments.Add("$ 8-10    = O->T Real time transfer format");
							comments.Add("$ 11      = reserved");
							comments.Add("$ 12-14   = T->O Real time transfer format");
							comments.Add("$ 15      = reserved");
							comments.Add("$ 16      = O->T connection type: NULL");
							comments.Add("$ 17      = O->T connection type: MULTICAST");
							comments.Add("$ 18      = O->T connection type: POINT2POINT");
							comments.Add("$ 19      = O->T connection type: reserved");
							comments.Add("$ 20      = T->O connection type: NULL");
							comments.Add("$ 21      = T->O connection type: MULTICAST");
							comments.Add("$ 22      = T->O connection type: POINT2POINT");
							comments.Add("$ 23      = T->O connection type: reserved");
							comments.Add("$ 24      = O->T priority: LOW");
							comments.Add("$ 25      = O->T priority: HIGH");
							comments.Add("$ 26      = O->T priority: SCHEDULED");
							comments.Add("$ 27      = O->T priority: reserved");
							comments.Add("$ 28      = T->O priority: LOW");
							comments.Add("$ 29      = T->O priority: HIGH");
							comments.Add("$ 30      = T->O priority: SCHEDULED");
							comments.Add("$ 31      = T->O priority: reserved");
							break;
						}
					case 2:
						{
							comments.Add("$ O->T RPI, size, format");
							break;
						}
					case 3:
						{
							comments.Add("$ T->O RPI, size, format");
							break;
						}
					case 4:
						{
							comments.Add("$ proxy config size, format");
							break;
						}
					case 5:
						{
							comments.Add("$ target config size, format");
							break;
						}
					case 6:
						{
							comments.Add("$ Connection Name");
							break;
						}
					case 7:
						{
							comments.Add("$ help string");
							break;
						}
					case 8:
						{
							comments.Add("$ Path");
							break;
						}
					default:
						{
							break;
						}
				}

				// Lines with comments are padded to 24 characters so the first comment lines up in
				// one column.
				if (comments.Count > 0)
				{
					lines[i] = lines[i].PadRight(24);
				}

				builder.Append(lines[i]);
				if (comments.Count > 0)
				{
					builder.AppendLine(comments[0]);
					comments.RemoveAt(0);
				}
				else
				{
					builder.AppendLine();
				}

				// Remaining comment lines go on their own lines, indented by 24 spaces to the same
				// column.
				foreach (String comment in comments)
				{
					builder.Append(string.Empty.PadRight(24));
					builder.AppendLine(comment);
				}
			}
		}
	}
}
