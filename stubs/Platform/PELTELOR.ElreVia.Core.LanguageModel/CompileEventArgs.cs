// Stand-in for the host platform: the compile of one application, as the PELTELOR plug-ins see it; one with the
// _3S platform's.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public class CompileEventArgs : _3S.ElreVia.Core.LanguageModel.CompileEventArgs
    {
        public CompileEventArgs(Guid applicationGuid)
            : base(applicationGuid)
        {
        }
    }

    /// <summary>The end of the compile of one application.</summary>
    public class AfterCompileEventArgs : CompileEventArgs
    {
        public AfterCompileEventArgs(Guid applicationGuid)
            : base(applicationGuid)
        {
        }
    }
}
