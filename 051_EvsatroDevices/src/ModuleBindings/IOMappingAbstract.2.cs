using System;
using System.Linq;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Verifiers;

namespace Evsatro.Devices.ModuleBindings
{
    /// <summary>
    /// Performs an abstraction of a general Mapping all the Mapping Bind have
    /// </summary>
    public abstract class IOMappingAbstract : CodeBase.DeviceBinding.IDeviceBinding, CodeBase.DeviceBinding.IIOMappingData
    {
        /// <summary>
        /// States if the Mapping Channel Name had been verified
        /// </summary>
        public bool IsChannelValidated { get; set; }

        /// <summary>
        /// Delimiter that can be separete the IndexOffset field
        /// </summary>
        public char IndexOffsetDelimiter { get { return _indexOffsetDelimiter; } }

        /// <summary>
        /// Gets or Sets the Mapping IndexOffset of the Mapping object
        /// </summary>
        [IOMappingIndexOffsetVerifier]
        [ExportableAttribute]
        public string IndexOffset { get; set; }

        /// <summary>
        /// Gets or Sets the Mapping Variable of the Mapping object
        /// </summary>
        [IOMappingVariableVerifier]
        [ExportableAttribute]
        public string Variable { get; set; }

        /// <summary>
        /// Gets or Sets the Mapping of the Mapping object
        /// </summary>
        private string _createVariable = string.Empty;
        [IOMappingCreateVariableVerifier]
        [ExportableAttribute]
        public string Mapping
        {
            get
            {
                return _createVariable;
            }

            set
            {
                // "new" and "existent" are normalised to their canonical case in any letter case;
                // any other text is stored unchanged.
                if (value.Equals("New", StringComparison.OrdinalIgnoreCase))
                {
                    _createVariable = "New";
                }
                else if (value.Equals("Existent", StringComparison.OrdinalIgnoreCase))
                {
                    _createVariable = "Existent";
                }
                else
                {
                    // A null value throws here, because Equals is called on it.
                    _createVariable = value;
                }
            }
        }

        /// <summary>
        /// States if the Variable is to be created
        /// </summary>
        public bool IsCreateVariable
        {
            // Every Mapping value except "Existent", including the empty default, means the
            // variable is to be created.
            get
            {
                if (Mapping.Equals("Existent", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            set
            {
                if (value)
                {
                    Mapping = "New";
                }
                else
                {
                    Mapping = "Existent";
                }
            }
        }

        /// <summary>
        /// Gets or Sets the Channel of the Mapping object
        /// </summary>
        private string _channel = string.Empty;
        [IOMappingChannelVerifier]
        [ExportableAttribute]
        public string Channel
        {
            get
            {
                return _channel;
            }

            set
            {
                // Any change, even to the same value, clears the validated flag.
                _channel = value;
                IsChannelValidated = false;
            }
        }

        /// <summary>
        /// Gets or Sets the Address of the Mapping object
        /// </summary>
        [IOMappingAddressVerifier]
        [ExportableAttribute]
        public string Address { get; set; }

        /// <summary>
        /// Gets or Sets the Type of the Mapping object
        /// </summary>
        [IOMappingTypeVerifier]
        [ExportableAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets the Unit of the Mapping object
        /// </summary>
        [ExportableAttribute]
        public string Unit { get; set; }

        /// <summary>
        /// Gets or Sets the Description of the Mapping object
        /// </summary>
        [ExportableAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Gets the currently binded MetaObject, may return null.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }

        /// <summary>
        /// Gets or sets the variable from device description. (Unic for system)
        /// </summary>
        public string TypeFromDevDesc { get; set; }

        /// <summary>
        /// the delimeter to be used when in <see cref="IndexOffset"/> is with a complex data
        /// </summary>
        private char _indexOffsetDelimiter = '.';

        /// <summary>
        /// Sets the MetaObject instance.
        /// </summary>
        /// <param name="metaObject">The metaObject binded</param>
        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            // Binding a device only stores the reference; verifiers resolve the data element from
            // it each time they run.
            MetaObject = metaObject;
        }
    }
}
