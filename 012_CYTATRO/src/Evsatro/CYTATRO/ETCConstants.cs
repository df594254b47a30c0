/*
 * Gathers, in one abstract class that cannot be created directly, the numeric parameter ids, type
 * numbers and text keys that the rest of the program shares for master, slave and module settings.
 * Many settings come as parallel families: a uint id, a short description string, a longer display
 * name, and a section key built by joining a prefix, an underscore and the description. The
 * composed keys are static readonly fields whose initializers run top to bottom, so each one reads
 * strings declared above it. Only two members are const and get copied into callers at compile
 * time; all other fields are read at run time.
 */
namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Abstract only so that nothing creates it with new; every member is static, const or a nested
    /// enum, so code reaches them through the class name, and a class deriving from it could read
    /// them unqualified.
    /// </summary>
    public abstract class ETCConstants
    {
        /// <summary>
        /// Unlike the fields below this is const, so its value is baked into every compiled caller,
        /// and changing it means rebuilding each assembly that reads it. The hex literal is above
        /// int.MaxValue, so it is a uint literal widened to long. It lies between
        /// ETC_NO_DOWN_SDO_PARMETERS_START and ETC_NO_DOWN_SDO_PARMETERS_END, declared further
        /// down.
        /// </summary>
        public const long ParameterFastProfile = 0x80000004;
        /// <summary>
        /// Holds the same number as ETC_MASTER_ENABLETASKMESSAGE but as a long const; a comparison
        /// between the two compiles and matches because C# widens the uint to long first, giving
        /// 0x30025200 == 0x30025200.
        /// </summary>
        public const long ParameterEnableTaskMessage = 0x30025200;

        /// <summary>
        /// These type numbers are static readonly, not const, so C# does not accept them as case
        /// labels in a switch; code that tests against them has to use if or equality checks.
        /// </summary>
        public static readonly int MASTER_TYPE = 40064; //team object MAIN_TYPE (idle master)
        public static readonly int SLAVE_TYPE = 40065; //team object DEVICE_TYPE (idle slave)

        /// <summary>
        /// MODULE_TYPE_PARENT (67) and MODULE_TYPE (68) carry the same trailing comment, so only
        /// the number tells them apart.
        /// </summary>
        public static readonly int MODULE_TYPE_PARENT = 67; //team object configurable module type (configurable module)
        public static readonly int MODULE_TYPE = 68; //team object configurable module type (configurable module)
        /// <summary>
        /// LOGICAL_TYPE (151) shares the same int number space as the module numbers above and the
        /// Profibus numbers below.
        /// </summary>
        public static readonly int LOGICAL_TYPE = 151; //team object configurable module type (logical)

        /// <summary>
        /// The Profibus master and slave numbers (32, 33) are adjacent ints, like MASTER_TYPE and
        /// SLAVE_TYPE (40064, 40065) above.
        /// </summary>
        public static readonly int PROFIBUS_TYPE = 32; //Profibus master
        public static readonly int SLAVE_PROFIBUS_TYPE = 33; //Profibus slave

        /// <summary>
        /// Explicitly int-backed, with members numbered 1 to 13 in the same order as stCommands, so
        /// (int)command - 1 is the array index: for LRW, 12 - 1 = 11 and stCommands[11] is "LRW".
        /// No member has the value 0, which is the default of an unset ETC_COMMANDS, and 0 - 1
        /// would be index -1.
        /// </summary>
        public enum ETC_COMMANDS : int
        {
                APRD = 1,
                APWR = 2,
                APRW = 3,
                NPRD = 4,
                NPWR = 5,
                NPRW = 6,
                BRD = 7,
                BWR = 8,
                BRW = 9,
                LRD = 10,
                LWR = 11,
                LRW = 12,
                /// <summary>
                /// ARMW closes both lists; a command appended after it needs its name appended to
                /// stCommands as well, or the position mapping between the enum and the array falls
                /// out of step.
                /// </summary>
                ARMW = 13
        }

        /// <summary>
        /// Its 13 entries match the 13 enum members by position, and each text equals the member
        /// name, so ToString() on an ETC_COMMANDS value yields the same text. readonly fixes only
        /// the array reference: any code can overwrite an element, and every reader of the shared
        /// array sees the change.
        /// </summary>
        public static readonly string[] stCommands = new string[]
            {
                "APRD", "APWR", "APRW", "NPRD", "NPWR", "NPRW", "BRD", "BWR", "BRW", "LRD", "LWR", "LRW", "ARMW"
            };

        // netid stuff
        public static readonly long SAFETYPOSITIONID = 0x100000000;

        // language support
        public static readonly string LANG_DE = "de-de";
        /// <summary>
        /// Both language strings are lowercase; default C# string equality is ordinal and
        /// case-sensitive, so "en-EN" would not equal LANG_E.
        /// </summary>
        public static readonly string LANG_E = "en-en";

        /// <summary>
        /// uint type codes 0x10 and 0x11, separate from the int MASTER_TYPE/SLAVE_TYPE pair above;
        /// comparing an int with a uint widens both to long, so a test across the two pairs
        /// compiles but 40064 never equals 0x10.
        /// </summary>
        public static readonly uint ETC_MASTERTYPE = 0x00000010;
        public static readonly uint ETC_SLAVETYPE = 0x00000011;

        /// <summary>
        /// ETC_AUTOCONFIG and ETC_EXPERTSETTINGS further down both hold 0x30000000, so code that
        /// turns a number back into a name cannot tell from the value alone which was meant, and a
        /// Dictionary keyed by these values would throw on adding the second.
        /// </summary>
        public static readonly uint ETC_AUTOCONFIG = 0x30000000;
        public static readonly uint ETC_MASTER_CYCLETIME = 0x30005000;
        /// <summary>
        /// 0x30010000 is also the value of ETC_PDOASSIGN, and 0x30015000 on the next line is also
        /// ETC_PDOCONFIG; these master ids and the expert settings further down share those
        /// numbers.
        /// </summary>
        public static readonly uint ETC_MASTER_USELRW = 0x30010000;
        public static readonly uint ETC_MASTER_SLAVEAUTORESTART = 0x30015000;
        /// <summary>
        /// From here to ETC_MASTER_SYNCWINDOWMONITORING the ids step by 0x100 inside 0x300250xx; no
        /// member here holds 0x30025400.
        /// </summary>
        public static readonly uint ETC_MASTER_NETWORKNAME = 0x30025000;
        public static readonly uint ETC_MASTER_SELECTNETWORKBYNAME = 0x30025100;
        /// <summary>
        /// Same value as the const ParameterEnableTaskMessage, but the two are separate
        /// declarations, so they stay equal only if both are edited together.
        /// </summary>
        public static readonly uint ETC_MASTER_ENABLETASKMESSAGE = 0x30025200;
        public static readonly uint ETC_MASTER_DISABLETASKGENERATION = 0x30025300;
        public static readonly uint ETC_MASTER_SCANALIASADDRESS = 0x30025500;
        public static readonly uint ETC_MASTER_SYNCOFFSET = 0x30025600;
        public static readonly uint ETC_MASTER_SYNCWINDOWMONITORING = 0x30025700;

        /// <summary>
        /// The four MAC ids are consecutive from 0x40000005 to 0x40000008; the process-image ids
        /// then follow at 0x40000009 and 0x4000000B.
        /// </summary>
        public static readonly uint ETC_MACADR1 = 0x40000005;
        public static readonly uint ETC_MACADR2 = 0x40000006;
        public static readonly uint ETC_MACADRDEST1 = 0x40000007;
        public static readonly uint ETC_MACADRDEST2 = 0x40000008;
        public static readonly uint ETC_PIMAGEOUTADR = 0x40000009;
        public static readonly uint ETC_PIMAGEINADR = 0x4000000B;

        /// <summary>
        /// The second-adapter ids sit 0x1000 above their first-adapter twins: 0x40000005 + 0x1000 =
        /// 0x40001005 (ETC_SECONDMACADR), and 0x40000007 + 0x1000 = 0x40001007
        /// (ETC_SECONDMACADRDEST).
        /// </summary>
        public static readonly uint ETC_ENABLESECONDADAPTER = 0x40001000;

        public static readonly uint ETC_SECONDMACADR = 0x40001005;
        public static readonly uint ETC_SECONDMACADRDEST = 0x40001007;
        /// <summary>
        /// Second-adapter counterparts of ETC_MASTER_NETWORKNAME and
        /// ETC_MASTER_SELECTNETWORKBYNAME; those first-adapter ids live in the 0x30025000 range, so
        /// no single offset links these pairs.
        /// </summary>
        public static readonly uint ETC_MASTER_SECONDNETWORKNAME = 0x40001009;
        public static readonly uint ETC_MASTER_SECONDSELECTNETWORKBYNAME = 0x4000100B;

        // access to user relevant info
        public static readonly uint ETC_IDENTITYPARA = 0x40101800;

        /// <summary>
        /// The identity ids count up by one from ETC_IDENTITYPARA (0x40101800): vendor 0x40101801,
        /// product 0x40101802, revision 0x40101803, serial 0x40101804. Each has an ETC_DESCR_,
        /// ETC_NAME_ and ETC_PARAMETER_ string below.
        /// </summary>
        public static readonly uint ETC_VENDORIDSLAVE = 0x40101801;
        public static readonly uint ETC_PRODUCTCODESLAVE = 0x40101802;
        public static readonly uint ETC_REVNUMBEROFSLAVE = 0x40101803;
        public static readonly uint ETC_SERIALOFSLAVE = 0x40101804;

        // access to user relevant info
        public static readonly uint ETC_PHYSADRPARAADR = 0x40110000;
        /// <summary>
        /// Consecutive ids from ETC_PHYSADRPARAADR (0x40110000) up to ETC_PORTSTATUS (0x40110004);
        /// the port ids then jump to 0x40110010 and 0x40110011.
        /// </summary>
        public static readonly uint ETC_AUTOINCPARAADR = 0x40110001;
        public static readonly uint ETC_STATIONALIAS = 0x40110002;
        public static readonly uint ETC_OPTIONAL = 0x40110003;
        public static readonly uint ETC_PORTSTATUS = 0x40110004;
        /// <summary>
        /// ETC_PORTNUMBER and ETC_PORTNAME pair with the "PortNumber"/"PortName" keys and "Port
        /// number"/"Port name" display names near the end of the class.
        /// </summary>
        public static readonly uint ETC_PORTNUMBER = 0x40110010;
        public static readonly uint ETC_PORTNAME = 0x40110011;

        /// <summary>
        /// Two slave ids 0x20 apart; their description strings below are "NumberofSyncMan" and
        /// "NumberofFMMU", and their display names speak of counts.
        /// </summary>
        public static readonly uint ETC_SYNCMANPARAADR = 0x50000000;
        public static readonly uint ETC_FMMUPARAADR = 0x50000020;

        /// <summary>
        /// Distributed-clock ids inside 0x6000xxxx to 0x6003xxxx; each sync0 setting has a sync1
        /// twin, for example ETC_DC_SYNC0CYCLEFACTOR (0x60020000) and ETC_DC_SYNC1CYCLEFACTOR
        /// (0x60035000).
        /// </summary>
        public static readonly uint ETC_DC_CYCLETIME = 0x60000000;
        public static readonly uint ETC_DC_SYNC0CYCLETIME = 0x60005000;
        /// <summary>
        /// ETC_DC_ENABLE carries the DC_ part, while ETC_ENABLE_SYNC0 and ETC_ENABLE_SYNC1 do not,
        /// so a search for uses has to cover both spellings.
        /// </summary>
        public static readonly uint ETC_DC_ENABLE = 0x60010000;
        public static readonly uint ETC_ENABLE_SYNC0 = 0x60015000;
        public static readonly uint ETC_DC_SYNC0CYCLEFACTOR = 0x60020000;
        public static readonly uint ETC_DC_SYNC0SHIFTTIME = 0x60020500;
        public static readonly uint ETC_DC_SYNC1CYCLETIME = 0x60025000;
        public static readonly uint ETC_ENABLE_SYNC1 = 0x60030000;
        public static readonly uint ETC_DC_SYNC1CYCLEFACTOR = 0x60035000;
        public static readonly uint ETC_DC_SYNC1SHIFTTIME = 0x60035500;
        /// <summary>
        /// Display names exist for ETC_DC_CYCLICUNITCONTROL and the two shift factors ("DC cyclic
        /// unit control", "Shift 0 factor", "Shift 1 factor").
        /// </summary>
        public static readonly uint ETC_DC_SETTING = 0x60036000;
        public static readonly uint ETC_DC_CYCLICUNITCONTROL = 0x60036500;
        public static readonly uint ETC_DC_SYNC0SHIFTFACTOR = 0x60037000;
        public static readonly uint ETC_DC_SYNC1SHIFTFACTOR = 0x60037500;

        /// <summary>
        /// Safety ids in 0x601000xx; ETC_FSOE_SAFETYPARAMLENGTH (0x60100004) sits right before
        /// ETC_FSOE_SAFETYPARAM (0x60100005), and the two CRC ids sit together at 0x60100020 and
        /// 0x60100021.
        /// </summary>
        public static readonly uint ETC_FSOE_ADDRESS = 0x60100000;
        public static readonly uint ETC_FSOE_WATCHDOG = 0x60100002;
        public static readonly uint ETC_FSOE_SAFETYPARAMLENGTH = 0x60100004;
        public static readonly uint ETC_FSOE_SAFETYPARAM = 0x60100005;
        public static readonly uint ETC_FSOE_USERVERSION = 0x6010000A;
        public static readonly uint ETC_FSOE_COPYDATA = 0x60100010;
        public static readonly uint ETC_FSOE_NUMBEROFCRCSLAVES = 0x60100020;
        public static readonly uint ETC_FSOE_SAVECRCVALUE = 0x60100021;

        /// <summary>
        /// Ids in 0x601100xx: the three flags at offsets 0x00 to 0x02, then the network settings at
        /// 0x10 to 0x14.
        /// </summary>
        public static readonly uint ETC_EOE_ENABLED = 0x60110000;
        public static readonly uint ETC_EOE_VIRTUALMACID = 0x60110001;
        public static readonly uint ETC_EOE_IPPORTENABLED = 0x60110002;
        public static readonly uint ETC_EOE_IPADDRESS = 0x60110010;
        public static readonly uint ETC_EOE_SUBNETMASK = 0x60110011;
        public static readonly uint ETC_EOE_DEFAULTGATEWAY = 0x60110012;
        public static readonly uint ETC_EOE_DNSSERVER = 0x60110013;
        public static readonly uint ETC_EOE_DNSNAME = 0x60110014;

        /// <summary>
        /// Output map ids: the count at 0x01000000 and ETC_OUT one above it; the info ids start at
        /// 0x10000000 and use offsets 0x10 to 0x13 for address, length, start bit and end bit.
        /// </summary>
        public static readonly uint ETC_MAPNUMBEROFOUTPUTS = 0x01000000;
        public static readonly uint ETC_OUT = 0x01000001;
        public static readonly uint ETC_MAPNUMBEROFOUTPUTINFOS = 0x10000000;
        public static readonly uint ETC_PHYSICALADDRESSOF1_OUTPUT = 0x10000010;
        public static readonly uint ETC_LENGTHFIRSTOUTPUT = 0x10000011;
        public static readonly uint ETC_STARTBITFIRSTOUTPUT = 0x10000012;
        public static readonly uint ETC_ENDBITFIRSTOUTPUT = 0x10000013;

        /// <summary>
        /// Mirrors the output block with the leading hex digit 1 replaced by 2, so
        /// ETC_LENGTHFIRSTOUTPUT (0x10000011) pairs with ETC_LENGTHFIRSTINPUT (0x20000011) and
        /// ETC_OUT (0x01000001) with ETC_INP (0x02000001).
        /// </summary>
        public static readonly uint ETC_MAPNUMBEROFINPUTS = 0x02000000;
        public static readonly uint ETC_INP = 0x02000001;
        public static readonly uint ETC_MAPNUMBEROFINPUTSINFOS = 0x20000000;
        public static readonly uint ETC_PHYSICALADDRESSOF1_INPUT = 0x20000010;
        public static readonly uint ETC_LENGTHFIRSTINPUT = 0x20000011;
        public static readonly uint ETC_STARTBITFIRSTINPUT = 0x20000012;
        public static readonly uint ETC_ENDBITFIRSTINPUT = 0x20000013;

        /// <summary>
        /// Starts at the same 0x30000000 as ETC_AUTOCONFIG; the timeout ids step by 0x10 from
        /// ETC_SDOTIMEOUT (0x30000030) to ETC_BACKTOSAFEOPTIMEOUT (0x30000070).
        /// </summary>
        public static readonly uint ETC_EXPERTSETTINGS = 0x30000000;
        public static readonly uint ETC_CHECKPRODUCTID = 0x30000010;
        public static readonly uint ETC_CHECKVENDORID = 0x30000020;
        public static readonly uint ETC_SDOTIMEOUT = 0x30000030;
        public static readonly uint ETC_INITPREOPTIMEOUT = 0x30000040;
        public static readonly uint ETC_PREOPOPTIMEOUT = 0x30000050;
        public static readonly uint ETC_BACKTOINITTIMEOUT = 0x30000060;
        public static readonly uint ETC_BACKTOSAFEOPTIMEOUT = 0x30000070;
        public static readonly uint ETC_EEPROMBOOTSTRAP = 0x30000100;
        public static readonly uint ETC_USELRDLWR = 0x30000110;
        public static readonly uint ETC_ASSIGNTOPDI = 0x30000120;
        /// <summary>
        /// ETC_PDOASSIGN and ETC_PDOCONFIG repeat the values of ETC_MASTER_USELRW and
        /// ETC_MASTER_SLAVEAUTORESTART; ETC_COMPLETEACCESS at 0x3001A000 has no master id with the
        /// same value.
        /// </summary>
        public static readonly uint ETC_PDOASSIGN = 0x30010000;
        public static readonly uint ETC_PDOCONFIG = 0x30015000;
        public static readonly uint ETC_COMPLETEACCESS = 0x3001A000;
        /// <summary>
        /// The low digits of each watchdog id (400, 410, 420) reappear in the matching ETC_DESCR_
        /// and ETC_NAME_ strings, so a new register needs its id and both strings kept in step.
        /// </summary>
        public static readonly uint ETC_WATCHDOG_REG0400 = 0x30020400;
        public static readonly uint ETC_WATCHDOG_REG0410 = 0x30020410;
        public static readonly uint ETC_WATCHDOG_REG0420 = 0x30020420;

        // SDO access
        public static readonly uint ETC_NUMBER_OF_SDO_ADDRESS = 0x61000000;
        /// <summary>
        /// Each extended start id lies 0x100000 above the plain one: 0x61001000 + 0x100000 =
        /// 0x61101000.
        /// </summary>
        public static readonly uint ETC_SDO_START_ADDRESS = 0x61001000;
        public static readonly uint ETC_SDO_START_ADDRESS_EXTENDED = 0x61101000;

        // IDN access
        public static readonly uint ETC_NUMBER_OF_IDN_ADDRESS = 0x62000000;
        /// <summary>
        /// Same layout as the SDO block above under 0x62: 0x62001000 plain, 0x62101000 extended.
        /// </summary>
        public static readonly uint ETC_IDN_START_ADDRESS = 0x62001000;
        public static readonly uint ETC_IDN_START_ADDRESS_EXTENDED = 0x62101000;

        // diagnostic window
        public static readonly uint ETC_DIAGNOSTIC_START_ADDRESS = 0x80000002;

        /// <summary>
        /// decription strings for ETC parameters (objectnames)
        /// </summary>
        public static readonly string ETC_PARAMETER_MMU_GLOBSTARTADR = "globstartadr";

        /// <summary>
        /// Lowercase keys that become TFMMU_ keys below. ETC_PARAMETER_MMU_LENGTH has the same text
        /// "length" as ETC_PARAMETER_SYNC_LENGTH; only the prefix (TFMMU_ or TSyncMgr_) keeps the
        /// composed keys apart.
        /// </summary>
        public static readonly string ETC_PARAMETER_MMU_LENGTH = "length";
        public static readonly string ETC_PARAMETER_MMU_STARTBIT = "startbit";
        public static readonly string ETC_PARAMETER_MMU_ENDBIT = "endbit";
        public static readonly string ETC_PARAMETER_MMU_PHYSSTARTADR = "physstartadr";
        public static readonly string ETC_PARAMETER_MMU_LOGICALSTARTBIT = "logstartbit";
        public static readonly string ETC_PARAMETER_MMU_ACCESS = "access";
        public static readonly string ETC_PARAMETER_MMU_FLAGS = "flags";

        /// <summary>
        /// Display names parallel to the eight ETC_PARAMETER_MMU_ keys above, in the same order.
        /// </summary>
        public static readonly string ETC_NAME_MMU_GLOBSTARTADR = "Global Start Address";
        public static readonly string ETC_NAME_MMU_LENGTH = "Length";
        public static readonly string ETC_NAME_MMU_STARTBIT = "StartBit";
        public static readonly string ETC_NAME_MMU_ENDBIT = "EndBit";
        public static readonly string ETC_NAME_MMU_PHYSSTARTADR = "Physical Start Address";
        public static readonly string ETC_NAME_MMU_LOGICALSTARTBIT = "Logical Start Bit";
        public static readonly string ETC_NAME_MMU_ACCESS = "Access";
        public static readonly string ETC_NAME_MMU_FLAGS = "Flags";

        public static readonly string PREFIX_TFMMU = "TFMMU";
        /// <summary>
        /// These initializers read PREFIX_TFMMU and the keys above. Static readonly fields
        /// initialize in textual order, so moving this block above its parts would make them read
        /// null, which + treats as an empty string: "_globstartadr" instead of
        /// "TFMMU_globstartadr".
        /// </summary>
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_GLOBSTARTADR = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_GLOBSTARTADR;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_LENGTH = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_LENGTH;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_STARTBIT = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_STARTBIT;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_ENDBIT = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_ENDBIT;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_PHYSSTARTADR = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_PHYSSTARTADR;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_LOGICALSTARTBIT = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_LOGICALSTARTBIT;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_ACCESS = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_ACCESS;
        public static readonly string ETC_PREFX_ETC_PARAMETER_MMU_FLAGS = PREFIX_TFMMU + "_" + ETC_PARAMETER_MMU_FLAGS;

        // SYNC-Manager Params
        public static readonly string ETC_PARAMETER_SYNC_PHYSADDR = "physicalAddress";

        /// <summary>
        /// Sync manager keys, joined to the TSyncMgr prefix further down; ETC_PARAMETER_SYNC_TYPE
        /// holds "synctype".
        /// </summary>
        public static readonly string ETC_PARAMETER_SYNC_LENGTH = "length";
        public static readonly string ETC_PARAMETER_SYNC_FLAGTYPE = "flagtypedir";
        public static readonly string ETC_PARAMETER_SYNC_VIRTUAL = "flagvirtual";
        public static readonly string ETC_PARAMETER_SYNC_FLAGEVENT = "flagevent";
        public static readonly string ETC_PARAMETER_SYNC_FLAGCTRL = "flagctrl";
        public static readonly string ETC_PARAMETER_SYNC_TYPE = "synctype";

        /// <summary>
        /// Display names for the sync keys; ETC_NAME_SYNC_VIRTUAL, declared a few lines below,
        /// pairs with ETC_PARAMETER_SYNC_VIRTUAL.
        /// </summary>
        public static readonly string ETC_NAME_SYNC_PHYSADDR = "Physical Address";
        public static readonly string ETC_NAME_SYNC_LENGTH = "Length";
        public static readonly string ETC_NAME_SYNC_FLAGTYPE = "FlagTypeDir";
        public static readonly string ETC_NAME_SYNC_FLAGEVENT = "FlagEvent";
        public static readonly string ETC_NAME_SYNC_FLAGCTRL = "FlagControl";
        public static readonly string ETC_NAME_SYNC_TYPE = "SyncType";

        public static readonly string ETC_NAME_SYNC_VIRTUAL = "Virtual";

        // Distributed Clocks
        public static readonly string ETC_NAME_DC_ENABLE = "DC enable";

        /// <summary>
        /// These pair with the ETC_DC_ ids by name, for example ETC_NAME_DC_SYNC0CYCLETIME with
        /// ETC_DC_SYNC0CYCLETIME.
        /// </summary>
        public static readonly string ETC_NAME_DC_SYNC0_ENABLE = "DC sync0 enable";
        public static readonly string ETC_NAME_DC_SYNC0_FACTOR = "DC sync0 factor";
        public static readonly string ETC_NAME_DC_SYNC0CYCLETIME = "DC sync0 cycletime";
        public static readonly string ETC_NAME_DC_SYNC1_ENABLE = "DC sync1 enable";
        public static readonly string ETC_NAME_DC_SYNC1_FACTOR = "DC sync1 factor";
        public static readonly string ETC_NAME_DC_SYNC1CYCLETIME = "DC sync1 cycletime";
        public static readonly string ETC_NAME_DC_SYNC0SHIFTTIME = "DC sync0 shift time";
        public static readonly string ETC_NAME_DC_SYNC1SHIFTTIME = "DC sync1 shift time";
        public static readonly string ETC_NAME_DC_CYCLICUNITCONTROL = "DC cyclic unit control";
        /// <summary>
        /// The two shift-factor names read "Shift 0 factor" and "Shift 1 factor", without the "DC"
        /// prefix the other display names carry.
        /// </summary>
        public static readonly string ETC_NAME_DC_SHIFT0_FACTOR = "Shift 0 factor";
        public static readonly string ETC_NAME_DC_SHIFT1_FACTOR = "Shift 1 factor";

        public static readonly string PREFIX_TSYNCMGR = "TSyncMgr";
        /// <summary>
        /// Built with the TSyncMgr prefix, so ETC_PREFX_PARAMETER_SYNC_PHYSADDR is
        /// "TSyncMgr_physicalAddress"; like the TFMMU keys, these must stay below their parts.
        /// </summary>
        public static readonly string ETC_PREFX_PARAMETER_SYNC_PHYSADDR = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_PHYSADDR;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_LENGTH = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_LENGTH;
        /// <summary>
        /// Joins the TSyncMgr prefix to the MMU key "startbit", giving "TSyncMgr_startbit";
        /// ETC_PREFX_PARAMETER_SYNC_RESERVED below joins it to ETC_PARAMETER_SYNC_TYPE, giving
        /// "TSyncMgr_synctype".
        /// </summary>
        public static readonly string ETC_PREFX_PARAMETER_MMU_STARTBIT = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_MMU_STARTBIT;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_FLAGTYPE = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_FLAGTYPE;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_FLAGEVENT = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_FLAGEVENT;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_FLAGCTRL = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_FLAGCTRL;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_RESERVED = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_TYPE;
        public static readonly string ETC_PREFX_PARAMETER_SYNC_VIRTUAL = PREFIX_TSYNCMGR + "_" + ETC_PARAMETER_SYNC_VIRTUAL;

        /// <summary>
        /// decription strings for ETC parameters
        /// </summary>
        public static readonly string ETC_DESCR_IDENTITYPARA = "Identity";

        /// <summary>
        /// Short keys without spaces that form the second half of the ETC_PARAMETER_ section keys
        /// below; ETC_DESCR_VENDORIDSLAVE, for example, becomes "Parameter_VendorID".
        /// </summary>
        public static readonly string ETC_DESCR_VENDORIDSLAVE = "VendorID";
        public static readonly string ETC_DESCR_PRODUCTCODESLAVE = "ProductCodeDesc";
        public static readonly string ETC_DESCR_REVNUMBEROFSLAVE = "RevisionNumber";
        public static readonly string ETC_DESCR_SERIALOFSLAVE = "SerialNumber";

        public static readonly string ETC_DESCR_PHYSADRPARAADR = "PhysAddress";
        public static readonly string ETC_DESCR_AUTOINCPARAADR = "SlaveAutoIncAddress";
        public static readonly string ETC_DESCR_STATIONALIAS = "StationAlias";
        public static readonly string ETC_DESCR_OPTIONAL = "Optional";

        public static readonly string ETC_DESCR_SYNCMANPARAADR = "NumberofSyncMan";
        public static readonly string ETC_DESCR_FMMUPARAADR = "NumberofFMMU";

        /// <summary>
        /// Used under two prefixes below: ETC_DESCR_MAPNUMBEROFOUTPUTS feeds both
        /// "Map_NumberOfOutputs" and "Mapping_NumberOfOutputs".
        /// </summary>
        public static readonly string ETC_DESCR_MAPNUMBEROFOUTPUTS = "NumberOfOutputs";
        public static readonly string ETC_DESCR_MAPNUMBEROFINPUTS = "NumberOfInputs";
        public static readonly string ETC_DESCR_MAPNUMBEROFOUTPUTSINFOS = "NumberOfOutputsInfos";
        public static readonly string ETC_DESCR_MAPNUMBEROFINPUTSINFOS = "NumberOfInputsInfos";
        public static readonly string ETC_DESCR_OUTPUTCHANNEL = "OutputChannel";
        public static readonly string ETC_DESCR_INPUTCHANNEL = "InputChannel";

        public static readonly string ETC_DESCR_PDOASSIGN = "PDOAssign";
        public static readonly string ETC_DESCR_PDOCONFIG = "PDOConfig";

        public static readonly string ETC_DESCR_PRODUCTCODECHECK = "CheckProductID";
        public static readonly string ETC_DESCR_VENDORCODECHECK = "CheckVendorID";
        public static readonly string ETC_DESCR_COMPLETEACCESS = "CompleteAccess";
        public static readonly string ETC_DESCR_USELRDLWR = "UseLrdLrw";
        public static readonly string ETC_DESCR_ASSIGNTOPDI = "AssignToPDI";

        /// <summary>
        /// Feed "Parameter_Watchdog_Reg_0400" and its two siblings further down.
        /// </summary>
        public static readonly string ETC_DESCR_WATCHDOG_REG0400 = "Watchdog_Reg_0400";
        public static readonly string ETC_DESCR_WATCHDOG_REG0410 = "Watchdog_Reg_0410";
        public static readonly string ETC_DESCR_WATCHDOG_REG0420 = "Watchdog_Reg_0420";

        /// <summary>
        /// These strings read "Ditributedclock..." exactly as written; the Parameter_ keys below
        /// copy that text, so anything stored or looked up with those keys depends on the same
        /// spelling.
        /// </summary>
        public static readonly string ETC_DESCR_DC_ENABLE = "Ditributedclockenable";
        public static readonly string ETC_DESCR_DC_ENABLE_SYNC0 = "Ditributedclocksync0enable";
        public static readonly string ETC_DESCR_DC_SYNC0CYCLEFACTOR = "Ditributedclocksync0factor";
        public static readonly string ETC_DESCR_DC_SYNC0CYCLETIME = "Ditributedclocksync0cycletime";
        public static readonly string ETC_DESCR_DC_ENABLE_SYNC1 = "Ditributedclocksync1enable";
        public static readonly string ETC_DESCR_DC_SYNC1CYCLEFACTOR = "Ditributedclocksync1factor";
        public static readonly string ETC_DESCR_DC_SYNC1CYCLETIME = "Ditributedclocksync1cycletime";

        /// <summary>
        /// Mapping descriptions for the first output and input channel; they feed the Mapping_ keys
        /// further down, such as "Mapping_Lengthof1Output".
        /// </summary>
        public static readonly string ETC_DESCR_PHYADDOF1OUTPUT = "PhysicalAddressof1Output";
        public static readonly string ETC_DESCR_PHYADDOF1INPUT = "PhysicalAddressof1Input";
        public static readonly string ETC_DESCR_LENGTHOF1OUTPUT = "Lengthof1Output";
        public static readonly string ETC_DESCR_LENGTHOF1INPUT = "Lengthof1Input";
        public static readonly string ETC_DESCR_STARTBITOF1OUTPUT = "StartBitof1Output";
        public static readonly string ETC_DESCR_STARTBITOF1INPUT = "StartBitof1Input";
        public static readonly string ETC_DESCR_ENDBITOF1OUTPUT = "EndBitof1Output";
        public static readonly string ETC_DESCR_ENDBITOF1INPUT = "EndBitof1Input";

        /// <summary>
        /// ETC_DESCR_MAILBOXTIMEOUT holds "SDOTimeout" and pairs with ETC_NAME_MAILBOXTIMEOUT,
        /// "Timeout SDO Access".
        /// </summary>
        public static readonly string ETC_DESCR_PREOPTIMEOUT = "PreOpTimeout";
        public static readonly string ETC_DESCR_SAFEOPTIMEOUT = "SafeOpTimeout";
        public static readonly string ETC_DESCR_MAILBOXTIMEOUT = "SDOTimeout";
        public static readonly string ETC_DESCR_BACKTOINITTIMEOUT = "BackToInitTimeout";
        public static readonly string ETC_DESCR_BACKTOSAFEOPTIMEOUT = "BackToSafeopTimeout";
        public static readonly string ETC_DESCR_BOOTSTRAP = "Bootstrap";

        /// <summary>
        /// Human-readable names paired with the ETC_DESCR_ keys above; they contain spaces, and
        /// nothing in this class joins them into section keys.
        /// </summary>
        public static readonly string ETC_NAME_IDENTITYPARA = "Number of Identity Parameters";
        public static readonly string ETC_NAME_VENDORIDSLAVE = "Vendor Id of the Slave";
        public static readonly string ETC_NAME_PRODUCTCODESLAVE = "Product Code of the Slave";
        public static readonly string ETC_NAME_REVNUMBEROFSLAVE = "Revision Number of the Slave";
        public static readonly string ETC_NAME_SERIALOFSLAVE = "Serialnumber of the Slave";

        public static readonly string ETC_NAME_PHYSADRPARAADR = "Physical Address of the Slave";
        public static readonly string ETC_NAME_AUTOINCPARAADR = "AutoIncr Address of the Slave";
        public static readonly string ETC_NAME_SYNCMANPARAADR = "Number of SyncManagers of the Slave";
        public static readonly string ETC_NAME_FMMUPARAADR = "Number of FMMUs of the Slave";

        /// <summary>
        /// Inputs come before outputs here, the reverse of the order in the id and description
        /// blocks, so pair members by name rather than by position.
        /// </summary>
        public static readonly string ETC_NAME_MAPNUMBEROFINPUTS = "Number of Inputs";
        public static readonly string ETC_NAME_MAPNUMBEROFOUTPUTS = "Number of Outputs";
        public static readonly string ETC_NAME_NUMBEROFINPUTINFO = "Number of Infos about Inputs";
        public static readonly string ETC_NAME_NUMBEROFOUTPUTINFO = "Number of Infos about Outputs";
        /// <summary>
        /// Display names for the OutputChannel and InputChannel description keys above.
        /// </summary>
        public static readonly string ETC_NAME_OUTPUTCHANNEL = "Out1";
        public static readonly string ETC_NAME_INPUTCHANNEL = "In1";

        // pdo config
        public static readonly string ETC_NAME_PRODUCTCODECHECK = "CheckProductID";
        public static readonly string ETC_NAME_VENDORCODECHECK = "CheckVendorID";
        public static readonly string ETC_NAME_USELRDLWR = "Use Lrd/Lwr instead lof LRW";
        public static readonly string ETC_NAME_ASSIGNTOPDI = "Assign to PDI";

        public static readonly string ETC_NAME_WATCHDOG_REG0400 = "Watchdog register 0400";
        public static readonly string ETC_NAME_WATCHDOG_REG0410 = "Watchdog register 0410";
        public static readonly string ETC_NAME_WATCHDOG_REG0420 = "Watchdog register 0420";

        /// <summary>
        /// Display names for the first-channel mapping ids 0x10000010 to 0x10000013 and 0x20000010
        /// to 0x20000013.
        /// </summary>
        public static readonly string ETC_NAME_PHYADDOF1OUTPUT = "Physical Address of 1. Output";
        public static readonly string ETC_NAME_PHYADDOF1INPUT = "Physical Address of 1. Input";
        public static readonly string ETC_NAME_LENGTHOF1OUTPUT = "Length of the first Output";
        public static readonly string ETC_NAME_LENGTHOF1INPUT = "Length of the first Input";
        public static readonly string ETC_NAME_STARTBITOFFIRSTOUTPUT = "StartBit of the first Output";
        public static readonly string ETC_NAME_STARTBITOFFIRSTINPUT = "StartBit of the first Input";
        public static readonly string ETC_NAME_ENDBITOFFIRSTOUTPUT = "EndBit of the first Output";
        public static readonly string ETC_NAME_ENDBITOFFIRSTINPUT = "EndBit of the first Input";

        // timeouts
        public static readonly string ETC_NAME_PREOPTIMEOUT = "Timeout Init to Preop";

        /// <summary>
        /// A single display name covers two transitions, as its text shows.
        /// </summary>
        public static readonly string ETC_NAME_SAFEOPTIMEOUT = "Timeout Preop to Safeop, SafeOp to Op";
        public static readonly string ETC_NAME_MAILBOXTIMEOUT = "Timeout SDO Access";
        public static readonly string ETC_NAME_BACKTOINITTIMEOUT = "Timeout Back to Init";
        public static readonly string ETC_NAME_BACKTOSAFEOPTIMEOUT = "Timeout Back to SafeOp";

        // Bootstrap
        public static readonly string ETC_NAME_BOOTSTRAP = "Bootstrap config data";

        // const of section entries in WHS-File
        public static readonly string PREFIX_PARAMETER = "Parameter";

        /// <summary>
        /// Section keys below take the form prefix + "_" + description, with PREFIX_PARAMETER,
        /// PREFIX_MAP or PREFIX_MAPPING as the prefix.
        /// </summary>
        public static readonly string PREFIX_MAP = "Map";
        public static readonly string PREFIX_MAPPING = "Mapping";
        /// <summary>
        /// Gives "Parameter_Identity"; like every composed key it is declared after each string it
        /// reads, which the top-to-bottom order of static initialization requires.
        /// </summary>
        public static readonly string ETC_PARAMETER_IDENTITYPARA = PREFIX_PARAMETER + "_" + ETC_DESCR_IDENTITYPARA;
        public static readonly string ETC_PARAMETER_VENDORIDSLAVE = PREFIX_PARAMETER + "_" + ETC_DESCR_VENDORIDSLAVE;
        public static readonly string ETC_PARAMETER_PRODUCTCODESLAVE = PREFIX_PARAMETER + "_" + ETC_DESCR_PRODUCTCODESLAVE;
        public static readonly string ETC_PARAMETER_REVNUMBEROFSLAVE = PREFIX_PARAMETER + "_" + ETC_DESCR_REVNUMBEROFSLAVE;
        public static readonly string ETC_PARAMETER_SERIALOFSLAVE = PREFIX_PARAMETER + "_" + ETC_DESCR_SERIALOFSLAVE;

        public static readonly string ETC_PARAMETER_PHYSADRPARAADR = PREFIX_PARAMETER + "_" + ETC_DESCR_PHYSADRPARAADR;
        public static readonly string ETC_PARAMETER_AUTOINCPARAADR = PREFIX_PARAMETER + "_" + ETC_DESCR_AUTOINCPARAADR;

        public static readonly string ETC_PARAMETER_SYNCMANPARAADR = PREFIX_PARAMETER + "_" + ETC_DESCR_SYNCMANPARAADR;
        public static readonly string ETC_PARAMETER_FMMUPARAADR = PREFIX_PARAMETER + "_" + ETC_DESCR_FMMUPARAADR;

        public static readonly string ETC_PARAMETER_MAPNUMBEROFOUTPUTS = PREFIX_MAP + "_" + ETC_DESCR_MAPNUMBEROFOUTPUTS;
        public static readonly string ETC_PARAMETER_MAPNUMBEROFINPUTS = PREFIX_MAP + "_" + ETC_DESCR_MAPNUMBEROFINPUTS;
        /// <summary>
        /// Same text as ETC_PARAMETER_MAPNUMBEROFOUTPUTS, "Map_NumberOfOutputs", so the two fields
        /// compare equal.
        /// </summary>
        public static readonly string ETC_PARAMETER_MAPOUTPUTS = PREFIX_MAP + "_" + ETC_DESCR_MAPNUMBEROFOUTPUTS;
        /// <summary>
        /// Built from the number-of-outputs description, giving "Mapping_NumberOfOutputs"; the next
        /// line likewise gives "Mapping_NumberOfInputs".
        /// </summary>
        public static readonly string ETC_PARAMETER_OUTPUTINFO = PREFIX_MAPPING + "_" + ETC_DESCR_MAPNUMBEROFOUTPUTS;
        public static readonly string ETC_PARAMETER_INPUTINFO = PREFIX_MAPPING + "_" + ETC_DESCR_MAPNUMBEROFINPUTS;
        /// <summary>
        /// Give "Mapping_OutputChannel" and, on the next line, "Mapping_InputChannel".
        /// </summary>
        public static readonly string ETC_PARAMETER_MAPOUT1 = PREFIX_MAPPING + "_" + ETC_DESCR_OUTPUTCHANNEL;
        public static readonly string ETC_PARAMETER_MAPIN1 = PREFIX_MAPPING + "_" + ETC_DESCR_INPUTCHANNEL;
        public static readonly string ETC_PARAMETER_PHYSADDROF1OUTPUT = PREFIX_MAPPING + "_" + ETC_DESCR_PHYADDOF1OUTPUT;
        public static readonly string ETC_PARAMETER_PHYSADDROF1INPUT = PREFIX_MAPPING + "_" + ETC_DESCR_PHYADDOF1INPUT;

        public static readonly string ETC_PARAMETER_PDOASSIGN = PREFIX_PARAMETER + "_" + ETC_DESCR_PDOASSIGN;
        public static readonly string ETC_PARAMETER_PDOCONFIG = PREFIX_PARAMETER + "_" + ETC_DESCR_PDOCONFIG;

        public static readonly string ETC_PARAMETER_PRODUCTCODECHECK = PREFIX_PARAMETER + "_" + ETC_DESCR_PRODUCTCODECHECK;
        public static readonly string ETC_PARAMETER_VENDORCODECHECK = PREFIX_PARAMETER + "_" + ETC_DESCR_VENDORCODECHECK;
        public static readonly string ETC_PARAMETER_COMPLETEACCESS = PREFIX_PARAMETER + "_" + ETC_DESCR_COMPLETEACCESS;
        public static readonly string ETC_PARAMETER_USELRDLWR = PREFIX_PARAMETER + "_" + ETC_DESCR_USELRDLWR;
        public static readonly string ETC_PARAMETER_ASSIGNTOPDI = PREFIX_PARAMETER + "_" + ETC_DESCR_ASSIGNTOPDI;

        /// <summary>
        /// Give "Parameter_Watchdog_Reg_0400", "Parameter_Watchdog_Reg_0410" and
        /// "Parameter_Watchdog_Reg_0420".
        /// </summary>
        public static readonly string ETC_PARAMETER_WATCHDOG_REG0400 = PREFIX_PARAMETER + "_" + ETC_DESCR_WATCHDOG_REG0400;
        public static readonly string ETC_PARAMETER_WATCHDOG_REG0410 = PREFIX_PARAMETER + "_" + ETC_DESCR_WATCHDOG_REG0410;
        public static readonly string ETC_PARAMETER_WATCHDOG_REG0420 = PREFIX_PARAMETER + "_" + ETC_DESCR_WATCHDOG_REG0420;

        public static readonly string ETC_PARAMETER_PREOPTIMEOUT = PREFIX_PARAMETER + "_" + ETC_DESCR_PREOPTIMEOUT;
        public static readonly string ETC_PARAMETER_SAFEOPTIMEOUT = PREFIX_PARAMETER + "_" + ETC_DESCR_SAFEOPTIMEOUT;
        /// <summary>
        /// Gives "Parameter_SDOTimeout"; the field name says mailbox, while the stored text says
        /// SDO.
        /// </summary>
        public static readonly string ETC_PARAMETER_MAILBOXTIMEOUT = PREFIX_PARAMETER + "_" + ETC_DESCR_MAILBOXTIMEOUT;
        public static readonly string ETC_PARAMETER_BACKTOINITTIMEOUT = PREFIX_PARAMETER + "_" + ETC_DESCR_BACKTOINITTIMEOUT;
        public static readonly string ETC_PARAMETER_BACKTOSAFEOPTIMEOUT = PREFIX_PARAMETER + "_" + ETC_DESCR_BACKTOSAFEOPTIMEOUT;
        public static readonly string ETC_PARAMETER_BOOTSTRAP = PREFIX_PARAMETER + "_" + ETC_DESCR_BOOTSTRAP;

        /// <summary>
        /// Gives "Parameter_Ditributedclockenable" and, on the following lines, the sync0 and sync1
        /// keys in the same spelling.
        /// </summary>
        public static readonly string ETC_PARAMETER_DC_ENABLE = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_ENABLE;
        public static readonly string ETC_PARAMETER_DC_ENABLE_SYNC0 = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_ENABLE_SYNC0;
        public static readonly string ETC_PARAMETER_DC_SYNC0CYCLEFACTOR = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_SYNC0CYCLEFACTOR;
        public static readonly string ETC_PARAMETER_DC_SYNC0CYCLETIME = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_SYNC0CYCLETIME;
        public static readonly string ETC_PARAMETER_DC_ENABLE_SYNC1 = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_ENABLE_SYNC1;
        public static readonly string ETC_PARAMETER_DC_SYNC1CYCLEFACTOR = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_SYNC1CYCLEFACTOR;
        public static readonly string ETC_PARAMETER_DC_SYNC1CYCLETIME = PREFIX_PARAMETER + "_" + ETC_DESCR_DC_SYNC1CYCLETIME;

        /// <summary>
        /// Mapping_ keys for the first channel's length, start bit and end bit, such as
        /// "Mapping_StartBitof1Input".
        /// </summary>
        public static readonly string ETC_PARAMETER_LENGTHOF1OUTPUT = PREFIX_MAPPING + "_" + ETC_DESCR_LENGTHOF1OUTPUT;
        public static readonly string ETC_PARAMETER_LENGTHOF1INPUT = PREFIX_MAPPING + "_" + ETC_DESCR_LENGTHOF1INPUT;
        public static readonly string ETC_PARAMETER_STARTBITOF1OUTPUT = PREFIX_MAPPING + "_" + ETC_DESCR_STARTBITOF1OUTPUT;
        public static readonly string ETC_PARAMETER_STARTBITOF1INPUT = PREFIX_MAPPING + "_" + ETC_DESCR_STARTBITOF1INPUT;
        public static readonly string ETC_PARAMETER_ENDBITOF1OUTPUT = PREFIX_MAPPING + "_" + ETC_DESCR_ENDBITOF1OUTPUT;
        public static readonly string ETC_PARAMETER_ENDBITOF1INPUT = PREFIX_MAPPING + "_" + ETC_DESCR_ENDBITOF1INPUT;

        // PDO Entries
        public static readonly uint ETC_RXPDO_ENTRIES = 0x70000000;
        /// <summary>
        /// The four PDO base ids are 0x50000 apart: 0x70000000, 0x70050000, 0x70100000, 0x70150000.
        /// </summary>
        public static readonly uint ETC_TXPDO_ENTRIES = 0x70050000;
        public static readonly uint ETC_RXPDO_INFOENTRIES = 0x70100000;
        public static readonly uint ETC_TXPDO_INFOENTRIES = 0x70150000;
        /// <summary>
        /// 0x100 is 256; stepping ETC_RXPDO_ENTRIES by it 1280 times (0x50000 / 0x100) reaches
        /// ETC_TXPDO_ENTRIES.
        /// </summary>
        public static readonly uint ETX_RXPDO_INCREMENT = 0x100;
        /// <summary>
        /// These two sit in the 0x5xxxxxxx range beside ETC_SYNCMANPARAADR and ETC_FMMUPARAADR, not
        /// with the 0x7xxxxxxx PDO ids.
        /// </summary>
        public static readonly uint ETC_NORXPDO = 0x50050000;
        public static readonly uint ETC_NOTXPDO = 0x50070000;

        // additional strings for pdo parameters
        public static readonly string ETC_PARAMETER_PDO_TYPE_RXTX = "RxTxPdo";

        /// <summary>
        /// Several texts repeat: ETC_PARAMETER_PDO_INDEX and ETC_PARAMETER_ENTRY_INDEX are both
        /// "Index", and the PDO and entry Name fields are both "Name", so the key alone does not
        /// tell a PDO field from an entry field.
        /// </summary>
        public static readonly string ETC_PARAMETER_PDO_ENTRY = "Entry";
        public static readonly string ETC_PARAMETER_PDO_INFO = "PDO_Information";
        public static readonly string ETC_PARAMETER_PDO_EXCLUDE = "Exclude";
        public static readonly string ETC_PARAMETER_PDO_NUMBEROFEXCLUDES = "NumberofExcludes";
        public static readonly string ETC_PARAMETER_PDO_NUMBEROFENTRIES = "NumberofEntries";
        public static readonly string ETC_PARAMETER_PDO_INDEX = "Index";
        public static readonly string ETC_PARAMETER_PDO_NAME = "Name";
        public static readonly string ETC_PARAMETER_PDO_FIXED = "Fixed";
        public static readonly string ETC_PARAMETER_PDO_MANDATORY = "Mandatory";
        public static readonly string ETC_PARAMETER_PDO_VIRTUAL = "Virtual";
        public static readonly string ETC_PARAMETER_PDO_SM = "Sm";
        public static readonly string ETC_PARAMETER_PDO_SU = "Su";
        public static readonly string ETC_PARAMETER_ENTRY_INDEX = "Index";
        /// <summary>
        /// "SubIndex" here differs in case from CAN_PARAMETER_SDO_SUBINDEX ("Subindex"); a
        /// case-sensitive comparison treats them as different keys.
        /// </summary>
        public static readonly string ETC_PARAMETER_ENTRY_SUBINDEX = "SubIndex";
        public static readonly string ETC_PARAMETER_ENTRY_SIZE = "Size";
        public static readonly string ETC_PARAMETER_ENTRY_OFFSET = "Offset";
        public static readonly string ETC_PARAMETER_ENTRY_NAME = "Name";
        public static readonly string ETC_PARAMETER_ENTRY_DATATYPE = "DataType";
        public static readonly string ETC_PARAMETER_ENTRY_DEFAULT = "Default";
        public static readonly string ETC_PARAMETER_ENTRY_COMMENT = "Comment";

        // extension for sections in WHS Files
        public static readonly string ETC_PARAMETERSECTION_GENERAL = "General";

        /// <summary>
        /// Section names for the groups of settings above; ETC_PARAMETERSECTION_DC is
        /// "Distributed_Clocks" with an underscore, while the DC display names use spaces.
        /// </summary>
        public static readonly string ETC_PARAMETERSECTION_FMMU = "FMMUs";
        public static readonly string ETC_PARAMETERSECTION_SYNC = "SyncManager";
        public static readonly string ETC_PARAMETERSECTION_DC = "Distributed_Clocks";
        public static readonly string ETC_PARAMETERSECTION_RX = "RxPDO";
        public static readonly string ETC_PARAMETERSECTION_TX = "TxPDO";
        public static readonly string ETC_PARAMETERSECTION_SDO = "SDOs";
        public static readonly string ETC_PARAMETERSECTION_IDN = "IDNs";

        /// <summary>
        /// A verbatim string whose single quotes are part of the value: it holds the five
        /// characters 'x 1', quote marks included, not just x 1.
        /// </summary>
        public static readonly string ETC_DEFAULTSYNC0FACTOR = @"'x 1'";

        // external settings file information
        public static readonly string PREFIX_COMMON = "Common";

        /// <summary>
        /// Interface and file-id parts of the dotted keys below; those keys join their parts with
        /// ".File." and "." rather than the underscore the section keys use.
        /// </summary>
        public static readonly string INTERFACE_XML = "XML";
        public static readonly string INTERFACE_EDS = "EDS";
        public static readonly string FILEID_NATIVEDESCRIPTION = "NativeDescription";
        public static readonly string FILEID_NATIVEDICTDESCRIPTION = "NativeDictDescription";

        /// <summary>
        /// Gives "Common.File.XML.NativeDescription"; the EDS key differs only in the interface
        /// part, and the dict key only in the file id, "Common.File.XML.NativeDictDescription".
        /// </summary>
        public static readonly string FILEKEY_COMMON_XML = PREFIX_COMMON + ".File." + INTERFACE_XML + "." + FILEID_NATIVEDESCRIPTION;
        public static readonly string FILEKEY_COMMON_EDS = PREFIX_COMMON + ".File." + INTERFACE_EDS + "." + FILEID_NATIVEDESCRIPTION;
        public static readonly string FILEKEY_COMMON_XML_DICT = PREFIX_COMMON + ".File." + INTERFACE_XML + "." + FILEID_NATIVEDICTDESCRIPTION;

        // area of objects, where no down samples have to be made for cold start
        public static readonly uint ETC_NO_DOWN_SDO_PARMETERS_START = 0x80000000;

        /// <summary>
        /// ParameterFastProfile (0x80000004), ETC_DIAGNOSTIC_START_ADDRESS (0x80000002) and
        /// ETC_MODULE_NETWORKREDUNDANTDEVICE (0x8000000A) all fall between this end and the start
        /// value 0x80000000.
        /// </summary>
        public static readonly uint ETC_NO_DOWN_SDO_PARMETERS_END = 0x84FFFFFF;

        // special functions for master
        public static readonly uint ETC_MODULE_NETWORKREDUNDANTDEVICE = 0x8000000A;

        // Support for SDO configuration
        public static readonly string CAN_STRUCT_SDO = "Struct_SDOParameters";

        /// <summary>
        /// Field names inside the struct named by CAN_STRUCT_SDO; CAN_PARAMETER_SDO_COMPLETE holds
        /// "CompleteAccess", the same text as ETC_DESCR_COMPLETEACCESS.
        /// </summary>
        public static readonly string CAN_PARAMETER_SDO_INDEX = "Index";
        public static readonly string CAN_PARAMETER_SDO_SUBINDEX = "Subindex";
        public static readonly string CAN_PARAMETER_SDO_VALUE = "Value";
        public static readonly string CAN_PARAMETER_SDO_SIZE = "Size";
        public static readonly string CAN_PARAMETER_SDO_ABORTIFERROR = "AbortIfError";
        public static readonly string CAN_PARAMETER_SDO_JUMPTOLINE = "JumpToLine";
        public static readonly string CAN_PARAMETER_SDO_LINE = "Line";
        public static readonly string CAN_PARAMETER_SDO_TRANSITION = "Transition";
        public static readonly string CAN_PARAMETER_SDO_COMPLETE = "CompleteAccess";

        // Support for IDN configuration
        public static readonly string SERCOS_STRUCT_IDN = "Struct_SoEParameters";

        /// <summary>
        /// Reuses "Value", "Size", "AbortIfError", "JumpToLine", "Line" and "Transition" from the
        /// SDO fields, adds "Idn" and "Chn", and has no Index, Subindex or CompleteAccess field.
        /// </summary>
        public static readonly string SERCOS_PARAMETER_SOE_IDN = "Idn";
        public static readonly string SERCOS_PARAMETER_SOE_VALUE = "Value";
        public static readonly string SERCOS_PARAMETER_SOE_SIZE = "Size";
        public static readonly string SERCOS_PARAMETER_SOE_ABORTIFERROR = "AbortIfError";
        public static readonly string SERCOS_PARAMETER_SOE_JUMPTOLINE = "JumpToLine";
        public static readonly string SERCOS_PARAMETER_SOE_LINE = "Line";
        public static readonly string SERCOS_PARAMETER_SOE_TRANSITION = "Transition";
        public static readonly string SERCOS_PARAMETER_SOE_CHN = "Chn";

        /// <summary>
        /// Gives "Parameter_Number_Of_SDO", and the IDN key two lines down gives
        /// "Parameter_Number_Of_IDN"; both write their suffix inline instead of taking it from an
        /// ETC_DESCR_ field.
        /// </summary>
        public static readonly string ETC_PARAMETER_SDO_CONFIG = PREFIX_PARAMETER + "_Number_Of_SDO";
        public static readonly string ETC_NAME_NUMBER_OF_SDO_CONFIGS = "Number of SDO";

        public static readonly string ETC_PARAMETER_IDN_CONFIG = PREFIX_PARAMETER + "_Number_Of_IDN";
        public static readonly string ETC_NAME_NUMBER_OF_IDN_CONFIGS = "Number of IDN";

        // ProfiNet IO Support port interfaces
        public static readonly string ETC_PARAMETER_PORTINTERFACE1 = "PortInterface1";

        /// <summary>
        /// The two port interface keys differ only in the final digit.
        /// </summary>
        public static readonly string ETC_PARAMETER_PORTINTERFACE2 = "PortInterface2";

        /// <summary>
        /// Pair with the ids ETC_PORTNUMBER (0x40110010) and ETC_PORTNAME (0x40110011) declared
        /// among the slave address ids.
        /// </summary>
        public static readonly string ETC_PARAMETER_PORTNUMBER = "PortNumber";
        public static readonly string ETC_NAME_PORTNUMBER = "Port number";

        public static readonly string ETC_PARAMETER_PORTNAME = "PortName";
        public static readonly string ETC_NAME_PORTNAME = "Port name";

        #region Module support

        /// <summary>
        /// Module ids step by 0x10 from 0x41000000; each has a display name and a parameter key on
        /// the lines below, in the same order.
        /// </summary>
        public static readonly uint ETC_MODULE_MODULEIDENT = 0x41000000;
        public static readonly uint ETC_MODULE_MODULECLASS = 0x41000010;
        public static readonly uint ETC_MODULE_MODULEPDOGROUP = 0x41000020;

        public static readonly string ETC_NAME_MODULEIDENT = "Module ident";
        public static readonly string ETC_NAME_MODULECLASS = "Module class";
        public static readonly string ETC_NAME_MODULEPDOGROUP = "Module pdo group";

        /// <summary>
        /// Plain keys with no prefix, unlike the Parameter_ section keys built earlier in the
        /// class.
        /// </summary>
        public static readonly string ETC_PARAMETER_MODULEIDENT = "ModuleIdent";
        public static readonly string ETC_PARAMETER_MODULECLASS = "ModuleClass";
        public static readonly string ETC_PARAMETER_MODULEPDOGROUP = "ModulePdoGroup";

        #endregion Module support
    }
}
