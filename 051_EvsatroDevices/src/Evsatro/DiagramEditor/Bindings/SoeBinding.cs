/*
 * Device binding that ties one mapping variable to a meta object. The constructor creates the
 * mapping through the factory in Deps, with only the seventh of its eight boolean arguments set to
 * true. SetDeviceBinding must then be called so that both this binding and the mapping hold the
 * meta object. SoeVariableName reads and writes the mapping's variable name directly, so it needs
 * the mapping the constructor created.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using MappingVariableAccessProviderAttribute = CodeBase.Mappings.MappingVariableAccessProviderAttribute;
using static Evsatro.Devices.AP;

namespace Evsatro.DiagramEditor.Bindings
{
    public class SoeBinding : IDeviceBinding
    {
        public IMetaObject MetaObject { get; private set; }

        public string SoeVariableName
        {
            get { return SoeVariableMapping.VariableName; }
            set { SoeVariableMapping.VariableName = value; }
        }

        [ParameterBind(2147484931L)]
        [MappingVariableAccessProvider]
        public IMappingVariable SoeVariableMapping { get; private set; }

        public SoeBinding()
        {
            SoeVariableMapping = Deps.MappingVariableFactory.Create(false, false, false, false, false, false, true, false);
        }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
            SoeVariableMapping.SetMetaObject(metaObject);
        }
    }
}
