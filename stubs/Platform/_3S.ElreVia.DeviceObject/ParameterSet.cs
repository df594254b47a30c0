// Stand-in for the host platform: the parameters of a device, by id.
using System.Collections;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class ParameterSet : IParameterSet
    {
        private readonly List<IParameter> _parameters = new List<IParameter>();

        public void Add(IParameter parameter)
        {
            _parameters.Add(parameter);
        }

        public bool Contains(long id)
        {
            return _parameters.Exists(p => p.Id == id);
        }

        public IParameter GetParameter(long id)
        {
            return _parameters.Find(p => p.Id == id);
        }

        public IParameter AddParameter(long id, string name, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string type)
        {
            var parameter = new Parameter { Id = id, Identifier = name, VisibleName = name, OnlineAccess = onlineAccess, OfflineAccess = offlineAccess, ChannelType = channelType, BaseType = type };
            _parameters.Add(parameter);
            return parameter;
        }

        public int Count => _parameters.Count;

        public IParameter this[int nIndex] => _parameters[nIndex];

        public IParameter this[string stId] => _parameters.Find(p => p.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) == stId);

        public void RemoveParameter(long lParameterId)
        {
            _parameters.RemoveAll(p => p.Id == lParameterId);
        }

        public IEnumerator GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }
    }
}
