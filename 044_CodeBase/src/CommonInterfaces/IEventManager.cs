using _3S.ElreVia.Core.LanguageModel;

namespace CodeBase.CommonInterfaces
{
    /// <summary>
    /// System instance through which the product's plug-ins raise and receive their own events.
    /// </summary>
    public interface IEventManager
    {
        event CompileEventHandler BeforeCompile;

        event CompileEventHandler AfterCompile;

        /// <summary>Raised after BeforeCompile, with editors the listeners share.</summary>
        event CodeBase.Compiler.CompileHandling.ExtendedCompileEventHandler BeforeCompileExtended;

        /// <summary>Raised when the host adds the late language models of a compile.</summary>
        event AddLanguageModelEventHandler AddLateLanguageModel;

        /// <summary>True while an application is compiled (from its before-compile to its after-compile event).</summary>
        bool IsCompilingOrLocating { get; }

        /// <summary>Raised when a transaction of changes to the primary project's structure is completed.</summary>
        event System.EventHandler<_3S.ElreVia.Core.Objects.PSChangedEventArgs> TransactionCompleted;
    }
}
