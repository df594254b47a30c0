using System;
using System.IO;
using System.Linq;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Customization.Serializable;
using CodeBase.Guids;
using Xunit;

namespace Tests.Parts
{
    public class CodeBaseTests
    {
        private static readonly string ProgramFolder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(CodeBaseTests).Assembly.Location));

        [Fact]
        public void SetupDerivesProfileNameAndFolders()
        {
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", ProgramFolder);

            Assert.Equal("MasterTool IEC XE 3.77", ProductDef.ProfileName);
            var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            var root = Path.Combine(programFiles, "Veltebex", ProductDef.ProductPathComponent, "MasterToolIECXE");
            Assert.Equal(root, ProductDef.RootFolder);
            Assert.Equal(Path.Combine(root, "LacBinaries"), ProductDef.LacBinaries);
        }

        [Fact]
        public void OemFileGivesTheProjectProfiles()
        {
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", ProgramFolder);
            var profiles = Oem.Profiles;

            Assert.Equal("Single", profiles.FreeProfile);
            Assert.True(profiles.ContainsProfile("Redundancy"));
            Assert.True(profiles.IsProfileKind("Machine", ProjectProfileKinds.Machine));
            Assert.False(profiles.IsProfileKind("Single", ProjectProfileKinds.Machine | ProjectProfileKinds.Rtu));
            Assert.Equal("Machine", profiles.GetLocalizedProfileName("Machine"));
            Assert.False(profiles.ContainsProfile("Unknown"));
            Assert.Null(profiles.FixProfileName(" "));
        }

        [Fact]
        public void WizardPouOffersIncludedLanguagesLessExcludedOnes()
        {
            var st = ImplementationFactoryGuids.STGuid.ToString();
            var ld = ImplementationFactoryGuids.LDGuid.ToString();
            var pou = new Pou(new OemPou { ExcludedLanguages = new[] { new OemExcludedLanguage { Value = ld, OnlyRedundantProject = true } } });
            Assert.Equal(7, pou.GetLanguages(false).Count());
            Assert.False(pou.IsValidLanguage(ImplementationFactoryGuids.LDGuid, true));

            var only = new Pou(new OemPou { IncludedLanguages = new[] { new OemIncludedLanguage { Value = st } } });
            Assert.Equal(new[] { ImplementationFactoryGuids.STGuid }, only.GetLanguages(true));
        }
    }
}
