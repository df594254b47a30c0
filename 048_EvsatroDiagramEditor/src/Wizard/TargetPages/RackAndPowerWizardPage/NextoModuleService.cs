/*
 * Finds the newest device description for a module or CPU and reads one integer value from it
 * through a value handler bound to a single connector. For current consumption, the connector id
 * comes from the Mastertool connector lookup. For the rack limit, the CPU identification is first
 * resolved with the bus-extension feature, its module type is obtained inside a run scope, and the
 * connector with that module type is used. Dependencies come from AP.Deps through the
 * parameterless constructor or are passed in, and are kept in read-only fields.
 */
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Devices.Values;
using CommunityToolkit.Diagnostics;
using DependencyInjection.Services;
using NextoSet;
using NextoSystem.CpuConnectors;
using NextoSystem.Services;
using TargetWizard.TargetModels;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.MastertoolConnector.Services;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage
{
    [TypeGuid("{3AFC5E3D-1E17-4D9F-913E-8EF79D068C21}")]
    public class NextoModuleService : INextoModuleService
    {
        private readonly IGetNewestDeviceDescription getNewestDeviceDescription;
        private readonly IGetMastertoolConnectorId getMastertoolConnectorId;
        private readonly IValueHandlerFactory valueHandlerFactory;
        private readonly IGetNextoCpuIdentification getNextoCpuIdentification;
        private readonly IRunScope runScope;

        public NextoModuleService()
            : this(
                AP.Deps.GetNewestDeviceDescription,
                AP.Deps.GetNextoCpuIdentification,
                AP.Deps.GetMastertoolConnectorId,
                AP.Deps.ValueHandlerFactory,
                AP.Deps.RunScope)
        {
        }

        /// <summary>
        /// Each of the five dependencies is checked with Guard before any field is assigned, so a
        /// null argument fails at construction rather than at first use.
        /// </summary>
        public NextoModuleService(IGetNewestDeviceDescription getNewestDeviceDescription, IGetNextoCpuIdentification getNextoCpuIdentification, IGetMastertoolConnectorId getMastertoolConnectorId, IValueHandlerFactory valueHandlerFactory, IRunScope runScope)
        {
            Guard.IsNotNull(getNewestDeviceDescription);
            Guard.IsNotNull(getNextoCpuIdentification);
            Guard.IsNotNull(getMastertoolConnectorId);
            Guard.IsNotNull(valueHandlerFactory);
            Guard.IsNotNull(runScope);
            this.getNewestDeviceDescription = getNewestDeviceDescription;
            this.getNextoCpuIdentification = getNextoCpuIdentification;
            this.getMastertoolConnectorId = getMastertoolConnectorId;
            this.valueHandlerFactory = valueHandlerFactory;
            this.runScope = runScope;
        }


        /// <summary>
        /// Builds a value handler from the newest description of deviceId and the connector id that
        /// the Mastertool lookup returns for it, then reads the value stored under a fixed key.
        /// </summary>
        public int GetCurrentConsumption(string deviceId)
        {
            var modDesc = GetNewestModuleDeviceDescription(deviceId);
            int mastertoolId = getMastertoolConnectorId.Execute(modDesc);
            return valueHandlerFactory.Create(modDesc, mastertoolId).GetValue<int>(2231369728L);
        }

        /// <summary>
        /// Chains four lookups: the CPU identification filtered by bus extension, the newest
        /// description for that CPU id, the CPU module type, and the connector of that type. The
        /// value is then read from a handler bound to that connector.
        /// </summary>
        public int GetMaximumRacksToCpu(ITargetModel targetModel)
        {
            var cpuIdentification = getNextoCpuIdentification.Execute(targetModel.DeviceIdentification, TargetCpuFeatures.BusExtension);
            var cpuDevDesc = GetNewestModuleDeviceDescription(cpuIdentification.Id);
            var cpuModuleType = GetCpuModuleType(cpuDevDesc.DeviceIdentification);
            var cpuConnectorId = GetCpuConnectorId(cpuDevDesc, cpuModuleType);
            var mtHandler = valueHandlerFactory.Create(cpuDevDesc, cpuConnectorId);
            return mtHandler.GetValue<int>(2147483762L);
        }


        /// <summary>
        /// Both public methods resolve descriptions here, so every lookup passes the same fixed
        /// first argument.
        /// </summary>
        private IDeviceDescription GetNewestModuleDeviceDescription(string deviceId)
        {
            return getNewestDeviceDescription.Execute(40065, deviceId);
        }

        private int GetCpuConnectorId(IDeviceDescription devDesc, int cpuModuleType)
        {
            // When several connectors share the CPU module type, the first one in Connectors order
            // is used.
            return devDesc.Connectors.Cast<IConnector>().FirstOrDefault(c => c.ModuleType == cpuModuleType).ConnectorId;
        }

        private int GetCpuModuleType(IDeviceIdentification deviceIdentification)
        {
            // The module type manager is resolved and called inside the run scope, and only its
            // integer result is returned.
            return runScope.Execute<INextoCpuModuleTypeManager, int>(mgr => mgr.GetModuleType(deviceIdentification));
        }

    }
}
