// Stand-in for the host platform: the parameters of a connector, by id.
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace _3S.ElreVia.DeviceObject
{
    public class ParameterSet : IParameterSet2
    {
        private readonly SortedDictionary<long, IParameter> _parameters = new SortedDictionary<long, IParameter>();

        public void Add(IParameter parameter)
        {
            _parameters[parameter.Id] = parameter;
        }

        public bool Contains(long id)
        {
            return _parameters.ContainsKey(id);
        }

        public IParameter GetParameter(long id)
        {
            IParameter parameter;
            return _parameters.TryGetValue(id, out parameter) ? parameter : null;
        }

        public IParameter AddParameter(long id, string name, AccessRight onlineAccess, AccessRight offlineAccess, ChannelType channelType, string type)
        {
            var parameter = new Parameter(id, name, channelType, type, null);
            _parameters[id] = parameter;
            return parameter;
        }

        public void RemoveParameter(long id)
        {
            _parameters.Remove(id);
        }

        public IEnumerator GetEnumerator()
        {
            return _parameters.Values.ToList().GetEnumerator();
        }
    }
}
