// Stand-in for the host platform: the type provider of a network body: which operands are BOOL
// and which boxes are wired to a box on their left.
using System;

namespace _3S.ElreVia.NWLObject
{
    public interface INWLTypeProvider
    {
        void Initialize(int nProjectHandle, Guid objectGuid);

        bool IsBoolean(IOperand operand, TypeHandlingMode mode);

        bool Wired(IBoxTreeBox box, NWLDisplayMode displayMode, TypeHandlingMode mode, bool bRecursive, object context);
    }

    public enum TypeHandlingMode
    {
        Normal,
        Compatibility
    }

    public enum NWLDisplayMode
    {
        InChosenMode,
        Fbd,
        Ld,
        Il
    }
}
