using System;
using CodeBase;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using CodeUtil;
using CodeBase.Translation;
using CodeBase.Mappings;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Binds the top-level client or master node; TaskCycle and the diagnostic variable are stored
    /// under fixed parameter ids.
    /// </summary>
    public class BaseModbusBinding : IDeviceBinding, IDeviceDiagnostic
    {
        public IMetaObject MetaObject { get; private set; }

        #region Parameter

        /// <summary>
        /// Gets or sets the task cycle for model call.
        /// </summary>
        /// <value>The task cycle.</value>
        [ParameterBind(1L)]
        public Int32 TaskCycle { get; set; }

        /// <summary>
        /// Routes through DiagnosticMappingVariable, which the constructor creates, so it is not
        /// null.
        /// </summary>
        public string DiagnosticVariable // Required for PropertyGird
        {
            get { return this.DiagnosticMappingVariable.VariableName; }
            set { this.DiagnosticMappingVariable.VariableName = value; }
        }
        [MappingVariableAccessProvider]
        [ParameterBind(2147483670L)]
        public MappingVariable DiagnosticMappingVariable { get; private set; }

        #endregion

        #region Methods (2)

        // Public Methods (2) 


        /// <summary>
        /// Set all necessary member variables for the device binding
        /// </summary>
        /// <param name="metaObject">IMetaObject of device</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
            // The mapping variable needs the meta object before it can resolve or store its name.
            this.DiagnosticMappingVariable.SetMetaObject(metaObject);
        }

        public BaseModbusBinding()
        {
            this.DiagnosticMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
        }

        #endregion Methods
    }
}
