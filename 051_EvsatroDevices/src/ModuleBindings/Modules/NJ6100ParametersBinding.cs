/*
 * Holds the output parameters of an NJ6100 module, a type plus a minimum and a maximum for each of
 * four outputs, bound to numeric ids with the "Value" path, and keeps the IMetaObject given to
 * SetDeviceBinding.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Objects;
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NJ6100ParametersBinding : IDeviceBinding
    {
        #region Pubic properties
        /// <summary>
        /// Output n starts at 1627394048 + 6 × n, with type at +0, minimum at +2 and maximum at +3,
        /// leaving +1, +4 and +5 unbound; Output03 starts at 1627394066.
        /// </summary>
        [ParameterBind(1627394048, "Value")]
        public OutputTypeEnum Output00Type { get; set; }
        [ParameterBind(1627394050, "Value")]
        public int Output00MinValue { get; set; }
        [ParameterBind(1627394051, "Value")]
        public int Output00MaxValue { get; set; }
        [ParameterBind(1627394054, "Value")]
        public OutputTypeEnum Output01Type { get; set; }
        [ParameterBind(1627394056, "Value")]
        public int Output01MinValue { get; set; }
        [ParameterBind(1627394057, "Value")]
        public int Output01MaxValue { get; set; }
        [ParameterBind(1627394060, "Value")]
        public OutputTypeEnum Output02Type { get; set; }
        [ParameterBind(1627394062, "Value")]
        public int Output02MinValue { get; set; }
        [ParameterBind(1627394063, "Value")]
        public int Output02MaxValue { get; set; }
        [ParameterBind(1627394066, "Value")]
        public OutputTypeEnum Output03Type { get; set; }
        [ParameterBind(1627394068, "Value")]
        public int Output03MinValue { get; set; }
        [ParameterBind(1627394069, "Value")]
        public int Output03MaxValue { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Later calls overwrite the stored object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion
    }
}
