/*
 * Runs the registered before-compile and after-compile verifiers on every compile event once all
 * system instances are available. Each event gets its own context, which holds a finder rooted at
 * the compiled application in the primary project and a messager obtained from AP.Deps.
 */
using CdsObjectsHelper.Messages;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace CdsObjectsHelper.Verifications
{
    [TypeGuid("{EBE461F4-AA3A-42B2-960C-BD757B596C3A}")]
    [SystemInterface("CdsObjectsHelper.Verification.VerificationManager")]
    internal class VerificationManager : ISystemInstanceRequiresInitialization
    {
        public void OnAllSystemInstancesAvailable()
        {
            // Subscribing here rather than in a constructor means the event manager is only read
            // once all system instances exist.
            AP.Deps.EventMgr.AfterCompile += OnAfterCompile;
            AP.Deps.EventMgr.BeforeCompile += OnBeforeCompile;
        }

        private void OnAfterCompile(object sender, CompileEventArgs e)
        {
            IVerifyContext context = CreateContext(e);
            // Verifiers are requested from the provider on every event and run in the order it
            // yields them.
            foreach (IOnAfterCompileVerifier verifier in AP.Deps.TryCreateAfterCompilerVerifiers())
                verifier.VerifyAfterCompile(context);
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            IVerifyContext context = CreateContext(e);
            foreach (IOnBeforeCompileVerifier verifier in AP.Deps.TryCreateBeforeCompilerVerifiers())
                verifier.VerifyBeforeCompile(context);
        }

        private static IVerifyContext CreateContext(CompileEventArgs e)
        {
            var finder = AP.Deps.FinderFactory.CreateFromPrimaryProject(e.ApplicationGuid);
            var messager = AP.Deps.CreateMessager();
            return new VerifyContext(finder, messager);
        }
    }
}
