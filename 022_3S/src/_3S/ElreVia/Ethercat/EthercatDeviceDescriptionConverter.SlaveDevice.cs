/*
 * Turns one imported EtherCAT slave into a device description written to a stream:
 * CreateSlaveDevice fills a single builder with struct and enum types, a device identity and info,
 * connectors chosen from the physics string, and parameter sections, then serializes it once at
 * the end. The sections come in a fixed order: general identity, check and timeout parameters,
 * distributed clocks, Rx and Tx PDO blocks, sync managers, FMMUs, process-data channels, then CoE
 * and SoE startup commands and file references. Later steps reuse state set earlier, such as the
 * device's own connector, the general section that also receives the channel map counts, and
 * paraAddr, which the sync manager and FMMU loops keep raising. Parameter ids are ETCConstants
 * bases plus running offsets, so each loop has to keep its ids inside its own block. Several
 * string ref ids are derived from imported names and file data.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder;

using Evsatro.CYTATRO;
using static Evsatro.CYTATRO.AP.Deps;

using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// This is the device description converter which create the device description
	/// </summary>
	public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
	{

		/// <summary>
		/// Creates the slave device description (DeviceDescriptionFile)
		/// </summary>
		/// <param name="dev">the device</param>
		/// <param name="stream">the stream</param>
		public void CreateSlaveDevice(Stream stream, ETCDevice dev)
		{
			// Types, strings and parameters all go into this one builder; the stream is only
			// handed over in the final BuildDeviceDescription call, so an exception before that
			// point writes nothing to it.
			IBuilder3 builder = CreateBuilder();

			// The namespaces are set before any string, type or file is added, so every later id
			// lands under the local prefixes.
			builder.SetStringsNamespace(PREFIX_LOCAL);
			builder.SetTypesNamespace(PREFIX_LOCAL_TYPES);
			builder.SetFilesNamespace(PREFIX_LOCAL);

			//-------------------------------------------------------------------------
			// struct type, sync manager parameters
			//-------------------------------------------------------------------------
			IBuilderStructType item = builder.AddStructType(ETCConstants.PREFIX_TSYNCMGR);

			// The sync manager struct type gets six components, each with its own default value
			// and a LANG_DE string ref as its label; the variable item is reused for the FMMU
			// struct type afterwards.
			IBuilderStringRef tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_PHYSADDR, ETCConstants.ETC_NAME_SYNC_PHYSADDR);
			IBuilderValueType valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("8000");
			item.AddComponent("physicalAddress", PREFIX_STD_WORD, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_LENGTH, ETCConstants.ETC_NAME_SYNC_LENGTH);
			valueType = builder.CreateValueType(PREFIX_STD_UINT);
			valueType.SetDefaultValue("10");
			item.AddComponent("length", PREFIX_STD_UINT, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_FLAGTYPE, ETCConstants.ETC_NAME_SYNC_FLAGTYPE);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("flagtypedir", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_FLAGEVENT, ETCConstants.ETC_NAME_SYNC_FLAGEVENT);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("flagevent", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_FLAGCTRL, ETCConstants.ETC_NAME_SYNC_FLAGCTRL);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("flagctrl", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_PARAMETER_SYNC_RESERVED, ETCConstants.ETC_NAME_SYNC_TYPE);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("synctype", PREFIX_STD_BYTE, valueType, tsRef);

			//-------------------------------------------------------------------------
			//-------------------------------------------------------------------------
			//TFMMU 
			//-------------------------------------------------------------------------
			item = builder.AddStructType(ETCConstants.PREFIX_TFMMU);

			// The FMMU struct type has eight components with fixed defaults; its physstartadr
			// default of 3840 is the same value the first-output and first-input map parameters
			// use further down.
			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_GLOBSTARTADR, ETCConstants.ETC_NAME_MMU_GLOBSTARTADR);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("8000");
			item.AddComponent("globstartadr", PREFIX_STD_DWORD, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_LENGTH, ETCConstants.ETC_NAME_MMU_LENGTH);
			valueType = builder.CreateValueType(PREFIX_STD_UINT);
			valueType.SetDefaultValue("1");
			item.AddComponent("length", PREFIX_STD_UINT, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_STARTBIT, ETCConstants.ETC_NAME_MMU_STARTBIT);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("startbit", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_ENDBIT, ETCConstants.ETC_NAME_MMU_ENDBIT);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("3");
			item.AddComponent("endbit", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_PHYSSTARTADR, ETCConstants.ETC_NAME_MMU_PHYSSTARTADR);
			valueType = builder.CreateValueType(PREFIX_STD_UINT);
			valueType.SetDefaultValue("3840");
			item.AddComponent("physstartadr", PREFIX_STD_UINT, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_LOGICALSTARTBIT, ETCConstants.ETC_NAME_MMU_LOGICALSTARTBIT);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			item.AddComponent("logstartbit", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_ACCESS, ETCConstants.ETC_NAME_MMU_ACCESS);
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("2");
			item.AddComponent("access", PREFIX_STD_BYTE, valueType, tsRef);

			tsRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PREFX_ETC_PARAMETER_MMU_FLAGS, ETCConstants.ETC_NAME_MMU_FLAGS);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("0");
			item.AddComponent("flags", PREFIX_STD_DWORD, valueType, tsRef);


			//-------------------------------------------------------------------------
			// add device identifications
			//-------------------------------------------------------------------------
			string revisionNumber = "Revision=16#";
			// The revision string is put in as written with a 16# prefix, so it must already be
			// hex digits.
			revisionNumber += dev.sProductRevisionNo;
			// The revision goes in here as text with its 16# prefix; the numeric revision
			// parameter written further down parses the same string on its own.
			IBuilderDeviceIdentification id = builder.CreateDeviceIdentification(ETCConstants.SLAVE_TYPE, dev.GetDeviceIdString(), revisionNumber);

			//-------------------------------------------------------------------------
			// add device info
			//-------------------------------------------------------------------------
			IBuilderStringRef devName = builder.AddStringRef(ETCConstants.LANG_DE, "devicename", dev.sName);
			IBuilderStringRef insName = builder.AddStringRef(ETCConstants.LANG_DE, "instancename", dev.sInstanceName);
			// Only the file name of the source XML is used, without its directory, followed by the
			// device name; a file dir\Slaves.xml and device EL1 give "Ethercat Slave imported from
			// Slave XML: Slaves.xml Device: EL1".
			string typeDevDesc = "Ethercat Slave imported from Slave XML: ";
			typeDevDesc += Path.GetFileName(dev.sFileName);
			typeDevDesc += " Device: ";
			typeDevDesc += dev.sName;
			IBuilderStringRef typeDevDescription = builder.AddStringRef(ETCConstants.LANG_DE, "typedevicedescription", typeDevDesc);

			// Spaces are removed and each remaining non-alphanumeric character becomes "a", giving
			// a usable string id; "A-B Co" becomes "AaBCo".
			string vendorPrefix = dev.sVendorName.Replace(" ", "");
			vendorPrefix = Regex.Replace(vendorPrefix, "[^a-zA-Z0-9]", "a");


			// The vendor string ref id is the cleaned vendor name, while its text keeps the
			// original spelling.
			IBuilderStringRef vendorName = builder.AddStringRef(ETCConstants.LANG_DE, vendorPrefix, dev.sVendorName);
			// The device name, the type description, the vendor and the instance name are the only
			// strings passed; the other slots get an empty string or null.
			IBuilderDeviceInfo devInfo = builder.CreateDeviceInfo(devName, typeDevDescription, vendorName, "", null, null, insName);

			//-------------------------------------------------------------------------
			// create device description
			//-------------------------------------------------------------------------
			IBuilderDevice2 ethercat = builder.CreateDevice2(dev.bHide, id, devInfo);

			//-------------------------------------------------------------------------
			// create slot adapter
			//-------------------------------------------------------------------------
			IBuilderSlotAdapter slot = ethercat.CreateSlotAdapter(1, false);

			//-------------------------------------------------------------------------
			// add connectors
			//-------------------------------------------------------------------------
			IBuilderConnector2 connector = null;


			// A physics string starting with Y gets a child connector on the common interface; if
			// it also contains K, a parent connector for up to 255 modules is added.
			if (dev.sdevicePhys.ToUpperInvariant().StartsWith("Y"))
			{
				// The child connector takes id 1 and the slot adapter made above; the slot
				// connector numbering further down counts on this id.
				connector = ethercat.AddConnector(ETCConstants.SLAVE_TYPE, INTERFACE_COMMON_ETHC, slot) as IBuilderConnector2;
				connector.SetConnectorRole(ConnectorRole.Child);
				connector.SetExplicit(false);
				connector.SetHostPath(-1);
				connector.SetConnectorId(1);

				if (dev.sdevicePhys.ToUpperInvariant().Contains("K"))
				{
					// A variable adapter allows up to 255 module instances on connector 2, which
					// has host path 1, the id of the child connector above.
					IBuilderVarAdapter vslot = ethercat.CreateVarAdapter();
					vslot.SetMax(255);
					IBuilderConnector2 connector2 = ethercat.AddConnector(ETCConstants.SLAVE_TYPE, INTERFACE_COMMON_ETHC_MODULE, vslot) as IBuilderConnector2;
					connector2.SetConnectorRole(ConnectorRole.Parent);
					connector2.SetExplicit(false);
					connector2.SetConnectorId(2);
					connector2.SetHostPath(1);
				}
			}

			// Physics starting with K makes the device itself a module on the module interface;
			// the Y and K starts exclude each other.
			if (dev.sdevicePhys.ToUpperInvariant().StartsWith("K"))
			{
				// A K device plugs into INTERFACE_COMMON_ETHC_MODULE, the same interface the
				// parent connector of a Y-and-K device offers, so such a device can sit below one
				// of those.
				connector = ethercat.AddConnector(ETCConstants.SLAVE_TYPE, INTERFACE_COMMON_ETHC_MODULE, slot) as IBuilderConnector2;
				connector.SetConnectorRole(ConnectorRole.Child);
				connector.SetExplicit(false);
				connector.SetHostPath(-1);
				connector.SetConnectorId(1);
			}

			// Devices whose physics starts with neither Y nor K get no connector and no
			// description is written to the stream.
			if (connector == null)
				return;

			// Slot info adds one parent connector per slot; devices without slots keep only the
			// connectors added above.
			if (dev.liSlotInfo.Count > 0)
			{
				// Id 1 is the child connector and, when present, id 2 is the K parent connector,
				// so slot connectors start after the last id already taken.
				int connectorId = (dev.sdevicePhys.ToUpperInvariant().StartsWith("Y") && dev.sdevicePhys.ToUpperInvariant().Contains("K")) ? 3 : 2;

				// One interface name string, in LANG_E, is shared by every slot connector.
				IBuilderStringRef ifName = builder.AddStringRef(ETCConstants.LANG_E, "EtherCATModule", "Module");
				foreach(ETCSlot slotInfo in dev.liSlotInfo)
				{
					// Each slot has its own variable adapter, with the slot's uiMaxInstances cast
					// to int as the maximum.
					IBuilderVarAdapter vslot = ethercat.CreateVarAdapter();
					vslot.SetMax((int)slotInfo.uiMaxInstances);

					string ifconnector = INTERFACE_ETHC;

					// The device id goes into the interface name so that only this device's own
					// modules fit its slots.
					ifconnector += "_" + dev.sID + "_Module_";
					IBuilderConnector2 ccon = null;
					// Slot connectors use MODULE_TYPE_PARENT as their type, not SLAVE_TYPE like
					// the device's own connector.
					ccon = ethercat.AddConnector(ETCConstants.MODULE_TYPE_PARENT, ifconnector, vslot) as IBuilderConnector2;
					// Additional interfaces are only added when the connector implements
					// IBuilderConnector4; otherwise the slot offers just its base interface and
					// the listed module classes add nothing.
					if (ccon is IBuilderConnector4)
					{
						foreach (ETCModuleClass mclass in slotInfo.liClasses)
						{
							// Each module class adds an extra interface named from the slot prefix
							// plus the class, so modules of any listed class can be plugged in.
							string aicon = ifconnector + mclass.stClass;
							((ccon as IBuilderConnector4) as IBuilderConnector3).AddAdditionalInterface(aicon);
						}
					}
					// Every slot connector has host path 1, the id of the child connector.
					ccon.SetConnectorRole(ConnectorRole.Parent);
					ccon.SetExplicit(false);
					ccon.SetHostPath(1);
					// connectorId rises by one per slot, so a Y device without K and two slots
					// gets slot connector ids 2 and 3.
					ccon.SetConnectorId(connectorId);
					ccon.SetInterfaceName(ifName);

					if (ccon is IBuilderConnector4)
					{
						(ccon as IBuilderConnector4).SetHideInStatusPage(true);
					}
					connectorId++;
				}
			}

			// The early return means connector is set here, so the driver info and the EtherCAT
			// interface name always go onto the device's own connector, whether the Y or the K
			// branch created it.
			if (connector != null)
			{
				((IBuilderExtendedDriverInfo3)connector.SetExtendedDriverInfo(false))
					.AddRequiredLib("IODrvEtherCAT", "3S - Smart Software Solutions GmbH", "3.1.2.0", "IODrvEtherCAT", "IODrvEtherCAT")
					.AddFBInstance("ETCSlave", "$(DeviceName)")
					.SetInitialize("Initialize");

				IBuilderStringRef ifName = builder.AddStringRef(ETCConstants.LANG_DE, "EtherCAT", "EtherCAT");

				connector.SetInterfaceName(ifName);
			}

			// The general section takes the identity, check, timeout, bootstrap, mailbox flag and
			// watchdog parameters now, and the process-data map counts at the end, once the
			// channels have been counted.
			IBuilderStringRef additionalParam = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_GENERAL, ETCConstants.ETC_PARAMETERSECTION_GENERAL);
			IBuilderParameterSection paramSection = connector.AddParameterSection(additionalParam);

			// The identity parameter defaults to 4; the parameters below follow the same pattern
			// of string ref, value type with default, AddParameter with a constant id, then
			// download on and functional off.
			IBuilderStringRef ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_IDENTITYPARA, ETCConstants.ETC_NAME_IDENTITYPARA);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("4");
			IBuilderParameter pID = paramSection.AddParameter((int)ETCConstants.ETC_IDENTITYPARA, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_VENDORIDSLAVE, ETCConstants.ETC_NAME_VENDORIDSLAVE);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			ulong iId;
			// A failed hex parse leaves the id at 0; the decimal result is stored, e.g. "1A" gives
			// "26".
			ulong.TryParse(dev.sID, NumberStyles.HexNumber, null, out iId);
			valueType.SetDefaultValue(Convert.ToString(iId));
			pID = paramSection.AddParameter((int)ETCConstants.ETC_VENDORIDSLAVE, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			// The product code gets the same hex-to-decimal conversion as the vendor id, with 0
			// when parsing fails.
			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PRODUCTCODESLAVE, ETCConstants.ETC_NAME_PRODUCTCODESLAVE);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			ulong iCo;
			ulong.TryParse(dev.sProductCode, NumberStyles.HexNumber, null, out iCo);
			valueType.SetDefaultValue(Convert.ToString(iCo));
			// A null product code gets a fresh "0" value, which matches what the failed parse had
			// already produced.
			if (dev.sProductCode == null)
			{
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("0");
			}

			// valueTypeBoolF is the default of the product code check and valueTypeBoolT the
			// default of the vendor id check, as the two AddParameter calls further down show.
			IBuilderValueType valueTypeBoolF = builder.CreateValueType(PREFIX_STD_BOOL);
			IBuilderValueType valueTypeBoolT = builder.CreateValueType(PREFIX_STD_BOOL);

			// Without product check both check flags are FALSE; an invisible device then also gets
			// product code 0.
			if (dev.bCheckProductCode == false)
			{
				if (dev.bInvisible)
				{
					valueType = builder.CreateValueType(PREFIX_STD_DWORD);
					valueType.SetDefaultValue("0");
				}
				valueTypeBoolF.SetDefaultValue("FALSE");
				valueTypeBoolT.SetDefaultValue("FALSE");
			}
			else
			{
				// With checking on, vendor id is always checked, and the product code only if
				// bNoProductCheck is false.
				if (dev.bNoProductCheck)
				{
					valueTypeBoolF.SetDefaultValue("FALSE");
				}
				else
				{
					valueTypeBoolF.SetDefaultValue("TRUE");
				}
				valueTypeBoolT.SetDefaultValue("TRUE");
			}

			// valueType is whichever product code value came out of the branches above: the parsed
			// code, or a fresh 0.
			pID = paramSection.AddParameter((int)ETCConstants.ETC_PRODUCTCODESLAVE, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			IBuilderStringRef pCheckRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PRODUCTCODECHECK, ETCConstants.ETC_NAME_PRODUCTCODECHECK);
			// The product check takes valueTypeBoolF; the vendor check below takes valueTypeBoolT.
			IBuilderParameter pCheck = paramSection.AddParameter((int)ETCConstants.ETC_CHECKPRODUCTID, PREFIX_STD_BOOL, pCheckRef, valueTypeBoolF);
			pCheck.SetAttributeDownload(true);
			pCheck.SetAttributeFunctional(false);
			pCheck.AddCustomType("");
			pCheck.SetDescription(pCheckRef);

			pCheckRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_VENDORCODECHECK, ETCConstants.ETC_NAME_VENDORCODECHECK);
			pCheck = paramSection.AddParameter((int)ETCConstants.ETC_CHECKVENDORID, PREFIX_STD_BOOL, pCheckRef, valueTypeBoolT);
			pCheck.SetAttributeDownload(true);
			pCheck.SetAttributeFunctional(false);
			pCheck.AddCustomType("");
			pCheck.SetDescription(pCheckRef);


			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_REVNUMBEROFSLAVE, ETCConstants.ETC_NAME_REVNUMBEROFSLAVE);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			int iRev;
			// The revision is parsed as a signed int, so hex values above 7FFFFFFF fail and give
			// 0.
			int.TryParse(dev.sProductRevisionNo, NumberStyles.HexNumber, null, out iRev);
			valueType.SetDefaultValue(Convert.ToString(iRev));
			pID = paramSection.AddParameter((int)ETCConstants.ETC_REVNUMBEROFSLAVE, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			// The serial number is parsed as hex into a signed int: eight digits with the top bit
			// set give a negative number, e.g. FFFFFFFF gives -1, and more digits or non-hex text
			// give 0.
			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SERIALOFSLAVE, ETCConstants.ETC_NAME_SERIALOFSLAVE);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			int iSerial;
			int.TryParse(dev.sSerialNo, NumberStyles.HexNumber, null, out iSerial);
			valueType.SetDefaultValue(Convert.ToString(iSerial));
			pID = paramSection.AddParameter((int)ETCConstants.ETC_SERIALOFSLAVE, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			// The physical and auto-increment address parameters always start at 0.
			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PHYSADRPARAADR, ETCConstants.ETC_NAME_PHYSADRPARAADR);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("0");
			pID = paramSection.AddParameter((int)ETCConstants.ETC_PHYSADRPARAADR, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_AUTOINCPARAADR, ETCConstants.ETC_NAME_AUTOINCPARAADR);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("0");
			pID = paramSection.AddParameter((int)ETCConstants.ETC_AUTOINCPARAADR, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(ir);

			// The five timeout parameters take their defaults from the device's own timeout fields
			// and, unlike the parameters above, leave the functional attribute and custom type
			// unset.
			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PREOPTIMEOUT, ETCConstants.ETC_NAME_PREOPTIMEOUT);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.uiPreOpTimeout.ToString());
			// The PreOp timeout goes to id ETC_INITPREOPTIMEOUT; the SafeOp timeout below uses
			// ETC_PREOPOPTIMEOUT and the mailbox timeout ETC_SDOTIMEOUT.
			pID = paramSection.AddParameter((int)ETCConstants.ETC_INITPREOPTIMEOUT, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SAFEOPTIMEOUT, ETCConstants.ETC_NAME_SAFEOPTIMEOUT);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.uiSafeOpTimeout.ToString());
			pID = paramSection.AddParameter((int)ETCConstants.ETC_PREOPOPTIMEOUT, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MAILBOXTIMEOUT, ETCConstants.ETC_NAME_MAILBOXTIMEOUT);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.uiMailboxTimeout.ToString());
			pID = paramSection.AddParameter((int)ETCConstants.ETC_SDOTIMEOUT, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_BACKTOINITTIMEOUT, ETCConstants.ETC_NAME_BACKTOINITTIMEOUT);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.uiBackToInitTimeout.ToString());
			pID = paramSection.AddParameter((int)ETCConstants.ETC_BACKTOINITTIMEOUT, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetDescription(ir);

			ir = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_BACKTOSAFEOPTIMEOUT, ETCConstants.ETC_NAME_BACKTOSAFEOPTIMEOUT);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.uiBackToSafeopTimeout.ToString());
			pID = paramSection.AddParameter((int)ETCConstants.ETC_BACKTOSAFEOPTIMEOUT, PREFIX_STD_DWORD, ir, valueType);
			pID.SetAttributeDownload(true);
			pID.SetDescription(ir);

			// The bootstrap parameter only exists when the import holds bootstrap bytes; its array
			// type and its value are built from the same array.
			if (dev.uiEepromBootstrap != null)
			{
				// Array bound is length minus one, so 3 bootstrap bytes give ARRAY[0..2]; an empty
				// array would give [0..-1].
				string type = String.Format("std:ARRAY[0..{0}] OF BYTE", dev.uiEepromBootstrap.Length - 1);
				IBuilderStringRef pNamRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_BOOTSTRAP, ETCConstants.ETC_NAME_BOOTSTRAP);
				valueType = builder.CreateValueType(type);
				// Items are joined with commas, so bytes 1, 10 and 255 give [16#1,16#A,16#FF].
				string pVal = string.Empty;
				for (int i = 0; i < dev.uiEepromBootstrap.Length; i++)
				{
					if (pVal.Length > 0)
					{
						pVal += ",";
					}

					// Bytes are written as IEC hex literals without padding, e.g. 10 becomes 16#A.
					pVal += "16#" + dev.uiEepromBootstrap[i].ToString("X");
				}

				pVal = "[" + pVal + "]";
				valueType.SetDefaultValue(pVal);
				// The parameter's type is the generated ARRAY string, so the declared length
				// always matches the number of items in the literal.
				pID = paramSection.AddParameter((int)ETCConstants.ETC_EEPROMBOOTSTRAP, type, pNamRef, valueType);
				pID.SetAttributeDownload(true);
				pID.SetDescription(pNamRef);
			}

			// Only the first mailbox entry is read; further entries in dev.mlbx are not used by
			// this method.
			if (dev.mlbx.Count > 0)
			{
				MLBX mlbx = (MLBX)dev.mlbx[0];

				// PDO assign, PDO config and complete access each become one bool parameter in the
				// general section.
				pCheckRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDOASSIGN, ETCConstants.ETC_DESCR_PDOASSIGN);
				valueType = builder.CreateValueType(PREFIX_STD_BOOL);

				if (mlbx.sPdoAssign != null)
				{
					// A flag counts as set only for "1" or any casing of "true"; every other value
					// and null give FALSE.
					if ((mlbx.sPdoAssign == "1") || (mlbx.sPdoAssign.ToUpperInvariant() == "TRUE"))
					{
						valueType.SetDefaultValue("TRUE");
					}
					else
					{
						valueType.SetDefaultValue("FALSE");
					}
				}
				else
				{
					valueType.SetDefaultValue("FALSE");
				}

				pCheck = paramSection.AddParameter((int)ETCConstants.ETC_PDOASSIGN, PREFIX_STD_BOOL, pCheckRef, valueType);
				pCheck.SetAttributeDownload(true);
				pCheck.SetAttributeFunctional(false);
				pCheck.AddCustomType("");
				pCheck.SetDescription(pCheckRef);

				pCheckRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDOCONFIG, ETCConstants.ETC_DESCR_PDOCONFIG);
				valueType = builder.CreateValueType(PREFIX_STD_BOOL);
				if (mlbx.sPdoConfig != null)
				{
					if ((mlbx.sPdoConfig == "1") || (mlbx.sPdoConfig.ToUpperInvariant() == "TRUE"))
					{
						valueType.SetDefaultValue("TRUE");
					}
					else
					{
						valueType.SetDefaultValue("FALSE");
					}
				}
				else
				{
					valueType.SetDefaultValue("FALSE");
				}

				pCheck = paramSection.AddParameter((int)ETCConstants.ETC_PDOCONFIG, PREFIX_STD_BOOL, pCheckRef, valueType);
				pCheck.SetAttributeDownload(true);
				pCheck.SetAttributeFunctional(false);
				pCheck.AddCustomType("");
				pCheck.SetDescription(pCheckRef);

				pCheckRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_COMPLETEACCESS, ETCConstants.ETC_DESCR_COMPLETEACCESS);
				valueType = builder.CreateValueType(PREFIX_STD_BOOL);
				if (mlbx.sCompleteAccess != null)
				{
					if ((mlbx.sCompleteAccess == "1") || (mlbx.sCompleteAccess.ToUpperInvariant() == "TRUE"))
					{
						valueType.SetDefaultValue("TRUE");
					}
					else
					{
						valueType.SetDefaultValue("FALSE");
					}
				}
				else
				{
					valueType.SetDefaultValue("FALSE");
				}
				pCheck = paramSection.AddParameter((int)ETCConstants.ETC_COMPLETEACCESS, PREFIX_STD_BOOL, pCheckRef, valueType);
				pCheck.SetAttributeDownload(true);
				pCheck.SetAttributeFunctional(false);
				pCheck.AddCustomType("");
				pCheck.SetDescription(pCheckRef);
			}

			// Only the first watchdog entry is read.
			if (dev.watchdog.Count > 0)
			{
				WATCHDOG watchdog = (WATCHDOG)dev.watchdog[0];

				// Each watchdog register is added only if the import holds a non-empty value,
				// which is passed on as text.
				if ((watchdog.stReg0400 != null) && (watchdog.stReg0400 != String.Empty))
				{
					IBuilderStringRef wRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_WATCHDOG_REG0400, ETCConstants.ETC_NAME_WATCHDOG_REG0400);
					valueType = builder.CreateValueType(PREFIX_STD_WORD);
					// The register text is passed on as the WORD default unchanged, with no
					// parsing or range check here.
					valueType.SetDefaultValue(watchdog.stReg0400);
					IBuilderParameter pWatchdog = paramSection.AddParameter((int)ETCConstants.ETC_WATCHDOG_REG0400, PREFIX_STD_WORD, wRef, valueType);
					pWatchdog.SetAttributeDownload(true);
					pWatchdog.SetAttributeFunctional(false);
					pWatchdog.AddCustomType("");
					pWatchdog.SetDescription(wRef);
				}

				if ((watchdog.stReg0410 != null) && (watchdog.stReg0410 != String.Empty))
				{
					IBuilderStringRef wRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_WATCHDOG_REG0410, ETCConstants.ETC_NAME_WATCHDOG_REG0410);
					valueType = builder.CreateValueType(PREFIX_STD_WORD);
					valueType.SetDefaultValue(watchdog.stReg0410);
					IBuilderParameter pWatchdog = paramSection.AddParameter((int)ETCConstants.ETC_WATCHDOG_REG0410, PREFIX_STD_WORD, wRef, valueType);
					pWatchdog.SetAttributeDownload(true);
					pWatchdog.SetAttributeFunctional(false);
					pWatchdog.AddCustomType("");
					pWatchdog.SetDescription(wRef);
				}

				if ((watchdog.stReg0420 != null) && (watchdog.stReg0420 != String.Empty))
				{
					IBuilderStringRef wRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_WATCHDOG_REG0420, ETCConstants.ETC_NAME_WATCHDOG_REG0420);
					valueType = builder.CreateValueType(PREFIX_STD_WORD);
					valueType.SetDefaultValue(watchdog.stReg0420);
					IBuilderParameter pWatchdog = paramSection.AddParameter((int)ETCConstants.ETC_WATCHDOG_REG0420, PREFIX_STD_WORD, wRef, valueType);
					pWatchdog.SetAttributeDownload(true);
					pWatchdog.SetAttributeFunctional(false);
					pWatchdog.AddCustomType("");
					pWatchdog.SetDescription(wRef);
				}
			}

			//-------------------------------------------------------------------------
			// dc params
			//-------------------------------------------------------------------------
			IBuilderStringRef dc = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_DC, ETCConstants.ETC_PARAMETERSECTION_DC);
			// The distributed-clock parameters get fixed defaults, both cycle times 0 and every
			// enable off, whatever DC data the device has.
			IBuilderParameterSection psdc = connector.AddParameterSection(dc);

			IBuilderStringRef pSdcRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_DC_SYNC0CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC0CYCLETIME);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("0");
			IBuilderParameter pSdc = psdc.AddParameter((int)ETCConstants.ETC_DC_SYNC0CYCLETIME, PREFIX_STD_DWORD, pSdcRef, valueType);
			pSdc.SetAttributeDownload(true);
			pSdc.SetAttributeFunctional(false);
			pSdc.AddCustomType("");
			pSdc.SetDescription(pSdcRef);

			pSdcRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_DC_ENABLE, ETCConstants.ETC_NAME_DC_ENABLE);
			valueType = builder.CreateValueType(PREFIX_STD_BOOL);
			// The bool defaults in this section are written as 0 rather than FALSE.
			valueType.SetDefaultValue("0");
			pSdc = psdc.AddParameter((int)ETCConstants.ETC_DC_ENABLE, PREFIX_STD_BOOL, pSdcRef, valueType);
			pSdc.SetAttributeDownload(true);
			pSdc.SetAttributeFunctional(false);
			pSdc.AddCustomType("");
			pSdc.SetDescription(pSdcRef);

			pSdcRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_DC_ENABLE_SYNC0, ETCConstants.ETC_NAME_DC_SYNC0_ENABLE);
			valueType = builder.CreateValueType(PREFIX_STD_BOOL);
			valueType.SetDefaultValue("0");
			pSdc = psdc.AddParameter((int)ETCConstants.ETC_ENABLE_SYNC0, PREFIX_STD_BOOL, pSdcRef, valueType);
			pSdc.SetAttributeDownload(true);
			pSdc.SetAttributeFunctional(false);
			pSdc.AddCustomType("");
			pSdc.SetDescription(pSdcRef);

			pSdcRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_DC_ENABLE_SYNC1, ETCConstants.ETC_NAME_DC_SYNC1_ENABLE);
			valueType = builder.CreateValueType(PREFIX_STD_BOOL);
			valueType.SetDefaultValue("0");
			pSdc = psdc.AddParameter((int)ETCConstants.ETC_ENABLE_SYNC1, PREFIX_STD_BOOL, pSdcRef, valueType);
			pSdc.SetAttributeDownload(true);
			pSdc.SetAttributeFunctional(false);
			pSdc.AddCustomType("");
			pSdc.SetDescription(pSdcRef);

			pSdcRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_DC_SYNC1CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC1CYCLETIME);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue("0");
			pSdc = psdc.AddParameter((int)ETCConstants.ETC_DC_SYNC1CYCLETIME, PREFIX_STD_DWORD, pSdcRef, valueType);
			pSdc.SetAttributeDownload(true);
			pSdc.SetAttributeFunctional(false);
			pSdc.AddCustomType("");
			pSdc.SetDescription(pSdcRef);

			//-------------------------------------------------------------------------


			builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_ENTRY, ETCConstants.ETC_PARAMETER_PDO_ENTRY);



			// Each component name below doubles as its string ref id, and no component gets a
			// default value.
			IBuilderStringRef entryIndex = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_INDEX, ETCConstants.ETC_PARAMETER_ENTRY_INDEX);
			IBuilderStringRef entrySubIndex = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX);
			IBuilderStringRef entrySize = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_SIZE, ETCConstants.ETC_PARAMETER_ENTRY_SIZE);
			IBuilderStringRef offset = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, ETCConstants.ETC_PARAMETER_ENTRY_OFFSET);

			IBuilderStringRef entryName = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_NAME, ETCConstants.ETC_PARAMETER_ENTRY_NAME);
			IBuilderStringRef datatype = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE);
			IBuilderStringRef defstr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT);
			IBuilderStringRef entryComment = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, ETCConstants.ETC_PARAMETER_ENTRY_COMMENT);


			// pdo_entry holds the numeric index, subindex, size and offset of one PDO entry;
			// pdo_info holds its name, data type, default and comment as strings.
			IBuilderStructType pdo_entry = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_ENTRY);
			IBuilderStructType pdo_info = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_INFO);


			pdo_entry.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_INDEX, PREFIX_STD_UINT, null, entryIndex).SetDescription(entryIndex);
			pdo_entry.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, PREFIX_STD_UINT, null, entrySubIndex).SetDescription(entrySubIndex);
			pdo_entry.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_SIZE, PREFIX_STD_UINT, null, entrySize).SetDescription(entrySize);
			pdo_entry.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, PREFIX_STD_UINT, null, offset).SetDescription(offset);

			pdo_info.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_NAME, PREFIX_STD_STRING, null, entryName).SetDescription(entryName);
			pdo_info.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, PREFIX_STD_STRING, null, datatype).SetDescription(datatype);
			pdo_info.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, PREFIX_STD_STRING, null, defstr).SetDescription(defstr);
			pdo_info.AddComponent(ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, PREFIX_STD_STRING, null, entryComment).SetDescription(entryComment);


			// pdo_type labels each PDO's header parameter in both the RX and the TX loops.
			IBuilderStringRef pdo_type = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);

			builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_ENTRY, ETCConstants.ETC_PARAMETER_PDO_ENTRY);
			IBuilderStringRef pdo_exclude = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_EXCLUDE, ETCConstants.ETC_PARAMETER_PDO_EXCLUDE);
			IBuilderStringRef pdo_exclude_c = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES);
			IBuilderStringRef pdo_entr_c = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES);
			IBuilderStringRef pdo_index = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_INDEX, ETCConstants.ETC_PARAMETER_PDO_INDEX);
			IBuilderStringRef pdo_name = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_NAME, ETCConstants.ETC_PARAMETER_PDO_NAME);
			IBuilderStringRef pdo_fixed = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_FIXED, ETCConstants.ETC_PARAMETER_PDO_FIXED);
			IBuilderStringRef pdo_mand = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_MANDATORY, ETCConstants.ETC_PARAMETER_PDO_MANDATORY);
			IBuilderStringRef pdo_virt = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, ETCConstants.ETC_PARAMETER_PDO_VIRTUAL);
			IBuilderStringRef pdo_sm = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_SM, ETCConstants.ETC_PARAMETER_PDO_SM);
			IBuilderStringRef pdo_su = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PDO_SU, ETCConstants.ETC_PARAMETER_PDO_SU);

			// The RXTX struct type describes one PDO header: exclude and entry counts, index, the
			// three flags, sync manager, sync unit and name.
			IBuilderStructType rxtxType = builder.AddStructType(ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, PREFIX_STD_INT, null, pdo_exclude_c);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, PREFIX_STD_INT, null, pdo_entr_c);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_INDEX, PREFIX_STD_UINT, null, pdo_index);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_FIXED, PREFIX_STD_BOOL, null, pdo_fixed);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, PREFIX_STD_BOOL, null, pdo_mand);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, PREFIX_STD_BOOL, null, pdo_virt);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_SM, PREFIX_STD_INT, null, pdo_sm);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_SU, PREFIX_STD_INT, null, pdo_su);
			rxtxType.AddComponent(ETCConstants.ETC_PARAMETER_PDO_NAME, PREFIX_STD_STRING, null, pdo_name);

			// pdo_entrie and pdo_infoentrie are the running base ids of the current PDO block;
			// with base B, the header is B, the exclude array B plus 1 and the entries B plus 2, B
			// plus 3 and so on, with info ids offset the same way from the info base.
			uint pdo_entrie = ETCConstants.ETC_RXPDO_ENTRIES;
			uint pdo_infoentrie = ETCConstants.ETC_RXPDO_INFOENTRIES;

			IBuilderStringRef pdoRxRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_RX, ETCConstants.ETC_PARAMETERSECTION_RX);
			IBuilderParameterSection pdoRxPara = connector.AddParameterSection(pdoRxRef);


			// The RX count is taken from dev.nNumberofRxPDOs, not recounted from dev.rxpdo.
			IBuilderStringRef persize = builder.AddStringRef(ETCConstants.LANG_DE, @"Parameter_NumberOfRx", "Number of RxPDOs of the Slave");
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.nNumberofRxPDOs.ToString());
			IBuilderParameter pPDO = pdoRxPara.AddParameter((int)ETCConstants.ETC_NORXPDO, PREFIX_STD_DWORD, persize, valueType);
			pPDO.SetAttributeDownload(true);
			pPDO.SetAttributeFunctional(false);
			pPDO.AddCustomType("");
			pPDO.SetDescription(persize);

			// rxcount numbers the per-PDO sections from 1, so the third PDO's section id is
			// ETC_PARAMETERSECTION_RX followed by 3.
			int rxcount = 1;
			foreach (RXTXPDO rxpdo in dev.rxpdo)
			{
				IBuilderStringRef pdoRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_RX + rxcount.ToString(), ETCConstants.ETC_PARAMETERSECTION_RX + rxcount.ToString());
				IBuilderParameterSection pdoPara = pdoRxPara.AddParameterSection(pdoRef);

				rxcount++;

				string arraydef = null;
				int exlcount = 0;
				// iExcludeCount sets how many items of rxpdo.Exclude are read, so the array has to
				// hold at least that many.
				exlcount = rxpdo.iExcludeCount;
				if (exlcount > 0)
				{
					// The exclude array is only built when excludes exist; its id is base plus
					// one, which entries skip.
					arraydef = StdTypes.BuildArrayType(BaseTypes.UInt, exlcount);
					valueType = builder.CreateValueType(arraydef);

					// The excludes become an array literal, so the values 1, 2 and 3 give [1,2,3].
					StringBuilder sb = new StringBuilder();
					sb.Append("[");
					for (int i = 0; i < exlcount; i++)
					{
						sb.Append(Convert.ToString(rxpdo.Exclude[i]));
						if (exlcount > (i + 1))
						{
							sb.Append(",");
						}
					}
					sb.Append("]");
					valueType.SetDefaultValue(sb.ToString());
					// The exclude array is kept offline read-write and is not downloaded.
					pPDO = pdoPara.AddParameter((int)pdo_entrie + 1, arraydef, pdo_exclude, valueType);
					pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
					pPDO.SetAttributeDownload(false);
				}

				// c numbers the entries from 1, both for the fallback string ids and for the
				// parameter ids.
				int c = 1;
				foreach (XMLPDOENTRY pdoentry in rxpdo.Entry)
				{
					IBuilderStringRef pdoptr;

					if (pdoentry.sName != null)
					{
						// BuildIecIdentifier turns the name into the string ref id, while the
						// displayed text keeps the original name.
						string iecId = pdoentry.sName;
						iecId = BuildIecIdentifier(iecId);
						// A name that reduces to only an underscore gets a direction and position
						// suffix, so several such entries do not share one string id.
						if (iecId == "_")
						{
							iecId = iecId + "RX" + c.ToString();
						}

						pdoptr = builder.AddStringRef(ETCConstants.LANG_DE, iecId, pdoentry.sName);
					}
					else
					{
						// Unnamed entries use the PDO entry constant plus RX and c as their id, so
						// the second entry, if unnamed, gets the constant followed by RX2.
						string refstr = ETCConstants.ETC_PARAMETER_PDO_ENTRY;
						string refident = refstr + "RX" + c.ToString();
						pdoptr = builder.AddStringRef(ETCConstants.LANG_DE, refident, refstr);
					}

					// In the RX loop the section is added without a guard, so an identifier
					// rejected here ends the whole conversion with an exception.
					IBuilderParameterSection myparaSection = pdoPara.AddParameterSection(pdoptr);

					// The entry value fills the four pdo_entry components with the entry's index,
					// subindex, size and offset texts as imported, without parsing.
					valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_ENTRY);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_INDEX, pdoentry.sIndex);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, pdoentry.sSubIndex);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SIZE, pdoentry.sSize);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, pdoentry.sOffs);
					// Entry ids are the PDO base plus c plus one, leaving base for the PDO header
					// and base plus one for the exclude array.
					pPDO = myparaSection.AddParameter((int)pdo_entrie + c + 1, ETCConstants.ETC_PARAMETER_PDO_ENTRY, pdoptr, valueType);
					pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
					pPDO.SetAttributeDownload(true);

					// Each text is wrapped in single quotes to form a STRING literal; a null field
					// gives '' because concatenating null adds nothing.
					valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_INFO);

					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_NAME, "'" + pdoentry.sName + "'");
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, "'" + pdoentry.sDataType + "'");
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, "'" + pdoentry.sDefault + "'");
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, "'" + pdoentry.sComment + "'");
					// Info ids use the info base with the same c offset, so the value and info
					// parameters of an entry stay paired by position.
					pPDO = myparaSection.AddParameter((int)pdo_infoentrie + c + 1, ETCConstants.ETC_PARAMETER_PDO_INFO, pdoptr, valueType);
					pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
					pPDO.SetAttributeDownload(false);

					// When the low 16 bits of c reach 0xFE, c jumps to the next 64K block, so the
					// following ids restart at block base plus one after the increment. Example: c
					// = 254 becomes 65536, then 65537.
					if ((c & 0xffff) == 0x00fe)
					{
						// The mask keeps bits 8 to 23 only; with c below 256 this is zero, so c
						// becomes exactly 65536.
						c = (c & 0xffff00) + 65536;
					}
		

					c++;
				}

				// The PDO header is added after its entries but takes the block base id itself.
				valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, System.Convert.ToString(rxpdo.iExcludeCount));
				// The entry count in the header is iPdoEntryCount from the import, not the number
				// of entries added by the loop above.
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, System.Convert.ToString(rxpdo.iPdoEntryCount));
				string res16para = "16#";
				// The index is written as lowercase hex with a 16# prefix, so 0x1A0F gives
				// 16#1a0f.
				res16para += string.Format("{0:x}", rxpdo.uiIndex);
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_INDEX, res16para);
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NAME, "'" + rxpdo.sName + "'");
				// The bool flags go in as True or False, as Convert.ToString writes them.
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_FIXED, Convert.ToString(rxpdo.bFixed));
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, Convert.ToString(rxpdo.bMandatory));
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, Convert.ToString(rxpdo.bVirtual));
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SM, Convert.ToString(rxpdo.iSm));
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SU, Convert.ToString(rxpdo.iSu));

				pPDO = pdoPara.AddParameter((int)pdo_entrie, Evsatro.CYTATRO.ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, pdo_type, valueType);
				pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pPDO.SetAttributeDownload(true);

				// Each PDO gets its own id block; entry count plus the skip at 0xFE must fit
				// within the increment or ids of neighbouring PDOs collide.
				pdo_entrie += ETCConstants.ETX_RXPDO_INCREMENT;
				pdo_infoentrie += ETCConstants.ETX_RXPDO_INCREMENT;
			}



			// The TX block repeats the RX layout with the TX bases, the Tx count and dev.txpdo;
			// struct types and id offsets are the same.
			pdo_entrie = ETCConstants.ETC_TXPDO_ENTRIES;
			pdo_infoentrie = ETCConstants.ETC_TXPDO_INFOENTRIES;

			IBuilderStringRef pdoTxRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_TX, ETCConstants.ETC_PARAMETERSECTION_TX);
			IBuilderParameterSection pdoTxPara = connector.AddParameterSection(pdoTxRef);


			IBuilderStringRef perSize = builder.AddStringRef(ETCConstants.LANG_DE, @"Parameter_NumberOfTx", "Number of TxPDOs of the Slave");
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.nNumberofTxPDOs.ToString());
			IBuilderParameter pPDOS = pdoTxPara.AddParameter((int)ETCConstants.ETC_NOTXPDO, PREFIX_STD_DWORD, perSize, valueType);
			pPDOS.SetAttributeDownload(true);
			pPDOS.SetAttributeFunctional(false);
			pPDOS.AddCustomType("");
			pPDOS.SetDescription(perSize);

			// txcount numbers the TX sections from 1, like rxcount.
			int txcount = 1;
			foreach (RXTXPDO txpdo in dev.txpdo)
			{
				IBuilderStringRef pdoRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_TX + txcount.ToString(), ETCConstants.ETC_PARAMETERSECTION_TX + txcount.ToString());
				IBuilderParameterSection pdoPara = pdoTxPara.AddParameterSection(pdoRef);

				txcount++;

				string arraydef = null;
				int exlcount = 0;
				exlcount = txpdo.iExcludeCount;
				if (exlcount > 0)
				{
					arraydef = StdTypes.BuildArrayType(BaseTypes.UInt, exlcount);
					valueType = builder.CreateValueType(arraydef);

					StringBuilder sb = new StringBuilder();
					sb.Append("[");
					for (int i = 0; i < exlcount; i++)
					{
						sb.Append(Convert.ToString(txpdo.Exclude[i]));
						if (exlcount > (i + 1))
						{
							sb.Append(",");
						}
					}
					sb.Append("]");
					valueType.SetDefaultValue(sb.ToString());
					pPDO = pdoPara.AddParameter((int)pdo_entrie + 1, arraydef, pdo_exclude, valueType);
					pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
					pPDO.SetAttributeDownload(false);
				}

				int c = 1;
				foreach (XMLPDOENTRY pdoentry in txpdo.Entry)
				{
					IBuilderStringRef pdoptr;
					IBuilderParameterSection myparaSection;

					if (pdoentry.sName != null)
					{
						string iecId = pdoentry.sName;
						iecId = BuildIecIdentifier(iecId);
						if (iecId == "_")
						{
							// The TX suffix keeps underscore-only names apart from one another and
							// from the RX ones.
							iecId = iecId + "TX" + c.ToString();
						}

						pdoptr = builder.AddStringRef(ETCConstants.LANG_DE, iecId, pdoentry.sName);
					}
					else
					{
						string refstr = ETCConstants.ETC_PARAMETER_PDO_ENTRY;
						string refident = refstr + "TX" + c.ToString();
						pdoptr = builder.AddStringRef(ETCConstants.LANG_DE, refident, refstr);
					}

					// A name the builder rejects as a section identifier is caught and the entry
					// is skipped, but c still advances so later ids keep their place.
					myparaSection = null;
					try
					{
						myparaSection = pdoPara.AddParameterSection(pdoptr);
					}
					catch
					{
						// Unzulässiger Bezeichner
					}

					// A skipped entry adds neither an entry nor an info parameter, leaving its two
					// ids unused.
					if (myparaSection != null)
					{
						valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_ENTRY);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_INDEX, pdoentry.sIndex);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SUBINDEX, pdoentry.sSubIndex);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_SIZE, pdoentry.sSize);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_OFFSET, pdoentry.sOffs);
						pPDO = myparaSection.AddParameter((int)pdo_entrie + c + 1, ETCConstants.ETC_PARAMETER_PDO_ENTRY, pdoptr, valueType);
						pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
						pPDO.SetAttributeDownload(true);

						valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_INFO);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_NAME, "'" + pdoentry.sName + "'");
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DATATYPE, "'" + pdoentry.sDataType + "'");
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_DEFAULT, "'" + pdoentry.sDefault + "'");
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_ENTRY_COMMENT, "'" + pdoentry.sComment + "'");
						pPDO = myparaSection.AddParameter((int)pdo_infoentrie + c + 1, ETCConstants.ETC_PARAMETER_PDO_INFO, pdoptr, valueType);
						pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
						pPDO.SetAttributeDownload(false);
					}


					// Same 0xFE skip as the RX loop, so RX and TX blocks with the same entry count
					// use the same offsets.
					if ((c & 0xffff) == 0x00fe)
					{
						c = (c & 0xffff00) + 65536;
					}

					c++;
				}

				valueType = builder.CreateValueType(ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX);
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFEXCLUDES, System.Convert.ToString(txpdo.iExcludeCount));
				valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NUMBEROFENTRIES, System.Convert.ToString(txpdo.iPdoEntryCount));
				{
					string res16para = "16#";
					res16para += string.Format("{0:x}", txpdo.uiIndex);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_INDEX, res16para);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_NAME, "'" + txpdo.sName + "'");
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_FIXED, Convert.ToString(txpdo.bFixed));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_MANDATORY, Convert.ToString(txpdo.bMandatory));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_VIRTUAL, Convert.ToString(txpdo.bVirtual));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SM, Convert.ToString(txpdo.iSm));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_PDO_SU, Convert.ToString(txpdo.iSu));

					pPDO = pdoPara.AddParameter((int)pdo_entrie, Evsatro.CYTATRO.ETCConstants.ETC_PARAMETER_PDO_TYPE_RXTX, pdo_type, valueType);
					pPDO.SetAttributeOfflineAccess(AccessRight.ReadWrite);
					pPDO.SetAttributeDownload(true);

					// The TX loop uses the RX increment constant, so TX blocks have the same
					// spacing as RX blocks.
					pdo_entrie += ETCConstants.ETX_RXPDO_INCREMENT;
					pdo_infoentrie += ETCConstants.ETX_RXPDO_INCREMENT;
				}
			}


			// The sync section starts with the count from dev.nNumberofSYNCMs at
			// ETC_SYNCMANPARAADR; the per-manager parameters follow at the ids just above it.
			IBuilderStringRef syncRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_SYNC, ETCConstants.ETC_PARAMETERSECTION_SYNC);
			IBuilderParameterSection pSyncRef = connector.AddParameterSection(syncRef);

			IBuilderStringRef synRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNCMANPARAADR, ETCConstants.ETC_NAME_SYNCMANPARAADR);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			valueType.SetDefaultValue(dev.nNumberofSYNCMs.ToString());
			pID = pSyncRef.AddParameter((int)ETCConstants.ETC_SYNCMANPARAADR, PREFIX_STD_DWORD, synRef, valueType);
			pID.SetAttributeDownload(true);
			pID.SetAttributeFunctional(false);
			pID.AddCustomType("");
			pID.SetDescription(synRef);


			// The Sync struct type is separate from the TSYNCMGR type defined at the start and has
			// its own component names.
			IBuilderStringRef smRef = builder.AddStringRef(ETCConstants.LANG_DE, "Sync", "Sync ");
			IBuilderStructType tysm = builder.AddStructType("Sync");

			IBuilderStringRef smm_physaddr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR, ETCConstants.ETC_NAME_SYNC_PHYSADDR);
			IBuilderStringRef smm_length = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_LENGTH, ETCConstants.ETC_NAME_SYNC_LENGTH);
			IBuilderStringRef smm_flagtype = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, ETCConstants.ETC_NAME_SYNC_FLAGTYPE);
			IBuilderStringRef smm_flagevent = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT, ETCConstants.ETC_NAME_SYNC_FLAGEVENT);
			IBuilderStringRef smm_flagctrl = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL, ETCConstants.ETC_NAME_SYNC_FLAGCTRL);
			IBuilderStringRef smm_syntype = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SYNC_TYPE, ETCConstants.ETC_NAME_SYNC_TYPE);

			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR, PREFIX_STD_WORD, null, smm_physaddr).SetDescription(smm_physaddr);
			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_LENGTH, PREFIX_STD_UINT, null, smm_length).SetDescription(smm_length);
			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, PREFIX_STD_BYTE, null, smm_flagtype).SetDescription(smm_flagtype);
			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT, PREFIX_STD_BYTE, null, smm_flagevent).SetDescription(smm_flagevent);
			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL, PREFIX_STD_BYTE, null, smm_flagctrl).SetDescription(smm_flagctrl);
			tysm.AddComponent(ETCConstants.ETC_PARAMETER_SYNC_TYPE, PREFIX_STD_BYTE, null, smm_syntype).SetDescription(smm_syntype);

			// paraAddr is shared by the three branches below, and each branch raises it once for
			// the one parameter it adds, so the ids follow the order of dev.sm with no gaps;
			// managers that no branch takes add nothing.
			uint paraAddr = ETCConstants.ETC_SYNCMANPARAADR;
			// smm is the current manager's position in dev.sm, compared as text with the sDefault
			// of PDO entries.
			int smm = 0;
			foreach (ETCSM sim in dev.sm)
			{
				// Any type outside the five known ones, such as CCIN, becomes a sync manager of
				// type 5 for CCIN and 4 otherwise.
				if (
					(sim.sType.ToUpperInvariant() != "MBOXSTATE") && 
					(sim.sType.ToUpperInvariant() != "OUTPUTS") && 
					(sim.sType.ToUpperInvariant() != "INPUTS") && 
					(sim.sType.ToUpperInvariant() != "MBOXIN") && 
					(sim.sType.ToUpperInvariant() != "MBOXOUT")  )
				{
					// paraAddr is raised before each use, so the first sync manager lands one
					// above the count parameter at ETC_SYNCMANPARAADR.
					paraAddr++;
				
					valueType = builder.CreateValueType("Sync");
					int slaveStart = 0;
					// The start address is hex text turned into decimal, so 1800 gives 6144; a
					// missing or invalid address gives 0.
					int.TryParse(sim.sStartAddress, NumberStyles.HexNumber, null, out slaveStart);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR, Convert.ToString(slaveStart));
					// sDefaultSize is passed as the length text unchanged.
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_LENGTH, sim.sDefaultSize);
					int cBCtrl = 0;
					// The control byte is parsed as hex and written to the flag type component, so
					// 26 gives 38.
					int.TryParse(sim.sControlByte, NumberStyles.HexNumber, null, out cBCtrl);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, Convert.ToString(cBCtrl));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL, Convert.ToString(sim.sEnable));
					if (sim.sType.ToUpperInvariant() == "CCIN")
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(5));
					}
					else
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(4));
					}

					pID = pSyncRef.AddParameter((int)paraAddr, "Sync", smRef, valueType);
				}

				// Same precedence: a MBOXIN manager is taken even when its start address is null.
				if (
					(sim.sStartAddress != null) && 
					(sim.sType.ToUpperInvariant() == "MBOXOUT") || (sim.sType.ToUpperInvariant() == "MBOXIN") 
					)
				{
					paraAddr++;

					valueType = builder.CreateValueType("Sync");
					int slaveStart = 0;
					int.TryParse(sim.sStartAddress, NumberStyles.HexNumber, null, out slaveStart);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR, Convert.ToString(slaveStart));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_LENGTH, sim.sDefaultSize);
					int cBCtrl = 0;
					int.TryParse(sim.sControlByte, NumberStyles.HexNumber, null, out cBCtrl);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, Convert.ToString(cBCtrl));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL, Convert.ToString(sim.sEnable));
					// MBOXOUT gets sync type 3 and MBOXIN type 2; outputs and inputs below get 1
					// and 0.
					if (sim.sType.ToUpperInvariant() == "MBOXOUT")
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(3));
					}

					if (sim.sType.ToUpperInvariant() == "MBOXIN")
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(2));
					}

					pID = pSyncRef.AddParameter((int)paraAddr, "Sync", smRef, valueType);
				}

				// Operator precedence makes this (start address set AND type OUTPUTS) OR type
				// INPUTS, so INPUTS managers are taken even without a start address.
				if ((sim.sStartAddress != null) && (sim.sType.ToUpperInvariant() == "OUTPUTS") || (sim.sType.ToUpperInvariant() == "INPUTS"))
				{
					paraAddr++;
					valueType = builder.CreateValueType("Sync");
					int slaveStart = 0;
					int.TryParse(sim.sStartAddress, NumberStyles.HexNumber, null, out slaveStart);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_PHYSADDR, Convert.ToString(slaveStart));

					if (sim.sType.ToUpperInvariant() == "OUTPUTS")
					{
						// Writing "0" back into sim changes the imported device data, and later
						// passes see "0" instead of null or empty.
						if (sim.sControlByte == null || sim.sControlByte == String.Empty)
						{
							sim.sControlByte = "0";
						}

						int cBCtrl = 0;
						int.TryParse(sim.sControlByte, NumberStyles.HexNumber, null, out cBCtrl);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, Convert.ToString(cBCtrl));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(1));
						// size sums the bit sizes of RX PDO entries assigned to this manager's
						// position; an entry size that does not parse adds 0.
						int size = 0;
						foreach (RXTXPDO rpdo in dev.rxpdo)
						{
							foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
							{
								// Process-data entries are matched to a sync manager by comparing
								// sDefault with the manager's position in dev.sm, counting every
								// manager type.
								if (pdoEntr.sDefault == smm.ToString())
								{
									int pdoEntrSize;
									int.TryParse(pdoEntr.sSize, out pdoEntrSize);
									size += pdoEntrSize;
								}
							}
						}
						// The length is rounded up to whole bytes from a bit total: 12 bits give
						// (12 + 7) / 8 = 2 bytes; zero matching entries give length 0.
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_LENGTH, Convert.ToString((size + 7) / 8));


					}
					else
					{
						if (sim.sControlByte == null || sim.sControlByte == String.Empty)
						{
							sim.sControlByte = "0";
						}

						int cBCtrl = 0;
						int.TryParse(sim.sControlByte, NumberStyles.HexNumber, null, out cBCtrl);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGTYPE, Convert.ToString(cBCtrl));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_TYPE, Convert.ToString(0));
						// Inputs sum their bit sizes over the TX PDOs with the same position
						// match.
						int size = 0;
						foreach (RXTXPDO rpdo in dev.txpdo)
						{
							foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
							{
								if (pdoEntr.sDefault == smm.ToString())
								{
									int pdoEntrSize;
									int.TryParse(pdoEntr.sSize, out pdoEntrSize);
									size += pdoEntrSize;
								}
							}
						}

						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_LENGTH, Convert.ToString((size + 7) / 8));
					}

					// Outputs and inputs always get flag event 0 and flag control 1, while the
					// other branches copy sEnable into flag control.
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGEVENT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_SYNC_FLAGCTRL, Convert.ToString(1));

					pID = pSyncRef.AddParameter((int)paraAddr, "Sync", smRef, valueType);
				}

				// smm advances for every manager, including those no branch wrote, so it stays the
				// index into dev.sm.
				smm++;
			}


			// The FMMU section reuses paraAddr, now reset to ETC_FMMUPARAADR, which holds the FMMU
			// count; mapping parameters follow at the ids above it.
			IBuilderStringRef fmmuRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_FMMU, ETCConstants.ETC_PARAMETERSECTION_FMMU);
			IBuilderParameterSection pFmmuRef = connector.AddParameterSection(fmmuRef);

			IBuilderStringRef fmmuName = builder.AddStringRef(ETCConstants.LANG_DE, "FMMU", "FMMU ");

			IBuilderStringRef fmmu_globstartadr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, ETCConstants.ETC_NAME_MMU_GLOBSTARTADR);
			IBuilderStringRef fmmu_length = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_LENGTH, ETCConstants.ETC_NAME_MMU_LENGTH);
			IBuilderStringRef fmmu_startbit = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_STARTBIT, ETCConstants.ETC_NAME_MMU_STARTBIT);
			IBuilderStringRef fmmu_endbit = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_ENDBIT, ETCConstants.ETC_NAME_MMU_ENDBIT);
			IBuilderStringRef fmmu_physstartaddr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR, ETCConstants.ETC_NAME_MMU_PHYSSTARTADR);
			IBuilderStringRef fmmu_logicalstartaddr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT, ETCConstants.ETC_NAME_MMU_LOGICALSTARTBIT);
			IBuilderStringRef fmmu_access = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_ACCESS, ETCConstants.ETC_NAME_MMU_ACCESS);
			IBuilderStringRef fmmu_flags = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MMU_FLAGS, ETCConstants.ETC_NAME_MMU_FLAGS);

			IBuilderStructType tyfmmu = builder.AddStructType("FMMU");

			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, PREFIX_STD_DWORD, null, fmmu_globstartadr).SetDescription(fmmu_globstartadr);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_LENGTH, PREFIX_STD_UINT, null, fmmu_length).SetDescription(fmmu_length);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_STARTBIT, PREFIX_STD_BYTE, null, fmmu_startbit).SetDescription(fmmu_startbit);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_ENDBIT, PREFIX_STD_BYTE, null, fmmu_endbit).SetDescription(fmmu_endbit);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR, PREFIX_STD_UINT, null, fmmu_physstartaddr).SetDescription(fmmu_physstartaddr);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT, PREFIX_STD_BYTE, null, fmmu_logicalstartaddr).SetDescription(fmmu_logicalstartaddr);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_ACCESS, PREFIX_STD_BYTE, null, fmmu_access).SetDescription(fmmu_access);
			tyfmmu.AddComponent(ETCConstants.ETC_PARAMETER_MMU_FLAGS, PREFIX_STD_DWORD, null, fmmu_flags).SetDescription(fmmu_flags);


			paraAddr = ETCConstants.ETC_FMMUPARAADR;
			IBuilderStringRef fmmuParaRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_FMMUPARAADR, ETCConstants.ETC_NAME_FMMUPARAADR);
			valueType = builder.CreateValueType(PREFIX_STD_DWORD);
			// The count comes from dev.nNumberofFMMUs, not from the number of mapping parameters
			// the loop below adds.
			valueType.SetDefaultValue(dev.nNumberofFMMUs.ToString());
			IBuilderParameter pFmmu = pFmmuRef.AddParameter((int)ETCConstants.ETC_FMMUPARAADR, PREFIX_STD_DWORD, fmmuParaRef, valueType);
			pFmmu.SetAttributeDownload(true);
			pFmmu.SetAttributeFunctional(false);
			pFmmu.AddCustomType("");
			pFmmu.SetDescription(fmmuParaRef);

			// The number of output and input managers decides below whether a missing Sm index is
			// resolved from a manager's default size, from PDO entries, or from the device's
			// default bit sizes.
			int sm_out_c = 0;
			int sm_in_c = 0;
			foreach (ETCSM sim in dev.sm)
			{
				if (sim.sType.ToUpperInvariant() == "OUTPUTS")
				{
					sm_out_c++;
				}
				if (sim.sType.ToUpperInvariant() == "INPUTS")
				{
					sm_in_c++;
				}
			}

			string sm;
			foreach (ETCFMMU fmmu in dev.fmmu)
			{
				// refsm is the manager this FMMU maps to; it stays null when no manager type
				// matches.
				ETCSM refsm = null;
				// sm is the FMMU's Sm attribute text or empty, and is compared with control, the
				// manager position.
				sm = string.Empty;
				if (fmmu.sSm != null)
				{
					sm = fmmu.sSm;
				}

				// control counts every manager in dev.sm, matching or not, so it always equals the
				// manager's index.
				int control = 0;
				foreach (ETCSM sim in dev.sm)
				{
					// A manager matches if its type equals the FMMU type or shares the first two
					// letters, so "Outputs" and "Out..." both match; a type shorter than two
					// characters matches only by equality.
					if ((sim.sType.ToUpperInvariant() == fmmu.sType.ToUpperInvariant()) || ((sim.sType.Length >= 2) && (fmmu.sType.Length >= 2) && (sim.sType.ToUpperInvariant().Substring(0, 2) == fmmu.sType.ToUpperInvariant().Substring(0, 2))))
					{
						// With an explicit Sm index only that manager position is taken; without
						// one every matching manager is a candidate.
						if ((sm == control.ToString()) || (sm == string.Empty))
						{
							if (refsm != null)
							{
								int refstart;
								int.TryParse(refsm.sStartAddress, NumberStyles.HexNumber, null, out refstart);

								int smstart;
								int.TryParse(sim.sStartAddress, NumberStyles.HexNumber, null, out smstart);
								// Among the candidates, the one with the lowest hex start address
								// wins; unparsable addresses count as 0.
								if (refstart > smstart)
								{
									refsm = sim;
								}
							}
							else
							{
								refsm = sim;
							}
						}
					}
					control++;
				}

				if ((dev.bhasMailboxState) && (fmmu.sType.ToUpperInvariant() == "MBOXSTATE"))
				{
					paraAddr++;
					valueType = builder.CreateValueType("FMMU");
					// A MBOXSTATE FMMU is written with fixed values whenever the device has a
					// mailbox state, regardless of the manager found.
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, Convert.ToString(0x00080000));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ACCESS, Convert.ToString(1));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LENGTH, Convert.ToString(1));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_STARTBIT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ENDBIT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR, Convert.ToString(0x0000080d));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_FLAGS, Convert.ToString(1));
					pID = pFmmuRef.AddParameter((int)paraAddr, "FMMU", fmmuName, valueType);
				}

				// An FMMU with no matching manager is skipped here.
				if (
					(refsm != null) &&
					(refsm.sType.ToUpperInvariant() != "MBOXSTATE") && 
					(refsm.sType.ToUpperInvariant() != "OUTPUTS") && 
					(refsm.sType.ToUpperInvariant() != "INPUTS") && 
					(refsm.sType.ToUpperInvariant() != "MBOXIN") && 
					(refsm.sType.ToUpperInvariant() != "MBOXOUT")  )
				{
					// An FMMU whose matched manager has a type outside the known five gets a
					// mapping built from that manager's own data.
					paraAddr++;
					valueType = builder.CreateValueType("FMMU");
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, Convert.ToString(0));
					byte fBCtrl = 0;
					byte.TryParse(refsm.sControlByte, NumberStyles.HexNumber, null, out fBCtrl);
					// Control byte bits 2 and 3 choose the FMMU access: both clear gives 1,
					// otherwise 2. For 0x64, 0x64 & 0x0C = 0x04, so access is 2.
					if ((fBCtrl & 0x0c) == 0x0)
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ACCESS, Convert.ToString(1));
					}
					else
					{
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ACCESS, Convert.ToString(2));
					}
					// The length is the manager's default size text as is, with no bit-to-byte
					// conversion.
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LENGTH, refsm.sDefaultSize);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_STARTBIT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ENDBIT, Convert.ToString(7));
					int slaveStart = 0;
					int.TryParse(refsm.sStartAddress, NumberStyles.HexNumber, null, out slaveStart);
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR, Convert.ToString(slaveStart));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT, Convert.ToString(0));
					valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_FLAGS, Convert.ToString(1));
					pID = pFmmuRef.AddParameter((int)paraAddr, "FMMU", fmmuName, valueType);
				}

				if (refsm != null)
				{
					// Same precedence as in the sync manager loop: INPUTS passes even without a
					// start address.
					if ((refsm.sStartAddress != null) && (refsm.sType.ToUpperInvariant() == "OUTPUTS") || (refsm.sType.ToUpperInvariant() == "INPUTS"))
					{
						paraAddr++;
						valueType = builder.CreateValueType("FMMU");

						if (refsm.sType.ToUpperInvariant() == "OUTPUTS")
						{
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, Convert.ToString(0x02000000));
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ACCESS, Convert.ToString(2));
							// With an explicit Sm index, the length sums the bits of RX entries
							// whose sDefault equals that index, so entries of 16 and 8 bits give
							// 24 bits and then 3 bytes.
							int size = 0;
							if (sm != string.Empty)
							{
								foreach (RXTXPDO rpdo in dev.rxpdo)
								{
									foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
									{
										if (pdoEntr.sDefault == sm)
										{
											int pdoEntrSize;
											int.TryParse(pdoEntr.sSize, out pdoEntrSize);
											size += pdoEntrSize;
										}
									}
								}
							}
							else
							{
								// With several output managers and no Sm index, the length comes
								// from the manager default size, converted to bits so the byte
								// rounding below restores it, e.g. 4 bytes give 32 bits and then 4
								// again.
								if (sm_out_c > 1)
								{
									if (refsm.sDefaultSize != null)
									{
										int.TryParse(refsm.sDefaultSize, out size);
										size *= 8;
									}
									else
									{
										foreach (RXTXPDO rpdo in dev.rxpdo)
										{
											foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
											{
												// Fallback without a default size: entries count
												// only when sDefault equals the index of their own
												// PDO's sync manager.
												if (pdoEntr.sDefault == rpdo.iSm.ToString())
												{
													int pdoEntrSize;
													int.TryParse(pdoEntr.sSize, out pdoEntrSize);
													size += pdoEntrSize;
												}
											}
										}
									}
								}
								else
								{
									// With a single output manager the device default output bit
									// size is used, e.g. 20 bits give (20 + 7) / 8 = 3 bytes.
									size = (int)dev.uidefaultOutputBitsize;
								}
							}
							// Output FMMU length rounds bits up to whole bytes, like the sync
							// manager lengths above.
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LENGTH, Convert.ToString((size + 7) / 8));
						}
						else
						{
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_GLOBSTARTADR, Convert.ToString(0x01000000));
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ACCESS, Convert.ToString(1));
							int size = 0;
							// Inputs mirror the output rules with TX PDOs, sm_in_c and the default
							// input bit size.
							if (sm != string.Empty)
							{
								foreach (RXTXPDO rpdo in dev.txpdo)
								{
									foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
									{
										if (pdoEntr.sDefault == sm)
										{
											int pdoEntrSize;
											int.TryParse(pdoEntr.sSize, out pdoEntrSize);
											size += pdoEntrSize;
										}
									}
								}
							}
							else
							{
								if (sm_in_c > 1)
								{
									if (refsm.sDefaultSize != null)
									{
										int.TryParse(refsm.sDefaultSize, out size);
										size *= 8;
									}
									else
									{
										foreach (RXTXPDO rpdo in dev.txpdo)
										{
											foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
											{
												if (pdoEntr.sDefault == rpdo.iSm.ToString())
												{
													int pdoEntrSize;
													int.TryParse(pdoEntr.sSize, out pdoEntrSize);
													size += pdoEntrSize;
												}
											}
										}
									}
								}
								else
								{
									size = (int)dev.uidefaultInputBitsize;
								}
							}
							valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LENGTH, Convert.ToString((size + 7) / 8));
						}
						// Both directions take the manager's start address as physical start, with
						// bits 0 to 7, logical start bit 0 and flags 1.
						int start = 0;
						int.TryParse(refsm.sStartAddress, NumberStyles.HexNumber, null, out start);
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_STARTBIT, Convert.ToString(0));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_ENDBIT, Convert.ToString(7));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_PHYSSTARTADR, Convert.ToString(start));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_LOGICALSTARTBIT, Convert.ToString(0));
						valueType.AddElementValue(ETCConstants.ETC_PARAMETER_MMU_FLAGS, Convert.ToString(1));
						pID = pFmmuRef.AddParameter((int)paraAddr, "FMMU", fmmuName, valueType);
					}
				}
			}

			// These counters run over all FMMUs, so channel ids keep rising across several output
			// or input FMMUs rather than restarting.
			int counter_out = 0;
			int counter_in = 0;

			// A second pass over the FMMUs creates the I/O channels; it reads only each FMMU's
			// type and Sm, not the mapping parameters added above.
			foreach (ETCFMMU fsm in dev.fmmu)
			{
				// sm is reset once per FMMU, not per PDO, so a value set by one PDO carries over
				// to later PDOs that do not set their own.
				sm = string.Empty;
				if (fsm.sType.Length > 0)
				{
					// StartsWith("OUT") already covers "OUTPUTS"; any FMMU type beginning with OUT
					// creates output channels.
					if ((fsm.sType.ToUpperInvariant() == "OUTPUTS") || (fsm.sType.ToUpperInvariant().StartsWith("OUT")))
					{
						// paraAddr switches to the output channel base; channel ids add
						// counter_out to it.
						paraAddr = ETCConstants.ETC_OUT;
						foreach (RXTXPDO rpdo in dev.rxpdo)
						{
							// An explicit Sm on the FMMU takes priority; otherwise, with several
							// output managers, each PDO is matched against its own manager.
							if (fsm.sSm != null)
							{
								sm = fsm.sSm;
							}
							else if ((sm_out_c > 1) && (rpdo.iSm >= 0))
							{
								sm = rpdo.iSm.ToString();
							}

							foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
							{
								// With no manager chosen, only entries whose sDefault is 0 to 3
								// are taken, so entries of a higher manager index are ignored.
								if (pdoEntr.sDefault == sm || (sm == string.Empty && ((pdoEntr.sDefault == "2") || (pdoEntr.sDefault == "3") || (pdoEntr.sDefault == "1") || (pdoEntr.sDefault == "0"))))
								{
									String type = pdoEntr.sDataType;
									String name = pdoEntr.sName;
									string name2 = name;
									// size is the number of channels created for this entry, 1 by
									// default.
									int size = 1;
									AccessRight accessRight = AccessRight.ReadWrite;

									if ((name != null) && (type != null))
									{
										name = BuildIecIdentifier(name);

										// A BIT entry with a size becomes that many single-bit
										// channels, e.g. size 4 gives four channels of the same
										// name.
										if (type == "BIT")
										{
											// A failed parse sets size to 0, so the entry creates
											// no channel.
											int.TryParse(pdoEntr.sSize, out size);
										}
									}
									else
									{
										// Entries without a name or data type become inaccessible
										// padding channels named DummyOut plus a running number.
										accessRight = AccessRight.None;
										name = "DummyOut" + counter_out.ToString();
										name2 = "---";
										// For padding, size starts as the entry's bit length
										// before the switch below turns it into a channel count.
										int.TryParse(pdoEntr.sSize, out size);
										if (type == null)
										{
											// Padding of 8, 16 or 32 bits becomes a single channel
											// of that width; any other size becomes that many BIT
											// channels.
											switch (size)
											{
											case 8:
												type = "USINT";
												size /= 8;
												break;
												
											case 16:
												type = "INT";
												size /= 16;
												break;
				
											case 32:
												type = "DWORD";
												size /= 32;
												break;
												
											default:
												type = "BIT";
												break;
											}
										}
									}

									// Each channel registers a string ref with the same id, so a
									// BIT entry of size 4 adds that id four times.
									for (int i = 0; i < size; i++)
									{
										IBuilderStringRef ir2 = builder.AddStringRef(ETCConstants.LANG_DE, name, name2);

										string paramType;
										// InOutType maps the data type text to a value type and
										// returns the parameter type through paramType.
										valueType = InOutType.CreateInOutType(type, builder, out paramType);
										valueType.SetDefaultValue("0");
										// Channel ids are the output base plus a running counter
										// plus one, so they are unique within the whole output
										// range.
										pID = connector.AddParameter((int)paraAddr + counter_out + 1, paramType, ir2, valueType);
										// Padding channels get AccessRight.None both online and
										// offline; named channels are read-write.
										pID.SetAttributeOfflineAccess(accessRight);
										pID.SetAttributeOnlineAccess(accessRight);
										pID.SetAttributeDownload(true);
										pID.SetAttributeChannel(ChannelType.Output);
										pID.SetDescription(ir2);
										counter_out++;
									}
								}
							}
						}
					}

					// Not an else branch: a type starting with both prefixes would be handled
					// twice, but OUT and IN prefixes cannot both apply.
					if (fsm.sType.ToUpperInvariant() == "INPUTS" || (fsm.sType.ToUpperInvariant().StartsWith("IN")))
					{
						paraAddr = ETCConstants.ETC_INP;
						foreach (RXTXPDO rpdo in dev.txpdo)
						{
							if (fsm.sSm != null)
							{
								sm = fsm.sSm;
							}
							else if ((sm_in_c > 1) && (rpdo.iSm >= 0))
							{
								sm = rpdo.iSm.ToString();
							}

							foreach (XMLPDOENTRY pdoEntr in rpdo.Entry)
							{
								if (pdoEntr.sDefault == sm || (sm == string.Empty && ((pdoEntr.sDefault == "2") || (pdoEntr.sDefault == "3") || (pdoEntr.sDefault == "1") || (pdoEntr.sDefault == "0"))))
								{
									String type = pdoEntr.sDataType;
									String name = pdoEntr.sName;
									string name2 = name;
									int size = 1;
									AccessRight accessRight = AccessRight.ReadWrite;

									if ((name != null) && (type != null))
									{
										name = BuildIecIdentifier(name);

										if (type == "BIT")
										{
											int.TryParse(pdoEntr.sSize, out size);
										}
									}
									else
									{
										accessRight = AccessRight.None;
										// Input padding is named DummyIn with counter_in, so input
										// and output padding are numbered independently.
										name = "DummyIn" + counter_in.ToString();
										name2 = "---";
										int.TryParse(pdoEntr.sSize, out size);
										if (type == null)
										{
											switch (size)
											{
											case 8:
												type = "USINT";
												size /= 8;
												break;
												
											case 16:
												type = "INT";
												size /= 16;
												break;
				
											case 32:
												type = "DWORD";
												size /= 32;
												break;

											default:
												type = "BIT";
												break;
											}
										}
									}

									for (int i = 0; i < size; i++)
									{
										IBuilderStringRef ir2 = builder.AddStringRef(ETCConstants.LANG_DE, name, name2);

										string paramType;
										valueType = InOutType.CreateInOutType(type, builder, out paramType);
										valueType.SetDefaultValue("0");
										pID = connector.AddParameter((int)paraAddr + counter_in + 1, paramType, ir2, valueType);
										pID.SetAttributeOfflineAccess(accessRight);
										pID.SetAttributeOnlineAccess(accessRight);
										pID.SetAttributeDownload(true);
										pID.SetAttributeChannel(ChannelType.Input);
										pID.SetDescription(ir2);
										counter_in++;
									}
								}
							}
						}
					}
				}
			}

			// The map parameters are written only when at least one channel exists; both the count
			// and the info count equal the channel count.
			if (counter_out > 0)
			{
				// The output map count and the output info count both take counter_out, the number
				// of channels created, not the number of entries.
				IBuilderStringRef outputnr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MAPNUMBEROFOUTPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFOUTPUTS);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue(Convert.ToString(counter_out));
				pID = paramSection.AddParameter((int)ETCConstants.ETC_MAPNUMBEROFOUTPUTS, PREFIX_STD_DWORD, outputnr, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetAttributeFunctional(false);
				pID.SetDescription(outputnr);

				IBuilderStringRef outputInfonr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_OUTPUTINFO, ETCConstants.ETC_NAME_NUMBEROFOUTPUTINFO);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue(Convert.ToString(counter_out));
				pID = paramSection.AddParameter((int)ETCConstants.ETC_MAPNUMBEROFOUTPUTINFOS, PREFIX_STD_DWORD, outputInfonr, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(outputInfonr);


				IBuilderStringRef outputAddRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PHYSADDROF1OUTPUT, ETCConstants.ETC_NAME_PHYADDOF1OUTPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				// Physical address 3840 matches the default physstartadr of the FMMU struct type
				// defined at the start.
				valueType.SetDefaultValue("3840");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_PHYSICALADDRESSOF1_OUTPUT, PREFIX_STD_DWORD, outputAddRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(outputAddRef);


				IBuilderStringRef outputLenRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_LENGTHOF1OUTPUT, ETCConstants.ETC_NAME_LENGTHOF1OUTPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				// The first output gets length 1 with bits 0 to 7, fixed values not derived from
				// the FMMU data; the input block below uses the same values.
				valueType.SetDefaultValue("1");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_LENGTHFIRSTOUTPUT, PREFIX_STD_DWORD, outputLenRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(outputLenRef);


				IBuilderStringRef outputStartRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_STARTBITOF1OUTPUT, ETCConstants.ETC_NAME_STARTBITOFFIRSTOUTPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("0");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_STARTBITFIRSTOUTPUT, PREFIX_STD_DWORD, outputStartRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(outputStartRef);


				IBuilderStringRef outputEndRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENDBITOF1OUTPUT, ETCConstants.ETC_NAME_ENDBITOFFIRSTOUTPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("7");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_ENDBITFIRSTOUTPUT, PREFIX_STD_DWORD, outputEndRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(outputEndRef);
			}

			if (counter_in > 0)
			{
				IBuilderStringRef inputnr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_MAPNUMBEROFINPUTS, ETCConstants.ETC_NAME_MAPNUMBEROFINPUTS);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue(Convert.ToString(counter_in));
				pID = paramSection.AddParameter((int)ETCConstants.ETC_MAPNUMBEROFINPUTS, PREFIX_STD_DWORD, inputnr, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputnr);

				IBuilderStringRef inputInfonr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_INPUTINFO, ETCConstants.ETC_NAME_NUMBEROFINPUTINFO);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue(Convert.ToString(counter_in));
				pID = paramSection.AddParameter((int)ETCConstants.ETC_MAPNUMBEROFINPUTSINFOS, PREFIX_STD_DWORD, inputInfonr, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputInfonr);


				IBuilderStringRef inputAddRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_PHYSADDROF1INPUT, ETCConstants.ETC_NAME_PHYADDOF1INPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("3840");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_PHYSICALADDRESSOF1_INPUT, PREFIX_STD_DWORD, inputAddRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputAddRef);


				IBuilderStringRef inputLenRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_LENGTHOF1INPUT, ETCConstants.ETC_NAME_LENGTHOF1INPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("1");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_LENGTHFIRSTINPUT, PREFIX_STD_DWORD, inputLenRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputLenRef);


				IBuilderStringRef inputStartRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_STARTBITOF1INPUT, ETCConstants.ETC_NAME_STARTBITOFFIRSTINPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("0");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_STARTBITFIRSTINPUT, PREFIX_STD_DWORD, inputStartRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputStartRef);


				IBuilderStringRef inputEndRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_ENDBITOF1INPUT, ETCConstants.ETC_NAME_ENDBITOFFIRSTINPUT);
				valueType = builder.CreateValueType(PREFIX_STD_DWORD);
				valueType.SetDefaultValue("7");
				pID = paramSection.AddParameter((int)ETCConstants.ETC_ENDBITFIRSTINPUT, PREFIX_STD_DWORD, inputEndRef, valueType);
				pID.SetAttributeOfflineAccess(AccessRight.ReadWrite);
				pID.SetAttributeDownload(true);
				pID.SetDescription(inputEndRef);
			}




			// The SDO struct type is defined for every device, even when no startup commands
			// follow.
			IBuilderStructType sdostruc = builder.AddStructType(ETCConstants.CAN_STRUCT_SDO);

			string type1;
			IBuilderStringRef nam1 = null;

			type1 = "std:UINT";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_INDEX, ETCConstants.CAN_PARAMETER_SDO_INDEX);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_INDEX, type1, null, nam1).SetDescription(nam1);
			type1 = "std:USINT";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_SUBINDEX, ETCConstants.CAN_PARAMETER_SDO_SUBINDEX);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_SUBINDEX, type1, null, nam1).SetDescription(nam1);
			type1 = "std:UDINT";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_VALUE, ETCConstants.CAN_PARAMETER_SDO_VALUE);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_VALUE, type1, null, nam1).SetDescription(nam1);
			type1 = "std:UINT";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_SIZE, ETCConstants.CAN_PARAMETER_SDO_SIZE);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_SIZE, type1, null, nam1).SetDescription(nam1);
			type1 = "std:BOOL";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR, ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR, type1, null, nam1).SetDescription(nam1);
			type1 = "std:BOOL";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE, ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE, type1, null, nam1).SetDescription(nam1);
			type1 = "std:UINT";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_LINE, ETCConstants.CAN_PARAMETER_SDO_LINE);

			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_LINE, type1, null, nam1).SetDescription(nam1);
			// The transition component refers to the CoEInitCmdTransistion enum by its localTypes
			// name; the enum is added just below with values 0 to 4, the same numbers the switch
			// further down assigns.
			type1 = "localTypes:CoEInitCmdTransistion";
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_TRANSITION, ETCConstants.CAN_PARAMETER_SDO_TRANSITION);
			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_TRANSITION, type1, valueType, nam1);

			IBuilderValueType cobT = builder.CreateValueType("std:byte");
			IBuilderEnumType ccbt = builder.AddEnumType("CoEInitCmdTransistion", "std:byte");
			cobT.SetDefaultValue("0"); IBuilderStringRef nam = builder.AddStringRef(null, "CoEInitCmdTransistionPS", "PS"); ccbt.AddEnum("CoETransitionPS", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("1"); nam = builder.AddStringRef(null, "CoEInitCmdTransistionSO", "SO"); ccbt.AddEnum("CoETransitionSO", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("2"); nam = builder.AddStringRef(null, "CoEInitCmdTransistionSP", "SP"); ccbt.AddEnum("CoETransitionSP", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("3"); nam = builder.AddStringRef(null, "CoEInitCmdTransistionOP", "OP"); ccbt.AddEnum("CoETransitionOP", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("4"); nam = builder.AddStringRef(null, "CoEInitCmdTransistionOS", "OS"); ccbt.AddEnum("CoETransitionOS", cobT, nam);
			type1 = "std:BOOL";
			nam1 = builder.AddStringRef(null, ETCConstants.CAN_PARAMETER_SDO_COMPLETE, ETCConstants.CAN_PARAMETER_SDO_COMPLETE);

			sdostruc.AddComponent(ETCConstants.CAN_PARAMETER_SDO_COMPLETE, type1, null, nam1).SetDescription(nam1);


			if (dev.mlbx.Count > 0)
			{
				MLBX mlbx = (MLBX)dev.mlbx[0];

				// A mailbox marked SoE without CoE commands still gets an SDO section with a count
				// of 0.
				if ((mlbx.bIsSoE == true) && (mlbx.CoeInitcomand == null))
				{

					IBuilderStringRef sdoptr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_SDO, ETCConstants.ETC_PARAMETERSECTION_SDO);
					IBuilderParameterSection psdo = connector.AddParameterSection(sdoptr);

					IBuilderStringRef nSRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SDO_CONFIG, ETCConstants.ETC_NAME_NUMBER_OF_SDO_CONFIGS);
					valueType = builder.CreateValueType(PREFIX_STD_UINT);
					valueType.SetDefaultValue("0");
					pPDO = psdo.AddParameter((int)ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS, PREFIX_STD_UINT, nSRef, valueType);
					pPDO.SetAttributeDownload(true);
					pPDO.SetAttributeFunctional(false);
					pPDO.AddCustomType("");
					pPDO.SetDescription(nSRef);
				}

				// The command section starts with the command count; command i then takes id
				// ETC_SDO_START_ADDRESS plus i.
				if ((mlbx.CoeInitcomand != null) && (mlbx.CoeInitcomand.Length > 0))
				{
					// conv reads IEC literals into numbers, and convtoIEC writes index and
					// subindex back as hex literals.
					IConverterFromIEC conv = LanguageModelMgr.GetConverterFromIEC();
					IConverterToIEC   convtoIEC = LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);

					IBuilderStringRef sdoptr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_SDO, ETCConstants.ETC_PARAMETERSECTION_SDO);
					IBuilderParameterSection psdo = connector.AddParameterSection(sdoptr);

					IBuilderStringRef nSRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_SDO_CONFIG, ETCConstants.ETC_NAME_NUMBER_OF_SDO_CONFIGS);

					string commandCount = Convert.ToString(mlbx.CoeInitcomand.Length);

					valueType = builder.CreateValueType(PREFIX_STD_UINT);
					valueType.SetDefaultValue(commandCount);
					pPDO = psdo.AddParameter((int)ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS, PREFIX_STD_UINT, nSRef, valueType);
					pPDO.SetAttributeDownload(true);
					pPDO.SetAttributeFunctional(false);
					pPDO.AddCustomType("");
					pPDO.SetDescription(nSRef);

					for (int i = 0; i < mlbx.CoeInitcomand.Length; i++)
					{
						String x;
						String x2 = "";
						uint index = 0;
						ushort subindex = 0;
						uint val = 0;
						ushort size = 0;

						// Any parse failure leaves index, subindex, value and size at zero or at
						// whatever was set before the failure; the command is still emitted.
						try
						{
							x = mlbx.CoeInitcomand[i].sIndex;
							// The import writes hex as "#x..."; rewriting to the "16#" prefix lets
							// the IEC converter parse it.
							x = x.Replace("#x", "16#");
							ConvertHelper.ConvertToUInt32(conv, x, out index);

							x = mlbx.CoeInitcomand[i].sSubIndex;
							x = x.Replace("#x", "16#");
							ushort xs;
							ConvertHelper.ConvertToUInt16(conv, x, out xs);
							subindex = xs;

							x = mlbx.CoeInitcomand[i].sData;
							// Size is four bits per hex character of the data string, so "0A00"
							// gives 16 bits; an odd-length string still counts its last nibble.
							size = (ushort)(x.Length * 4);
							if (mlbx.CoeInitcomand[i].bCompleteAccess == false)
							{
								// Without complete access the data is read as little-endian hex:
								// byte pairs are prepended, so "0A01" becomes 16#010A before
								// conversion.
								for (int j = 0; j < x.Length; j = j + 2)
								{
									x2 = x.Substring(j, 2) + x2;
								}
								x2 = "16#" + x2;

								// For data 0A01 the reversed literal is 16#010A, so val is 266.
								ConvertHelper.ConvertToUInt32(conv, x2, out val);
							}
						}
						catch
						{
						}

						valueType = builder.CreateValueType(ETCConstants.CAN_STRUCT_SDO);
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_INDEX, convtoIEC.GetInteger(index, TypeClass.UInt));
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_SUBINDEX, convtoIEC.GetInteger(subindex, TypeClass.USInt));
						// val is written in decimal, while index and subindex go in as hex
						// literals.
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_VALUE, Convert.ToString(val));
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_SIZE, Convert.ToString(size));
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_ABORTIFERROR, "FALSE");
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_JUMPTOLINE, "FALSE");
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_LINE, Convert.ToString(0));
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_COMPLETE, Convert.ToString(mlbx.CoeInitcomand[i].bCompleteAccess));

						byte state = 0;
						// An unknown transition keeps state 0, the same value as PS.
						switch (mlbx.CoeInitcomand[i].sTransition)
						{
						case "PS":
							state = 0;
							break;
						case "SO":
							state = 1;
							break;
						case "SP":
							state = 2;
							break;
						case "OP":
							state = 3;
							break;
						case "OS":
							state = 4;
							break;
						}
						valueType.AddElementValue(ETCConstants.CAN_PARAMETER_SDO_TRANSITION, Convert.ToString(state));

						String comment = mlbx.CoeInitcomand[i].sComment;
						if (comment == null || comment == string.Empty)
						{
							// Without a comment the name falls back to Command_ and its index; the
							// description is only set for a real comment.
							comment = string.Format("Command_{0}", i);
						}

						// Name and Comment ids use i, so the first command uses Name0 and
						// Comment0.
						IBuilderStringRef nR = builder.AddStringRef(ETCConstants.LANG_DE, "Name" + i.ToString(), comment);
						pPDO = psdo.AddParameter((int)ETCConstants.ETC_SDO_START_ADDRESS + i, ETCConstants.CAN_STRUCT_SDO, nR, valueType);

						if ((mlbx.CoeInitcomand[i].sComment != null) && (mlbx.CoeInitcomand[i].sComment != ""))
						{
							IBuilderStringRef comR1 = builder.AddStringRef(ETCConstants.LANG_DE, "Comment" + i.ToString(), mlbx.CoeInitcomand[i].sComment);
							pPDO.SetDescription(comR1);
						}

						pPDO.SetAttributeDownload(true);
						pPDO.SetAttributeFunctional(false);
						pPDO.AddCustomType("");

						// With complete access the value field stays zero and the bytes go into a
						// separate array parameter in byte order, not reversed.
						if (mlbx.CoeInitcomand[i].bCompleteAccess)
						{
							// Data 0A0B gives the literal [16#0A,16#0B].
							x = mlbx.CoeInitcomand[i].sData;
							string arrayLiteral = string.Empty;
							for (int j = 0; j < x.Length; j = j + 2)
							{
								if (arrayLiteral.Length > 0)
								{
									arrayLiteral += ",";
								}
								arrayLiteral = arrayLiteral + "16#" + x.Substring(j, 2);
							}
							arrayLiteral = "[" + arrayLiteral + "]";

							// The array bound is half the data length minus one, so "0A0B0C"
							// yields ARRAY[0..2]; empty data would give a negative upper bound.
							String typeVal = String.Format("std:ARRAY[0..{0}] OF BYTE", x.Length / 2 - 1);
							valueType = builder.CreateValueType(typeVal);
							valueType.SetDefaultValue(arrayLiteral);
							// The extended parameter shares its name string with the command at
							// the same index i, so the two stay paired by position.
							pPDO = psdo.AddParameter((int)ETCConstants.ETC_SDO_START_ADDRESS_EXTENDED + i, typeVal, nR, valueType);
							pPDO.SetAttributeDownload(true);
							pPDO.SetAttributeFunctional(false);
							pPDO.AddCustomType("");
						}
					}
				}
			}



			// The IDN struct type follows the SDO struct but has a channel component and no
			// subindex or complete-access field.
			IBuilderStructType tagymlbx = builder.AddStructType(Evsatro.CYTATRO.ETCConstants.SERCOS_STRUCT_IDN);

			string stringValue = "std:UINT";
			IBuilderStringRef nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_IDN, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_IDN);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_IDN, stringValue, null, nameRef).SetDescription(nameRef);

			stringValue = "std:UDINT";
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_VALUE, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_VALUE);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_VALUE, stringValue, null, nameRef).SetDescription(nameRef);

			stringValue = "std:UINT";
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_SIZE, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_SIZE);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_SIZE, stringValue, null, nameRef).SetDescription(nameRef);

			stringValue = "std:BOOL";
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR, stringValue, null, nameRef).SetDescription(nameRef);

			stringValue = "std:BOOL";
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE, stringValue, null, nameRef).SetDescription(nameRef);


			stringValue = "std:UINT";
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_LINE, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_LINE);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_LINE, stringValue, null, nameRef).SetDescription(nameRef);


			stringValue = "localTypes:SoEInitCmdTransistion";
			valueType = builder.CreateValueType(PREFIX_STD_BYTE);
			valueType.SetDefaultValue("0");
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION, stringValue, valueType, nameRef);

			stringValue = "std:WORD";
			valueType = builder.CreateValueType(PREFIX_STD_WORD);
			valueType.SetDefaultValue("0");
			nameRef = builder.AddStringRef(null, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_CHN, Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_CHN);
			tagymlbx.AddComponent(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_CHN, stringValue, valueType, nameRef);

			cobT = builder.CreateValueType("std:byte");
			// The SoE transition enum uses the same 0 to 4 values as the CoE one and the switch
			// below.
			IBuilderEnumType ccbt2 = builder.AddEnumType("SoEInitCmdTransistion", "std:byte");
			cobT.SetDefaultValue("0"); nam = builder.AddStringRef(null, "SoEInitCmdTransistionPS", "PS"); ccbt2.AddEnum("SoETransitionPS", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("1"); nam = builder.AddStringRef(null, "SoEInitCmdTransistionSO", "SO"); ccbt2.AddEnum("SoETransitionSO", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("2"); nam = builder.AddStringRef(null, "SoEInitCmdTransistionSP", "SP"); ccbt2.AddEnum("SoETransitionSP", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("3"); nam = builder.AddStringRef(null, "SoEInitCmdTransistionOP", "OP"); ccbt2.AddEnum("SoETransitionOP", cobT, nam);
			cobT = builder.CreateValueType("std:byte");
			cobT.SetDefaultValue("4"); nam = builder.AddStringRef(null, "SoEInitCmdTransistionOS", "OS"); ccbt2.AddEnum("SoETransitionOS", cobT, nam);

			if (dev.mlbx.Count > 0)
			{
				MLBX mlbx = (MLBX)dev.mlbx[0];

				// Unlike the CoE case, no IDN section is added at all when the SoE command list is
				// missing or empty.
				if ((mlbx.SoeInitcomand != null) && (mlbx.SoeInitcomand.Length > 0))
				{
					IConverterFromIEC conv = LanguageModelMgr.GetConverterFromIEC();
					IConverterToIEC convtoIEC = LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);

					IBuilderStringRef idnptr = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETERSECTION_IDN, ETCConstants.ETC_PARAMETERSECTION_IDN);
					IBuilderParameterSection pidn = connector.AddParameterSection(idnptr);

					IBuilderStringRef nSRef = builder.AddStringRef(ETCConstants.LANG_DE, ETCConstants.ETC_PARAMETER_IDN_CONFIG, ETCConstants.ETC_NAME_NUMBER_OF_IDN_CONFIGS);

					string commandCount = Convert.ToString(mlbx.SoeInitcomand.Length);

					valueType = builder.CreateValueType(PREFIX_STD_UINT);
					valueType.SetDefaultValue(commandCount);
					pPDO = pidn.AddParameter((int)ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS, PREFIX_STD_UINT, nSRef, valueType);
					pPDO.SetAttributeDownload(true);
					pPDO.SetAttributeFunctional(false);
					pPDO.SetDescription(nSRef);

					for (int i = 0; i < mlbx.SoeInitcomand.Length; i++)
					{
						String x;
						String x2 = "";
						uint idn = 0;
						uint val = 0;
						ushort size = 0;

						try
						{
							// sIDN gets the same #x to 16# rewrite as the SDO index.
							x = mlbx.SoeInitcomand[i].sIDN;
							x = x.Replace("#x", "16#");
							ConvertHelper.ConvertToUInt32(conv, x, out idn);


							x = mlbx.SoeInitcomand[i].sData;
							// Same nibble count and byte reversal as the startup commands above,
							// but applied to every entry because there is no complete-access
							// branch here.
							size = (ushort)(x.Length * 4);

							for (int j = 0; j < x.Length; j = j + 2)
							{
								x2 = x.Substring(j, 2) + x2;
							}

							x2 = "16#" + x2;

							// For data 1234 the reversed literal is 16#3412, so val is 13330.
							ConvertHelper.ConvertToUInt32(conv, x2, out val);
						}
						catch
						{
						}

						valueType = builder.CreateValueType(Evsatro.CYTATRO.ETCConstants.SERCOS_STRUCT_IDN);
						// The IDN is written as a hex literal, and the channel comes from iChn.
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_IDN, convtoIEC.GetInteger(idn, TypeClass.UInt));
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_VALUE, Convert.ToString(val));
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_SIZE, Convert.ToString(size));
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_ABORTIFERROR, "FALSE");
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_JUMPTOLINE, "FALSE");
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_LINE, Convert.ToString(0));
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_CHN, Convert.ToString(mlbx.SoeInitcomand[i].iChn));

						byte state = 0;
						switch (mlbx.SoeInitcomand[i].sTransition)
						{
						case "PS":
							state = 0;
							break;
						case "SO":
							state = 1;
							break;
						case "SP":
							state = 2;
							break;
						case "OP":
							state = 3;
							break;
						case "OS":
							state = 4;
							break;
						}
						valueType.AddElementValue(Evsatro.CYTATRO.ETCConstants.SERCOS_PARAMETER_SOE_TRANSITION, Convert.ToString(state));


						String comment = mlbx.SoeInitcomand[i].sComment;
						if (comment == null || comment == string.Empty)
						{
							comment = string.Format("Command_{0}", i);
						}

						IBuilderStringRef nR = builder.AddStringRef(ETCConstants.LANG_DE, "Name" + i.ToString(), comment);
						// Command i takes id ETC_IDN_START_ADDRESS plus i.
						pPDO = pidn.AddParameter((int)ETCConstants.ETC_IDN_START_ADDRESS + i, Evsatro.CYTATRO.ETCConstants.SERCOS_STRUCT_IDN, nR, valueType);

						if ((mlbx.SoeInitcomand[i].sComment != null) && (mlbx.SoeInitcomand[i].sComment != ""))
						{
							IBuilderStringRef comR1 = builder.AddStringRef(ETCConstants.LANG_DE, "Comment" + i.ToString(), mlbx.SoeInitcomand[i].sComment);
							pPDO.SetDescription(comR1);
						}

						pPDO.SetAttributeDownload(true);
						pPDO.SetAttributeFunctional(false);
					}
				}
			}

			// The main XML reference drops the directory of dev.sFileName and keeps only the file
			// name.
			string refn = Path.GetFileName(dev.sFileName);
			IBuilderFileRef fileref = builder.AddFileRef(null, "local", "XMLFile", refn);
			devInfo.AddFileRef(ETCConstants.FILEKEY_COMMON_XML, fileref);

			// The null check must come first; the two empty checks test the same thing.
			if (dev.stDictionaryFile != null && dev.stDictionaryFile != string.Empty && dev.stDictionaryFile != "")
			{
				// The dictionary file name is passed as stored, without removing a directory,
				// unlike the XML and EDS references.
				fileref = builder.AddFileRef(null, "local", "XMLDictFile", dev.stDictionaryFile);
				devInfo.AddFileRef(ETCConstants.FILEKEY_COMMON_XML_DICT, fileref);
			}

			if (dev.mlbx.Count > 0)
			{
				string strMlbx = string.Empty;
				try
				{
					// A failed cast of the first mailbox entry is ignored and no EDS file is
					// referenced.
					strMlbx = ((MLBX)dev.mlbx[0]).stEDSFile;
				}
				catch
				{
				}

				// The EDS reference is added only for a non-empty file name, again using the file
				// name alone.
				if (strMlbx != null && strMlbx != string.Empty)
				{
					refn = Path.GetFileName(strMlbx);
					fileref = builder.AddFileRef(null, "local", "EDSFile", refn);
					devInfo.AddFileRef(ETCConstants.FILEKEY_COMMON_EDS, fileref);
				}
			}

			// The description is written to the stream only after all sections, types and file
			// references exist.
			builder.BuildDeviceDescription(stream);
		}
	}
}
