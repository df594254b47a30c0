namespace Modbus.Client
{
    using System;

    /// <summary>
    ///  Mapping BusReferences and Variables(All exchanged variables must be mapped).
    /// </summary>
    public class ModbusClientMapping
    {
        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        /// <value>The name of the variable.</value>
        public string VarName
        {
            // Until set, this is null; this setter checks for neither null nor empty names.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the modbus data.
        /// </summary>
        /// <value>The type of the modbus data.</value>
        public ModbusDataType ModbusDataType
        {
            // The enum has no zero member, so until this is set it holds 0, which matches none of
            // CoilRead through HoldingRegisterMaskAnd.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the slave address.
        /// </summary>
        public int SlaveAddress
        {
            // Any int is accepted here; this setter checks no range.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the parent's item parameter identifier.
        /// </summary>
        public Guid ParentGuid
        {
            get;
            set;
        }
    }
}
