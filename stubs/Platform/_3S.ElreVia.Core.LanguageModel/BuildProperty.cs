// Stand-in for the host platform: the build property of an object (what the build leaves out,
// links always or compiles with defines).
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{24568a24-c491-472c-a21f-ee5d33859fab}")]
    public class BuildProperty : IBuildProperty3
    {
        public bool ExcludeFromBuild { get; set; }

        public bool ExcludeFromBuildLocal
        {
            get { return ExcludeFromBuild; }
            set { ExcludeFromBuild = value; }
        }

        public bool External { get; set; }

        public bool EnableSystemCall { get; set; }

        public bool LinkAlways { get; set; }

        public string CompilerDefines { get; set; }
    }
}
