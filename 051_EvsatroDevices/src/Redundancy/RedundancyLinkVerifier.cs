using NetExtensions;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Redundancy.Verifiers;

namespace Evsatro.Devices.Redundancy
{
    /// <summary>
    /// Perform verification on the redundancy link before a warm swap.
    /// </summary>
    internal class RedundancyLinkVerifier
    {
        private readonly RedundancyLinkParameters redundancyLinkParams;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="redundancyLinkParams">Parameters of the Redundancy link.</param>
        public RedundancyLinkVerifier(RedundancyLinkParameters redundancyLinkParams)
        {
            // A null parameter set is rejected here, so Verify never has to check for one.
            Contracts.RequireArgNotNull(redundancyLinkParams, "redundancyLinkParams");
            this.redundancyLinkParams = redundancyLinkParams;
        }

        /// <summary>
        /// Verify the redundancy link.
        /// </summary>
        /// <param name="verifier">Notification object.</param>
        public void Verify(IVerifier verifier)
        {
            // Errors reported here do not stop the steps below, because Verify returns nothing.
            // The copy and the later checks always run.
            AddressAreasVerifier.Verify(redundancyLinkParams, verifier);
            // This needs to be called after the address areas are verified to
            // make sure that no offsets that are passed are not within limits.
            AddressAreasVerifier.CopyToRedudancyObject(redundancyLinkParams);
            // VAR_TEMP
            VarTempVerifier.Verify(verifier);
            // Check the overhead. We remove the Address area specific attachment to the pou
            // and attach this verification mechanism to the Pou Signature.
            // The reason for this change is to compute the overhead after the offsets
            // are moved within LeftRight scheduler.
            OverheadVerifier.AttachVerificationToLanguageModel(redundancyLinkParams, verifier);
        }
    }
}
