/*
 * Returns a device connector, for reading or, when isToModify is true, for modification.
 */
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface IConnectorProvider
    {
        IConnector GetConnector(bool isToModify);
    }
}
