// Stand-in for the host platform: the compile of one application, as the language model manager reports it.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public class CompileEventArgs : EventArgs
    {
        public CompileEventArgs(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public Guid ApplicationGuid { get; }
    }

    public delegate void CompileEventHandler(object sender, CompileEventArgs e);
}
