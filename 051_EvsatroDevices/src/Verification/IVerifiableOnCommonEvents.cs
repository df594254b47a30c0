using Evsatro.DiagramEditor.Verifications;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// An interface that defines the work done when the project is verified
    /// </summary>
    public interface IVerifiableOnCommonEvents
    {
        /// <summary>
        /// Contains verification logic executed when verification is requested
        /// and devices in the project tree are changed. Common event types are 
        /// add, remove and update. Please take notice of the args passed, as sometimes
        /// you recieve an items that you do not expect. Filtration occurs often to the 
        /// args provided.
        /// </summary>
        /// <param name="verifier">the initial verifier from the Verificationreqeust</param>
        /// <param name="e">the object event args</param>
        void Verify(IVerifier verifier, CommonObjectEventArgs e);
    }
}
