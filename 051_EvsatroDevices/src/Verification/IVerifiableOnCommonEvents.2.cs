using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// For common event verification.
    /// </summary>
    public interface IVerifiableOnCommonEvents
    {
        /// <summary>
        /// Allows the project to be verified for configurations.
        /// This verification method is called when a common object event is happened.
        /// </summary>
        /// <param name="verifier">The verifier used for message creation and sharing.</param>
        /// <param name="e">The event arguments.</param>
        void Verify(IVerifier verifier, CommonObjectEventArgs e);
    }
}
