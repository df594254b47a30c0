// Stand-in for the host platform: saving a project tells the ProjectSaving listeners first (the
// in-memory projects need nothing written).
namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ProjectSavingEventHandler ProjectSaving;

        public void SaveProject(int nProjectHandle)
        {
            ProjectSaving?.Invoke(this, new ProjectSavingEventArgs(nProjectHandle));
        }
    }
}
