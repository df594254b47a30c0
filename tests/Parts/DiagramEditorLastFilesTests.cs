using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.VersionCompatibilityManager;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's last files, reached the way the host finds them.
    /// </summary>
    public class DiagramEditorLastFilesTests
    {
        [Fact]
        public void TheImportInstallationProviderTheHostCreatesKnowsNoInstallationToImport()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var provider = ComponentManager.Singleton.CreateInstance<IImportInstallationProvider>(new Guid("{8620d467-923e-4d66-b96b-cee04f584155}"));

            Assert.False(provider.SupportsImport);
            Assert.False(provider.GetInstallationInformation(out string version, out string root));
            Assert.Null(version);
        }
    }
}
