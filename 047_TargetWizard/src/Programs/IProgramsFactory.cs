/*
 * Declares how program definitions are built: single programs with their allowed IEC languages and
 * optional children, groups of programs, and builders for groups and for the whole program set.
 */
using TargetWizard;
using CdsObjectsHelper.Pous;
using System.Collections.Generic;

namespace TargetWizard.Programs
{
    public interface IProgramsFactory
    {
        IProgram CreateProgram(string name, bool isOptional, IEnumerable<IecLanguage> iecLanguages, IEnumerable<IProgram>? childrenPrograms = null);
        IProgramGroup CreateProgramGroup(string description, IEnumerable<IProgram> programs, string information = "");
        IProgramGroupBuilder CreateProgramGroupBuilder(string description, string information = "");
        IProgramsBuilder CreateProgramsBuilder();
    }
}
