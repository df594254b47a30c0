/*
 * Wraps one MappingVariable as a device binding so the device-binding framework can load and save
 * it for each device. The variable is bound to the device parameter named AccessName, and the two
 * string properties read and write straight through to it. SetDeviceBinding hands the device's
 * meta object to both the binding and its variable.
 */
using System;

using CodeBase.Mappings;
using CodeBase.Mappings.Verifiers;
using CodeBase.DeviceBinding;

using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor.Plugin.IoMappings
{
    [DeviceMatch(typeof(DeviceMatch))]
    [ParametersListHeader(2147487744L)]
    [EverythingOrNothing]
    class MappingBinding : IDeviceBinding, IDeviceIndexed
    {
        public MappingBinding()
        {
            // Uses the same flag set as the MappingVariable that MappingUpdate builds when it
            // generates bindings.
            MappingVariable = new MappingVariable(false, false, false, false, true, true, false, true);
        }

        [ParameterBind("AccessName")]
        [MappingVariableAccessProvider]
        public MappingVariable MappingVariable { get; private set; }
        
        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
            MappingVariable.SetMetaObject(metaObject);
        }

        #endregion

        #region IDeviceIndexed members

        public int Index { get; set; }

        #endregion

        #region MappingVariable acessors
        public string VariableName
        {
            get { return MappingVariable.VariableName; }
            set { MappingVariable.VariableName = value; }
        }
        public string AccessName
        {
            get { return MappingVariable.AccessName; }
            set{ MappingVariable.AccessName = value; }
        }
        #endregion
    }
}
