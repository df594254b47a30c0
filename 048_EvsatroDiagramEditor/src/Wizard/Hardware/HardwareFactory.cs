/*
 * Turns a device type and id into a module model for the rack wizard, and wraps models with a
 * count as required modules. CreateModuleModel takes the newest device description, reads the slot
 * size, the internal cycle duration and current values by numeric key through a value handler, and
 * splits current into consumed, supplied and extended amounts by module type. The generic variants
 * first resolve the device type and id from the devices manager for a given module base type.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System.Linq;
using static Evsatro.DiagramEditor.AP;

using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Devices.Values;

using CommunityToolkit.Diagnostics;

using DevicesShapeControllers.DevicesBase;

using MastertoolConnector.Services;

using VickieDevices;

using Evsatro.Devices;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

[TypeGuid("{74E88F41-8626-4533-AAFB-7F87452A2015}")]
public class HardwareFactory : IHardwareFactory
{
    private readonly INextoDevicesManager nextoDevicesManager;
    private readonly IGetMastertoolConnectorId getMastertoolConnectorId;
    private readonly IGetNewestDeviceDescription getNewestDeviceDescription;
    private readonly IValueHandlerFactory valueHandlerFactory;

    public HardwareFactory()
        : this(Deps.GetMastertoolConnectorId, Deps.GetNewestDeviceDescription, Deps.NextoDevicesManager, Deps.ValueHandlerFactory)
    {
    }

    public HardwareFactory(IGetMastertoolConnectorId getMastertoolConnectorId, IGetNewestDeviceDescription getNewestDeviceDescription, INextoDevicesManager nextoDevicesManager, IValueHandlerFactory valueHandlerFactory)
    {
        Guard.IsNotNull(getMastertoolConnectorId);
        Guard.IsNotNull(getNewestDeviceDescription);
        Guard.IsNotNull(nextoDevicesManager);
        Guard.IsNotNull(valueHandlerFactory);

        this.getMastertoolConnectorId = getMastertoolConnectorId;
        this.getNewestDeviceDescription = getNewestDeviceDescription;
        this.nextoDevicesManager = nextoDevicesManager;
        this.valueHandlerFactory = valueHandlerFactory;
    }

    /// <inheritdoc/>
    public IModuleModel CreateModuleModel(int deviceType, string deviceId, ModuleType moduleType)
    {
        IDeviceDescription deviceDescription = this.getNewestDeviceDescription.Execute(deviceType, deviceId);

        IDeviceInfo deviceInfo = deviceDescription.DeviceInfo;

        int[] categories = deviceInfo.Categories;
        // The two category numbers are checked as given; a module counts as able to supply current
        // when its type is PowerSupply or when both categories are present.
        bool isPowerSupply = categories.Contains(0xbb80);
        bool isPowerSupplyForExpansion = categories.Contains(0xa7f8);
        bool canSupplyCurrent = moduleType == ModuleType.PowerSupply ||
                                (isPowerSupply && isPowerSupplyForExpansion);
        var connectorId = this.getMastertoolConnectorId.Execute(deviceDescription);
        // The connector id together with the description selects the value handler that all the
        // following reads go through.
        IValueHandler valueHandler = this.valueHandlerFactory.Create(deviceDescription, connectorId);

        // The slot size goes straight into the model; the slot rule later divides free slots by
        // it.
        int slotsSize = valueHandler.GetValue<int>(2231369731u);
        int internalCycleDuration = valueHandler.GetValue<int>(2231369729u);
        (int consumedCurrent, int suppliedCurrent, int extendedCurrent) = GetCurrents(moduleType, canSupplyCurrent, valueHandler);

        return new ModuleModel(deviceDescription, deviceInfo.Name, moduleType, slotsSize, internalCycleDuration, consumedCurrent, suppliedCurrent, extendedCurrent);
    }

    /// <inheritdoc />
    public IModuleModel CreateModuleModelFor<TModuleBase>(ModuleType moduleType) where TModuleBase : IModuleBase
    {
        var module = this.nextoDevicesManager.GetDevice<TModuleBase>();

        // Only the resolved device's type and id are used; the module base type decides which
        // device is resolved.
        return this.CreateModuleModel(module.DeviceType, module.DeviceId, moduleType);
    }

    /// <inheritdoc />
    public IRequiredModule CreateRequiredModule(IModuleModel moduleModel, int count)
    {
        return new RequiredModule(moduleModel, count);
    }

    /// <inheritdoc />
    public IRequiredModule CreateRequiredModuleFor<TModuleBase>(ModuleType moduleType, int cout)
        where TModuleBase : IModuleBase
    {
        IModuleModel module = this.CreateModuleModelFor<TModuleBase>(moduleType);

        return this.CreateRequiredModule(module, cout);
    }

    /// <summary>
    /// One combined value is read for every module, and its meaning depends on type. Example for a
    /// CPU that can supply current: combined 3000 and extended 2000 give supplied 2000 and extended
    /// 1000, while combined 1500 gives supplied 1500 and extended 0. A CPU that cannot supply
    /// current falls through and consumes the combined value.
    /// </summary>
    private (int Consumed, int Supplied, int Extended) GetCurrents(ModuleType moduleType, bool canSupplyCurrent, IValueHandler valueHandler)
    {
        int consumedAndSuppliedCurrent = valueHandler.GetValue<int>(2231369728u);

        if (moduleType == ModuleType.Cpu && canSupplyCurrent)
        {
            int extendedCurrent = valueHandler.GetValue<int>(2231369742u);

            if (consumedAndSuppliedCurrent > extendedCurrent)
            {
                int computed = consumedAndSuppliedCurrent - extendedCurrent;

                return (Consumed: 0, Supplied: extendedCurrent, Extended: computed);
            }

            return (Consumed: 0, Supplied: consumedAndSuppliedCurrent, Extended: 0);
        }

        if (moduleType == ModuleType.PowerSupply)
        {
            // A power supply whose combined value is zero falls back to a second key, and that
            // value is returned as supplied even if it is zero too.
            if (consumedAndSuppliedCurrent == 0)
            {
                consumedAndSuppliedCurrent = valueHandler.GetValue<int>(2231369733u);
            }

            return (Consumed: 0, Supplied: consumedAndSuppliedCurrent, Extended: 0);
        }

        return (Consumed: consumedAndSuppliedCurrent, Supplied: 0, Extended: 0);
    }
}
