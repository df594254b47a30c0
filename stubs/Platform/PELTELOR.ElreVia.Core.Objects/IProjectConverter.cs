// Stand-in for the host platform: the converter of a project of an older version, handed to the objects it converted.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IProjectConverter
    {
    }
}
