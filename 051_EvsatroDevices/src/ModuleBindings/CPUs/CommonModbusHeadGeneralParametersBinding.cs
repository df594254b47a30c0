/*
 * Binds a hot-swap mode and a stop-application-on-no-communication flag to their parameter ids.
 * MetaObject is supplied by SetDeviceBinding.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonModbusHeadGeneralParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Same literal as the ParameterBind on StopApplicationIfNoComm; change both together.
        /// </summary>
        internal const long StopApplicationIfNoCommParamId = 2147605049;

        [ParameterBind(2147483744)]
        public HotSwapModesEnum HotSwap
        {
            get; set;
        }

        [ParameterBind(2147605049)]
        public bool StopApplicationIfNoComm
        {
            get; set;
        }

        #region IDeviceBinding Members

        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion

    }
}
