// Stand-in for the host platform: whether a located address names a parameter of the I/O configuration.
namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public enum EParamState
    {
        Ok,
        NotFoundInProject,
        NotImplemented,
        InvalidState,
        InvalidType
    }
}
