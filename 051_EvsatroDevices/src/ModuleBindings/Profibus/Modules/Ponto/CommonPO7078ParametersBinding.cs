/*
 * Exposes two exportable enum settings, expansion cable type and connection module, each bound to
 * the Value of its own device parameter with IgnoreWhenNonExistent set.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto
{
    public class CommonPO7078ParametersBinding : IDeviceBinding
    {
        [ParameterBind(0x8500007A, "Value", IgnoreWhenNonExistent = true)]
        [Exportable]
        public ExpansionCableTypeEnum ExpansionCableType { get; set; }

        [ParameterBind(0x8500007B, "Value", IgnoreWhenNonExistent = true)]
        [Exportable]
        public ConnectionModuleEnum ConnectionModule { get; set; }

        public IMetaObject MetaObject { get; private set; }
        public void SetDeviceBinding(IMetaObject metaObject) { MetaObject = metaObject; }
    }
}
