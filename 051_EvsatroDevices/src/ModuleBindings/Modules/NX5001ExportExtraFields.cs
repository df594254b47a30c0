namespace Evsatro.Devices.ModuleBindings.Modules
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using CodeBase.Guids;
    using ImportExport;
    using ImportExport.Attributes;

    /// <summary>
    /// The NX5001 export extra fields class.
    /// </summary>
    public class NX5001ExportExtraFields : IDeviceExportableExtraData
    {
        /// <summary>
        /// The export machinery reads and writes the parameters registered below through this
        /// instance.
        /// </summary>
        private IExportableExtraParameters _extraParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5001ExportExtraFields"/> class.
        /// </summary>
        public NX5001ExportExtraFields()
        {
            // The parameter store comes from the component manager's factory, so it is not created
            // with new and its type is resolved by that GUID.
            this._extraParameters = ComponentManager.Singleton.InstanceFactory.CreateInstance<IExportableExtraParameters>(
                ImportExportGuids.ExportableExtraParametersGuid, null);
            // Registers one int parameter under this name, bound to parameter id 0x80000002. Other
            // code refers to the value by this exact string, so renaming it changes what the extra
            // data is called.
            this._extraParameters.AddParameter("StartDiagAddressQ", typeof(int), 1, 0x80000002L);
            // A second int parameter bound to 0x80000005. The common fields class registers only
            // the first one, and this one is what sets this module's extra data apart.
            this._extraParameters.AddParameter("StartDiagSlavesAddressQ", typeof(int), 1, 0x80000005L);
        }

        /// <summary>
        /// Gets the extra data names.
        /// </summary>
        public string[] Names
        {
            get
            {
                // The names are the ones registered in the constructor, in the order they were
                // added.
                return this._extraParameters.Names;
            }
        }

        /// <summary>
        /// Indexer to get and set extra data.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Extra data.</returns>
        public string this[string name]
        {
            get
            {
                // Reads and writes go straight to the parameter store as strings, with no
                // conversion or checking done here.
                return this._extraParameters[name];
            }

            set
            {
                this._extraParameters[name] = value;
            }
        }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The meta object of the device.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The store has to be bound to a device before Save has a device to write to.
            this._extraParameters.SetDeviceBinding(metaObject);
        }

        /// <summary>
        /// Save this instance to the device.
        /// </summary>
        /// <param name="commit">true to commit changes immediately.</param>
        public void Save(bool commit)
        {
            // With commit false the changes are handed to the store without being committed right
            // away.
            this._extraParameters.Save(commit);
        }
    }

    /// <summary>
    /// The export extra common fields.
    /// </summary>
    public class ExportExtraCommonFields : IDeviceExportableExtraData
    {
        /// <summary>
        /// Same layout as the NX5001 extra fields, used by modules that only carry the one
        /// diagnostic address.
        /// </summary>
        private IExportableExtraParameters _extraParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportExtraCommonFields"/> class.
        /// </summary>
        public ExportExtraCommonFields()
        {
            this._extraParameters = ComponentManager.Singleton.InstanceFactory.CreateInstance<IExportableExtraParameters>(
                ImportExportGuids.ExportableExtraParametersGuid, null);
            // Same name and id as in the NX5001 extra fields, so this value lines up across the
            // modules that use either class.
            this._extraParameters.AddParameter("StartDiagAddressQ", typeof(int), 1, 0x80000002L);
        }

        /// <summary>
        /// Gets the extra data names.
        /// </summary>
        public string[] Names
        {
            get
            {
                return this._extraParameters.Names;
            }
        }

        /// <summary>
        /// Indexer to get and set extra data.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Extra data.</returns>
        public string this[string name]
        {
            get
            {
                return this._extraParameters[name];
            }

            set
            {
                this._extraParameters[name] = value;
            }
        }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The meta object of the device.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this._extraParameters.SetDeviceBinding(metaObject);
        }

        /// <summary>
        /// Save this instance to the device.
        /// </summary>
        /// <param name="commit">true to commit changes immediately.</param>
        public void Save(bool commit)
        {
            this._extraParameters.Save(commit);
        }
    }
}
