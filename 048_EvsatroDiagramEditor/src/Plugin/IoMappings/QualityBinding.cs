/*
 * Defines a device binding for a quality variable, bound to a numeric parameter id, plus the
 * DeviceMatch rule that both this binding and MappingBinding use to pick devices. A device matches
 * when its identification id is in the IIoModulesList system instance. Its connector is looked up
 * by a fixed connector name through ConnectorBindAttribute.
 */
using System;

using CodeBase.Mappings;
using CodeBase.Mappings.DataAccess;
using CodeBase.Mappings.Verifiers;
using CodeBase.DeviceBinding;

using _3S.ElreVia.Core.Objects;

using Evsatro.DiagramEditor.Plugin.Interface.IoMappings;

using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.IoMappings;

namespace Evsatro.DiagramEditor.Plugin.IoMappings
{
    [DeviceMatch(typeof(DeviceMatch))]
    [EverythingOrNothing]
    class QualityBinding : IDeviceBinding
    {
        public QualityBinding()
        {
            QualityMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
        }

        [ParameterBind(2147487999L)]
        [MappingVariableAccessProvider]
        public MappingVariable QualityMappingVariable { get; private set; }
        
        [MappingVariableNameVerifier("QualityMappingVariable")]
        public string QualityVariableName
        {
            get { return this.QualityMappingVariable.VariableName; }
            set { this.QualityMappingVariable.VariableName = value; }
        }
        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            QualityMappingVariable.SetMetaObject(metaObject);
            MetaObject = metaObject;
        }

        #endregion
    }

    class DeviceMatch : IDeviceMatch
    {
        #region IDeviceMatch Members

        static readonly ConnectorBindAttribute connectorBind = new ConnectorBindAttribute("Nexto.CYTATRO");
        /// <summary>
        /// Lazy defers resolving the system instance until the first IsMatch call, and the static
        /// field shares that one lookup across every DeviceMatch.
        /// </summary>
        static readonly Lazy<IIoModulesList> ioModulesList = new Lazy<IIoModulesList>(() => ComponentManager.Singleton.GetSystemInstance<IIoModulesList>());

        public _3S.ElreVia.DeviceObject.IConnector FindConnector(_3S.ElreVia.DeviceObject.IConnectorCollection connectorCollection)
        {
            return connectorBind.FindConnector(connectorCollection);
        }

        public bool IsMatch(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            // A device is matched by its identification id alone, so an id that is missing from
            // the list excludes the device.
            return ioModulesList.Value.Contains(deviceIdentification.Id);
        }

        #endregion
    }
}
