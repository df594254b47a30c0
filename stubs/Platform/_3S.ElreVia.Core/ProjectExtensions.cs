// Stand-in for the host platform: the project member that 051's bindings call to mark the project
// as changed. It stands beside IProject (the parts' and tests' own projects implement IProject and
// need not change): the host's project is marked dirty; another project is left as it is.
namespace _3S.ElreVia.Core
{
    public static class ProjectExtensions
    {
        public static void SetDirty(this IProject project)
        {
            if (project is Project hostProject)
            {
                hostProject.Dirty = true;
            }
        }
    }
}
