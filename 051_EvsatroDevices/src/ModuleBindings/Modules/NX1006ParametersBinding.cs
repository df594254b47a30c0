/*
 * Holds an NX1006 module's parameters, one AutoTesting flag and eight boolean inputs, plus the
 * IMetaObject set through SetDeviceBinding.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using DeviceBinding;
    using CodeBase.DeviceBinding;

    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NX1006), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    
    public class NX1006ParametersBinding : IDeviceBinding
    {
        #region Pubic properties
        /// <summary>
        /// The only setting on id 1627394048, bound to the whole Value path.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        public bool AutoTesting { get; set; }
        /// <summary>
        /// All eight inputs share id 1627394049 and differ only in path, Value/Bit0 to Value/Bit7,
        /// so input n is addressed as bit n of that one parameter's value.
        /// </summary>
        [ParameterBind(1627394049, "Value/Bit0")]
        public bool Input00 { get; set; }
        [ParameterBind(1627394049, "Value/Bit1")]
        public bool Input01 { get; set; }
        [ParameterBind(1627394049, "Value/Bit2")]
        public bool Input02 { get; set; }
        [ParameterBind(1627394049, "Value/Bit3")]
        public bool Input03 { get; set; }
        [ParameterBind(1627394049, "Value/Bit4")]
        public bool Input04 { get; set; }
        [ParameterBind(1627394049, "Value/Bit5")]
        public bool Input05 { get; set; }
        [ParameterBind(1627394049, "Value/Bit6")]
        public bool Input06 { get; set; }
        [ParameterBind(1627394049, "Value/Bit7")]
        public bool Input07 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding runs.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        #endregion

        #region Methods

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
