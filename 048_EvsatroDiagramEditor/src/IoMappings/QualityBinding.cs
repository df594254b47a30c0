/*
 * Binds one device parameter, chosen by the numeric ParameterBind value, to a mapping variable. It
 * applies to the same devices as MappingBinding through DeviceMatch. QualityVariableName reads and
 * writes the name held by the mapping variable built in the constructor, and the verifier
 * attribute names that variable. Unlike MappingBinding, it has no Index.
 */
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using CodeBase.Mappings.Verifiers;
using DeviceBinding.Verifiers;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using static Evsatro.DiagramEditor.AP;
using MappingVariableAccessProviderAttribute = CodeBase.Mappings.MappingVariableAccessProviderAttribute;

namespace Evsatro.DiagramEditor.IoMappings
{
    [TypeGuid("{1A855B59-FE43-45D8-81C4-C15D524147BE}")]
    [DeviceMatch(typeof (DeviceMatch))]
    [EverythingOrNothing]
    [NoVerify]
    sealed class QualityBinding : IDeviceBinding
    {
        public QualityBinding()
        {
            QualityMappingVariable = Deps.MappingVariableFactory.Create(false, false, false, false, false, false, true, false);
        }

        [MappingVariableNameVerifier("QualityMappingVariable")]
        public string QualityVariableName
        {
            get { return QualityMappingVariable.VariableName; }
            set { QualityMappingVariable.VariableName = value; }
        }

        [ParameterBind(2147487999L)]
        [MappingVariableAccessProvider]
        public IMappingVariable QualityMappingVariable { get; private set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// The device's meta object goes to the mapping variable first and is then kept in
        /// MetaObject.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            QualityMappingVariable.SetMetaObject(metaObject);

            MetaObject = metaObject;
        }
    }
}
