using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Binding for XP300 general parameters
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.XP300")]
    [DeviceExportable("XP300_GeneralParameters", true)]
    public class XP300GeneralParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Gets or sets whether the application is started after a watchdog.
        /// </summary>
        [ParameterBind(0x80000040U)]
        [Exportable]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }

        //Gets the CoDeSys object to which the binding belongs
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the CoDeSys object to which the binding belongs.
        /// </summary>
        /// <param name="metaObject">The CoDeSys object to which the binding belongs.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // Stores the owning object; the binding does not read it here.
            MetaObject = metaObject;
        }
    }
}
