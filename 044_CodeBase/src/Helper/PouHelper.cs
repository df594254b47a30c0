using _3S.ElreVia.POUObject;
using CodeObject;

namespace CodeBase.Helper
{
    /// <summary>
    /// The POUs of the active application by name: whether one is there in a project, and the
    /// POU object of the primary project's (none when the application lacks it).
    /// </summary>
    public static class PouHelper
    {
        public static bool ExistsPou(int projectHandle, string pouName) => Finder.GetActiveApplication(projectHandle).ExistsPouFrom(pouName);

        public static IPOUObject GetPOUObject(string pouName) => Finder.GetActiveApplication().GetPouFrom(pouName)?.To<IPOUObject>();
    }
}
