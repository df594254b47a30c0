using System;
using System.Globalization;
using System.IO;
using System.Threading;
using _3S.ElreVia.Core;
using Evsatro.Utilities;
using Xunit;

namespace Tests.Parts
{
    public class EvsatroUtilitiesTests
    {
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
            var saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("pt");
                var oem = OEMCustomization.Load(file);
                Assert.True(oem.IsVeltebex);
                Assert.Equal("Tool", oem.ProductName);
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
            var saved = Console.Error;
            var err = new StringWriter();
            Console.SetError(err);
            try
            {
                service.Warning("disk low");
                Assert.Equal(PromptResult.No, service.Prompt("go on?", PromptChoice.YesNo, PromptResult.No));
            }
            finally
            {
                Console.SetError(saved);
            }

            Assert.Equal("Warning: disk low", err.ToString().Trim());
        }
    }
}
