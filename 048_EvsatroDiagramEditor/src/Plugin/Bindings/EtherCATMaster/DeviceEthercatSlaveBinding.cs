/*
 * Binds a device, matched by its DeviceBind and ConnectorBind attributes, to one diagnostic
 * mapping variable. The constructor creates that variable accepting IEC_STRING only, and
 * DiagnosticVariable reads and writes its name. SetDeviceBinding stores the device's meta object
 * and passes the same object on to the variable.
 */
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor;
using System;

namespace Evsatro.DiagramEditor.Bindings.EtherCATMaster
{
    [DeviceBind("0000 0001", "")]
    [ConnectorBind("Common.Ethercat")]
    [ParametersListHeader(ParamListHeader)]
    public class DeviceEthercatSlaveBinding : IDeviceBinding, IDeviceIndexed
    {
        public DeviceEthercatSlaveBinding() : base()
        {
            this.DiagnosticMappingVariable = new MappingVariable(false /* Supports BOOL */ , false /* Supports BYTE */ , false /* Supports INT */ , false /* Supports WORD */ , false /* Supports DINT */ , false /* Supports DWORD */ , true /* Supports IEC_STRING */ , false /* Supports REAL */ );
        }
        public int Index { get; set; }
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Passed to the ParametersListHeader attribute on the class.
        /// </summary>
        public const long ParamListHeader = 10000L;
        public const string SlaveParameterBind = "SlaveParameterDataLocation";

        public string DiagnosticVariable
        {
            get
            {
                return this.DiagnosticMappingVariable.VariableName;
            }
            set
            {
                this.DiagnosticMappingVariable.VariableName = value;
            }
        }
        /// <summary>
        /// Bound to the SlaveParameterDataLocation parameter; the private setter leaves the
        /// instance made in the constructor as the only one.
        /// </summary>
        [ParameterBind(SlaveParameterBind)]
        [MappingVariableAccessProvider]
        public MappingVariable DiagnosticMappingVariable { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
            this.DiagnosticMappingVariable.SetMetaObject(metaObject);
        }
    }
}
