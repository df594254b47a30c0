using System;
using System.Globalization;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;

namespace Evsatro.Devices.Redundancy.Verifiers
{
    /// <summary>
    /// The other half of OverheadVerifier: the check itself, run once per attach.
    /// </summary>
    internal static partial class OverheadVerifier
    {
        /// <summary>
        /// The redundant M, I and Q (DVR and diagnostic) areas are what the redundancy link copies:
        /// their bytes must fit the redundancy variable's maximum size; the overhead of the copy is
        /// the fixed offset plus the overhead per byte, reported with the size used.
        /// </summary>
        static void VerifyOverhead(Guid applicationGuid, RedundancyLinkParameters redLink, IVerifier verifier)
        {
            if (!isFirstVerification)
                return;
            isFirstVerification = false;

            int size = redLink.RedundancyMMemoryLength + redLink.RedundancyIMemoryLength
                + redLink.RedundancyQMemoryLengthDvr + redLink.RedundancyQMemoryLengthDiag;
            int maximumSize = redLink.RedundancyVariableMaximumSize;
            Guid objectId = redLink.MetaObject.ObjectGuid;
            if (size > maximumSize)
            {
                verifier.NotifyError(objectId, string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_RedundancyVariablesExceeded, size, maximumSize));
                return;
            }

            decimal overhead = redLink.OffsetMaximumRedundancyOverhead + redLink.TByteMaximumRedundancyOverhead * size;
            verifier.NotifyInformation(objectId, string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_RedundancySizeUsed, size, maximumSize));
            verifier.NotifyInformation(objectId, string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_MaximumOverhead, overhead));
        }
    }
}
