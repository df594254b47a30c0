// Stand-in for the host platform: the implementation embedded in a POU.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.ImplementationObject
{
    public interface IImplementationObject : IEmbeddedObject
    {
        string GetContentString(ref long nPosition, ref int nLength, bool bWord);

        string GetPositionText(long nPosition);
    }
}
