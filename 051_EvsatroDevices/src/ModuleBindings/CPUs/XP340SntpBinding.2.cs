/*
 * Reuses CommonSntpBinding unchanged, only tying it to the XP340 device and connector and marking
 * it exportable.
 */
namespace Evsatro.Devices.ModuleBindings.CPUs
{
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using Evsatro.Devices.ShapeControllers.CompactPlcs;

    /// <summary>
    /// nameof keeps this binding in step if XP340.DeviceIdentificationId is renamed.
    /// </summary>
    [DeviceBind(typeof(XP340), nameof(XP340.DeviceIdentificationId))]
    [ConnectorBind("Nexto.XP340")]
    [DeviceExportable("XP340_Sntp", true)]
    public class XP340SntpBinding : CommonSntpBinding
    {
    }
}
