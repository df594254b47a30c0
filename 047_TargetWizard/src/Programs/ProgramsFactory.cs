/*
 * Creates the concrete program types behind their interfaces; builders it creates receive this
 * same factory, so the programs and groups they produce come from it too.
 */
using System.Collections.Generic;

using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    class ProgramsFactory : IProgramsFactory
    {
        /// <summary>
        /// childrenPrograms defaults to null, which Program turns into an empty list.
        /// </summary>
        public IProgram CreateProgram(string name, bool isOptional, IEnumerable<IecLanguage> iecLanguages, IEnumerable<IProgram> childrenPrograms = null)
        {
            return new Program(name, isOptional, iecLanguages, childrenPrograms);
        }

        public IProgramGroup CreateProgramGroup(string description, IEnumerable<IProgram> programs, string information = "")
        {
            return new ProgramGroup(description, programs, information);
        }


        public IProgramGroupBuilder CreateProgramGroupBuilder(string description, string information = "")
        {
            return new ProgramGroupBuilder(description, information, this);
        }

        public IProgramsBuilder CreateProgramsBuilder()
        {
            return new ProgramsBuilder(this);
        }
    }
}
