/*
 * Supplies separate data elements for reading and for modifying, reports whether parameters update
 * automatically, and saves the connector.
 */
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Forms.Util.ParamLoader
{
    public interface IDataElementProvider
    {
        bool IsAutoUpdateParameters { get; }

        IDataElement GetDataElementToRead();

        IDataElement GetDataElementToModify();

        void SaveConnector();
    }
}
