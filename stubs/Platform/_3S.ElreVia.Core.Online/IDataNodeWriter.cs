// Stand-in for the host platform: a data tag of a service request being written.
namespace _3S.ElreVia.Core.Online
{
    public interface IDataNodeWriter
    {
    }
}
