/*
 * Exercises the shared utility classes through their public entry points. Covered are OEM file
 * loading, console messaging, OPC configuration text, IEC address arithmetic, license and option
 * tables, library and project helpers, print paging and network path parsing. xUnit builds a new
 * instance for each test and calls Dispose afterwards. Dispose closes every platform project, so a
 * project created by one test never reaches the next. Two small classes at the end implement
 * IDirectVariable and IPrintContext with settable properties, so the tests can build those inputs
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.LibManObject;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities.Print;
using Xunit;

namespace Tests.Parts
{
    public class EvsatroUtilitiesTests : IDisposable
    {
        /// <summary>
        /// Runs after every test, including those that open no project.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Each call writes a new GUID-named file in the temp folder, so tests never share a file.
        /// The body is wrapped in the OEMCustomization root element.
        /// </summary>
        private static string WriteOemFile(string body)
        {
            var path = Path.Combine(Path.GetTempPath(), "oem-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<OEMCustomization>" + body + "</OEMCustomization>");
            return path;
        }

        [Fact]
        public void OemFileGivesCompanyProductAndLocalizedSupportPage()
        {
            var file = WriteOemFile("<CompanyName>Veltebex S.A.</CompanyName><ProductName>Tool</ProductName>"
                + "<ContactSupportUrl>http://any</ContactSupportUrl><ContactSupportUrl language=\"pt-BR\">http://pt</ContactSupportUrl>");
            // The UI culture is thread state, so it is restored in finally; otherwise it would
            // leak into later tests on the same thread even when an assertion fails.
            var saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Only the neutral pt culture is set, while the file offers a pt-BR page and one
                // with no language. Getting the pt page back shows that the loader matches pt-BR
                // for pt instead of requiring an exact culture.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("pt");
                var oem = OEMCustomization.Load(file);
                Assert.True(oem.IsVeltebex);
                Assert.Equal("Tool", oem.ProductName);
                // The file has no vendor entry, so VendorId falls back to the text None.
                Assert.Equal("None", oem.VendorId);
                Assert.Equal("http://pt", oem.ContactSupportPage);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void ConsoleMessageServiceWritesToStandardErrorAndAnswersTheDefault()
        {
            IMessageService service = new ConsoleMessageService();
            // Standard error is redirected to a StringWriter and put back in finally, so later
            // console output is unaffected even if an assertion throws.
            var saved = Console.Error;
            var err = new StringWriter();
            Console.SetError(err);
            try
            {
                service.Warning("disk low");
                // The prompt returns the default passed as its last argument, here No, instead of
                // waiting for an answer.
                Assert.Equal(PromptResult.No, service.Prompt("go on?", PromptChoice.YesNo, PromptResult.No));
            }
            finally
            {
                Console.SetError(saved);
            }

            // Trim removes the line ending written after the message. Only the warning produces
            // output, so the prompt writes nothing to standard error.
            Assert.Equal("Warning: disk low", err.ToString().Trim());
        }

        [Fact]
        public void OpcConfigListsStandardAndRedundantPlcs()
        {
            // Builds the text from the server section written with NumPLCs 1, the section for PLC
            // 1, hand-written headers for the pair, and the redundant entry RED that names
            // RED_PLCA and RED_PLCB.
            var text = new OPCServerConfig(new[] { string.Empty }) { NumPLCs = 1 }.GetServerConfig()
                + new OPCPlcConfig(1).GetPlcsConfig()
                + "[PLC:RED_PLCA]\r\n[PLC:RED_PLCB]\r\n\r\n"
                + OPCPlcConfig.GetRedundantConfig(0, "RED", "RED_PLCA", "RED_PLCA", "RED_PLCB");
            // Splitting on CRLF while keeping empty entries gives the line array that the parsing
            // methods take.
            var conf = text.Split(new[] { "\r\n" }, StringSplitOptions.None);

            var plcs = OPCPlcConfig.GetPlcsList(conf);
            Assert.Contains("PLC1", plcs);
            Assert.Contains("RED", plcs);
            // RED_PLCA has a section header of its own, yet no listed PLC that has a header is
            // RED_PLCA, so a member of the pair is not reported as a standalone PLC.
            Assert.DoesNotContain("RED_PLCA", plcs.Where(p => conf.Contains("[PLC:" + p + "]")));
            Assert.True(OPCPlcConfig.IsRedundandPlc(conf, "RED"));
            Assert.False(OPCPlcConfig.IsRedundandPlc(conf, "PLC1"));
            Assert.True(OPCPlcConfig.VerifyIfExistsPlc(conf, 1));
            Assert.Contains("PLCs=1", conf);
        }

        [Fact]
        public void IecAddressesCountAcrossBitsAndRanges()
        {
            // The string converts implicitly. Bit 7 is the last bit of byte 1, so adding 1 carries
            // over to byte 2, bit 0.
            IecVariable bit = "%IX1.7";
            Assert.Equal("%IX2.0", (bit + 1).ToString());

            // Word addresses step by two bytes. Four words from %QW10 are 10, 12, 14 and 16, so
            // End is %QW16, byte 17 lies inside it and %QW18 lies outside.
            var range = new IecVariableRange("%QW10", 4);
            Assert.Equal("%QW16", range.End.ToString());
            Assert.True(range.Contains(IecVariable.Parse("%QB17")));
            Assert.False(range.Contains(IecVariable.Parse("%QW18")));
            // Z is not accepted as a location letter, so TryParse returns false instead of
            // throwing.
            Assert.False(IecVariable.TryParse("%ZW1", out IecVariable _));
        }

        [Fact]
        public void DirectWordVariableConvertsToItsIecAddress()
        {
            // Memory location, word size and the single component 10 give the letters M and W and
            // the address 10.
            var word = new TestDirectVariable { Location = DirectVariableLocation.Memory, Size = DirectVariableSize.Word, Components = new[] { 10 } };
            Assert.Equal("%MW10", IecVariable.ConvertFrom(word).ToString());
        }

        [Fact]
        public void LicenceModeTableRefusesADeviceWithoutTheRunningMode()
        {
            // NX-TEST is registered under every license, yet it is reported incompatible and also
            // not unsupported, so the two checks answer different questions. A null device is
            // simply incompatible.
            LicensePermissions.AddDevicesAllowedByLicense(LicensePermissions.AllLicenses, "NX-TEST");

            Assert.False(LicensePermissions.IsDeviceCompatibleToLicense("NX-TEST"));
            Assert.False(LicensePermissions.IsDeviceUnsupported("NX-TEST"));
            Assert.False(LicensePermissions.IsDeviceCompatibleToLicense(null));
        }

        [Fact]
        public void ConfigurationOptionsListVisibleSwitchesWithTheirDefaults()
        {
            // The list leaves out the switch for the options button, starts with a bool option and
            // ends with MaxNX5001Count. Both ends are checked, which pins the list's order.
            var options = ConfigurationOptions.GetOptions();

            Assert.DoesNotContain(ConfigurationOptions.ShowOptionsConfigurationButton, options);
            Assert.IsType<ConfigurationOptions.BoolOption>(options.First());
            Assert.Same(ConfigurationOptions.MaxNX5001Count, options.Last());
            Assert.Equal(16, ConfigurationOptions.ModbusTaskPriority.Value);
            Assert.False(ConfigurationOptions.AllowAddSafetyCpu.Value);
        }

        [Fact]
        public void LibraryHelperAddsAPlaceholderLibraryToTheApplication()
        {
            // The library manager is added under the active application and then given the meta
            // object read back by its GUID, which ties the object to the project.
            var project = CorePlatform.CreateProject();
            var libMan = new LibManObject();
            var guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), libMan, "Library Manager", -1);
            libMan.MetaObject = CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, guid);
            var application = project.Stub(project.ActiveApplication);

            // A name starting with # resolves to the installed library named by the rest,
            // Standard. A library that is not installed makes the helper return false instead of
            // throwing.
            Assert.True(LibraryHelper.AddLibraryFrom(application, "#Standard"));
            Assert.Equal("Standard", Assert.Single(libMan.GetAllLibraries(false)).Namespace);
            Assert.False(LibraryHelper.AddLibraryFrom(application, "NotInstalled"));
        }

        [Fact]
        public void ProjectCrcIsKeptInTheProjectsAuxiliaryFile()
        {
            CorePlatform.CreateProject();
            // A new project has no saved CRC, so reading the auxiliary file gives the text 0.
            Assert.Equal("0", CoDeSysProjectOption.GetApplicationCRCFromAuxiliaryFile());

            // The CRC is stored as text and read back unchanged.
            CoDeSysProjectOption.SaveAuxiliaryCRCFile("9F3A77C1");
            Assert.Equal("9F3A77C1", CoDeSysProjectOption.GetApplicationCRCFromAuxiliaryFile());

            CoDeSysProjectOption.ProjectCompressionLevel = Evsatro.Utilities.EnumUtilities.ProjectCompressionLevel.Most;
            Assert.Equal(Evsatro.Utilities.EnumUtilities.ProjectCompressionLevel.Most, CoDeSysProjectOption.ProjectCompressionLevel);
        }

        [Fact]
        public void PrintJobSpreadsALongTableOverPages()
        {
            // A 400 by 200 page is far too small to hold the heading and all 40 rows.
            using (var bitmap = new Bitmap(400, 200))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var page = new TestPrintContext { Graphics = graphics, ThisPageRect = new Rectangle(0, 0, 400, 200) };
                // The rows are name and address pairs, from Var1 %MW2 up to Var40 %MW80.
                var rows = Enumerable.Range(1, 40).Select(i => new[] { "Var" + i, "%MW" + (2 * i) });
                var job = new PrintJob("Mappings", new IPrintableObject[] { new PrintText("Mappings", SystemFonts.DefaultFont, Brushes.Black, ContentAlignment.TopLeft), new PrintTable("Mappings", new[] { "Name", "Address" }, new[] { -1, 0 }, rows) });

                // PrintPage returns true while more remains, so counting starts at 1 for the page
                // printed by the final call that returns false.
                var pages = 1;
                while (job.PrintPage(page, out _))
                {
                    pages++;
                }

                // The bounds only require more than one page and no more than one page per row.
                Assert.InRange(pages, 2, 40);
                // A single column of width 1000 cannot fit the 400-wide page, so the first
                // PrintPage throws NotEngouhWidthException.
                var tooWide = new PrintJob("Wide", new IPrintableObject[] { new PrintTable("Wide", new[] { "A" }, new[] { 1000 }, rows) });
                Assert.Throws<NotEngouhWidthException>(() => tooWide.PrintPage(page, out _));
            }
        }

        [Fact]
        public void PrintJobPrintsAgainAndMovesAnObjectToTheNextPageAfterEarlierOnes()
        {
            using (var bitmap = new Bitmap(400, 200))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                var page = new TestPrintContext { Graphics = graphics, ThisPageRect = new Rectangle(0, 0, 400, 200) };
                // Each space is 200 high, the whole page height. After Rack 0 and after Rack 1 the
                // rest no longer fits, so it moves on, giving three pages.
                var job = new PrintJob("Racks", new IPrintableObject[] { new PrintText("Rack 0", SystemFonts.DefaultFont, Brushes.Black), new PrintSpace(200), new PrintText("Rack 1", SystemFonts.DefaultFont, Brushes.Black), new PrintSpace(200), new PrintText("Rack 2", SystemFonts.DefaultFont, Brushes.Black) });
                int Pages()
                {
                    var pages = 1;
                    while (job.PrintPage(page, out _))
                    {
                        pages++;
                    }

                    return pages;
                }

                // Running the same job again gives the same count, so a finished job restarts from
                // its first object.
                Assert.Equal(3, Pages());
                Assert.Equal(3, Pages());
            }
        }

        [Fact]
        public void PlcNetworkPathTryParseRefusesAnInvalidIpAddress()
        {
            // The part after the underscore is an IPv4 address. Octet 300 is out of range, so
            // parsing fails and path is null, while octet 30 passes.
            Assert.False(PlcNetworkPath.TryParse("NX3010_192.168.15.300", out PlcNetworkPath path));
            Assert.Null(path);
            Assert.True(PlcNetworkPath.TryParse("NX3010_192.168.15.30", out path));
        }
    }

    /// <summary>
    /// Lets a test describe a direct variable by location, size and address components without
    /// building one through the language model.
    /// </summary>
    internal sealed class TestDirectVariable : IDirectVariable
    {
        public DirectVariableLocation Location { get; set; }

        public DirectVariableSize Size { get; set; }

        public int[] Components { get; set; }
    }

    /// <summary>
    /// Gives PrintJob a drawing surface and the rectangle of the page being printed.
    /// </summary>
    internal sealed class TestPrintContext : IPrintContext
    {
        public Graphics Graphics { get; set; }

        public Rectangle ThisPageRect { get; set; }
    }
}
