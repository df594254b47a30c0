/*
 * Loads the chassis EDS description from the connector once, when constructed, and exposes it
 * read-only; LocalAdapterModel copies its device identity into the adapter settings.
 */
#region Using Directives

using System.Windows;
using System.Windows.Forms;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;

using _3S.ElreVia.DeviceEditorCIP;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
using _3S.ElreVia.DeviceEditorCIP.Parameters;

#endregion


namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public class Chassis
    {
        private CIPEDSFile _edsFile;

        public Chassis(IConnector connector)
        {
           _edsFile = EDSHelper.LoadEDSFile(connector, "Common.File.EDS.Adapter.Chassis");
        }
        /// <summary>
        /// Returns the object loaded in the constructor; it is never reloaded.
        /// </summary>
        public CIPEDSFile EDSFile { get { return _edsFile; } }
    }
}
