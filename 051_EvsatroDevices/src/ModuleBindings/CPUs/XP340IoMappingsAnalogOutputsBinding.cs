/*
 * Registers the XP340 analog-output mapping binding on the IO connector and tags it with its
 * list-header and point-address parameter IDs. All members come from
 * CommonIoMappingsAnalogOutputsBinding.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.Verifiers;
using DeviceBinding;
using System;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(XP340), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.IO)]
    [ParametersListHeader((UInt32)ParameterIdentification.IoMappingsAnalogOutputsListHeader)]
    [Point((UInt32)ParameterIdentification.IoMappingsAnalogOutputsPointAddress)]
    public class XP340IoMappingsAnalogOutputsBinding : CommonIoMappingsAnalogOutputsBinding
    {
    }
}
