/*
 * Drives the scripting host with short Python scripts that create a project, add a device by type
 * and id, and read and write its parameters. InstallTestPlc must run first: it writes a device
 * description into the Devices folder beside the test assembly so that proj.add finds an installed
 * device. Both tests call it, and it overwrites the same file each time. The tests check the exit
 * code returned by ScriptHost.Run and the lines collected in ScriptMessages.
 */
using System.IO;
using Xunit;

namespace Tests.Parts
{
    public class ScriptDriverDeviceObjectTests
    {
        /// <summary>Installs a PLC description into the program folder's device repository.</summary>
        private static void InstallTestPlc()
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ScriptDriverDeviceObjectTests).Assembly.Location), "Devices");
            Directory.CreateDirectory(folder);
            // Parameter 1 is an INT with default 7 and a range of 0 to 100. Parameter 2 maps
            // values 0 and 1 to Auto and Manual, and the first test selects Manual by index.
            File.WriteAllText(Path.Combine(folder, "testplc.xml"),
                "<DeviceDescription><DeviceIdentification><Type>4096</Type><Id>1000 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>" +
                "<Name>Test PLC</Name><DriverInfo />" +
                "<Parameter ParameterId='1' Type='INT'><Name>Speed</Name><Default>7</Default><Min>0</Min><Max>100</Max></Parameter>" +
                "<Parameter ParameterId='2' Type='INT'><Name>Mode</Name><Default>0</Default><Enum Value='0'>Auto</Enum><Enum Value='1'>Manual</Enum></Parameter>" +
                "</DeviceDescription>");
        }

        [Fact]
        public void ADeviceAddedToTheProjectHasItsParametersReadAndSet()
        {
            InstallTestPlc();
            Assert.Equal(0, ScriptHost.Run(
                "proj = projects.create('plc.project')\n" +
                "proj.add('PLC1', 4096, '1000 0001', None, None)\n" +
                "dev = proj.find('PLC1')[0]\n" +
                "speed = dev.device_parameters[1]\n" +
                "print(speed.name, speed.value, speed.max_value)\n" +
                "speed.value = '42'\n" +
                "mode = dev.device_parameters[2]\n" +
                "mode.value_index = 1\n" +
                "dev.driver_info.update_ios_while_in_stop = True\n" +
                "print(dev.device_parameters[1].value, mode.enum_value.visible_name, dev.driver_info.update_ios_while_in_stop, dev.device_id.version)\n"));
            // The first line shows the parameter as installed: its name, the default 7 and the
            // maximum 100. The second line shows the written value 42, Manual chosen by index 1,
            // the driver flag that was set, and the version from the description.
            Assert.Equal(new[] { "Speed 7 100", "42 Manual True 1.0.0.0" }, ScriptHost.ScriptMessages);
        }

        [Fact]
        public void ADeviceThatIsNotInstalledIsNotAdded()
        {
            InstallTestPlc();
            Assert.Equal(1, ScriptHost.Run(
                "proj = projects.create('plc.project')\n" +
                "proj.add('PLC1', 4096, '1000 0001', '9.9.9.9', None)\n"));
            Assert.Contains(ScriptHost.ScriptMessages, m => m.Contains("9.9.9.9") && m.Contains("not installed"));
        }
    }
}
