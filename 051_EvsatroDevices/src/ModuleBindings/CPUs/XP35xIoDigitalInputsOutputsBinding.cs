/*
 * Binds a filter time constant and sixteen per-input filter switches for devices accepted by
 * XP35xDeviceMatch. MetaObject is assigned through SetDeviceBinding.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceMatch(typeof(XP35xDeviceMatch))]
    public class XP35xIoDigitalInputsOutputsBinding : IDeviceBinding
    {
        #region IDeviceBinding Members
        /// <summary>
        /// Parameter ids run without gaps from here (2147483649) to InputFilterI17 (2147483665),
        /// one per property.
        /// </summary>
        [ParameterBind(2147483649)]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Each switch is an EnabledDisabledEnum, and I00 sits one id above the time constant.
        /// </summary>
        [ParameterBind(2147483650)]
        public EnabledDisabledEnum InputFilterI00 { get; set; }

        [ParameterBind(2147483651)]
        public EnabledDisabledEnum InputFilterI01 { get; set; }

        [ParameterBind(2147483652)]
        public EnabledDisabledEnum InputFilterI02 { get; set; }

        [ParameterBind(2147483653)]
        public EnabledDisabledEnum InputFilterI03 { get; set; }

        [ParameterBind(2147483654)]
        public EnabledDisabledEnum InputFilterI04 { get; set; }

        [ParameterBind(2147483655)]
        public EnabledDisabledEnum InputFilterI05 { get; set; }

        [ParameterBind(2147483656)]
        public EnabledDisabledEnum InputFilterI06 { get; set; }

        [ParameterBind(2147483657)]
        public EnabledDisabledEnum InputFilterI07 { get; set; }

        /// <summary>
        /// Names jump from I07 to I10 but the ids do not: I07 is 2147483657 and I10 is 2147483658.
        /// The id therefore cannot be computed from the digits in the name.
        /// </summary>
        [ParameterBind(2147483658)]
        public EnabledDisabledEnum InputFilterI10 { get; set; }

        [ParameterBind(2147483659)]
        public EnabledDisabledEnum InputFilterI11 { get; set; }

        [ParameterBind(2147483660)]
        public EnabledDisabledEnum InputFilterI12 { get; set; }

        [ParameterBind(2147483661)]
        public EnabledDisabledEnum InputFilterI13 { get; set; }

        [ParameterBind(2147483662)]
        public EnabledDisabledEnum InputFilterI14 { get; set; }

        [ParameterBind(2147483663)]
        public EnabledDisabledEnum InputFilterI15 { get; set; }

        [ParameterBind(2147483664)]
        public EnabledDisabledEnum InputFilterI16 { get; set; }

        [ParameterBind(2147483665)]
        public EnabledDisabledEnum InputFilterI17 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called; the private setter makes that method its only
        /// writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion
    }
}
