/*
 * Binding that exposes one exportable boolean bound to device parameter 0x80000 and keeps
 * whichever meta object SetDeviceBinding last received.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules
{
    public class CommonProfibusModulesDpParametersBinding : IDeviceBinding
    {
        [ParameterBindAttribute(0x80000)]
        [Exportable]
        public bool SymbolicValues { get; set; }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
