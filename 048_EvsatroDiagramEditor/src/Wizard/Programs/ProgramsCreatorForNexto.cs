/*
 * Creates the programs named by the Nexto initializer. MainPrg goes to "SystemPOUs", with its
 * declaration and implementation from IResolveMainPrgCode. StartPrg, UserPrg, NonSkippedPrg and
 * ActivePrg go to "UserPOUs" in the requested language, each with an OEM comment. Any other name
 * is left to other creators.
 */
using System.Collections.Generic;
using CdsObjectsHelper.Pous;
using CommunityToolkit.Diagnostics;
using TargetWizard.Programs;
using TargetWizard.Programs.Services;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor.Wizard.Programs.Services;

namespace Evsatro.DiagramEditor.Wizard.Programs
{
    internal class ProgramsCreatorForNexto : IProgramsCreator
    {
        private readonly IAddProgramToProject addProgram;
        private readonly IOemCommonFeatures oem;
        private readonly IResolveMainPrgCode resolveMainPrgCode;

        /// <summary>
        /// Maps each user program name to the OEM string key of its comment; a name absent here is
        /// not created.
        /// </summary>
        private readonly Dictionary<string, string> commentKeysByProgramName = new Dictionary<string, string>
        {
            { "StartPrg", "StartPrgComment" },
            { "UserPrg", "UserPrgComment" },
            { "NonSkippedPrg", "NonSkippedPrgComment" },
            { "ActivePrg", "ActivePrgComment" }
        };

        public ProgramsCreatorForNexto(IAddProgramToProject addProgram, IOemCommonFeatures oem, IResolveMainPrgCode resolveMainPrgCode)
        {
            Guard.IsNotNull(addProgram, nameof(addProgram));
            Guard.IsNotNull(oem, nameof(oem));
            Guard.IsNotNull(resolveMainPrgCode, nameof(resolveMainPrgCode));

            this.addProgram = addProgram;
            this.oem = oem;
            this.resolveMainPrgCode = resolveMainPrgCode;
        }

        public bool CreateProgram(string programName, IecLanguage iecLanguage)
        {
            if (programName == "MainPrg")
            {
                // The requested language is ignored for MainPrg, because its code comes fully
                // formed from the resolver.
                var (comment, implementation) = resolveMainPrgCode.Execute();
                addProgram.Execute("SystemPOUs", "MainPrg", comment, implementation);
                return true;
            }

            if (commentKeysByProgramName.TryGetValue(programName, out var commentOemKey))
            {
                var comment = oem.GetString(commentOemKey);
                addProgram.Execute("UserPOUs", programName, iecLanguage, comment);
                return true;
            }

            // False signals that this creator did not handle the name.
            return false;
        }
    }
}
