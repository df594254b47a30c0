/*
 * Obsolete hook that runs before and after compile, with each call receiving an IVerifier for
 * reporting messages.
 */
namespace Evsatro.DiagramEditor.Verifications
{
    using System;

    [Obsolete("Use \"IOnAfterCompileVerifier\" or \"IOnBeforeCompileVerifier\"")]
    public interface IProjectVerifier
    {
        void VerifyAfterCompile(IVerifier verifier);
        void VerifyBeforeCompile(IVerifier verifier);
    }
}
