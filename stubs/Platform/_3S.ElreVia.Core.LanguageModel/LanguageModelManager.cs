// Stand-in for the host platform: the language model manager. It builds no code: a compile\n// tells the before- and after-compile listeners of the application, nothing more.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{53bd10e6-6755-46b8-a23e-2c0f8c93796d}")]
    [SystemInterface("_3S.ElreVia.Core.LanguageModel.ILanguageModelManager")]
    public class LanguageModelManager : ILanguageModelManager
    {
        public event CompileEventHandler BeforeCompile;

        public event CompileEventHandler AfterCompile;

        public void Compile(Guid applicationGuid)
        {
            var e = new CompileEventArgs(applicationGuid);
            BeforeCompile?.Invoke(this, e);
            AfterCompile?.Invoke(this, e);
        }
    }
}
