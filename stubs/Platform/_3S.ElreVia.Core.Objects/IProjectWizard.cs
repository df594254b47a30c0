// Stand-in for the host platform: a wizard that creates a new project in the given folder.
using _3S.ElreVia.Core;

namespace _3S.ElreVia.Core.Objects
{
    public interface IProjectWizard
    {
        IProject Execute(string stProjectName, string stProjectLocation);
    }
}
