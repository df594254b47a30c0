// Stand-in for the host platform: the device object's check of a name given to it.
using System.Text.RegularExpressions;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject
    {
        public bool CheckName(string stName)
        {
            return stName != null && Regex.IsMatch(stName, "^[A-Za-z_][A-Za-z0-9_]*$") && !stName.Contains("__");
        }
    }
}
