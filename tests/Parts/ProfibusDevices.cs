using System;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;

namespace Tests.Parts
{
    /// <summary>
    /// The Profibus devices of the tests: descriptions installed in the device repository of the
    /// program folder (the test folder), added with the host's device-add command as the frame and
    /// scripts add them. A DP master (station 1, hsa 2), a compact DP slave (DP address 3, 4 bytes
    /// in, 2 out, station 1 until the master gives it one) and a module with 10 input bytes and
    /// extra user parameters.
    /// </summary>
    internal static class ProfibusDevices
    {
        private static readonly Guid AddDeviceCommand = new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}");

        public const int Slave = 33;

        public static void Install()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ProfibusDevices).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            Write(folder, "pbplc", 4096, "PB 0001", "<DriverInfo /><Application />");
            Write(folder, "pbmaster", 4097, "PB 0002", "<Connector ModuleType='32' Role='Master'>"
                + "<Parameter ParameterId='327690' Type='TMasterPrmSet'><Name>MasterPrmSet</Name>" + Component("stationAddress", "BYTE", "1")
                + Component("hsa", "BYTE", "2") + Component("watchdogTime", "UINT", "200") + "</Parameter>"
                // 1 for TRUE: 048's device hook reads a connector's parameter 2147483650 as a diagnostics address (a number).
                + "<Parameter ParameterId='2147483650' Type='std:BOOL'><Name>ConfirmBusInit</Name><Default>1</Default></Parameter>"
                + "<Parameter ParameterId='2147483651' Type='std:BOOL' OnlineAccess='ReadWrite'><Name>BusInitAnswer</Name><Default>FALSE</Default></Parameter>"
                + "</Connector>");
            Write(folder, "pbslave", Slave, "PB 0003", "<Connector ModuleType='34' Role='Child'><Slot />"
                + "<Parameter ParameterId='327681' Type='std:BYTE'><Name>StationAddress</Name><Default>1</Default></Parameter>"
                + "<Parameter ParameterId='327682' Type='TSlavePrmSet'><Name>SlaveParams</Name>" + Component("slFlag", "BYTE", "4") + Component("watchdogTime", "UINT", "0") + "</Parameter>"
                + "<Parameter ParameterId='327680' Type='TSlavePrmData'><Name>SlavePrmData</Name>" + Component("userPrmData", "TUsrPrmData", "[0, 0, 8]") + "</Parameter>"
                + "<Parameter ParameterId='100' Type='std:BYTE'><Name>Address</Name><Default>3</Default></Parameter>"
                + "<Parameter ParameterId='101' Type='std:UDINT'><Name>Baudrate</Name><Default>1500</Default><Enum Value='1500'>1.5 MBit/s</Enum><Enum Value='12000'>12 MBit/s</Enum></Parameter>"
                + "<Parameter ParameterId='102' Type='std:UINT'><Name>MaxInputLen</Name><Default>4</Default></Parameter>"
                + "<Parameter ParameterId='103' Type='std:UINT'><Name>MaxOutputLen</Name><Default>2</Default></Parameter>"
                + "</Connector><Connector ModuleType='37' Role='Master' />");
            Write(folder, "pbmodule", Slave, "PB 0004", "<Connector ModuleType='37' Role='Child'><Slot />"
                + "<Parameter ParameterId='4096' Type='ARRAY [0..9] OF BYTE' Channel='Read'><Name>Inputs</Name></Parameter>"
                + "<Parameter ParameterId='327681' Type='TUsrPrmData'><Name>ExtPrmData</Name><Default>[1, 2]</Default></Parameter>"
                + "</Connector>");
        }

        private static string Component(string name, string type, string value) =>
            "<Component Identifier='" + name + "' Type='std:" + type + "'><Default>" + value + "</Default></Component>";

        private static void Write(string folder, string file, int type, string id, string content) =>
            File.WriteAllText(Path.Combine(folder, file + ".xml"), "<DeviceDescription><DeviceIdentification><Type>" + type + "</Type><Id>" + id
                + "</Id><Version>1.0.0.0</Version></DeviceIdentification><Name>" + file + "</Name>" + content + "</DeviceDescription>");

        /// <summary>Runs the device-add command below the parent; the new device's guid.</summary>
        public static Guid Add(TestProject project, Guid parent, int type, string id, string name, string moduleId = null)
        {
            var arguments = new[] { project.Handle.ToString(), parent.ToString(), "-1", type.ToString(), id, "1.0.0.0" }
                .Concat(moduleId == null ? new string[0] : new[] { moduleId }).Concat(new[] { name }).ToArray();
            ((ICommandManager2)CorePlatform.Get<IEngine>().CommandManager).ExecuteCommand(AddDeviceCommand, arguments);
            return CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, parent).SubObjectGuids
                .First(g => CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, g).Name == name);
        }

        /// <summary>The device's first connector of the module type (as the object manager holds it now).</summary>
        public static IConnector Connector(TestProject project, Guid device, int moduleType) =>
            ((IDeviceObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, device).Object).Connectors.Cast<IConnector>().First(c => c.ModuleType == moduleType);

        public static string[] Channels(IConnector connector, ChannelType type) =>
            connector.HostParameterSet.Cast<IParameter>().Where(p => p.ChannelType == type).Select(p => p.Identifier).ToArray();
    }
}
