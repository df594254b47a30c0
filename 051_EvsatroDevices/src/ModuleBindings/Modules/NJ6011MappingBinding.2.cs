/*
 * Binds the NJ6011 I/O mappings on the Nexto.CYTATRO connector for export as "NJ6011_Mappings",
 * with mapping behaviour inherited from IOMappingAbstract and a non-digital report to the I/O
 * simulator.
 */
using Core = _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using System.Diagnostics.CodeAnalysis;
using System;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NJ6011), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x02000002, 0x10)]
    [DeviceExportable("NJ6011_Mappings", true)]
    public class NJ6011MappingBinding : IOMappingAbstract, IIoSimulator
    {

        #region Properties

        /// <summary>
        /// Always false, so the simulator treats these mapped values as non-digital.
        /// </summary>
        public Boolean IsDigital
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
