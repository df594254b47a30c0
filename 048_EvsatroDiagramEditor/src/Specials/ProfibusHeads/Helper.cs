/*
 * Returns true only when a non-null device identification's Id equals one fixed string exactly
 * (ordinal, case-sensitive); a null identification or any other Id yields false.
 */
using _3S.ElreVia.Core.Device;

namespace Evsatro.DiagramEditor.Specials.ProfibusHeads
{
    public static class Helper
    {
        public static bool IsProfibusHeadTarget(IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification == null)
            {
                return false;
            }
            if(deviceIdentification.Id == "160E A110")
            {
                return true;
            }
            return false;
        }
    }
}
