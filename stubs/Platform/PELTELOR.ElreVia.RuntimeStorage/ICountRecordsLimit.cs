// Stand-in for the host platform.
namespace PELTELOR.ElreVia.RuntimeStorage
{
    public interface ICountRecordsLimit
    {
    }
}
