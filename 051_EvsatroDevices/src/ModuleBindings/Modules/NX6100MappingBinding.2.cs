/*
 * Declares the NX6100 I/O mapping binding. Its behaviour comes from IOMappingAbstract, and it
 * differs from the NX6000 one only in its device type and IOMappingBind arguments.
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
    [DeviceBind(typeof(NX6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218L, 4L)]
    [DeviceExportable("NX6100_Mappings", true)]
    public class NX6100MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool IsDigital => false;
    }
}
