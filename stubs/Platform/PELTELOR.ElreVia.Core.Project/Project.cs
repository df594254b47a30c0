// Stand-in for the host platform: an open project (its handle, name and file). It stands in the
// namespace PELTELOR.ElreVia.Core.Project, which the visualisation parts import.

namespace PELTELOR.ElreVia.Core.Project
{
    public class Project : IProject
    {
        public Project(int nHandle, string stName)
        {
            Handle = nHandle;
            Name = stName;
        }

        /// <summary>A project from its file: its name is the file name without extension.</summary>
        public Project(int nHandle, string stPath, bool bLibrary)
            : this(nHandle, System.IO.Path.GetFileNameWithoutExtension(stPath))
        {
            Path = stPath;
            Library = bLibrary;
        }

        public int Handle { get; }
        public string Name { get; }
        public string Path { get; }
        public bool Library { get; }
        public string Id => Path == null ? Name : System.IO.Path.GetFileNameWithoutExtension(Path);

        /// <summary>The path is the one the project was opened from; it does not move.</summary>
        public event ProjectChangedEventHandler PathChanged { add { } remove { } }

        public System.Guid ActiveApplication { get; set; }
    }
}
