/*
 * Decides which devices the library browser offers for a target. IsMatch must run first: it stores
 * the target identification that Filter then reads. Filter shows an NX4010 only for one target ID.
 * It hides NX2025 and NX1006 for two other IDs and lets every other device through.
 */
using DevicesShapeControllers.DevicesBase;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using Evsatro.DiagramEditor.DevicesConstraints;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("E68154C6-9963-4F3C-8AF4-820D2AE66699")]
    public class LibraryBrowserFilterDevice : ILibraryBrowserFilterDevice
    {
        private IDeviceIdentification TargetIdentification { get; set; }

        public bool IsMatch(IDeviceIdentification targetIdentification)
        {
            TargetIdentification = targetIdentification;

            return AP.NextoNX.Looks.Target.IsDevice(targetIdentification);
        }

        public bool Filter(IDeviceBase deviceBase)
        {
            if (deviceBase is NX4010)
            {
                return TargetIdentification.Id == "1026 A030";
            }

            if (deviceBase is NX2025 || deviceBase is NX1006)
            {
                return TargetIdentification.Id != "160E A100" && TargetIdentification.Id != "160E A101";
            }

            return true;
        }
    }
}
