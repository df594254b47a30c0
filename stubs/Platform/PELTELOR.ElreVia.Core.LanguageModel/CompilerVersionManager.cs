// Stand-in for the host platform: the compiler version the language model stand-in follows (3.5.0.0), which
// places the source position of a call over the whole call.
using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    [TypeGuid("{0B5E2C71-3D84-4F6A-9E15-7A2C4D8B1F36}")]
    public class CompilerVersionManager : ICompilerVersionManager6
    {
        /// <summary>The compiler version the program compiles with; it is set as the program's setting (no project's
        /// compiler version setting is changed here), so the change events are not raised.</summary>
        public Version Version { get; set; } = new Version(3, 5, 0, 0);

        public event CompilerVersionChangingEventHandler CompilerVersionChanging { add { } remove { } }

        public event CompilerVersionChangedEventHandler CompilerVersionChanged { add { } remove { } }

        public Version CompilerVersionToUse() => Version;

        /// <summary>The stand-in knows no OEM version names.</summary>
        public Version MapFromInternalToOEM(Version internalVersion) => null;

        public bool CompilerVersionGreaterEq(int nMajor, int nMinor, int nServicePack, int nPatch)
        {
            return Version >= new Version(nMajor, nMinor, nServicePack, nPatch);
        }
    }
}
