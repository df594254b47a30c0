/*
 * Produces the MainPrg declaration text and implementation. The declaration joins the OEM
 * "MainPrgComment" string and the product's MainPrg interface with a newline. The implementation
 * comes from the first provider that matches the PLC device identification, with the current
 * redundancy info passed in. When no provider matches, a fixed implementation is used, with a
 * separate variant for redundant CPUs.
 */
using System.Collections.Generic;
using System.Linq;
using CodeBase.Enuns;
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Objects;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Wizard.Programs.Services
{
    internal class ResolveMainPrgCode : IResolveMainPrgCode
    {
        private readonly IFinder finder;
        private readonly IOemCommonFeatures oem;
        private readonly ITargetWizardRedundancyInfo targetWizardRedundancyInfo;
        /// <summary>
        /// Order matters: the first matching provider wins, and later providers are not consulted.
        /// </summary>
        private readonly IReadOnlyList<IMainPrgImplementationProvider> mainPrgImplementationProviders;

        public ResolveMainPrgCode(IFinder finder, IOemCommonFeatures oem, ITargetWizardRedundancyInfo targetWizardRedundancyInfo, IReadOnlyList<IMainPrgImplementationProvider> mainPrgImplementationProviders)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(oem, nameof(oem));
            Guard.IsNotNull(targetWizardRedundancyInfo, nameof(targetWizardRedundancyInfo));
            Guard.IsNotNull(mainPrgImplementationProviders, nameof(mainPrgImplementationProviders));

            this.finder = finder;
            this.oem = oem;
            this.targetWizardRedundancyInfo = targetWizardRedundancyInfo;
            this.mainPrgImplementationProviders = mainPrgImplementationProviders;
        }

        public (string Declaration, string Implementation) Execute()
        {
            // The OEM comment comes first and the interface second. This combined text is returned
            // in the Declaration slot of the tuple.
            var comment = string.Join("\n",
                oem.GetString("MainPrgComment"),
                ProductInformationInfo.MainPrgInterface);

            var implementation = GetImplementationText();
            return (comment, implementation);
        }

        private string GetImplementationText()
        {
            var redundancyInfo = targetWizardRedundancyInfo.RedundancyInfo;
            var targetIdentification = finder.PlcDeviceIdentification;

            foreach (var provider in mainPrgImplementationProviders)
            {
                if (provider.Match(targetIdentification))
                {
                    // The provider receives the redundancy role, not just whether the target is
                    // redundant.
                    return provider.GetImplementation(redundancyInfo);
                }
            }

            // Reached only when no provider matched; the choice then depends only on IsRedundant.
            if (!targetWizardRedundancyInfo.IsRedundant)
            {
                return ProductInformationInfo.MainPrgImplementation;
            }

            return ProductInformationInfo.MainPrgImplementationCpuRedundancy;
        }
    }
}
