// Stand-in for the host platform: a traced variable with its samples (later versions of
// ITraceMgrVariable); no member beyond ITraceMgrVariable's is called.
namespace PELTELOR.ElreVia.Core.Online
{
    public interface ITraceMgrVariable2 : ITraceMgrVariable
    {
    }

    public interface ITraceMgrVariable3 : ITraceMgrVariable2
    {
    }
}
