using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs.Services
{
    public interface IAddProgramToProject
    {
        void Execute(string path, string name, IecLanguage iecLanguage);

        void Execute(string path, string name, IecLanguage iecLanguage, string comment);

        void Execute(string path, string name, string interfaceText, string implementText);
    }
}
