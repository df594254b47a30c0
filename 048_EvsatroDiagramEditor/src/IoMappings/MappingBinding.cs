/*
 * Describes one entry of a device's mapping list. MappingUpdate builds one per channel or bit,
 * then sets its Index and VariableName, and the device adapter loads and saves these entries.
 * VariableName and AccessName read and write the mapping variable built in the constructor, so the
 * entry holds no separate copy of either name.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using CodeBase.Mappings.Verifiers;
using DeviceBinding.Verifiers;
using static Evsatro.DiagramEditor.AP;
using MappingVariableAccessProviderAttribute = CodeBase.Mappings.MappingVariableAccessProviderAttribute;

namespace Evsatro.DiagramEditor.IoMappings
{
    [TypeGuid("{BF61EDE4-1820-4B65-8D9C-F1040C0CC448}")]
    [DeviceMatch(typeof(DeviceMatch))]
    [ParametersListHeader(2147487744L)]
    [EverythingOrNothing]
    [NoVerify]
    internal sealed class MappingBinding : IDeviceBinding, IDeviceIndexed
    {
        public MappingBinding()
        {
            MappingVariable = Deps.MappingVariableFactory.Create(false, false, false, false, true, true, false, true);
        }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Position in the device's list; MappingUpdate numbers entries from 0 in channel-then-bit
        /// order.
        /// </summary>
        public int Index { get; set; }

        public string VariableName
        {
            get { return MappingVariable.VariableName; }
            set { MappingVariable.VariableName = value; }
        }

        public string AccessName
        {
            get { return MappingVariable.AccessName; }
            set { MappingVariable.AccessName = value; }
        }

        [ParameterBind("AccessName")]
        [MappingVariableAccessProvider]
        public IMappingVariable MappingVariable { get; private set; }

        /// <summary>
        /// MappingUpdate calls this before it sets VariableName, so the mapping variable already
        /// has its meta object when the name is assigned.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;

            MappingVariable.SetMetaObject(metaObject);
        }
    }
}
