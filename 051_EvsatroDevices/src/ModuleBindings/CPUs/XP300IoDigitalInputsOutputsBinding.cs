using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Digital inputs and outputs device binding.
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId","")]
    [ConnectorBind("Nexto.IO")]
    public class XP300IoDigitalInputsOutputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Gets or sets InputFilterTimeConstant.
        /// </summary>
        [ParameterBind(2147483649)]
        public int InputFilterTimeConstant { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I00)
        /// </summary>
        [ParameterBind(2147483650)]
        public EnabledDisabledEnum InputFilterI00 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I01)
        /// </summary>
        [ParameterBind(2147483651)]
        public EnabledDisabledEnum InputFilterI01 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I02)
        /// </summary>
        [ParameterBind(2147483652)]
        public EnabledDisabledEnum InputFilterI02 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I03)
        /// </summary>
        [ParameterBind(2147483653)]
        public EnabledDisabledEnum InputFilterI03 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I04)
        /// </summary>
        [ParameterBind(2147483654)]
        public EnabledDisabledEnum InputFilterI04 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I05)
        /// </summary>
        [ParameterBind(2147483655)]
        public EnabledDisabledEnum InputFilterI05 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I06)
        /// </summary>
        [ParameterBind(2147483656)]
        public EnabledDisabledEnum InputFilterI06 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I07)
        /// </summary>
        [ParameterBind(2147483657)]
        public EnabledDisabledEnum InputFilterI07 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I10)
        /// </summary>
        [ParameterBind(2147483658)]
        public EnabledDisabledEnum InputFilterI10 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I11)
        /// </summary>
        [ParameterBind(2147483659)]
        public EnabledDisabledEnum InputFilterI11 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I12)
        /// </summary>
        [ParameterBind(2147483660)]
        public EnabledDisabledEnum InputFilterI12 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I13)
        /// </summary>
        [ParameterBind(2147483661)]
        public EnabledDisabledEnum InputFilterI13 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I14)
        /// </summary>
        [ParameterBind(2147483662)]
        public EnabledDisabledEnum InputFilterI14 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I15)
        /// </summary>
        [ParameterBind(2147483663)]
        public EnabledDisabledEnum InputFilterI15 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I16)
        /// </summary>
        [ParameterBind(2147483664)]
        public EnabledDisabledEnum InputFilterI16 { get; set; }

        /// <summary>
        /// Gets or sets Input Filter.(I17)
        /// </summary>
        [ParameterBind(2147483665)]
        public EnabledDisabledEnum InputFilterI17 { get; set; }

        /// <summary>
        /// Gets or sets the MetaObject.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Set the meta device that this device binding object is linked to.
        /// </summary>
        /// <param name="metaObject">
        /// The MetaObject.
        /// </param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only way to set MetaObject, which stays null until the binding is
            // linked. A later call replaces the earlier object. The ids above run consecutively
            // from 2147483649: the time constant comes first, then I00 to I07, then I10 to I17
            // with no gap after I07. A new input therefore takes the next id in that run, not one
            // derived from its name.
            this.MetaObject = metaObject;
        }
    }
}
