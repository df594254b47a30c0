#region Using Directives

using System.Windows;
using System.Windows.Forms;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.UtilitiesContrib;

using PELTELOR.ElreVia.DeviceEditorCIP;
using PELTELOR.ElreVia.DeviceEditorCIP.EtherNetIP;
using PELTELOR.ElreVia.DeviceEditorCIP.Parameters;

#endregion


namespace PELTELOR.ElreVia.DeviceEditorCIP.LocalAdapter
{
    /// <summary>
    /// Holds the description file of the adapter chassis, loaded once when the object is built.
    /// </summary>
    public class Chassis
    {
        private CIPEDSFile _edsFile;

        public Chassis(IConnector connector)
        {
           // The file is looked up under this fixed key on the connector; the key differs from the
           // one the module uses.
           _edsFile = EDSHelper.LoadEDSFile(connector, "Common.File.EDS.Adapter.Chassis");
        }
        public CIPEDSFile EDSFile { get { return _edsFile; } }
    }
}
