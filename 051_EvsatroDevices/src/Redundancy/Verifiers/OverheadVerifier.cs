/*
 * Defers the overhead check until the next late language model is added.
 * AttachVerificationToLanguageModel stores the link and verifier in static fields, sets
 * isFirstVerification and subscribes to AddLateLanguageModel. The handler runs VerifyOverhead for
 * the event's application and then unsubscribes, so each attach produces one check.
 */
using System;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Redundancy;

namespace Evsatro.Devices.Redundancy.Verifiers
{
    /// <summary>
    /// Class handles verifying redundant M memory layout against the overhead limit.
    /// </summary>
    internal static partial class OverheadVerifier
    {
        /// <summary>
        /// Static state shared by all callers; a later attach overwrites the stored link and
        /// verifier.
        /// </summary>
        private static bool isFirstVerification;
        private static RedundancyLinkParameters redundancyLink;
        private static IVerifier verifier;

        public static void AttachVerificationToLanguageModel(RedundancyLinkParameters redLink, IVerifier verifierObj)
        {
            redundancyLink = redLink;
            verifier = verifierObj;
            isFirstVerification = true;
            AttachLanguageModelEvent();
        }

        static void OnAddLateLanguageModel(Object sender, AddLanguageModelEventArgs e)
        {
            VerifyOverhead(e.ApplicationGuid, redundancyLink, verifier);
            DettachLanguageModelEvent();
        }

        static void AttachLanguageModelEvent()
        {
            AP.Deps.EventMgr.AddLateLanguageModel += new AddLanguageModelEventHandler(OnAddLateLanguageModel);
        }

        static void DettachLanguageModelEvent()
        {
            // Removal with a new delegate instance works because delegates to the same static
            // method compare equal.
            AP.Deps.EventMgr.AddLateLanguageModel -= new AddLanguageModelEventHandler(OnAddLateLanguageModel);
        }
 
    }
}
