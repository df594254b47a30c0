// Stand-in for the host platform: a diff node holding one value, which the compare view writes into the other side's
// object.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ProjectCompare
{
    public interface IDiffGenericNodeWithSimpleValue : IDiffGenericNode
    {
        object Value { get; }

        void AssignValue(IObject modifiableObject, object value);
    }
}
