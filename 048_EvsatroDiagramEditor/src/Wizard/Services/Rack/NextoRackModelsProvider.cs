/*
 * Lists the rack models that can be used with a given target CPU. GetRacks takes every RackBase
 * from DeviceBuilder.DeviceList and looks up the CPU's newest device description and its module.
 * It keeps only racks that are named in the supported-racks parameter of the CPU connector, share
 * the CPU module's family and pass IsRackCompatible. A missing input at any step yields an empty
 * array, not a partial list.
 */
namespace Evsatro.DiagramEditor.Wizard.Services.Rack;

using System.Collections.Generic;
using System.Linq;
using CdsObjectsHelper.Devices.Services;
using CodeBase.Extensions;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;

[TypeGuid("{00878D0A-2A0A-4093-9A8A-4FA6D60EC2B8}")]
internal class NextoRackModelsProvider : INextoRackModelsProvider
{
    private const long SupportedRacksParameterId = 2231369728L;
    private const string MasterToolConfigurationSection = "mastertool_configuration";
    private const string SupportsRacksWithoutHotswapSetting = "supports_racks_without_hotswap";

    private readonly IGetNewestDeviceDescription getNewestDeviceDescription;

    /// <summary>
    /// The parameterless constructor takes the description lookup from AP.Deps; the other
    /// constructor lets it be injected and rejects null.
    /// </summary>
    public NextoRackModelsProvider()
        : this(Evsatro.DiagramEditor.AP.Deps.GetNewestDeviceDescription)
    {
    }

    public NextoRackModelsProvider(IGetNewestDeviceDescription getNewestDeviceDescription)
    {
        Guard.IsNotNull(getNewestDeviceDescription, nameof(getNewestDeviceDescription));

        this.getNewestDeviceDescription = getNewestDeviceDescription;
    }

    public IList<RackBase> GetRacks(IDeviceIdentification targetIdentification)
    {
        var racks = GetDevicesOfType<RackBase>(DeviceBuilder.DeviceList);
        // With no racks known at all, the CPU lookups below are skipped.
        if (racks.Count == 0)
        {
            return System.Array.Empty<RackBase>();
        }

        var deviceId = CoDeSysDeviceHelper.GetCpuIdByTargetId(targetIdentification.Id, false);

        // get CPU device to get access to all possible racks.
        var cpuDeviceDescription = this.getNewestDeviceDescription.Execute(40065, deviceId);
        // Both inputs are required: the newest CPU description supplies the supported rack names,
        // and the CPU module found in DeviceBuilder supplies the family to match.
        if (cpuDeviceDescription is null ||
            (DeviceBuilder.FindDeviceById(deviceId) is not ModuleBase cpuModule))
        {
            return System.Array.Empty<RackBase>();
        }

        var rackConnector = cpuDeviceDescription.Connectors.GetConnector(
                40065, ConnectorRole.Child)
            .HostParameterSet.GetParameter(SupportedRacksParameterId);

        // The supported racks are the names of the parameter's custom items; the hash set makes
        // each Contains check below constant time and collapses duplicate names.
        var racksSupportedForCpu = rackConnector.CustomItems.Cast<ICustomItem>().Select(item => item.Name).ToHashSet();
        // The target setting is read with false as its fallback value.
        var cpuSupportsRacksWithoutHotswap = Evsatro.Devices.DeviceData.TargetDevice.GetTargetSettingValue<bool>(
            targetIdentification,
            MasterToolConfigurationSection,
            SupportsRacksWithoutHotswapSetting,
            false);

        // filter racks
        return racks.Where(rack => racksSupportedForCpu.Contains(rack.Name))
            .Where(rack => rack.Family == cpuModule.Family)
            .Where(rack => IsRackCompatible(rack, targetIdentification, cpuSupportsRacksWithoutHotswap)).ToList();
    }

    private static List<TDeviceBase> GetDevicesOfType<TDeviceBase>(
        IEnumerable<DeviceBase> devicesBases)
        where TDeviceBase : DeviceBase =>
        devicesBases.OfType<TDeviceBase>().ToList();

    /// <summary>
    /// A rack with bus connectors needs hot-swap support unless the CPU allows racks without it. A
    /// rack without bus connectors is allowed only for targets whose Id is in
    /// NoBusRackBase.AllowedTargets.
    /// </summary>
    private static bool IsRackCompatible(RackBase rack, IDeviceIdentification targetId,
        bool cpuSupportsNonHotSwap) =>
        rack.HasBusConnectors
            ? rack.HasHotSwapSupport || cpuSupportsNonHotSwap
            : NoBusRackBase.AllowedTargets.Contains(targetId.Id);
}
