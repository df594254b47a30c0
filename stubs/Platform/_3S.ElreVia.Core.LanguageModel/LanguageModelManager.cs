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

        public IScanner CreateScanner(string stText, bool bIncludeComments, bool bIncludePragmas, bool bIncludeWhitespace, bool bIncludeEndOfLine)
        {
            return new Scanner(stText);
        }

        /// <summary>A reference to the expression in the application; the device stand-in resolves it.</summary>
        public IVarRef GetVarReference(Guid applicationGuid, string stExpression)
        {
            return new VarRef(applicationGuid, stExpression);
        }

        /// <summary>No code is compiled here, so no instance path holds variables.</summary>
        public IVarRef[] GetAllVarReferences(string stInstancePath, string[] filter)
        {
            return new IVarRef[0];
        }

        private sealed class VarRef : IVarRef, IExpression
        {
            private readonly string _expression;

            internal VarRef(Guid applicationGuid, string expression)
            {
                ApplicationGuid = applicationGuid;
                _expression = expression;
            }

            public Guid ApplicationGuid { get; }

            public IExpression WatchExpression => this;

            public override string ToString() => _expression;
        }
    }
}
