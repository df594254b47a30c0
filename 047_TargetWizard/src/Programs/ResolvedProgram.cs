using CdsObjectsHelper.Pous;

namespace TargetWizard.Programs
{
    public class ResolvedProgram
    {
        public ResolvedProgram(string name, IecLanguage iecLanguage)
        {
            Name = name;
            IecLanguage = iecLanguage;
        }

        public string Name { get; }

        public IecLanguage IecLanguage { get; }
    }
}
