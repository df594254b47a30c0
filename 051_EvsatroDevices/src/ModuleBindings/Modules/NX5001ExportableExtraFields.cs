/*
 * Two small wrappers expose extra export fields for a device. Each constructor obtains an
 * IExportableExtraParameters instance from the component manager's instance factory and registers
 * the integer fields it needs. Every other member passes straight through to that instance.
 * NX5001ExportExtraFields registers one more field than ExportExtraCommonFields, so the available
 * field names depend on which wrapper is used.
 */
using _3S.ElreVia.Core.Objects;
using ImportExport;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    public class NX5001ExportExtraFields : IDeviceExportableExtraData
    {
        private IExportableExtraParameters _extraParameters;

        public NX5001ExportExtraFields()
        {
            // Resolved by GUID through the ComponentManager singleton, once per wrapper in the
            // constructor; the rest of the class only forwards to this field.
            _extraParameters = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.CreateInstance<IExportableExtraParameters>(CodeBase.Guids.ImportExportGuids.ExportableExtraParametersGuid);
            // Both fields are registered as int with the same third argument, each paired with its
            // own number. The second field is what sets this wrapper apart from
            // ExportExtraCommonFields.
            _extraParameters.AddParameter("StartDiagAddressQ", typeof(int), 1, 0x80000002);
            _extraParameters.AddParameter("StartDiagSlavesAddressQ", typeof(int), 1, 0x80000005);
        }

        public string[] Names => _extraParameters.Names;

        public string this[string name]
        {
            get
            {
                return _extraParameters[name];
            }

            set
            {
                _extraParameters[name] = value;
            }
        }

        /// <summary>
        /// Forwards the meta object unchanged. Save and the indexer also forward, so all state
        /// lives in _extraParameters.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            _extraParameters.SetDeviceBinding(metaObject);
        }

        public void Save(bool commit)
        {
            _extraParameters.Save(commit);
        }
    }

    public class ExportExtraCommonFields : IDeviceExportableExtraData
    {
        private IExportableExtraParameters _extraParameters;

        public ExportExtraCommonFields()
        {
            _extraParameters = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.CreateInstance<IExportableExtraParameters>(CodeBase.Guids.ImportExportGuids.ExportableExtraParametersGuid);
            _extraParameters.AddParameter("StartDiagAddressQ", typeof(int), 1, 0x80000002);
        }

        public string[] Names => _extraParameters.Names;

        public string this[string name]
        {
            get
            {
                return _extraParameters[name];
            }

            set
            {
                _extraParameters[name] = value;
            }
        }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            _extraParameters.SetDeviceBinding(metaObject);
        }

        public void Save(bool commit)
        {
            _extraParameters.Save(commit);
        }
    }
}
