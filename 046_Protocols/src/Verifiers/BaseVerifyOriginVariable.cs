using System.Collections.Generic;
using CodeBase.DeviceBinding;

namespace Protocols.Verifiers
{
    /// <summary>
    /// A plug-in's recognizer of the variables its devices are the origin of.
    /// </summary>
    public abstract class BaseVerifyOriginVariable
    {
        public abstract IEnumerable<OriginVariable> GetOriginVariables();

        /// <summary>
        /// The origin variable of a binding's device: its project and object, the variable name
        /// and the position of the parameter with the offset inside it.
        /// </summary>
        protected static OriginVariable CreateOriginVariable(IDeviceBinding deviceBinding, string variableName, long positionId, int positionOffset)
        {
            return new OriginVariable
            {
                ProjectHandle = deviceBinding.MetaObject.ProjectHandle,
                ObjectGuid = deviceBinding.MetaObject.ObjectGuid,
                VariableName = variableName,
                PositionId = positionId,
                PositionOffset = positionOffset
            };
        }
    }
}
