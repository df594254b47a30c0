/*
 * Static PROFIBUS helpers that classify devices by category and identification, read and write
 * connector parameters, and build a rack view of a slave and its modules. Master identifications
 * and redundancy pairs are derived from address parameters: a master's partner sits at its own
 * address plus the Slots of a new NX5001 instance, and device editors are saved after parameters
 * change. Diagnostics sizes and variable types come from an XML description stored in a slave's
 * "DPSlaves" custom item, with fallbacks to custom items on the master. The watchdog helpers
 * convert between a time and two factors, where 10 × factor1 × factor2 gives milliseconds. Objects
 * are read through AP.Deps.ObjectMgr, so most methods expect devices that belong to a loaded
 * project.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices.Values;
using CdsObjectsHelper.Editors;
using static CodeBase.Customization.Oem;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeBase.Messages;
using CodeObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Racks;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Products;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ShapeControllers.Racks;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using ParameterHelper = Evsatro.Devices.Configurations.Helpers.ParameterHelper;

namespace Evsatro.Devices;

[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
public static class ProfibusHelper
{
    /// <summary>
    /// Holds both the bare old module id and the vendor-prefixed form built from it, so a set
    /// lookup matches either spelling of the same slave module.
    /// </summary>
    public static readonly HashSet<string> PO5065PO9100ModuleIds = new HashSet<string>
    {
        PO5065PO9100ProfibusSlaveModuleOldId,
        PO5065PO9100ProfibusSlaveModuleId
    };

    /// <summary>
    /// Built at type initialization from the vendor ids held by Profibus, giving a "vendor model"
    /// string of the same shape as the const slave ids further down.
    /// </summary>
    public static readonly string NX5110DeviceId = $"{Profibus.NX5110VendorId} 5110";
    public static readonly string NX5110NJDeviceId = $"{Profibus.NJ5110VendorId} 5110NJ";
    public static readonly string NX5210DeviceId = $"{Profibus.NX5210VendorId} 5210";

    /// <summary>
    /// GetProfibusDpv1Status reports DPV1 on only when both bits of this mask are set in the first
    /// user parameter byte. ANDing a byte with Dpv1DisableBitsMask clears the same two bits and
    /// keeps the other six.
    /// </summary>
    public const byte Dpv1EnableBitsMask = 0xC0; // 0b1100_0000
    public const byte Dpv1DisableBitsMask = 0x3F; // 0b0011_1111
    public const int Output1ProfibusModuleParameterId = 0x10002;

    /// <summary>
    /// Byte 6 of the user parameter data, read from bit 0 to bit 7, holds the master fault sustain
    /// time. Data of six bytes or fewer yields Disable.
    /// </summary>
    private const int MasterFaultSustainTimeByteIndex = 6;
    private const int MasterFaultSustainTimeStartBit = 0;
    private const int MasterFaultSustainTimeStopBit = 7;
    public const int MaximumNumberOfModules = 20;
    public const int MaximumNumberOfSegments = 4;
    public const int MaximumNumberOfModulesWithoutPs = 12;
    /// <summary>
    /// ProfibusSlaveRackConfiguration multiplies the Ponto segment count by this value to number
    /// the modules of each new segment.
    /// </summary>
    public const int MaximumNumberOfModulesPerSegment = 10;
    public const int MaximumNumberOfSegmentsWithoutPs = 2;

    public const string PontoPowerSupplyOrderNumber = "PO8085";
    public const string PontoPowerSupplyDescription = "Power Supply 5 Vdc";

    public const string PontoBusTerminalOrderNumber = "PO8524";
    public const string PontoBusTerminalDescription = "Bus Terminal";

    public const string PontoExpansionCableTypePO8500 = "PO8500";
    public const string PontoExpansionCableTypePO8501 = "PO8501";

    /// <summary>
    /// Static, so each flag has a single value shared by every caller in the process. They are
    /// reached only through the two properties below.
    /// </summary>
    private static bool _inRemapping;
    private static bool _isNeedRemapProfibusNetwork;

    public static bool InRemapping
    {
        get => _inRemapping;
        set => _inRemapping = value;
    }

    public static bool IsNeedRemapProfibusNetwork
    {
        get => _isNeedRemapProfibusNetwork;
        set => _isNeedRemapProfibusNetwork = value;
    }

    // PO5063
    public const string PO5063ProfibusSlaveDeviceId = "059A 5063";
    // PO5064
    public const string PO5064VendorId = "0BAF";
    /// <summary>
    /// The interpolation joins two consts, so the id is fixed at compile time as the vendor id, a
    /// space and the model number.
    /// </summary>
    public const string PO5064ProfibusSlaveDeviceId = $"{PO5064VendorId} 5064";
    // PO5065
    public const string PO5065VendorId = "0BB0";
    public const string PO5065ProfibusSlaveDeviceId = $"{PO5065VendorId} 5065";

    public const string PO9098CommonOrderNumber = "PO9098";
    public const string PO9999CommonOrderNumber = "PO9999";

    public const string PontoSeriesBusExpansionOrderNumber = "PO7078";

    public const string PO9097OrderNumber = "PO9097";

    // PO9100
    public const string PO9100ProfibusSlave = "PO9100";
    public const string PO5063PO9100ProfibusSlaveModuleId = "24";
    public const string PO5065PO9100ProfibusSlaveModuleOldId = "25";
    /// <summary>
    /// Joins the vendor id, an underscore and the old id. PO5065PO9100ModuleIds lists both this
    /// form and the old one.
    /// </summary>
    public const string PO5065PO9100ProfibusSlaveModuleId = $"{PO5065VendorId}_{PO5065PO9100ProfibusSlaveModuleOldId}";

    /// <summary>
    /// This order number with _RH appended, like NextRHVMOrderNumber, marks a child that
    /// ProfibusSlaveRackConfiguration flags as a diagnostics module and keeps out of its module
    /// list.
    /// </summary>
    public const string PontoRHVMOrderNumber = $"{PO9100ProfibusSlave}_RH";

    // NX5X10
    public const string NX5110DeviceIdFieldName = "NX5110DeviceId";
    public const string NX5110NJDeviceIdFieldName = "NX5110NJDeviceId";
    public const string NX5210DeviceIdFieldName = "NX5210DeviceId";

    // NX1001
    public const string NX1001ProfibusSlaveModuleId = "0";
    /// <summary>
    /// Each slave model pairs a module id string with a first mapping id and a mapping search
    /// range. The NJ constants further down reuse the NX values instead of defining their own.
    /// </summary>
    public const long NX1001ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX1001ProfibusSlaveMappingSearchRange = 0x00001;
    public const string NX1001HscProfibusSlaveModuleId = "0EDE_1";
    public const long NX1001HscProfibusSlaveFirstMappingId = NX1001ProfibusSlaveFirstMappingId;
    public const long NX1001HscProfibusSlaveMappingSearchRange = 0x10005;

    // NX1005
    public const string NX1005ProfibusSlaveModuleId = "0EDE_2";
    public const long NX1005ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX1005ProfibusSlaveMappingSearchRange = 0x10001;
    public const string NX1005HscProfibusSlaveModuleId = "0EDE_3";
    public const long NX1005HscProfibusSlaveFirstMappingId =
        NX1005ProfibusSlaveFirstMappingId;
    public const long NX1005HscProfibusSlaveMappingSearchRange = 0x10006;

    // NX2001
    public const string NX2001ProfibusSlaveModuleId = "0EDE_4";
    public const long NX2001ProfibusSlaveFirstMappingId = 0x10001;
    public const long NX2001ProfibusSlaveMappingSearchRange = 0x00001;

    // NX2020 (MDP)
    public const string NX2020ProfibusSlaveModuleId = "0EDE_5";
    public const long NX2020ProfibusSlaveFirstMappingId = 0x10001;
    public const long NX2020ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6000
    public const string NX6000ProfibusSlaveModuleId = "0EDE_6";
    public const long NX6000ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX6000ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6010
    public const string NX6010ProfibusSlaveModuleId = "0EDE_7";
    public const long NX6010ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX6010ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6014
    public const string NX6014ProfibusSlaveModuleId = "0EDE_10";
    public const long NX6014ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX6014ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6020
    public const string NX6020ProfibusSlaveModuleId = "0EDE_8";
    public const long NX6020ProfibusSlaveFirstMappingId = 0x00001;
    public const long NX6020ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6100
    public const string NX6100ProfibusSlaveModuleId = "0EDE_9";
    public const long NX6100ProfibusSlaveFirstMappingId = 0x10001;
    public const long NX6100ProfibusSlaveMappingSearchRange = 0x00001;

    // NX6134
    public const string NX6134ProfibusSlaveModuleId = "0EDE_11";
    public const long NX6134ProfibusSlaveFirstMappingId = 0x10001;
    public const long NX6134ProfibusSlaveMappingSearchRange = 0x00001;

    #region NX 9900
    public const string NX9900ProfibusSlave = "NX9900";
    public const string NX9900ProfibusSlaveModuleId = "251";
    public const long NX9900ProfibusSlaveFirstMappingId = 1;
    public const long NX9900ProfibusSlaveMappingSearchRange = 0x10001;
    public const string NextRHVMOrderNumber = $"{NX9900ProfibusSlave}_RH";
    #endregion

    #region NJ Slaves Constants

    // NJ1001
    public const string NJ1001ProfibusSlaveModuleId = "101";
    /// <summary>
    /// Aliases of the NX1001 consts, so a change to the NX value carries over here at compile time.
    /// </summary>
    public const long NJ1001ProfibusSlaveFirstMappingId = NX1001ProfibusSlaveFirstMappingId;
    public const long NJ1001ProfibusSlaveMappingSearchRange = NX1001ProfibusSlaveMappingSearchRange;

    // NJ2001
    public const string NJ2001ProfibusSlaveModuleId = "102";
    public const long NJ2001ProfibusSlaveFirstMappingId = NX2001ProfibusSlaveFirstMappingId;

    public const long NJ2001ProfibusSlaveMappingSearchRange = NX2001ProfibusSlaveMappingSearchRange;

    // NJ6000
    public const string NJ6000ProfibusSlaveModuleId = "103";
    public const long NJ6000ProfibusSlaveFirstMappingId = NX6000ProfibusSlaveFirstMappingId;
    public const long NJ6000ProfibusSlaveMappingSearchRange = NX6000ProfibusSlaveMappingSearchRange;

    // NJ6010
    public const string NJ6010ProfibusSlaveModuleId = "106";
    public const long NJ6010ProfibusSlaveFirstMappingId = NX6010ProfibusSlaveFirstMappingId;
    public const long NJ6010ProfibusSlaveMappingSearchRange = NX6010ProfibusSlaveMappingSearchRange;

    // NJ6020
    public const string NJ6020ProfibusSlaveModuleId = "104";
    public const long NJ6020ProfibusSlaveFirstMappingId = NX6020ProfibusSlaveFirstMappingId;
    public const long NJ6020ProfibusSlaveMappingSearchRange = NX6020ProfibusSlaveMappingSearchRange;

    // NJ6100
    public const string NJ6100ProfibusSlaveModuleId = "105";
    public const long NJ6100ProfibusSlaveFirstMappingId = NX6100ProfibusSlaveFirstMappingId;
    public const long NJ6100ProfibusSlaveMappingSearchRange = NX6100ProfibusSlaveMappingSearchRange;

    #endregion

    /// <summary>
    /// Name of the connector from which IsWatchdogControlEnabled reads the P0 parameter.
    /// </summary>
    public const string ProfibusCommonDP = "Common.DP";

    public const int MinRedundantProfibusWdTimeForMultiNetwork = 2000;

    /// <summary>
    /// "1.40" parses as major 1, minor 40. In Version comparisons it therefore ranks above 1.5 and
    /// below 1.41.
    /// </summary>
    public static Version GetProfibusPontoDpVersionFixed() => new Version("1.40");

    private static Regex GetOldProfibusPontoVersionFormat() => new Regex(@"Revision=(?<Revision>[0-9]\.[0-9]+)", RegexOptions.IgnoreCase);

    private static Regex GetNewProfibusPontoVersionFormat() => new Regex(@"-\s*(?<Revision>[0-9]\.[0-9]+)", RegexOptions.IgnoreCase);

    /// <summary>
    /// Needs four dot-separated parts, with single digits in the first three and one or more digits
    /// in the last.
    /// </summary>
    private static Regex GetNextoVersionFormat() => new Regex(@"Revision=(?<Revision>[0-9]\.[0-9]\.[0-9]\.[0-9]+)", RegexOptions.IgnoreCase);

    /// <summary>
    /// True when the categories hold the master, the slave or the generic module category. Each
    /// check is a linear Array.IndexOf scan.
    /// </summary>
    public static bool IsProfibus(int[] categories)
    {
        return IsProfibusMaster(categories) ||
            IsProfibusSlave(categories) ||
            IsProfibusModule(categories);
    }

    /// <summary>
    /// Extension form. True when Devicer.IsDevice accepts the identification under the Profibus
    /// type for one of the three 5110, 5210 or 5110NJ ids built above.
    /// </summary>
    public static bool IsNX5X10(this IDeviceIdentification deviceIdentification)
    {
        return Devicer.IsDevice(deviceIdentification, DeviceObjectTypeConstants.Profibus,
            NX5110DeviceId,
            NX5210DeviceId,
            NX5110NJDeviceId);
    }

    /// <summary>
    /// True for PO5065ProfibusSlaveDeviceId or PO5064ProfibusSlaveDeviceId under the Profibus type,
    /// as judged by Devicer.IsDevice.
    /// </summary>
    public static bool IsPO5065OrPO5064(IDeviceIdentification deviceIdentification)
    {
        return Devicer.IsDevice(deviceIdentification, DeviceObjectTypeConstants.Profibus,
            PO5065ProfibusSlaveDeviceId,
            PO5064ProfibusSlaveDeviceId);
    }

    /// <summary>
    /// Checks the device's own identification against NX5210DeviceId and
    /// PO5065ProfibusSlaveDeviceId only.
    /// </summary>
    public static bool IsDpv1RedundancySupportedFromDevice(IDeviceObject deviceObject)
    {
        return Devicer.IsDevice(deviceObject.DeviceIdentification, DeviceObjectTypeConstants.Profibus,
            NX5210DeviceId, PO5065ProfibusSlaveDeviceId);
    }

    /// <summary>
    /// Reads the P0 parameter of the Profibus connector and follows userPrmData, then
    /// userParameter. A missing element at either step gives false. Example: a first byte of 0xC4
    /// masked with 0xC0 gives 0xC0, so DPV1 counts as enabled, while 0x84 gives 0x80 and false.
    /// First() needs the converted array to hold at least one byte.
    /// </summary>
    public static bool GetProfibusDpv1Status(IDeviceObject device)
    {
        var connector = device.GetConnector(DeviceObjectTypeConstants.Profibus);
        var profibusSlaveConfig = (IDataElement)connector.GetConnectorParameter(GetPrmDataPropertyId.P0);
        var userParameter = profibusSlaveConfig?.SubElements["userPrmData"]?.SubElements["userParameter"];

        return userParameter != null &&
               (userParameter.Value.ConvertStringParamToByteArray().First() & Dpv1EnableBitsMask) ==
               Dpv1EnableBitsMask;
    }

    /// <summary>
    /// Returns Disable when the P0 parameter, the userParameter element or byte 6 is absent.
    /// Otherwise the value read from that byte is cast straight to MasterFaultSustainTime, so each
    /// byte value maps directly onto an enum value.
    /// </summary>
    public static MasterFaultSustainTime GetProfibusMasterFaultStatus(IDeviceObject profibusSlave)
    {
        var connector = profibusSlave.GetConnector(DeviceObjectTypeConstants.Profibus);
        var profibusSlaveConfig = (IDataElement)connector.GetConnectorParameter(GetPrmDataPropertyId.P0);

        // If profibus slave config doesn't exist, fault sustain time is disabled.
        if (profibusSlaveConfig == null)
        {
            return MasterFaultSustainTime.Disable;
        }

        var userParameter = profibusSlaveConfig.SubElements["userPrmData"]?.SubElements["userParameter"];

        if (userParameter != null)
        {
            byte[] userParameterDataArray = userParameter.Value.ConvertStringParamToByteArray();
            if (userParameterDataArray.Length > MasterFaultSustainTimeByteIndex)
            {
                return (MasterFaultSustainTime)userParameterDataArray[MasterFaultSustainTimeByteIndex].GetValueFromByte(MasterFaultSustainTimeStartBit, MasterFaultSustainTimeStopBit);
            }
        }

        return MasterFaultSustainTime.Disable;
    }

    /// <summary>
    /// Any status other than Disable counts as enabled.
    /// </summary>
    public static bool ProfibusMasterFaultIsDisabled(IDeviceObject profibusSlave) => GetProfibusMasterFaultStatus(profibusSlave) == MasterFaultSustainTime.Disable;

    public static Version GetProfibusRevision(IDeviceIdentification deviceIdent)
    {
        Match match = GetOldProfibusPontoVersionFormat().Match(deviceIdent.Version);
        if (!string.IsNullOrEmpty(match.Value))
        {
            Version rev = new Version(match.Groups["Revision"].Value);
            if (rev.Equals(new Version("0.00")))
            {
                match = GetNextoVersionFormat().Match(deviceIdent.Version);

                rev = !string.IsNullOrEmpty(match.Value) ?
                    new Version(match.Groups["Revision"].Value) :
                    rev;
            }

            return rev;
        }
        else
        {
            match = GetNextoVersionFormat().Match(deviceIdent.Version);
            if (!string.IsNullOrEmpty(match.Value))
            {
                return new Version(match.Groups["Revision"].Value);
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Null devices and non-masters always accept children. For a master, the object is read again
    /// through ObjectMgr and the NETWORK_REDUNDANCY parameter of its first connector is checked. A
    /// value of "1" marks the one master that refuses children.
    /// </summary>
    public static bool IsProfibusAcceptingChildrenObject(IDeviceObject device)
    {
        if (device != null)
        {
            int projectHandle = device.MetaObject.ProjectHandle;
            Guid guidDevice = device.MetaObject.ObjectGuid;

            if (IsProfibusMaster(device.DeviceInfo.Categories))
            {
                IConnector connector = (AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guidDevice).Object as IDeviceObject).Connectors[0];
                IParameter param = connector.GetConnectorParameter(DEV_REDUNDANCY.NETWORK_REDUNDANCY);

                if (param is not null && param.Value == "1")
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Extension methods on raw category arrays. The master and slave checks test different
    /// constants, so a slave array passes the master check only if it holds both categories.
    /// </summary>
    public static bool IsProfibusMaster(this int[] categories) => Array.IndexOf(categories, DeviceObjectTypeConstants.IProfibusMaster) != -1;

    public static bool IsProfibusSlave(this int[] categories) => Array.IndexOf(categories, DeviceObjectTypeConstants.Profibus) != -1;

    public static bool IsProfibusModule(int[] categories) => Array.IndexOf(categories, DeviceObjectTypeConstants.IProfibusGenericModule) != -1;

    /// <summary>
    /// Matches devices whose identification type is Profibus and whose categories include the
    /// F-module category, even when the generic module category is absent.
    /// </summary>
    public static bool IsProfibusSafeModule(IDeviceObject device)
    {
        return device.DeviceIdentification.Type == DeviceObjectTypeConstants.Profibus && device.DeviceInfo.Categories.Contains(DeviceCategories.FModuleCategory);
    }

    /// <summary>
    /// Ordinal match against the three Ponto slave ids PO5063, PO5064 and PO5065. The array is
    /// rebuilt on each call.
    /// </summary>
    public static bool IsProfibusPonto(string deviceId)
    {
        string[] pontoProfibusSlaveIds =
            {
                PO5063ProfibusSlaveDeviceId,
                PO5064ProfibusSlaveDeviceId,
                PO5065ProfibusSlaveDeviceId
            };

        return pontoProfibusSlaveIds.Contains(deviceId);
    }

    /// <summary>
    /// Turns the out parameter of GetDiagnosticsSize into a return value. The result is 0 when
    /// nothing matches.
    /// </summary>
    public static int GetInternalDiagnosticsSize(IDeviceObject device)
    {
        int size;
        GetDiagnosticsSize(device, out size);
        return size;
    }

    /// <summary>
    /// Scans every custom item of the first connector without stopping, so when several are named
    /// DiagSizeAllocation the last one wins. Its var type name text must parse as an integer. The
    /// result is 0 when no item matches.
    /// </summary>
    public static int GetInternalDiagnosticsSizeMaster(IDeviceObject device)
    {
        int size = 0;
        const string DiagSizeAllocation = "DiagSizeAllocation";

        for (int i = 0; i < device.Connectors[0].CustomItems.Count; i++)
        {
            if (device.Connectors[0].CustomItems[i].Name == DiagSizeAllocation)
            {
                size = Convert.ToInt32(device.Connectors[0].CustomItems[i].GetVarTypeName().ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
        }

        return size;
    }

    /// <summary>
    /// Masters answer from the var type name of their master tool connector. Other devices look up
    /// the VarType attribute in the DPSlaves XML, using the fallbacks of
    /// GetDiagnosticsAttributeValue.
    /// </summary>
    public static string GetDiagnosticsVarType(IDeviceObject device)
    {
        if (IsProfibusMaster(device.DeviceInfo.Categories))
        {
            return device.GetMasterToolConnector().GetVarTypeName();
        }

        return GetDiagnosticsAttributeValue(GetProfibusDiagnosticsDataXml(device), DiagAttrVarType, device);
    }

    /// <summary>
    /// Walks up ParentObjectGuid until it reaches a device carrying parentCategory. It returns the
    /// starting device itself when that device already carries the category. Null comes back when
    /// the walk reaches an object that does not cast to IDeviceObject.
    /// </summary>
    public static IDeviceObject GetProfibusParentDevice(IDeviceObject device, int parentCategory)
    {
        while (device != null && Array.IndexOf(device.DeviceInfo.Categories, parentCategory) == -1)
        {
            device = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid).Object as IDeviceObject;
        }

        return device;
    }

    /// <summary>
    /// Applies only to non-master PROFIBUS devices or safe modules. It finds the owning slave,
    /// which is the device itself when it is the slave, and returns false when that slave carries a
    /// DPSlaves custom item, true otherwise. A slave without DPSlaves data makes all its modules
    /// count as generic, and GetDiagnosticsSize then gives them size 0.
    /// </summary>
    public static bool IsProfibusGenericModule(this IDeviceObject device)
    {
        if ((IsProfibus(device.DeviceInfo.Categories) || IsProfibusSafeModule(device)) && !IsProfibusMaster(device.DeviceInfo.Categories))
        {
            IDeviceObject deviceSlave = GetProfibusParentDevice(device, DeviceObjectTypeConstants.Profibus);
            for (int i = 0; i < deviceSlave.Connectors[0].CustomItems.Count; i++)
            {
                if (deviceSlave.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A right side is a master whose first connector has NETWORK_REDUNDANCY set to "1".
    /// IsMultipleProfibusNetworks leaves such masters out of its count.
    /// </summary>
    public static bool IsProfibusRedundantRightSide(IDeviceObject device)
    {
        if (!IsProfibusMaster(device.DeviceInfo.Categories))
        {
            return false;
        }

        var param = device.Connectors[0].GetConnectorParameter(DEV_REDUNDANCY.NETWORK_REDUNDANCY);

        return param is not null && param.Value == "1";
    }

    /// <summary>
    /// Keeps the order in which SubObjectGuids are stored, with no sorting. Entries that are not an
    /// IDeviceObject appear as null, and a null device yields an empty array.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
    public static IDeviceObject[] GetOrderedSubObjects(IDeviceObject device)
    {
        if (device == null)
        {
            return new IDeviceObject[] { };
        }

        int projectHandle = device.MetaObject.ProjectHandle;
        var subDevices = new List<IDeviceObject>();
        foreach (Guid guid in device.MetaObject.SubObjectGuids)
        {
            var metaObjDev = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid);
            subDevices.Add(metaObjDev.Object as IDeviceObject);
        }

        return subDevices.ToArray();
    }

    /// <summary>
    /// Opens an editor on the device. Every early exit after the editor exists saves it with false,
    /// and the full path saves with true. With Redundancy "1", the device takes the identification
    /// of the master found by FindRedundantPair, written only when the two differ. Otherwise it
    /// takes the given identification, or the lowest unused one from
    /// GetNextAvailableIdentification. Both paths need the Identification and Redundancy
    /// parameters, and nothing changes if either is missing.
    /// </summary>
    public static void SetProfibusIdentification(IDeviceObject device, int? identification = null)
    {
        if (device == null)
        {
            return;
        }

        // Use the editor helper extension to safely get and edit the device
        var metaObjStub = device.ToStub();
        if (metaObjStub == null)
        {
            return;
        }

        // Create the editor
        var editor = AP.Deps.EditorHelper.CreateEditorDevice(metaObjStub);
        if (editor == null)
        {
            return;
        }

        // Get the connector from the original device
        var connector = device.Connectors.GetFirstConnector();
        if (connector == null)
        {
            editor.Save(false);
            return;
        }

        var paramId = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Identification);
        var paramRedundancy = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Redundancy);

        if (paramId == null || paramRedundancy == null)
        {
            editor.Save(false);
            return;
        }

        if (paramRedundancy.Value == "1") //Redundancy device
        {
            var pairProfibusMaster = FindRedundantPair(device);
            if (pairProfibusMaster is not null)
            {
                var pairConnector = pairProfibusMaster.Connectors.GetFirstConnector();
                if (pairConnector is not null)
                {
                    var pairParamId = AP.Deps.ParameterHelper.GetParameter(pairConnector, ProfibusParameters.Common.Identification);
                    if (pairParamId is not null && paramId.Value != pairParamId.Value)
                    {
                        AP.Deps.ParameterHelper.TrySetValue(pairParamId.Value, connector, ProfibusParameters.Common.Identification);
                    }
                }
            }
        }
        else
        {
            // Use provided identification or find the next available one
            int id = identification ?? GetNextAvailableIdentification(device);

            if (paramId.Value != id.ToString(CultureInfo.InvariantCulture))
            {
                AP.Deps.ParameterHelper.TrySetValue(id.ToString(CultureInfo.InvariantCulture), connector, ProfibusParameters.Common.Identification);
            }
        }

        // Save the changes
        editor.Save(true);
    }

    /// <summary>
    /// Acts only when the master's Redundancy parameter is "1". Redundancy is turned off with an
    /// error message when the master sits two slots before the rack end, or when no valid partner
    /// is found. These resets go through DisableRedundancy, which restores the defaults of the
    /// Redundancy, NetworkRedundancy and NX5001_R parameters passed to it here. When a partner is
    /// found, ConfigureRedundantPair writes both devices before this editor is saved.
    /// </summary>
    public static void SetProfibusRedundancy(IDeviceObject deviceMaster)
    {
        var metaObjStub = deviceMaster.ToStub();
        if (metaObjStub == null)
        {
            return;
        }

        // Create the editor
        var editor = AP.Deps.EditorHelper.CreateEditorDevice(metaObjStub);
        if (editor == null)
        {
            return;
        }

        // Get the connector from the original device
        var connector = deviceMaster.Connectors.GetFirstConnector();
        if (connector == null)
        {
            editor.Save(false);
            return;
        }

        var paramRedundancy = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Redundancy);
        var paramEthercatAddress =
            AP.Deps.ParameterHelper.GetParameter(connector,
                ProfibusParameters.Common.Address);
        var paramNetworkRedundancy = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.NetworkRedundancy);
        var paramNX5001R = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Ports.NX5001_R);

        if (paramRedundancy is null || paramRedundancy.Value != "1")
        {
            editor.Save(false);
            return;
        }

        // The rack comes from the configuration model, not from the device object. A master
        // without a rack there skips the last-slot check, because IsLastPositionInRack returns
        // false.
        var mdbMaster = Configuration.FindDevice(deviceMaster.MetaObject) as ModuleDataBase;
        if (IsLastPositionInRack(paramEthercatAddress, mdbMaster))
        {
            DisableRedundancy(editor, paramRedundancy, paramNetworkRedundancy, paramNX5001R);
            AP.Deps.Engine.MessageService.Error(Strings.EthernetRedundancy_LastModuleInTheRack);
            editor.Save(true);
            return;
        }

        var deviceRedundant = FindAvailableRedundantPair(deviceMaster, paramEthercatAddress, editor, paramRedundancy, paramNetworkRedundancy, paramNX5001R, out bool result);
        if (deviceRedundant is null)
        {
            // A true result means FindAvailableRedundantPair has already reset the parameters and
            // shown its own message. Only the case with no partner at all is reported here.
            if (!result)
            {
                DisableRedundancy(editor, paramRedundancy, paramNetworkRedundancy, paramNX5001R);
                AP.Deps.Engine.MessageService.Error(string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule, "NX5001"));
                editor.Save(true);
            }
            return;
        }

        ConfigureRedundantPair(deviceMaster, deviceRedundant);
        editor.Save(true);
    }

    /// <summary>
    /// Groups the masters into pairs. Each master not yet seen is joined with the partner
    /// FindRedundantPair finds at the next address, and the guid set stops a partner from starting
    /// a group of its own. Groups are numbered from 1 in order of their lowest address, and both
    /// members of a pair get the same number. Example: a master at 2 and a master at 5 whose
    /// partner sits at 7 form {2} and {5, 7}, which get 1 and 2.
    /// </summary>
    public static void UpdateProfibusIdentifications(IEnumerable<IDeviceObject> profibusMasters)
    {
        List<List<IDeviceObject>> ProfibusPairs = new List<List<IDeviceObject>>();
        HashSet<Guid> guids = new HashSet<Guid>();

        foreach (IDeviceObject master in profibusMasters)
        {
            if (!guids.Contains(master.MetaObject.ObjectGuid))
            {
                IDeviceObject redDeviceMaster = FindRedundantPair(master);
                if (redDeviceMaster is not null)
                {
                    ProfibusPairs.Add(new List<IDeviceObject>() { master, redDeviceMaster });
                    guids.Add(master.MetaObject.ObjectGuid);
                    guids.Add(redDeviceMaster.MetaObject.ObjectGuid);
                }
                else
                {
                    ProfibusPairs.Add(new List<IDeviceObject>() { master });
                    guids.Add(master.MetaObject.ObjectGuid);
                }
            }
        }

        int cnt = 1;
        // OrderBy is a stable sort, so groups with the same lowest address keep the order in which
        // their first master appeared.
        foreach (var pp in ProfibusPairs.OrderBy(r => GetLowestEthercatAddress(r)))
        {
            bool changed = false;
            List<Editor> editors = new List<Editor>();
            foreach (var device in pp)
            {
                IParameter paramId =
                    device.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.Identification);

                // Each device whose Identification differs gets its own Editor. Devices that
                // already hold the number are left untouched.
                if (paramId is not null && paramId.Value != cnt.ToString(CultureInfo.InvariantCulture))
                {
                    Editor editor = new Editor(device?.MetaObject);
                    ParameterHelper.SetParameter(cnt.ToString(CultureInfo.InvariantCulture), editor, paramId);
                    editors.Add(editor);
                    changed = true;
                }
            }

            // Salvar apenas se teve mudancas
            if (changed)
            {
                foreach (Editor editor in editors)
                {
                    editor.Save(true);
                }
            }

            // Advances once per group, so the two members of a redundant pair share one number.
            cnt++;
        }
    }

    /// <summary>
    /// Looks for the master's sub object whose Index is 0. The loop does not stop, so the last such
    /// match is used. When there is none, the master itself is looked up. The result is the
    /// configuration data that Configuration.FindDevice returns for that object.
    /// </summary>
    public static DeviceDataBase FirstTheProfibusDeviceOfMaster(IDeviceObject deviceMaster)
    {
        int projectHandle = deviceMaster.MetaObject.ProjectHandle;

        int indexParam = 0;
        var metaObjMaster = AP.Deps.ObjectMgr.GetMetaObjectStub(deviceMaster.MetaObject.ProjectHandle, deviceMaster.MetaObject.ObjectGuid);

        IMetaObjectStub metaObjDeviceRead = null;

        foreach (Guid guid in metaObjMaster.SubObjectGuids)
        {
            IMetaObjectStub metaObjectDevice = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, guid);
            if (metaObjectDevice.Index == indexParam)
            {
                metaObjDeviceRead = metaObjectDevice;
            }
        }

        if (metaObjDeviceRead is null)
        {
            metaObjDeviceRead = metaObjMaster;
        }

        return Configuration.FindDevice(metaObjDeviceRead.ObjectGuid, metaObjDeviceRead.ProjectHandle);
    }

    /// <summary>
    /// Scans the configuration of the primary project's CPU for a device whose diagnostics area
    /// starts at address, skipping devices with no DiagInfo or a DiagInfoSize of 0. The first hit
    /// decides: the address counts as available only when that device is devX itself. No hit means
    /// the address is free.
    /// </summary>
    [Obsolete("MULTI-TARGET.")]
    public static bool CheckAddressIsAvailable(int address, DeviceDataBase devX)
    {
        // Checking if there is a module in use with the same address
        var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(AP.Deps.Engine.Projects.PrimaryProject.Handle);
        DeviceDataBase devCPU = Configuration.FindDevice(cpuDevice.MetaObject);

        foreach (DeviceDataBase devY in devCPU.Configuration)
        {
            if (devY.DiagInfo != null && devY.DiagInfoSize != 0 && devY.DiagInfo.Start.Address == address)
            {
                return devY.MetaObject.ObjectGuid == devX.MetaObject.ObjectGuid;
            }
        }

        return true;
    }

    /// <summary>
    /// Only when Redundancy is already "0" does this set NetworkRedundancy to "0" and return
    /// FailureMode and NX5001_R to their defaults, each written only if its value differs. The
    /// editor is saved in every case. SetProfibusIdentification then runs without an explicit
    /// value, so a device with Redundancy "0" takes the lowest free identification.
    /// </summary>
    public static void RemoveProfibusRedundancy(IDeviceObject devRedundancy)
    {
        Editor editorDevice = new Editor(devRedundancy.MetaObject);
        IParameter8 paramRedundancy = devRedundancy.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.Redundancy);
        IParameter8 paramNetworkRedundancy = devRedundancy.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.NetworkRedundancy);
        IParameter8 paramFailureMode = devRedundancy.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.FailureMode);
        IParameter8 paramNX5001R = devRedundancy.Connectors[0].GetConnectorParameter(ProfibusParameters.Ports.NX5001_R);

        if (paramRedundancy is not null && paramRedundancy.Value == "0")
        {
            if (paramNetworkRedundancy is not null && paramNetworkRedundancy.Value != "0")
            {
                ParameterHelper.SetParameter("0", editorDevice, paramNetworkRedundancy);
            }

            if (paramFailureMode is not null && paramFailureMode.Value != paramFailureMode.DefaultValue)
            {
                ParameterHelper.SetParameter(paramFailureMode.DefaultValue, editorDevice, paramFailureMode);
            }

            if (paramNX5001R is not null && paramNX5001R.Value != paramNX5001R.DefaultValue)
            {
                ParameterHelper.SetParameter(paramNX5001R.DefaultValue, editorDevice, paramNX5001R);
            }
        }

        editorDevice.Save(true);

        // Next Available Id for this device
        SetProfibusIdentification(devRedundancy);
    }

    /// <summary>
    /// Copies the IEC addresses of the input and output module area mappings into the offset
    /// parameters for the next PROFIBUS network. The input offset is written only when its text
    /// differs. The output offset is written whenever all three of its lookups succeed.
    /// hasNotBeenModified is captured before the Editor is built, and the save runs only when the
    /// object was not already IsToModify on entry.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
    public static void SetProfibusOffset(IDeviceObject device)
    {
        var hasNotBeenModified = !device.MetaObject.IsToModify;
        Editor editor = new Editor(device.MetaObject);
        if (device.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.InputModuleArea) is { } inputParam
            && IecVariable.TryParse(inputParam.IoMapping.IecAddress.ToString(), out var iecVariableIx))
        {
            if (device.Connectors[0].GetConnectorParameter(ProfibusParameters.DataOffset.InputOffsetForNextProfibus) is { } paramInputNextProfibus)
            {
                if (!paramInputNextProfibus.Value.Equals(iecVariableIx.Address.ToString(CultureInfo.InvariantCulture)))
                {
                    ParameterHelper.SetParameter(iecVariableIx.Address.ToString(CultureInfo.InvariantCulture), editor, paramInputNextProfibus);
                }
            }
        }

        if (device.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.OutputModuleArea) is { } outputParam
            && IecVariable.TryParse(outputParam.IoMapping.IecAddress.ToString(), out var iecVariableOut)
            && device.Connectors[0].GetConnectorParameter(ProfibusParameters.DataOffset.OutputOffsetForNextProfibus) is { } paramOutputNextProfibus)
        {
            ParameterHelper.SetParameter(iecVariableOut.Address.ToString(CultureInfo.InvariantCulture), editor, paramOutputNextProfibus);
        }

        if (hasNotBeenModified)
        {
            editor.Save(true);
        }
    }

    #region Watchdog
    // Factor 10 floats from the watchdog specification (GSD)
    private const int WatchdogFactor = 10;

    /// <summary>
    /// Milliseconds = 10 × factor1 × factor2, raised to 10 when smaller. Example: factors 2 and 3
    /// give 60, and factors 0 and 5 give 0, which becomes 10. The largest byte factors, 255 and
    /// 255, give 650250.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", Justification = "Suggestion invalid.")]
    public static int GetWatchdogTime(int watchdogFactor1, int watchdogFactor2)
    {
        var watchdogTimerInMs = WatchdogFactor * watchdogFactor1 * watchdogFactor2;

        // The minimum watchdog time is 10 ms
        if (watchdogTimerInMs < 10)
        {
            watchdogTimerInMs = 10;
        }

        return watchdogTimerInMs;
    }

    // Calculation of the closest watchdog factor for the given watchdog time in milliseconds.
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This method is a copy of a codesys method, so we keep it the same way was developed.")]
    public static void GetWatchdogFactor(uint watchdogTime, out int watchdogFactor1, out int watchdogFactor2)
    {
        // Init to a "fine default"
        watchdogFactor1 = 1;
        // These defaults survive only when the search below finds no pair. That happens for times
        // above 650250, which no pair of factors below 256 exceeds.
        watchdogFactor2 = 2;

        // In this case we are above range
        if (watchdogTime == 650250)
        {
            watchdogFactor1 = 255;
            watchdogFactor2 = 255;
        }
        else
        {
            // Scans f1 upward from 1, and for each f1 scans f2 upward from f1. It stops at the
            // first pair whose time exceeds watchdogTime and steps f2 back by one. Example: 100 ms
            // stops at f1 = 1, f2 = 11 (110 ms) and returns 1 and 10, which is exactly 100 ms.
            // Another example: 0 ms stops at 1 and 1, and the zero guard turns factor2 back into
            // 1.
            for (int f1 = 1; f1 < 256; f1++)
            {
                for (int f2 = f1; f2 < 256; f2++)
                {
                    if (GetWatchdogTime(f1, f2) > watchdogTime)
                    {
                        watchdogFactor1 = f1;

                        // WD-Factor2 should never be 0.
                        watchdogFactor2 = f2 - 1;
                        if (watchdogFactor2 == 0)
                        {
                            watchdogFactor2 = 1;
                        }

                        return;
                    }
                }
            }
        }
    }
    #endregion

    #region Profibus Slave Rack Configuration
    #region static
    /// <summary>
    /// Builds a Rack for a slave from the first connector that holds all four rack parameters.
    /// Without such a connector the result is null. Non-Ponto slaves may get a predefined rack from
    /// ProfibusDataBase.SlavePrmData, keyed by the slave's name. Other slaves get an empty rack.
    /// The slave itself becomes the first module, followed by its I/O module children in connector
    /// order. Ponto slaves also get segment entries for expansion cables and a closing bus
    /// terminal.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
    public static Rack ProfibusSlaveRackConfiguration(
        this IDeviceObject profibusSlaveObj)
    {
        bool isProfibusPonto = IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id);
        Rack slaveRack = null;
        IParameter paramSlaveConfig = null;
        IParameter paramRackType = null;
        IParameter paramExpansionMods = null;
        IParameter paramRackTopology = null;
        bool foundParametersSet = false;

        foreach (IConnector connector in profibusSlaveObj.Connectors)
        {
            paramSlaveConfig = connector.GetConnectorParameter(ProfibusParameters.Common.RackEthernetBeEthernetNode);
            paramRackType = connector.GetConnectorParameter(ProfibusParameters.Ports.P7000_RackTypeOnSecondaryService);
            paramExpansionMods = connector.GetConnectorParameter(ProfibusParameters.Ports.P15032_DeviceList);
            paramRackTopology = connector.GetConnectorParameter(ProfibusParameters.Ports.P7002_RackTopologyOnSecondaryService);

            if (paramSlaveConfig is not null && paramRackType is not null && paramExpansionMods is not null && paramRackTopology is not null)
            {
                foundParametersSet = true;
                break;
            }
        }

        if (foundParametersSet)
        {
            // A missing or non-numeric value gives rack id 0. The same id is stamped on every
            // Module added below.
            int rackID = int.TryParse(paramSlaveConfig.Value, out rackID) ? rackID : 0;
            var subElements = paramExpansionMods.HasSubElements ? paramExpansionMods.SubElements : null;
            RackDataBase rackData = null;
            RackBase rackShape = null;

            if (!isProfibusPonto)
            {
                // Getting the list of predefines rack attribute sizes
                foreach (KeyValuePair<string, string[]> prm in ProfibusDataBase.SlavePrmData)
                {
                    if (prm.Key.Equals(profibusSlaveObj.MetaObject.Name))
                    {
                        var parentObject = Configuration.FindDevice(profibusSlaveObj.MetaObject.ParentObjectGuid, AP.Deps.Engine.Projects.PrimaryProject.Handle);

                        // Only the low three bits of element 6 choose the rack type. Example: 12 &
                        // 0x07 = 4 selects NX9010Data and NX9010. Results 5 to 7 match no case and
                        // leave the empty default rack.
                        if (int.TryParse(prm.Value[6].ToString(), out int rackLatencyIndex))
                        {
                            // Creating the rack by its type
                            switch (rackLatencyIndex & 0x07)
                            {
                                case 0:
                                    rackData = new NX9000Data(Guid.Empty, parentObject.Configuration);
                                    rackShape = new NX9000();
                                    break;
                                case 1:
                                    rackData = new NX9001Data(Guid.Empty, parentObject.Configuration);
                                    rackShape = new NX9001();
                                    break;
                                case 2:
                                    rackData = new NX9002Data(Guid.Empty, parentObject.Configuration);
                                    rackShape = new NX9002();
                                    break;
                                case 3:
                                    rackData = new NX9003Data(Guid.Empty, parentObject.Configuration);
                                    rackShape = new NX9003();
                                    break;
                                case 4:
                                    rackData = new NX9010Data(Guid.Empty, parentObject.Configuration);
                                    rackShape = new NX9010();
                                    break;
                            }
                        }
                    }
                }

                if (rackData is not null && rackShape is not null)
                {
                    slaveRack = new Rack(rackID, rackShape.Name, rackShape.Description,
                        rackData.CurrentConsumption, rackData.TotalSlots, rackData.ConnectorCoverName,
                        rackData.ConnectorCoverDescription, rackData.LeftRightSideRackEndsName,
                        rackData.LeftRightSideRackEndsDescription);
                }
            }

            // Shaping the slave with default rack if there is no rack attribute size predefined
            if (slaveRack is null)
            {
                slaveRack = new Rack(rackID, string.Empty, string.Empty, 0, 0, string.Empty, string.Empty,
                    string.Empty, string.Empty);
            }

            // Collects the modules to list: the slave first, then each non-null child. Children
            // whose order number is one of the two _RH order numbers only set hasDiagModule.
            // PO9097, and any order number whose part before the first underscore is PO9098, are
            // dropped.
            var hasDiagModule = false;
            var descendants = new List<IDeviceObject>
            {
                profibusSlaveObj
            };
            foreach (var deviceObj in GetSlaveDescendants(profibusSlaveObj))
            {
                if (deviceObj is not null)
                {
                    if (deviceObj.DeviceInfo.OrderNumber.Equals(NextRHVMOrderNumber, StringComparison.OrdinalIgnoreCase) ||
                        deviceObj.DeviceInfo.OrderNumber.Equals(PontoRHVMOrderNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        hasDiagModule = true;
                    }
                    else if (!deviceObj.DeviceInfo.OrderNumber.Equals(PO9097OrderNumber, StringComparison.OrdinalIgnoreCase) &&
                        !deviceObj.DeviceInfo.OrderNumber.Split('_')[0].Equals(PO9098CommonOrderNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        descendants.Add(deviceObj);
                    }
                }
            }

            var modulesList = new List<Module>();

            int pontoSegmentCount = 0, pontoModuleCount = 0;

            // paramRackType and paramRackTopology are parsed again on every pass, but only the
            // first pass uses them. On that first pass, the slave's slot size is the P7000 value
            // and current is the negated P7002 value. Later entries read SlotSize and
            // CurrentConsumption from the P15032 device list element named by their order number.
            // When that element is absent, both values are 0 and a compilation error naming the
            // slave and the module is stored.
            foreach (var descendant in descendants)
            {
                int expectedCurrent;
                expectedCurrent = int.TryParse(paramRackType.Value, out expectedCurrent) ? expectedCurrent : 0;

                int moduleSlotSize, current;
                int rackLatencyIndex =
                    int.TryParse(paramRackTopology.Value, out rackLatencyIndex) ? rackLatencyIndex : 0;

                if (modulesList.Count == 0)
                {
                    moduleSlotSize = expectedCurrent;
                    current = -rackLatencyIndex;
                }
                else if (subElements is not null && subElements.Contains(descendant.DeviceInfo.OrderNumber) &&
                         subElements[descendant.DeviceInfo.OrderNumber].SubElements.Count > 0)
                {
                    moduleSlotSize = int.TryParse(
                        subElements[descendant.DeviceInfo.OrderNumber].SubElements[ProfibusParameters.SubParameters.ExpandedModules.SlotSize].Value, out moduleSlotSize)
                        ? moduleSlotSize
                        : 0;
                    current = int.TryParse(
                        subElements[descendant.DeviceInfo.OrderNumber].SubElements[ProfibusParameters.SubParameters.ExpandedModules.CurrentConsumption].Value, out current)
                        ? current
                        : 0;
                }
                else
                {
                    moduleSlotSize = 0;
                    current = 0;
                    var projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
                    var errorMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.ProfibusHelper_DeviceDoesNotContainModule,
                        profibusSlaveObj.MetaObject.Name,
                        profibusSlaveObj.DeviceInfo.OrderNumber,
                        descendant.MetaObject.Name);
                    CompilationMessageStore.AddMessage(new Message(projectHandle, Guid.Empty, errorMessage, _3S.ElreVia.Core.Messages.Severity.Error, false, -1, 0, 0));
                }

                // Non-Ponto labels are the running slot counter, padded to two digits. Example: a
                // slave with slot size 2 and a diagnostics module gives an extra "00" entry with
                // current 0, then "02" for the slave itself, and the next module starts at "04".
                if (!isProfibusPonto)
                {
                    if (modulesList.Count == 0 && hasDiagModule)
                    {
                        modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, pontoModuleCount.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), moduleSlotSize, 0, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));
                        pontoModuleCount += moduleSlotSize;
                    }

                    // The Module receives -current. A CurrentConsumption of 150 therefore arrives
                    // as -150, while the slave's negated P7002 value arrives positive.
                    modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, pontoModuleCount.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), moduleSlotSize, -current, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));
                    pontoModuleCount += moduleSlotSize;
                }
                else
                {
                    // For Ponto, the slave takes the "A" label of segment 0 when a diagnostics
                    // module exists, and always takes "B".
                    if (modulesList.Count == 0)
                    {
                        if (hasDiagModule)
                        {
                            modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, $"{pontoSegmentCount}A", moduleSlotSize, 0, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));
                        }

                        modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, string.Format(CultureInfo.InvariantCulture, "{0}B", pontoSegmentCount), moduleSlotSize, -current, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));
                    }
                    else if (descendant.DeviceInfo.OrderNumber.Equals(PontoSeriesBusExpansionOrderNumber))
                    {
                        modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, $"{pontoSegmentCount}C", moduleSlotSize, -current, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));

                        // Configuring expansion cable
                        var profibusExpConnector = descendant.GetConnector(DeviceObjectTypeConstants.IProfibusGenericModule);
                        var paramSegmentId = profibusExpConnector.GetConnectorParameter(ProfibusParameters.ExpansionBus.SegmentId);
                        var paramPoRemoteExpansionBusModuleType = profibusExpConnector.GetConnectorParameter(ProfibusParameters.ExpansionBus.RemoteModuleType);

                        int.TryParse(paramSegmentId.Value, out int expBusSegmentId);
                        var enumParamSegmentId = paramSegmentId as IEnumerationDataElement;
                        // An unparsable parameter value gives index 0. The enumeration text must
                        // contain a hyphen: the part before the first hyphen is the order number
                        // and the part after it is the description.
                        var expBusSplittedValues = enumParamSegmentId.EnumerationValues[expBusSegmentId].ToString().Split('-');
                        string expBusOrderNumber = expBusSplittedValues[0].Trim();
                        string expBusDescription = expBusSplittedValues[1].Trim();

                        modulesList.Add(new Module(expBusOrderNumber, expBusDescription, rackID, $"{pontoSegmentCount}D", 0, 0, Guid.Empty, descendant.MetaObject.ProjectHandle));

                        // adding segment counter to add "D" label only at first module of a segment
                        pontoSegmentCount++;

                        // Getting expansion cable assigned in parameter
                        int.TryParse(paramPoRemoteExpansionBusModuleType.Value, out expBusSegmentId);
                        var enumParamPoRemoteExpansionBusModuleType = paramPoRemoteExpansionBusModuleType as IEnumerationDataElement;
                        var orderNumberSplit = enumParamPoRemoteExpansionBusModuleType.EnumerationValues[expBusSegmentId].ToString().Split('-');
                        string selectedExpansionCableOrderNumber = orderNumberSplit[0].Trim();
                        // isAPN is true when the RemoteModuleType enumeration names an order
                        // number other than the expansion module's own. The new segment then
                        // starts with the PO8085 supply entry, sized from the device list element
                        // for that order number. Its consumption is negated here and again in the
                        // Module, so it arrives positive.
                        bool isAPN = !descendant.DeviceInfo.OrderNumber.Equals(selectedExpansionCableOrderNumber);

                        var expOrderNumber = isAPN ? PontoPowerSupplyOrderNumber : descendant.DeviceInfo.OrderNumber;
                        var expDescription = isAPN ? PontoPowerSupplyDescription : descendant.DeviceInfo.Description;

                        // When user changes the expansion cable to a distinct one from the CT's list, this device represents the virtual power supply
                        if (isAPN)
                        {
                            current = int.TryParse(subElements[expOrderNumber].SubElements[ProfibusParameters.SubParameters.ExpandedModules.CurrentConsumption].Value, out current)
                                            ? current
                                            : 0;
                            current = -current;

                            var predefinedModuleOrderNumber = isAPN ? PontoPowerSupplyOrderNumber : descendant.DeviceInfo.OrderNumber;
                            moduleSlotSize =
                            int.TryParse(subElements[predefinedModuleOrderNumber].SubElements[ProfibusParameters.SubParameters.ExpandedModules.SlotSize].Value,
                                out moduleSlotSize)
                                ? moduleSlotSize
                                : 0;
                        }

                        modulesList.Add(new Module(expOrderNumber, expDescription, rackID, string.Format(CultureInfo.InvariantCulture, "{0}B", pontoSegmentCount), moduleSlotSize, -current, Guid.Empty, descendant.MetaObject.ProjectHandle));

                        // allows 10 modules per PONTO Segment
                        pontoModuleCount = pontoSegmentCount * MaximumNumberOfModulesPerSegment;
                    }
                    else
                    {
                        modulesList.Add(new Module(descendant.DeviceInfo.OrderNumber, descendant.DeviceInfo.Description, rackID, pontoModuleCount.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), moduleSlotSize, -current, descendant.MetaObject.ObjectGuid, descendant.MetaObject.ProjectHandle));
                        pontoModuleCount += moduleSlotSize;
                    }
                }
            }

            // Adding Ponto Bus Terminator as the last module
            if (isProfibusPonto)
            {
                // Takes the final segment count, so a slave with one expansion ends with "1C", and
                // one without any ends with "0C".
                modulesList.Add(new Module(PontoBusTerminalOrderNumber, PontoBusTerminalDescription, rackID, $"{pontoSegmentCount}C", 0, 0, Guid.Empty, profibusSlaveObj.MetaObject.ProjectHandle));
            }

            slaveRack.AddModules(modulesList);
        }

        return slaveRack;
    }
    #endregion
    #endregion

    /// <summary>
    /// First connector that passes the predicate, in stored order, or null when none does.
    /// </summary>
    public static IConnector GetConnector(this IDeviceObject device, Func<IConnector, bool> predicate)
    {
        return GetConnectors(device, predicate).FirstOrDefault();
    }

    /// <summary>
    /// Matches both the module type and the connector role, and returns null when no connector
    /// does.
    /// </summary>
    public static IConnector GetConnector(this IDeviceObject device, int moduleType, ConnectorRole connectorRole)
    {
        return GetConnectors(device, moduleType, connectorRole).FirstOrDefault();
    }

    /// <summary>
    /// Lazy LINQ filter. Cast throws if an entry in Connectors is not an IConnector.
    /// </summary>
    public static IEnumerable<IConnector> GetConnectors(
        this IDeviceObject device,
        Func<IConnector, bool> predicate)
    {
        return device.Connectors.Cast<IConnector>().Where(predicate);
    }

    public static IEnumerable<IConnector> GetConnectors(
        this IDeviceObject device,
        int moduleType,
        ConnectorRole connectorRole)
    {
        return GetConnectors(
            device,
            c => c.ModuleType == moduleType && c.ConnectorRole == connectorRole);
    }

    /// <summary>
    /// Lazy: objects are fetched from ObjectMgr only as the sequence is enumerated, connector by
    /// connector and adapter by adapter, in stored order.
    /// </summary>
    public static IEnumerable<IDeviceObject> GetChildren(
        int projectHandle,
        IEnumerable<IConnector> connectors)
    {
        foreach (var connector in connectors)
        {
            foreach (var child in GetChildren(projectHandle, connector))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// A null connector yields nothing.
    /// </summary>
    public static IEnumerable<IDeviceObject> GetChildren(int projectHandle, IConnector connector)
    {
        if (connector != null)
        {
            foreach (IAdapter adapter in connector.Adapters)
            {
                foreach (Guid guid in adapter.Modules)
                {
                    // A direct cast, so a module guid whose object is not an IDeviceObject throws
                    // here rather than yielding null.
                    yield return (IDeviceObject)AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, guid).Object;
                }
            }
        }
    }

    /// <summary>
    /// Yields the children reached through those of the parent's connectors that match both
    /// moduleType and connectorRole.
    /// </summary>
    public static IEnumerable<IDeviceObject> GetChildren(
        this IDeviceObject parent,
        int moduleType,
        ConnectorRole connectorRole)
    {
        foreach (var child in GetChildren(
            parent.MetaObject.ProjectHandle,
            GetConnectors(parent, moduleType, connectorRole)))
        {
            yield return child;
        }
    }

    /// <summary>
    /// Yields the modules attached to the slave's ProfibusIoModule connectors with the Parent role.
    /// ProfibusSlaveRackConfiguration lists them in this order.
    /// </summary>
    public static IEnumerable<IDeviceObject> GetSlaveDescendants(IDeviceObject slaveDevice)
    {
        foreach (IDeviceObject child in GetChildren(slaveDevice, DeviceObjectTypeConstants.ProfibusIoModule, ConnectorRole.Parent))
        {
            yield return child;
        }
    }

    /// <summary>
    /// Depth-first and pre-order: each child is added before its own descendants, so a slave
    /// precedes its modules. The parent itself is not included.
    /// </summary>
    public static List<IMetaObject> RecursiveProfibusGet(IMetaObject parentMetaObj)
    {
        var childList = new List<IMetaObject>();

        foreach (Guid guidSubObj in parentMetaObj.SubObjectGuids)
        {
            var metaObj = AP.Deps.ObjectMgr.GetObjectToRead(parentMetaObj.ProjectHandle, guidSubObj);
            childList.Add(metaObj);

            if (metaObj.SubObjectGuids.Any())
            {
                childList.AddRange(RecursiveProfibusGet(metaObj));
            }
        }

        return childList;
    }

    /// <summary>
    /// Reads the master for modification and compares the 125 sub elements of DiagSlaveVector with
    /// slavesSizesList, which must hold at least 125 entries. Only differing elements are written.
    /// SetObject is always called after GetObjectToModify, with modified telling whether anything
    /// changed, and this includes the case where the vector parameter is missing.
    /// </summary>
    public static void SetDiagnosticsSizesList(IDeviceObject master, List<int> slavesSizesList)
    {
        const int MaximumDiagSize = 125;

        var modified = false;
        if (master != null)
        {
            IMetaObject metaObj = AP.Deps.ObjectMgr.GetObjectToModify(master.MetaObject);

            IParameter param = ((IDeviceObject)metaObj.Object).Connectors[0].HostParameterSet.GetParameter(DiagSizeSlavesList.DiagSlaveVector);
            if (param != null)
            {
                for (int j = 0; j < MaximumDiagSize; j++)
                {
                    if (((IDataElement)param).SubElements[j].Value != slavesSizesList[j].ToString(CultureInfo.InvariantCulture))
                    {
                        ((IDataElement)param).SubElements[j].Value = slavesSizesList[j].ToString(CultureInfo.InvariantCulture);
                        modified = true;
                    }
                }
            }

            AP.Deps.ObjectMgr.SetObject(metaObj, modified, null);
        }
    }

    /// <summary>
    /// Returns the lowest address in a group and is used to order the groups. A missing or
    /// non-numeric address counts as int.MaxValue, so such a group sorts after the numbered ones.
    /// Example: {5, 7} gives 5.
    /// </summary>
    private static int GetLowestEthercatAddress(List<IDeviceObject> devices)
    {
        return devices.Select(d => {
            if (!int.TryParse(d.Connectors[0].GetConnectorParameter(ProfibusParameters.Common.Address)?.Value, out int address))
            {
                return int.MaxValue;
            }
            return address;
        })
          .Min();
    }

    /// <summary>
    /// The partner address is this master's address plus the Slots of a new NX5001 instance. The
    /// first master of the active application at that address with Redundancy "0" and no sub
    /// objects is returned. Null comes back when the device, its connector or its address parameter
    /// is missing. Address text is read with int.Parse, so it must hold an integer.
    /// </summary>
    private static IDeviceObject FindRedundantPair(IDeviceObject device)
    {
        if (device == null)
        {
            return null;
        }

        // Get connector
        var connector = device.Connectors.GetFirstConnector();
        if (connector == null)
        {
            return null;
        }

        // Get current EtherCAT address
        var paramEthercatAddress = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Address);
        if (paramEthercatAddress == null)
        {
            return null;
        }

        int currentAddress = int.Parse(paramEthercatAddress.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        int nextAddress = currentAddress + (int)new NX5001().Slots;

        // Get all profibus devices and find the next one that matches
        var profibusDevices = GetProfibusDevices(device.MetaObject.ProjectHandle);

        // Also check that the candidate device is a redundancy device
        return profibusDevices.FirstOrDefault(d => IsValidRedundantPair(d, nextAddress));
    }

    /// <summary>
    /// Collects the Identification values of the other masters whose Redundancy is "0", drops zero
    /// and negative values, sorts the rest and returns the first gap starting from 1. Example: 1,
    /// 2, 4 gives 3; 2, 3 gives 1; 1, 2, 3 gives 4; an empty list gives 1. Masters with Redundancy
    /// other than "0" are left out of the list.
    /// </summary>
    private static int GetNextAvailableIdentification(IDeviceObject device)
    {
        var allProfibusDevices = GetProfibusDevices(device.MetaObject.ProjectHandle)
            .Where(d => d.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid)
            .Where(d =>
            {
                var connector = d.Connectors.GetFirstConnector();
                if (connector == null) return false;

                var param = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Redundancy);
                return param is not null && param.Value == "0"; // Only master devices
            })
            .Select(d => GetDeviceIdentification(d))
            .Where(id => id > 0)
            .OrderBy(id => id)
            .ToList();

        if (!allProfibusDevices.Any())
        {
            return 1;
        }

        // Find first available sequential identification
        if (allProfibusDevices[0] != 1)
        {
            return 1;
        }

        for (int i = 0; i < allProfibusDevices.Count; i++)
        {
            int expectedId = i + 1;
            if (allProfibusDevices[i] != expectedId)
            {
                return expectedId;
            }
        }

        return allProfibusDevices.Count + 1;
    }

    /// <summary>
    /// The number of modules of the project's PROFIBUS slaves: each child of a slave counts as one.
    /// </summary>
    public static int GetNumberOfDpModulesInProject(int projectHandle)
    {
        return AP.Deps.ObjectMgr.GetAllDevices(projectHandle, DeviceObjectTypeConstants.Profibus)
            .Sum(slave => slave.MetaObject.SubObjectGuids.Count());
    }

    /// <summary>
    /// The most PROFIBUS modules a project may hold, read from the newest NX5001 description once the
    /// project holds a master; int.MaxValue (no limit) when the parameter is missing or not a number.
    /// </summary>
    public static int GetMaximumDpModulesInProject(int projectHandle)
    {
        IConnector nextoCpuConnector = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, DeviceObjectTypeConstants.IProfibusMaster).Any()
            ? CoDeSysDeviceHelper.GetNewestDeviceDescription(DeviceObjectTypeConstants.IProfibusMaster, NX5001.DeviceIdentificationId).Connectors.GetConnector("Nexto.CYTATRO", null)
            : null;
        IParameter8 maximum = ParameterHelper.GetConnectorParameter(2231369805, nextoCpuConnector);
        return maximum != null && int.TryParse(maximum.Value, out int maxDpModules) ? maxDpModules : int.MaxValue;
    }

    /// <summary>
    /// Returns the devices of the IProfibusMaster category under the project's active application.
    /// The helpers here search these for partners and identifications.
    /// </summary>
    private static IEnumerable<IDeviceObject> GetProfibusDevices(int projectHandle)
    {
        return CoDeSysDeviceHelper.GetDevicesByCategoryFrom(
            CodeObject.Finder.GetActiveApplication(projectHandle),
            DeviceObjectTypeConstants.IProfibusMaster);
    }

    /// <summary>
    /// 0 stands for a missing connector or parameter, or for non-numeric text.
    /// GetNextAvailableIdentification filters it out.
    /// </summary>
    private static int GetDeviceIdentification(IDeviceObject device)
    {
        var connector = device.Connectors.GetFirstConnector();
        if (connector == null)
        {
            return 0;
        }

        var param = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Identification);
        return param is not null && int.TryParse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) ? id : 0;
    }

    /// <summary>
    /// Matches when the address equals expectedAddress, Redundancy is "0" and the device has no sub
    /// objects. FindAvailableRedundantPair instead treats the same address with sub objects as an
    /// error.
    /// </summary>
    private static bool IsValidRedundantPair(IDeviceObject device, int expectedAddress)
    {
        if (device == null)
        {
            return false;
        }

        var connector = device.Connectors.GetFirstConnector();
        if (connector == null)
        {
            return false;
        }

        // Not every Ethernet device has an EtherCAT address parameter (e.g. HSC devices), so we need to check
        var paramAddress = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Address);
        var paramRedundancy = AP.Deps.ParameterHelper.GetParameter(connector, ProfibusParameters.Common.Redundancy);
        if (paramAddress == null || paramRedundancy == null)
        {
            return false;
        }

        // Check if the address matches AND it's a redundancy device (no subobjects)
        return int.Parse(paramAddress.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) == expectedAddress &&
               paramRedundancy.Value == "0" &&
               !device.MetaObject.SubObjectGuids.Any();
    }

    /// <summary>
    /// Example: address 8 in a rack of 10 slots gives 8 + 2 == 10, so the result is true. Missing
    /// inputs give false.
    /// </summary>
    private static bool IsLastPositionInRack(
        IParameter paramEthercatAddress,
        ModuleDataBase mdbMaster)
    {
        if (paramEthercatAddress == null || mdbMaster?.Rack == null)
        {
            return false;
        }

        int ethercatAddress = int.Parse(paramEthercatAddress.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        int totalSlots = mdbMaster.Rack.TotalSlots;

        // The redundant module would take the last position of the rack
        return ethercatAddress + 2 == totalSlots;
    }

    /// <summary>
    /// The first parameter is reset unconditionally and must not be null. The other two are reset
    /// only when present. Each reset writes the parameter's DefaultValue through the given editor,
    /// which the caller then saves.
    /// </summary>
    private static void DisableRedundancy(
        IEditor editor,
        IParameter paramNetworkRedundancy,
        IParameter paramFailureMode,
        IParameter paramNX5001R)
    {
        ParameterHelper.SetParameter(paramNetworkRedundancy.DefaultValue, editor, paramNetworkRedundancy);

        if (paramFailureMode != null)
        {
            ParameterHelper.SetParameter(paramFailureMode.DefaultValue, editor, paramFailureMode);
        }

        if (paramNX5001R != null)
        {
            ParameterHelper.SetParameter(paramNX5001R.DefaultValue, editor, paramNX5001R);
        }
    }

    /// <summary>
    /// Missing stubs or connectors stop the method before any change. The master is written first,
    /// with NetworkRedundancy "0". The partner then receives NetworkRedundancy "1" plus copies of
    /// the master's FailureMode, NX5001_R and Identification values. Each of these is copied only
    /// when the master's connector has it.
    /// </summary>
    private static void ConfigureRedundantPair(IDeviceObject master, IDeviceObject redundantPair)
    {
        var masterStub = master.ToStub();
        var redundantStub = redundantPair.ToStub();

        if (masterStub == null || redundantStub == null)
        {
            return;
        }

        var masterConnector = master.Connectors.GetFirstConnector();
        var redundantConnector = redundantPair.Connectors.GetFirstConnector();

        if (masterConnector == null || redundantConnector == null)
        {
            return;
        }

        AP.Deps.EditorHelper.TryModifyAndSaveDevice(masterStub, editor =>
        {
            editor.CreateEditorConnector(masterConnector.ConnectorId).TryUpdateRawValue("0", ProfibusParameters.Common.NetworkRedundancy);
        });

        // Copy parameters to redundant device
        var parameterMappings = new Dictionary<long, string>
        {
            { ProfibusParameters.Common.NetworkRedundancy, "1" }
        };

        var parametersToCopy = new long[]
        {
            ProfibusParameters.Common.FailureMode,
            ProfibusParameters.Ports.NX5001_R,
            ProfibusParameters.Common.Identification
        };

        foreach (var paramId in parametersToCopy)
        {
            var param = AP.Deps.ParameterHelper.GetParameter(masterConnector, paramId);
            if (param != null)
            {
                parameterMappings[paramId] = param.Value;
            }
        }

        AP.Deps.EditorHelper.TryModifyAndSaveDevice(redundantStub, editor =>
        {
            foreach (var mapping in parameterMappings)
            {
                editor.CreateEditorConnector(redundantConnector.ConnectorId).UpdateRawValue(mapping.Value, mapping.Key);
            }
        });
    }

    /// <summary>
    /// Scans all other masters for the one at this address plus the NX5001 Slots. A match with
    /// Redundancy "1", or a match with Redundancy "0" that owns sub objects, sets error, resets the
    /// parameters through DisableRedundancy, shows a message and returns null at once. A clean
    /// match is kept while the scan continues, so the last clean match wins. error stays false when
    /// nothing matches.
    /// </summary>
    private static IDeviceObject FindAvailableRedundantPair(
        IDeviceObject deviceMaster,
        IParameter paramEthercatAddress,
        IEditor editor,
        IParameter paramNetworkRedundancy,
        IParameter paramFailureMode,
        IParameter paramNX5001R,
        out bool error)
    {
        error = false;
        if (deviceMaster == null || paramEthercatAddress == null)
        {
            return null;
        }

        int currentAddress = int.Parse(
            paramEthercatAddress.Value,
            NumberStyles.Integer,
            CultureInfo.InvariantCulture);
        int nextAddress = currentAddress + (int)new NX5001().Slots;
        IDeviceObject nextAvailableDevice = null;

        // Couldn't use GetChildren because we need to iterate all internal modules for PONTO
        var profibusDevices = GetProfibusDevices(deviceMaster.MetaObject.ProjectHandle);

        foreach (var deviceObj in profibusDevices)
        {
            if (deviceObj.MetaObject.ObjectGuid == deviceMaster.MetaObject.ObjectGuid)
            {
                continue;
            }

            var connector = deviceObj.Connectors[0];

            var paramEthercatAddressNext =
                connector.GetConnectorParameter(ProfibusParameters.Common.Address);
            var paramRedundancy =
                connector.GetConnectorParameter(ProfibusParameters.Common.Redundancy);

            if (paramEthercatAddressNext is null || paramRedundancy is null)
            {
                continue;
            }

            int nextSlot =
                int.Parse(
                    paramEthercatAddressNext.Value,
                    NumberStyles.Integer,
                    CultureInfo.InvariantCulture);

            if (nextSlot == nextAddress && paramRedundancy.Value == "1")
            {
                error = true;
                DisableRedundancy(editor, paramNetworkRedundancy, paramFailureMode, paramNX5001R);
                AP.Deps.Engine.MessageService.Error(
                    string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule,
                    "NX5001"));
                return null;
            }

            if (nextSlot == nextAddress && paramRedundancy.Value == "0")
            {
                if (deviceObj.MetaObject.SubObjectGuids.Length != 0)
                {
                    // check if the right side is the second device
                    error = true;
                    DisableRedundancy(editor, paramNetworkRedundancy, paramFailureMode, paramNX5001R);
                    AP.Deps.Engine.MessageService.Error(Strings.ProfibusRedundancy_Right_Side);
                    return null;
                }

                nextAvailableDevice = deviceObj;
            }
        }

        return nextAvailableDevice;
    }

    /// <summary>
    /// A master takes the var size of its master tool connector. deviceMaster is the device itself
    /// in that case, because GetProfibusParentDevice returns a device that already carries the
    /// category. Generic modules get 0. Otherwise the slave's DPSlaves XML is loaded and the slave
    /// is matched by name among the master's sub objects. A slave then takes its own Size, and a
    /// module is matched by name among that slave's sub objects. No match leaves 0.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The parsed argument has a default value")]
    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
    private static void GetDiagnosticsSize(IDeviceObject device, out int size)
    {
        var deviceMaster = GetProfibusParentDevice(device, DeviceObjectTypeConstants.IProfibusMaster);
        size = 0;

        if (IsProfibusMaster(device.DeviceInfo.Categories))
        {
            size = deviceMaster.GetMasterToolConnector().GetVarSize();
            return;
        }

        if (IsProfibusModule(device.DeviceInfo.Categories) || IsProfibusSafeModule(device))
        {
            if (IsProfibusGenericModule(device))
            {
                size = 0;
                return;
            }
        }

        IDeviceObject deviceSlave = GetProfibusParentDevice(device, DeviceObjectTypeConstants.Profibus);
        XmlDocument profibusDiagDataDoc = GetProfibusDiagnosticsDataXml(deviceSlave);

        foreach (IDeviceObject devSlave in GetOrderedSubObjects(deviceMaster))
        {
            if (devSlave.MetaObject.Name.Equals(deviceSlave.MetaObject.Name))
            {
                if (IsProfibusSlave(device.DeviceInfo.Categories))
                {
                    size = GetSlaveModuleSize(profibusDiagDataDoc, devSlave);
                    return;
                }

                foreach (IDeviceObject devMod in GetOrderedSubObjects(devSlave))
                {
                    if (devMod.MetaObject.Name.Equals(device.MetaObject.Name))
                    {
                        size = GetSlaveModuleSize(profibusDiagDataDoc, devMod);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the Size attribute from the matching DPSlave or Module node, or from the fallback
    /// path. Empty or unparsable text gives 0.
    /// </summary>
    private static int GetSlaveModuleSize(XmlDocument doc, IDeviceObject device)
    {
        string value = GetDiagnosticsAttributeValue(doc, DiagAttrSize, device);

        int size;
        if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
        {
            size = 0;
        }

        return size;
    }

    private const string DiagSizeAllocation = "DiagSizeAllocation";
    /// <summary>
    /// Name of the custom item whose var type name text holds the DPSlaves XML.
    /// IsProfibusGenericModule also uses the presence of this item to tell described slaves from
    /// generic ones.
    /// </summary>
    private const string ProfibusDiagnosticsDataKey = "DPSlaves";
    private const string DiagAttrSize = "Size";
    private const string DiagAttrVarType = "VarType";
    private const string DiagAttrVersion = "Version";
    private const string DiagAttrDiagnostic = "Diagnostic";
    private const string ProfibusSlaveGenericVarType = "DiagVarTypeSlaveGeneric";
    private const string ProfibusSlaveGenericSize = "DiagSizeSlaveGeneric";
    private const string ProfibusSlaveGenericVarTypePrefix = "DiagVarTypeSlaveGeneric_";
    private const string ProfibusSlaveMaxDiagDataLen = "maxDiagDataLen";
    private const string RevisionName = "Revision";

    /// <summary>
    /// Selects the root DPSlave element whose Id equals the device's identification id and whose
    /// Version attribute equals the device's version, and the first such node wins. Without one,
    /// Size and VarType come from fallbacks and any other attribute gives an empty string. With
    /// one, a slave reads the attribute from its Diagnostic child, and a module reads it from the
    /// Diagnostic child of its Module element.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
    private static string GetDiagnosticsAttributeValue(XmlDocument doc, string attrName, IDeviceObject device)
    {
        XmlNode node = null;

        foreach (XmlNode n in doc.SelectNodes("/DPSlave[@Id='" + device.DeviceIdentification.Id + "']"))
        {
            if (device.DeviceIdentification.Version.Equals(n.Attributes[DiagAttrVersion].Value))
            {
                node = n;
                break;
            }
        }

        if (node == null)
        {
            // With MAX_DEVICE_INPUT "1" on the master, the size is the slave's maxDiagDataLen, and
            // values below 6 become 244. A missing element leaves 0. Otherwise the master's
            // DiagSizeSlaveGeneric custom item gives the size, and 0 when that item is absent.
            if (attrName == DiagAttrSize)
            {
                IDeviceObject deviceMaster = GetProfibusParentDevice(device, DeviceObjectTypeConstants.IProfibusMaster);
                IParameter maxDeviceInput = deviceMaster.Connectors[0].HostParameterSet.GetParameter(DEV_REDUNDANCY.MAX_DEVICE_INPUT);

                int size = 0;

                if (maxDeviceInput is not null && maxDeviceInput.Value.Equals("1", StringComparison.Ordinal))
                {
                    IDeviceObject deviceSlave = GetProfibusParentDevice(device, DeviceObjectTypeConstants.Profibus);
                    IParameter maxSlaveDiag = deviceSlave.Connectors[0].HostParameterSet.GetParameter(PROFIBUS_SAFE.MAX_DIAG_DATA_LEN_INTERNALLY);

                    if (deviceSlave is not null && maxSlaveDiag is not null && ((IDataElement)maxSlaveDiag).SubElements.Contains(ProfibusSlaveMaxDiagDataLen))
                    {
                        size = int.Parse(((IDataElement)maxSlaveDiag).SubElements[ProfibusSlaveMaxDiagDataLen].Value.ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);

                        if (size < 6)
                        {
                            size = 244;
                        }
                    }

                    return size.ToString(CultureInfo.InvariantCulture);
                }

                if (deviceMaster.Connectors[0].CustomItems.Count > 0)
                {
                    for (int i = 0; i < deviceMaster.Connectors[0].CustomItems.Count; i++)
                    {
                        if (deviceMaster.Connectors[0].CustomItems[i].Name == ProfibusSlaveGenericSize)
                        {
                            size = int.Parse(deviceMaster.Connectors[0].CustomItems[i].GetVarTypeName().ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }

                return size.ToString(CultureInfo.InvariantCulture);
            }

            // The type starts as "BYTE". With MAX_DEVICE_INPUT "1", the same size rule picks the
            // custom item named DiagVarTypeSlaveGeneric_ followed by the size. Example: a
            // maxDiagDataLen of 4 becomes 244, so the lookup is for DiagVarTypeSlaveGeneric_244.
            // Otherwise the DiagVarTypeSlaveGeneric item is used. With no match the type stays
            // "BYTE".
            if (attrName == DiagAttrVarType)
            {
                IDeviceObject deviceMaster = GetProfibusParentDevice(device, DeviceObjectTypeConstants.IProfibusMaster);
                IParameter maxDeviceInput = deviceMaster.Connectors[0].HostParameterSet.GetParameter(DEV_REDUNDANCY.MAX_DEVICE_INPUT);

                string type = "BYTE";

                if (maxDeviceInput is not null && maxDeviceInput.Value.Equals("1", StringComparison.Ordinal))
                {
                    IDeviceObject deviceSlave = GetProfibusParentDevice(device, DeviceObjectTypeConstants.Profibus);
                    IParameter maxSlaveDiag = deviceSlave.Connectors[0].HostParameterSet.GetParameter(PROFIBUS_SAFE.MAX_DIAG_DATA_LEN_INTERNALLY);

                    if (deviceSlave is not null && maxSlaveDiag is not null && ((IDataElement)maxSlaveDiag).SubElements.Contains(ProfibusSlaveMaxDiagDataLen))
                    {
                        int size;
                        for (int i = 0; i < deviceMaster.Connectors[0].CustomItems.Count; i++)
                        {
                            size = int.Parse(((IDataElement)maxSlaveDiag).SubElements[ProfibusSlaveMaxDiagDataLen].Value.ToString(CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture);

                            if (size < 6)
                            {
                                size = 244;
                            }

                            string name = ProfibusSlaveGenericVarTypePrefix + size.ToString(CultureInfo.InvariantCulture);

                            if (deviceMaster.Connectors[0].CustomItems[i].Name == name)
                            {
                                type = deviceMaster.Connectors[0].CustomItems[i].GetVarTypeName().ToString(CultureInfo.InvariantCulture);
                                break;
                            }
                        }
                    }

                    return type.ToString(CultureInfo.InvariantCulture);
                }

                if (deviceMaster.Connectors[0].CustomItems.Count > 0)
                {
                    for (int i = 0; i < deviceMaster.Connectors[0].CustomItems.Count; i++)
                    {
                        if (deviceMaster.Connectors[0].CustomItems[i].Name == ProfibusSlaveGenericVarType)
                        {
                            type = deviceMaster.Connectors[0].CustomItems[i].GetVarTypeName().ToString(CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }

                return type.ToString(CultureInfo.InvariantCulture);
            }

            // Empty in other cases
            return string.Empty;
        }

        if (IsProfibusSlave(device.DeviceInfo.Categories))
        {
            // PO5064 / PO5065
            return node.SelectSingleNode(DiagAttrDiagnostic).Attributes[attrName].Value;
        }

        // PO43XX
        var moduleId = ((IModuleIdentification)device.DeviceIdentification).ModuleId;
        // The module id is matched either whole or by its numeric part after the last underscore.
        // Example: "0EDE_5" tries Id "0EDE_5" or "5", while "24" tries "24" twice. That last part
        // must parse as an integer.
        var mId = int.Parse(moduleId.Split('_').Last());
        XmlNode nodeModule = node.SelectSingleNode(
            $".//Module[@Id='{moduleId}' or @Id='{mId}']");

        if (nodeModule != null)
        {
            return nodeModule.SelectSingleNode(DiagAttrDiagnostic).Attributes[attrName].Value;
        }

        return string.Empty;
    }

    /// <summary>
    /// All four checks must hold: the slave is the primary device of a redundancy pair, its
    /// watchdog control bit is on, the CPU rack holds more than one master that is not a right
    /// side, and IsWithoutPanel is true. &amp;&amp; short-circuits, so the later lookups run only
    /// when the earlier checks pass.
    /// </summary>
    public static bool ShouldEnforceMinProfibusWatchdogTime(IMetaObjectStub slaveStub)
    {
        return RedundancyHelper.GetRedundancyInfoFrom(slaveStub) == RedundancyInfoEnum.PrimaryDevice &&
               IsWatchdogControlEnabled(slaveStub) &&
               IsMultipleProfibusNetworks(slaveStub) &&
               IsWithoutPanel(slaveStub);
    }

    /// <summary>
    /// Reads ExportVisualElements from the CPU connector chosen by the CPU data's module type. A
    /// missing parameter gives true. Otherwise only text that Boolean.TryParse reads as true gives
    /// true, and false or unparsable text gives false.
    /// </summary>
    private static bool IsWithoutPanel(IMetaObjectStub referenceStub)
    {
        var cpuStub = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
        var cpu = cpuStub.To<IDeviceObject>();
        var cpuData = (CpuDataBase)Configuration.FindDevice(cpuStub);
        var cpuConnector = cpu.Connectors.GetConnector(cpuData.CPUConnectorModuleType);
        var hmiParam = AP.Deps.ParameterHelper.GetParameter(cpuConnector, Cpu.Common.ExportVisualElements);
        if (hmiParam is null)
        {
            return true;
        }

        return Boolean.TryParse(hmiParam.Value, out bool parsedValue) && parsedValue;
    }

    /// <summary>
    /// Counts the modules in the CPU's rack whose device is a master and not a redundant right
    /// side, so a redundant pair counts once. Example: two single masters give 2 and true, while
    /// one redundant pair alone gives 1 and false.
    /// </summary>
    private static bool IsMultipleProfibusNetworks(IMetaObjectStub referenceStub)
    {
        var cpu = Configuration.FindDevice(AP.NextoSystem.GetCpuDeviceFrom(referenceStub));
        var cpuData = (CpuDataBase)cpu;
        var rack = cpuData.Rack;

        int profibusNetworksCounter = 0;

        foreach (var module in rack.GetModules())
        {
            var deviceObject = module.DeviceObject;

            // Redundant Rigth Side is not considered as a configured Network, so I avoid it here
            if (IsProfibusMaster(deviceObject.DeviceInfo.Categories) && !IsProfibusRedundantRightSide(deviceObject))
            {
                profibusNetworksCounter++;
            }
        }

        return profibusNetworksCounter > 1;
    }

    /// <summary>
    /// Reads the P0 parameter of the Common.DP connector and tests bit 3 of its stationStatus sub
    /// element. Example: 40 is 0x28, and 0x28 &amp; 0x08 is nonzero, so control counts as on. 36
    /// (0x24) gives false. A missing parameter, or text that is not a byte, gives false.
    /// </summary>
    private static bool IsWatchdogControlEnabled(IMetaObjectStub slaveStub)
    {
        var slave = slaveStub.To<IDeviceObject>();

        var commConnector = slave.Connectors.GetConnector(ProfibusCommonDP);
        var dpParameter = AP.Deps.ParameterHelper.GetParameter(commConnector, GetPrmDataPropertyId.P0);

        if (dpParameter is null)
        {
            return false;
        }

        const int commonWatchdogControlBitIndex = 3;
        return byte.TryParse(
            dpParameter.SubElements["stationStatus"].Value,
            out byte stationStatus) && (stationStatus & (0x01 << commonWatchdogControlBitIndex)) != 0;
    }

    /// <summary>
    /// Modules and F-modules read the DPSlaves item of their parent slave, and other devices read
    /// their own first connector. The first item with that name is loaded. Without one, an empty
    /// XmlDocument comes back; its SelectNodes finds nothing, so GetDiagnosticsAttributeValue falls
    /// back. XmlResolver is null, so the loader resolves no external references.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("Microsoft.Security", "CA3075:InsecureDTDProcessing", Justification = "TODO: Fix and remove this when possible.")]
    private static XmlDocument GetProfibusDiagnosticsDataXml(IDeviceObject device)
    {
        var doc = new XmlDocument { XmlResolver = null };

        if (IsProfibusModule(device.DeviceInfo.Categories) || device.DeviceInfo.Categories.Contains(DeviceCategories.FModuleCategory))
        {
            IDeviceObject deviceSlave = GetProfibusParentDevice(device, DeviceObjectTypeConstants.Profibus);
            for (int i = 0; i < deviceSlave.Connectors[0].CustomItems.Count; i++)
            {
                if (deviceSlave.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                {
                    doc.LoadXml(deviceSlave.Connectors[0].CustomItems[i].GetVarTypeName().ToString());
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < device.Connectors[0].CustomItems.Count; i++)
            {
                if (device.Connectors[0].CustomItems[i].Name == ProfibusDiagnosticsDataKey)
                {
                    doc.LoadXml(device.Connectors[0].CustomItems[i].GetVarTypeName().ToString());
                    break;
                }
            }
        }

        return doc;
    }

    /// <summary>
    /// Matches on module type only, whatever the connector role.
    /// </summary>
    public static IEnumerable<IConnector> GetConnectors(this IDeviceObject device, int moduleType)
    {
        return GetConnectors(device, c => c.ModuleType == moduleType);
    }
}
