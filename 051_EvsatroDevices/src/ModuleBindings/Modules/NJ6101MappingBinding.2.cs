/*
 * Binds the NJ6101 I/O mappings on the Nexto.CYTATRO connector for export as "NJ6101_Mappings",
 * inheriting mapping behaviour from IOMappingAbstract and reporting to the simulator that the
 * module is not digital.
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
    [DeviceBind(typeof(NJ6101), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002, 0x01000005)]
    [DeviceExportable("NJ6101_Mappings", true)]
    public class NJ6101MappingBinding : IOMappingAbstract, IIoSimulator
    {
        #region Properties

        /// <summary>
        /// Fixed at false, so simulated values for this module are handled as non-digital.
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
