/*
 * Holds the XP325's analog-output type settings for its IO connector, one property per channel,
 * each tied to a device parameter ID by its attribute. The class has no logic beyond keeping the
 * meta object passed to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using System;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP325), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    public class XP325IoAnalogOutputsBinding : IDeviceBinding
    {
        /// <summary>
        /// Four channels times one property each gives the four OutputTypeAO properties below.
        /// </summary>
        public const int ChannelsCount = 4;
        public const int PropertiesPerChannel = 1;

        private const int TypeOffset = 0;

        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogOutputsTypeChannel0)]
        public OutputTypeEnumNextoXpress OutputTypeAO00 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogOutputsTypeChannel1)]
        public OutputTypeEnumNextoXpress OutputTypeAO01 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogOutputsTypeChannel2)]
        public OutputTypeEnumNextoXpress OutputTypeAO02 { get; set; }

        [ParameterBind((UInt32)ParameterIdentification.IoAnalogOutputsTypeChannel3)]
        public OutputTypeEnumNextoXpress OutputTypeAO03 { get; set; }

        /// <summary>
        /// Stays null until SetDeviceBinding runs, and can only be changed through that method.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
