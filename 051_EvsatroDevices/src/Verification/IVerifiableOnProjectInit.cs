/*
 * Declares a Verify hook that takes a verifier, a project handle and a loaded flag.
 */
using Evsatro.DiagramEditor.Verifications;

namespace Evsatro.Devices.Verification
{
    public interface IVerifiableOnProjectInit
    {
        void Verify(IVerifier verifier, int projectHandle, bool loaded);
    }
}
