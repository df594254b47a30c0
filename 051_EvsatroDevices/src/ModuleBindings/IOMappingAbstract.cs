/*
 * Holds the editable fields of one I/O mapping row as bindable properties, each checked by its
 * verifier attribute. Mapping and IsCreateVariable are two views of one stored string. Changing
 * Channel resets IsChannelValidated. SetDeviceBinding supplies the MetaObject that the verifiers
 * use to find the matching data element.
 */
namespace Evsatro.Devices.ModuleBindings
{
    using System;

    using _3S.ElreVia.Core.Objects;

    using Evsatro.Devices.DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Verifiers;

    public abstract class IOMappingAbstract : IDeviceBinding, IIOMappingData
    {
        private string _createVariable = string.Empty;
        private string _channel = string.Empty;
        /// <summary>
        /// Fixed at '.', with no setter.
        /// </summary>
        private char _indexOffsetDelimiter = '.';

        public bool IsChannelValidated { get; set; }

        public char IndexOffsetDelimiter
        {
            get
            {
                return _indexOffsetDelimiter;
            }
        }

        [IOMappingIndexOffsetVerifier]
        public string IndexOffset { get; set; }

        [IOMappingVariableVerifier]
        public string Variable { get; set; }

        /// <summary>
        /// Any casing of "new" or "existent" is stored in the canonical forms "New" and "Existent",
        /// which IOMappingCreateVariableVerifier compares exactly. Other text is kept as given and
        /// left for that verifier to reject.
        /// </summary>
        [IOMappingCreateVariableVerifier]
        public string Mapping
        {
            get
            {
                return _createVariable;
            }

            set
            {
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
                    _createVariable = value;
                }
            }
        }

        /// <summary>
        /// True for anything except "Existent", including the initial empty string, so a fresh
        /// mapping counts as creating a variable. Setting it writes one of the two canonical words.
        /// </summary>
        public bool IsCreateVariable
        {
            get
            {
                return !this.Mapping.Equals("Existent", StringComparison.OrdinalIgnoreCase);
            }

            set
            {
                if (value)
                {
                    this.Mapping = "New";
                }
                else
                {
                    this.Mapping = "Existent";
                }
            }
        }

        [IOMappingChannelVerifier]
        public string Channel
        {
            get
            {
                return _channel;
            }

            // A new channel clears any earlier validation, even when the value is unchanged.
            set
            {
                this._channel = value;
                this.IsChannelValidated = false;
            }
        }

        [IOMappingAddressVerifier]
        public string Address { get; set; }

        [IOMappingTypeVerifier]
        public string Type { get; set; }

        public string Unit { get; set; }

        public string Description { get; set; }

        public IMetaObject MetaObject { get; set; }

        public string TypeFromDevDesc { get; set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
}
