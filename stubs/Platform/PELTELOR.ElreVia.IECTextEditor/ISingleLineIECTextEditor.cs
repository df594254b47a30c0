// Stand-in for the host platform.
namespace PELTELOR.ElreVia.IECTextEditor
{
    public interface ISingleLineIECTextEditor
    {
    }
}
