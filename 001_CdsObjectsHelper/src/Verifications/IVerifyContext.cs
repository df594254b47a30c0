using CdsObjectsHelper.Messages;
using CdsObjectsHelper.Objects;

namespace CdsObjectsHelper.Verifications
{
    /// <summary>
    /// What a verifier gets for one compile: the finder of the compiled application and the
    /// messager its messages go through.
    /// </summary>
    public interface IVerifyContext
    {
        IFinder Finder { get; }
        IMessager Messager { get; }
    }
}
