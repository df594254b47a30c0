using System.Collections;
using System.Collections.Generic;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// The data of the EtherNet/IP target editor: the device's IP address and the connections
    /// stored in its parameters, with the connections its EDS offers.
    /// </summary>
    public class EthernetIPTargetModel : AbstractViewModel
    {
        private string _stIP = string.Empty;
        private List<EthernetIPConnection> _connections = new List<EthernetIPConnection>();
        private CIPEDSFile _edsFile;

        public string IPAddress
        {
            get { return _stIP; }
            set
            {
                _stIP = value;
                NotifyPropertyChanged("IPAddress");
            }
        }

        public List<EthernetIPConnection> Connections
        {
            get { return _connections; }
        }

        /// <summary>The device's EDS; null without one.</summary>
        public CIPEDSFile EDSFile
        {
            get { return _edsFile; }
        }

        /// <summary>The connections of the device's EDS that can be added.</summary>
        public List<EthernetIPConnection> EdsConnections
        {
            get
            {
                var list = new List<EthernetIPConnection>();
                if (_edsFile != null && _edsFile.ConnectionManager != null)
                {
                    foreach (EthernetIPConnection connection in _edsFile.ConnectionManager.Connections)
                        list.Add(connection);
                }
                return list;
            }
        }

        public override void LoadData(IConnector con)
        {
            var device = new EthernetIPDevice(con);
            _edsFile = device.EDSFile;
            _stIP = device.GetIP();
            _connections = new List<EthernetIPConnection>();
            foreach (EthernetIPConnection connection in device.ReadAllConnectionsFromConfig(con))
                _connections.Add(connection);
            NotifyPropertyChanged("Connections");
        }

        public override void SaveData(IConnector con)
        {
            var device = new EthernetIPDevice(con);
            device.SetIP(_stIP);
            var list = new ArrayList(_connections);
            device.SaveAllConnectionsToConfig(con, list);
            device.CreateConnectionMapping(con, list);
        }

        /// <summary>Adds the connection of the EDS with that name, with the RPI the user gives.</summary>
        public EthernetIPConnection AddConnection(string stConnectionName, uint uiRPI)
        {
            foreach (EthernetIPConnection connection in EdsConnections)
            {
                if (connection.stConnectionName == stConnectionName)
                {
                    connection.uiRPI = connection.uiOTRPI = connection.uiTORPI = uiRPI;
                    _connections.Add(connection);
                    NotifyPropertyChanged("Connections");
                    return connection;
                }
            }
            return null;
        }

        public void RemoveConnection(EthernetIPConnection connection)
        {
            if (_connections.Remove(connection))
                NotifyPropertyChanged("Connections");
        }

        /// <summary>Sets the requested packet interval of both directions of the connection.</summary>
        public void SetRPI(EthernetIPConnection connection, uint uiRPI)
        {
            connection.uiRPI = connection.uiOTRPI = connection.uiTORPI = uiRPI;
            NotifyPropertyChanged("Connections");
        }

        /// <summary>Tells that a parameter of one of the connections' assemblies was changed in a page.</summary>
        public void AssemblyChanged()
        {
            NotifyPropertyChanged("Connections");
        }
    }
}
