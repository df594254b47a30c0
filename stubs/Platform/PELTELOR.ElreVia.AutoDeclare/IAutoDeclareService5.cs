// Stand-in for the host platform.
namespace PELTELOR.ElreVia.AutoDeclare
{
    public interface IAutoDeclareService5
    {
    }
}
