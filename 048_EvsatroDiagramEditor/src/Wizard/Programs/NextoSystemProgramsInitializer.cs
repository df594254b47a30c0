/*
 * Adds the standard program tree to the programs builder when the target is a Nexto device, using
 * the NextoSystem set from the repository. Non-matching targets leave the builder unchanged. The
 * tree depends on redundancy: a primary CPU gets ActivePrg where others get UserPrg, and any
 * redundant setup also gets NonSkippedPrg.
 */
using _3S.ElreVia.Core.Device;
using CdsObjectsHelper.Pous;
using CodeBase.Enuns;
using CommunityToolkit.Diagnostics;
using NextoSet;
using NextoSystem;
using TargetWizard.Programs;
using TargetWizard.Programs.Services;

namespace Evsatro.DiagramEditor.Wizard.Programs
{
    internal class NextoSystemProgramsInitializer : INextoSystemProgramsInitializer
    {
        private readonly IIecLanguages iecLanguages;
        private readonly INextoSetRepository nextoSetRepo;
        private readonly ITargetWizardRedundancyInfo redundancyInfo;

        public NextoSystemProgramsInitializer(INextoSetRepository nextoSetRepo, IIecLanguages iecLanguages, ITargetWizardRedundancyInfo redundancyInfo)
        {
            Guard.IsNotNull(nextoSetRepo, nameof(nextoSetRepo));
            Guard.IsNotNull(iecLanguages, nameof(iecLanguages));
            Guard.IsNotNull(redundancyInfo, nameof(redundancyInfo));

            this.nextoSetRepo = nextoSetRepo;
            this.iecLanguages = iecLanguages;
            this.redundancyInfo = redundancyInfo;
        }

        /// <inheritdoc />
        public void Initialize(IDeviceIdentification targetIdentification, IProgramsBuilder builder)
        {
            // Only the NextoSystem set's target look decides; any other device returns without
            // adding programs.
            var isNextoTarget = nextoSetRepo.GetNextoSet<INextoSystemTag>().Looks.Target.IsDevice(targetIdentification);
            if (!isNextoTarget)
            {
                return;
            }

            var isRedundant = redundancyInfo.IsRedundant;
            // True only for PrimaryCpu, so both non-redundant targets and other redundancy roles
            // get UserPrg.
            var isRedundantPrimary = redundancyInfo.RedundancyInfo == RedundancyInfoEnum.PrimaryCpu;

            var stLanguages = iecLanguages.StLanguages;
            var languagesToStartPous = iecLanguages.LanguagesToStartPous;
            var languagesToCyclicPous = iecLanguages.LanguagesToCyclicPous;

            // MainPrg is added as the main group with the ST language set.
            IProgramGroupBuilder mainGroup = builder.AddMainGroup("MainPrg", stLanguages);
            // The builder returned for StartPrg is the one the remaining programs are added
            // through.
            IProgramGroupBuilder preMainGroup = mainGroup.AddChildProgram("MainPrg", "StartPrg", false, languagesToStartPous);
            preMainGroup.AddChildProgram("MainPrg", isRedundantPrimary ? "ActivePrg" : "UserPrg", false, languagesToCyclicPous);

            if (isRedundant)
            {
                // Added only when redundant, and with ST languages rather than the cyclic set.
                preMainGroup.AddChildProgram("MainPrg", "NonSkippedPrg", false, stLanguages);
            }
        }
    }
}
