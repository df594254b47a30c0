// Stand-in for the host platform: the compiler versions of the project.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface ICompilerVersionManager5
    {
        IEnumerable<Version> AvailableCompilerVersionsOEMFilteredNotReplaced { get; }

        void SetCompilerVersion(Version version);
    }
}
