// Stand-in for the host platform: a located address that names a device parameter, and the path of its device. As
// the parameter helper stand-in, it takes an address for a parameter's where it is located ("%..."); no file says
// how such an address names its device, so no device path is known.
namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public class ParamLoc
    {
        private ParamLoc()
        {
        }

        /// <summary>The location the text names, or null where it names none.</summary>
        public static ParamLoc Parse(string stVariable)
        {
            return new ParamHelper().IsParamLoc(stVariable) ? new ParamLoc() : null;
        }

        /// <summary>The path of the parameter's device, or null where it is not known.</summary>
        public DPath DevicePath => null;
    }

    /// <summary>The path of a device in the project, its names joined by dots.</summary>
    public class DPath
    {
    }
}
