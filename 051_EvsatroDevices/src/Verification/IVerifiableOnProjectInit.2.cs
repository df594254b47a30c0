using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// For verify device on project initiation.
    /// </summary>
    public interface IVerifiableOnProjectInit
    {
        /// <summary>
        /// Verifies the project.
        /// </summary>
        /// <param name="verifier">The verifier.</param>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="loaded">
        /// If set to <c>true</c> the verification is triggered by a project open event,
        /// otherwise it was a new one configuration.
        /// </param>
        void Verify(IVerifier verifier, int projectHandle, bool loaded);
    }
}
