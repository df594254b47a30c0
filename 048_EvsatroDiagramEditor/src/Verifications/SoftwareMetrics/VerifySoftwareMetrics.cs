/*
 * Runs after code generation when the OEM features enable software metrics for the PLC. It asks
 * each injected strategy for its used count and limit and posts one message per strategy against
 * the PLC device: an error when the count exceeds the limit, otherwise information.
 */
using CdsObjectsHelper.Messages;
using CdsObjectsHelper.Objects;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;
using CommunityToolkit.Diagnostics;
using NextoSystem.LanguageModel.Actions;
using System.Collections.Generic;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies;
using Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Messages;

namespace Evsatro.DiagramEditor.Verifications.SoftwareMetrics
{
    internal class VerifySoftwareMetrics :
        IAfterGenerateCodeNextoSystemAction
    {
        private readonly IFinder finder;
        private readonly IMetricsMessager messager;
        private readonly IOemCommonFeatures oemCommonFeatures;
        /// <summary>
        /// Received as a read-only list and run in its order, giving one message per strategy.
        /// </summary>
        private readonly IEnumerable<ISoftwareMetricVerificationStrategy> verificationStrategies;
        public VerifySoftwareMetrics(
            IFinder finder,
            IMetricsMessager messager,
            IOemCommonFeatures oemCommonFeatures,
            IReadOnlyList<ISoftwareMetricVerificationStrategy> verificationStrategies)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(messager, nameof(messager));
            Guard.IsNotNull(oemCommonFeatures, nameof(oemCommonFeatures));
            Guard.IsNotNull(verificationStrategies, nameof(verificationStrategies));

            this.finder = finder;
            this.messager = messager;
            this.oemCommonFeatures = oemCommonFeatures;
            this.verificationStrategies = verificationStrategies;
        }

        public void Execute()
        {
            IDeviceIdentification deviceId = this.finder.PlcDeviceIdentification;
            bool enableVerifyMetrics = this.oemCommonFeatures.GetSoftwareMetricsEnable(deviceId);

            // With metrics disabled no strategy runs, so none of their counts are computed.
            if (!enableVerifyMetrics)
            {
                return;
            }

            foreach (var verifyStrategy in this.verificationStrategies)
            {
                VerifyMetricStrategy(verifyStrategy);
            }
        }

        internal void VerifyMetricStrategy(ISoftwareMetricVerificationStrategy verificationStrategy)
        {
            int maxCount = verificationStrategy.GetMaxCount();
            int usedCount = verificationStrategy.GetUsedCount();

            // Equal counts pass: a limit of 10 with 10 used gives information, and 11 used gives
            // an error.
            if (usedCount > maxCount)
            {
                // Arguments go as limit then used count here, but as used count then limit in the
                // information message, so each resource string must expect its own order.
                this.messager.Add(this.finder.PlcDeviceRef, Severity.Error, verificationStrategy.ErrorMessage, maxCount, usedCount);
            }
            else
            {
                this.messager.Add(this.finder.PlcDeviceRef, Severity.Information, verificationStrategy.InfoMessage, usedCount, maxCount);
            }
        }
    }
}
