// Stand-in for the host platform: the parameters of a connector.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSet : IEnumerable
    {
        bool Contains(long id);

        IParameter GetParameter(long id);

        IParameter AddParameter(long id, string name, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string type);

        void RemoveParameter(long id);
    }

    public interface IParameterSet2 : IParameterSet
    {
    }
}
