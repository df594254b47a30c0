using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using CodeBase.Gvl;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.SystemExtentions
{
    /// <summary>What the diagram editor reads of a project by its handle.</summary>
    internal static class ProjectHandleExtensions
    {
        /// <summary>The project's PLC device, read only; null unless it is a Nexto controller.</summary>
        public static IDeviceObject GetNextoPlcDevice(this int projectHandle)
        {
            return CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
        }

        /// <summary>The project's global variable list of the name; null when it has none.</summary>
        public static IGVLObject GetGvl(this int projectHandle, string name)
        {
            return GvlHelper.GetGvl(projectHandle, name);
        }
    }
}
