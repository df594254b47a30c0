/*
 * Library browser category filter for targets that pass the device check. IsMatch remembers the
 * matched target, and Filter accepts a fixed set of categories plus two more that are allowed only
 * for one target id.
 */
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("4DDD7CFB-444B-4714-9ACD-9BA4C0B99E51")]
    public class LibraryBrowserFilterCategory : ILibraryBrowserFilterCategory
    {
        _3S.ElreVia.Core.Device.IDeviceIdentification TargetIdentification { get; set; }

        public bool Filter(int category)
        {
            switch (category)
            {
                case -1:
                case 41100:
                case 41200:
                case 44000:
                case 48000:
                case 49000:
                    return true;
                case 49100:
                case 49200:
                    // Relies on IsMatch having run first, since TargetIdentification is set only
                    // there.
                    return TargetIdentification.Id == "1026 A030";
                default: return false;
            }
        }

        public bool IsMatch(_3S.ElreVia.Core.Device.IDeviceIdentification targetIdentification)
        {
            if (AP.NextoNX.Looks.Target.IsDevice(targetIdentification))
            {
                TargetIdentification = targetIdentification;
                return true;
            }
            return false;
        }
    }
}
