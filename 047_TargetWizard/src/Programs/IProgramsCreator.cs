using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    /// <summary>
    /// A plug-in's own way to create a program; true when it did.
    /// </summary>
    public interface IProgramsCreator
    {
        bool CreateProgram(string programName, IecLanguage iecLanguage);
    }
}
