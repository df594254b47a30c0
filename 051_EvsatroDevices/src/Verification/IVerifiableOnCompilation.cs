using Evsatro.DiagramEditor.Verifications;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// Verification hook tied to compilation. Messages go to the verifier passed in, and
    /// afterCompile marks runs after compilation.
    /// </summary>
    public interface IVerifiableOnCompilation
    {
        /// <summary>
        /// A method meant to provide verification logic to Runtime DDs
        /// </summary>
        /// <param name="verifier">the verifier collecting the messages</param>
        /// <param name="afterCompile">whether the verification runs after compilation</param>
        void Verify(IVerifier verifier, bool afterCompile);
    }
}
