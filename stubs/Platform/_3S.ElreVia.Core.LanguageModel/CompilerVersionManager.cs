// Stand-in for the host platform: the project's compiler version, a setting; new projects use the newest.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{6E3A1F52-94B7-4C0D-8A21-3F5B7C9D2E64}")]
    [SystemInterface("_3S.ElreVia.Core.LanguageModel.ICompilerVersionManager")]
    public class CompilerVersionManager : ICompilerVersionManager, ICompilerVersionManager5
    {
        public Version Version { get; set; } = new Version(3, 5, 0, 0);

        public Version CompilerVersionToUse() => Version;

        /// <summary>The one compiler the stand-in holds.</summary>
        public System.Collections.Generic.IEnumerable<Version> AvailableCompilerVersionsOEMFilteredNotReplaced => new[] { Version };

        public void SetCompilerVersion(Version version)
        {
            Version = version;
        }
    }
}
