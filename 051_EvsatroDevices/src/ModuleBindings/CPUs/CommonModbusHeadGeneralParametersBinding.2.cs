/*
 * Binds a Modbus head's hot-swap mode and a boolean stop-on-no-communication switch to device
 * parameters, and stores the meta object handed to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonModbusHeadGeneralParametersBinding : IDeviceBinding
    {
        [ParameterBind(0x80000060)]
        [Exportable]
        public HotSwapModesEnum HotSwap { get; set; }

        /// <summary>
        /// Declared const so the attribute below can take it as a compile-time argument, while
        /// other code in the assembly can read the same identifier.
        /// </summary>
        internal const long StopApplicationIfNoCommParamId = 0x8001DA39;

        [ParameterBind(StopApplicationIfNoCommParamId)]
        [Exportable]
        public bool StopApplicationIfNoComm { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
