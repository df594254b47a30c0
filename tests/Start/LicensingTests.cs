/*
 * Checks that the license check refuses a plug-in carrying protection data when the machine
 * running the tests has no dongle.
 */
using System;
using _3S.ElreVia.Core.Components;
using MasterTool.CodesysLicensing;
using Xunit;

namespace Tests.Start
{
    public class LicensingTests
    {
        [Fact]
        public void AProtectedPlugInIsRefusedWithoutADongle()
        {
            var plugIn = new PlugInInformation(new PlugInName(Guid.NewGuid(), new Version(1, 0)), "Protected", null)
            {
                LicenseProtectionData = new[] { "CodeMeter", "100", "200", "", "", "AllowNetwork" },
            };

            // The test passes only when CheckLicense returns false.
            Assert.False(new LicensingInitializationReporter().CheckLicense(plugIn));
        }
    }
}
