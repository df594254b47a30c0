// Stand-in for the host platform: the parameters of a connector.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSet : IEnumerable
    {
        bool Contains(long id);

        IParameter GetParameter(long id);

        int Count { get; }

        IParameter this[int nIndex] { get; }

        void RemoveParameter(long lParameterId);

        IParameter AddParameter(long id, string name, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string type);

        /// <summary>The parameter whose id, written as text, is stId.</summary>
        IParameter this[string stId] { get; }
    }

    public interface IParameterSet2 : IParameterSet
    {
        IStringTable StringTable { get; }

        IParameterSection2[] GetTopLevelSections();

        IParameterSection2 AddParameterSection(IStringRef name, IStringRef description, int nBefore);

        IParameter AddParameter(long lParameterId, IStringRef visibleName, IStringRef description, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string stType, IParameterSection section);
    }

    public interface IParameterSet5 : IParameterSet2
    {
        /// <summary>Starts a batch of changes; the listeners hear of them when the outermost batch ends.</summary>
        void BeginUpdate();

        void EndUpdate();
    }
}
