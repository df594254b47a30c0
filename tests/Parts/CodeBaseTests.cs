using System;
using System.IO;
using CodeBase;
using Xunit;

namespace Tests.Parts
{
    public class CodeBaseTests
    {
        [Fact]
        public void SetupDerivesProfileNameAndFolders()
        {
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", "work");

            Assert.Equal("MasterTool IEC XE 3.77", ProductDef.ProfileName);
            var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            var root = Path.Combine(programFiles, "Veltebex", ProductDef.ProductPathComponent, "MasterToolIECXE");
            Assert.Equal(root, ProductDef.RootFolder);
            Assert.Equal(Path.Combine(root, "LacBinaries"), ProductDef.LacBinaries);
        }
    }
}
