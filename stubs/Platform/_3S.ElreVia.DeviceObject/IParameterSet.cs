// Stand-in for the host platform: the parameters of a connector.
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IParameterSet : IEnumerable
    {
        bool Contains(long id);

        IParameter GetParameter(long id);
    }
}
