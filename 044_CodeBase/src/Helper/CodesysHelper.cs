using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;

namespace CodeBase.Helper
{
    /// <summary>
    /// The host's compiler for a project.
    /// </summary>
    public static class CodesysHelper
    {
        /// <summary>Moves the project to the newest compiler the OEM allows.</summary>
        public static void UpdateCompiler(IProject project)
        {
            var compilerVersionManager = (ICompilerVersionManager5)ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ICompilerVersionManager>();
            compilerVersionManager.SetCompilerVersion(compilerVersionManager.AvailableCompilerVersionsOEMFilteredNotReplaced.Max());
        }
    }
}
