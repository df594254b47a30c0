/*
 * Checks reading and writing a device parameter online through the scripting host. A device
 * description is written to the Devices folder beside the test assembly. A script then creates a
 * project with that device, logs in, reads parameter 7, writes 55 and reads it back. Last, it
 * looks at the online device that the online manager holds for the application. Each print in the
 * script becomes one entry of ScriptHost.ScriptMessages, with its arguments joined by spaces.
 */
using System.IO;
using Xunit;

namespace Tests.Parts
{
    public class ConsoleAndOnlineValueTests
    {
        [Fact]
        public void AParameterIsReadAndWrittenOnTheDeviceAfterLogin()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ConsoleAndOnlineValueTests).Assembly.Location), "Devices");
            // CreateDirectory does nothing when the folder already exists, so a second run just
            // overwrites the description file.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "onlineplc.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>4000 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>" +
                "<Name>Online PLC</Name><DriverInfo /><Application />" +
                "<Parameter ParameterId='7' Type='std:INT' OnlineAccess='ReadWrite'><Name>Speed</Name><Default>5</Default></Parameter>" +
                "</DeviceDescription>");
            // The type 4096 and the id '4000 0001' passed to proj.add match the
            // DeviceIdentification written above, and a Run result of 0 is what the test requires.
            Assert.Equal(0, ScriptHost.Run(
                "from _3S.ElreVia.Core.Components import ComponentManager\n" +
                "from _3S.ElreVia.Core.Online import OnlineManager\n" +
                "proj = projects.create('online.project')\n" +
                "proj.add('PLC1', 4096, '4000 0001', None, None)\n" +
                "speed = proj.find('PLC1')[0].device_parameters[7]\n" +
                "system.commands['online', 'login'].execute()\n" +
                "print('read', speed.read_online_value(1000))\n" +
                "speed.write_online_value('55')\n" +
                "print('written', speed.read_online_value(1000), 'offline', speed.value)\n" +
                "login = ComponentManager.Singleton.GetSystemInstance[OnlineManager]().GetApplication(proj.find('Application')[0].guid).OnlineDevice\n" +
                "print('login device', login.IsConnected, login.Values[7])\n"));
            // The write changes only the online value: the second read gives 55, while speed.value
            // keeps the default 5 from the description.
            Assert.Equal(new[] { "read 5", "written 55 offline 5", "login device True 55" }, ScriptHost.ScriptMessages);
        }
    }
}
