/*
 * Binds a device's SOE automatic-variable parameter to a mapping variable. The constructor creates
 * the mapping, and SetDeviceBinding attaches both this binding and the mapping to a meta object.
 * SoeVariableName then reads and writes the mapped name through that mapping.
 */
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;
using Evsatro.Devices.ShapeBase;
using Evsatro.Devices.ShapeBase.ShapeControllers;
using System.Diagnostics.CodeAnalysis;
using DeviceBinding;
using DeviceBinding.Mappings;
using Evsatro.Devices.DeviceData;

namespace Evsatro.DiagramEditor.Bindings
{
    public class SoeBinding : DeviceBinding.IDeviceBinding
    {
        private const long SoeAutomaticVariableParameterId = 2147484931L;

        #region Constructor

        public SoeBinding()
        {
            // Only the cast flag is turned on; every type-required flag and redundant binding are
            // off.
            SoeVariableMapping = AP.MappingVariableFactory.Create(
                /*BoolRequired*/        false, /*DWordRequired*/      false,
                /*LRealRequired*/       false, /*RealRequired*/       false,
                /*StringRequires*/      false, /*TimeRequired*/       false, 
                /*CastRequired*/        true,  /*RedundantBindable*/  false);
        }

        #endregion

        #region Properties

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Has no storage of its own, so it depends on the mapping created in the constructor.
        /// </summary>
        public string SoeVariableName
        {
            get { return this.SoeVariableMapping.VariableName; }
            set { this.SoeVariableMapping.VariableName = value; }
        }

        /// <summary>
        /// Tags the mapping with the SOE parameter id declared above.
        /// </summary>
        [ParameterBind(SoeAutomaticVariableParameterId)]
        [MappingVariableAccessProvider]
        public DeviceBinding.Mappings.IMappingVariable SoeVariableMapping { get; private set; }

        #endregion

        #region IDeviceBinding Methods

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
            // The mapping receives the same meta object, so the binding and its mapping stay
            // pointed at one device.
            this.SoeVariableMapping.SetMetaObject(metaObject);
        }

        #endregion
    }
}
