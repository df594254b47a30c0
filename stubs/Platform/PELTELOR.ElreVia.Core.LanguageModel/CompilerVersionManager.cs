// Stand-in for the host platform: the compiler version the language model stand-in follows (3.5.0.0), which
// places the source position of a call over the whole call.
using System;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    [TypeGuid("{0B5E2C71-3D84-4F6A-9E15-7A2C4D8B1F36}")]
    public class CompilerVersionManager : ICompilerVersionManager6
    {
        private Version _version = new Version(3, 5, 0, 0);

        /// <summary>The compiler version; a change is told before (a handler may refuse it) and after.</summary>
        public Version Version
        {
            get { return _version; }
            set
            {
                if (value == _version)
                    return;
                CompilerVersionChangingEventArgs changing = new CompilerVersionChangingEventArgs(_version, value);
                CompilerVersionChanging?.Invoke(this, changing);
                if (changing.Exception != null)
                    throw changing.Exception;
                Version previous = _version;
                _version = value;
                CompilerVersionChanged?.Invoke(this, new CompilerVersionChangedEventArgs(previous, value));
            }
        }

        public event CompilerVersionChangingEventHandler CompilerVersionChanging;

        public event CompilerVersionChangedEventHandler CompilerVersionChanged;

        public Version CompilerVersionToUse() => Version;

        /// <summary>The stand-in knows no OEM version names.</summary>
        public Version MapFromInternalToOEM(Version internalVersion) => null;

        public bool CompilerVersionGreaterEq(int nMajor, int nMinor, int nServicePack, int nPatch)
        {
            return Version >= new Version(nMajor, nMinor, nServicePack, nPatch);
        }
    }
}
