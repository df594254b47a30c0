/*
 * Declares the NX6000 I/O mapping binding. Its behaviour comes from IOMappingAbstract, and its
 * attributes pick the device type, connector and mapping arguments.
 */
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434L, 16L)]
    [DeviceExportable("NX6000_Mappings", true)]
    public class NX6000MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Always false for this module.
        /// </summary>
        public bool IsDigital => false;
    }
}
