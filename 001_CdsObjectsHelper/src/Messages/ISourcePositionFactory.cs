using _3S.ElreVia.Core.LanguageModel;

namespace CdsObjectsHelper.Messages
{
    /// <summary>
    /// Creates source positions in an object.
    /// </summary>
    public interface ISourcePositionFactory
    {
        ISourcePosition Create(CodeObject.ObjectRef objectRef, long position = -1, short positionOffset = 0, short length = 0);
    }
}
