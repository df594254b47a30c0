// Stand-in for the host platform: the parameters of a connector or device.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSet : IEnumerable
    {
        int Count { get; }

        object this[int nIndex] { get; }

        IParameter GetParameter(long lParameterId);

        bool Contains(long lParameterId);

        void RemoveParameter(long lParameterId);
    }

    public interface IParameterSet2 : IParameterSet
    {
        IStringTable StringTable { get; }

        IParameterSection2[] GetTopLevelSections();

        IParameterSection2 AddParameterSection(IStringRef name, IStringRef description, int nBefore);

        IParameter AddParameter(long lParameterId, IStringRef visibleName, IStringRef description, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string stType, IParameterSection section);
    }
}
