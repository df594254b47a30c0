/*
 * Binds one mapping variable, read and written through SoeVariableName, to a device's meta object.
 * The constructor builds the MappingVariable with only the access-name option on, so the mapping
 * is never null and the name property always forwards to its VariableName. MetaObject stays null
 * until SetDeviceBinding runs, which also hands the same meta object to the mapping.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.Bindings
{
    public class SoeBinding : IDeviceBinding
    {
        public SoeBinding()
        {
            SoeVariableMapping = new MappingVariable(IoVariableCreate: false,
                                                         IoVariableSelect: false,
                                                         DataType: false,
                                                         ProjectScope: false,
                                                         GlobalVariableListName: false,
                                                         VarDeclStatement: false,
                                                         AccessName: true,
                                                         VarDeclInitialisation: false);
        }

        public IMetaObject MetaObject { get; private set; }

        public string SoeVariableName
        {
            get
            {
                return SoeVariableMapping.VariableName;
            }

            set
            {
                SoeVariableMapping.VariableName = value;
            }
        }

        /// <summary>
        /// Tags the mapping with parameter 0x80000503 and marks it as the access-name provider.
        /// </summary>
        [ParameterBind(0x80000503)]
        [MappingVariableAccessProvider]
        public MappingVariable SoeVariableMapping { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
            SoeVariableMapping.SetMetaObject(metaObject);
        }
    }
}
