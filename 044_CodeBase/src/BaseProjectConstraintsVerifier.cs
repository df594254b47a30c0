using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace CodeBase
{
    /// <summary>
    /// A plug-in's checks of the whole project before each compile: once all system instances
    /// exist it listens to the compile, and a subclass adds its checks in <see cref="OnBeforeCompile"/>
    /// (reporting through the compilation message store).
    /// </summary>
    public abstract class BaseProjectConstraintsVerifier : ISystemInstanceRequiresInitialization
    {
        public virtual void OnAllSystemInstancesAvailable()
        {
            CdsObjectsHelper.AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
        }

        protected virtual void OnBeforeCompile(object sender, CompileEventArgs e)
        {
        }

        /// <summary>Whether a subclass runs its checks before a compile; on until it is switched off.</summary>
        protected bool AllowVerify { get; set; } = true;
    }
}
