/*
 * Holds a device's serial-port settings as plain auto-properties, each tagged with a ParameterBind
 * identifier that ties it to a device parameter and with Exportable. SetDeviceBinding records the
 * meta object that the binding is attached to.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    public class CommonComBinding : IDeviceBinding
    {
        [ParameterBind(0x01)]
        [Exportable]
        public SerialTypeEnum SerialType { get; set; }

        [ParameterBind(0x02)]
        [Exportable]
        public int BaudRate { get; set; }

        [ParameterBind(0x03)]
        [Exportable]
        public ParityEnum Parity { get; set; }

        [ParameterBind(0x04)]
        [Exportable]
        public int DataBits { get; set; }

        [ParameterBind(0x05)]
        [Exportable]
        public StopBitsEnum StopBits { get; set; }

        [ParameterBind(0x07)]
        [Exportable]
        public SerialModeEnum SerialMode { get; set; }

        [ParameterBind(0x09)]
        [Exportable]
        public UartRxThresholdEnum UartRxThreshold { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding runs, and the private setter makes that method the
        /// only writer.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Overwrites any earlier meta object, and a null argument is stored as given.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
