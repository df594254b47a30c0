using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// Indicates that it is verifiable at compile time.
    /// </summary>
    public interface IVerifiableOnCompilation
    {
        /// <summary>
        /// Allows the project to be verified for configurations.
        /// This verification method is called when a project is compiled.
        /// </summary>
        /// <param name="verifier">The verifier used for message creation and sharing.</param>
        /// <param name="afterCompile">
        /// Indicates if the verification is to be performed before the compile content check or after it.
        /// </param>
        void Verify(IVerifier verifier, bool afterCompile);
    }
}
