using System;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using CodeBase.Mappings;
using CodeBase.Mappings.Verifiers;
using ImportExport.Attributes;
using Modbus.Server.Bindings.Verifiers;

namespace Modbus.Server.Bindings
{
    /// <summary>
    /// Defines the basic Modbus mapping parameters.
    /// </summary>
    public class BaseMappingBinding : IDeviceBinding, IDeviceIndexed, IMappingVariable, IMapRangeable, IPropertyReload
    {
        private int _size = 0;

        /// <summary>
        /// Creates the binding and its mapped variable.
        /// </summary>
        public BaseMappingBinding()
        {
            // MappingVariable is always created, so every name, type and size accessor can rely on
            // it.
            MappingVariable = new MappingVariable(false, false, true, false, false, false, true, false);
        }

        /// <summary>
        /// Gets the IEC association object for this binding.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Index of this binding item.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable for mapping.
        /// </summary>
        [PropertyDescription(ParameterSubElementName = "VariableName")]
        [PositionId(10002L, 0)]
        [MappingVariableNameVerifier("MappingVariable")]
        [ConstantVerifier]
        [VisibleInGrid]
        [Exportable]
        public string ValueVariable { get { return MappingVariable.VariableName; } set { MappingVariable.VariableName = value; } }

        /// <summary>
        /// Gets the access object associated with the IEC variable.
        /// </summary>
        [ParameterBind("VariableName")]
        [MappingVariableAccessProvider]
        public MappingVariable MappingVariable { get; private set; }

        /// <summary>
        /// Gets or sets the name of the variable for mapping.
        /// </summary>
        public string AccessName { get { return MappingVariable.AccessName; } set { MappingVariable.AccessName = value; } }

        /// <summary>
        /// Defines the Modbus slave datatype.
        /// </summary>
        [ParameterBind("DataType")]
        [PositionId(10002L, 1)]
        [VisibleInGrid]
        [DataTypeVerifier]
        [Exportable]
        public ModbusServerDataType DataType { get; set; }

        /// <summary>
        /// Defines the address of the data to read on the Modbus slave.
        /// </summary>
        [ParameterBind("StartAddress")]
        [PositionId(10002L, 2)]
        [VisibleInGrid]
        [MaxRangeVerifier]
        [Exportable]
        public int DataStartAddress { get; set; }
        
        /// <summary>
        /// Defines the data absolute address to read as RS modbus.
        /// </summary>
        [DisplayNameLocalized(typeof(Strings), "ModbusServerMapping_AbsoluteAddress")]
        [VisibleInGrid]
        [ReadOnlyProperty]
        [Exportable]
        public int AbsoluteAddress
        {
            // Adds the conventional Modbus table offset to the start address. For example,
            // HoldingRegisters at 5 gives 400005, BinaryInput at 5 gives 100005, and BinaryOutput
            // stays 5. Any other data type gets no offset.
            get
            {
                int absolute = this.DataStartAddress;

                switch (this.DataType)
                {
                    case ModbusServerDataType.BinaryOutput:
                        break;
                    case ModbusServerDataType.BinaryInput:
                        absolute += 100000;
                        break;
                    case ModbusServerDataType.InputRegisters:
                        absolute += 300000;
                        break;
                    case ModbusServerDataType.HoldingRegisters:
                        absolute += 400000;
                        break;
                    default:
                        break;
                }
                return absolute;
            }
        }

        /// <summary>
        /// Defines the IEC variable datatype (this parameter is a scanner internal parameter and his value is only remembered for import/export)
        /// </summary>
        [Exportable]
        public string IecDataType
        {
            get { return this.MappingVariable.IecDataType; }
        }

        /// <summary>
        /// Defines the data size in bits or words depending on the datatype selected.
        /// </summary>
        [ParameterBind("Size", IgnoreDefaultVerifier = true)]
        [PositionId(10002L, 3)]
        [VisibleInGrid]
        [ReadOnlyProperty]
        public int DataSize
        {
            // The Modbus data size is the variable's element count times the Modbus units per
            // element. A REAL read as registers takes 2, so an array of 3 REALs gives 6.
            get //based on formula "size(VDs)*size(Modbus DT)"
            {
                string varType = this.VariableType;
                int modbusDT = 0;
                // A type that does not match its data type, such as a BOOL in registers, or any
                // unlisted type, leaves the unit count at 0. That makes the size 0.
                if (varType == "BIT" && (this.DataType == ModbusServerDataType.BinaryOutput || this.DataType == ModbusServerDataType.BinaryInput)) modbusDT = 1;
                else if (varType == "BOOL" && (this.DataType == ModbusServerDataType.BinaryOutput || this.DataType == ModbusServerDataType.BinaryInput)) modbusDT = 1;
                else if (varType == "INT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 1;
                else if (varType == "UINT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 1;
                else if (varType == "WORD" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 1;
                else if (varType == "REAL" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 2;
                else if (varType == "DINT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 2;
                else if (varType == "UDINT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 2;
                else if (varType == "DWORD" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 2;
                else if (varType == "LREAL" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 4;
                else if (varType == "LINT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 4;
                else if (varType == "ULINT" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 4;
                else if (varType == "LWORD" && (this.DataType == ModbusServerDataType.HoldingRegisters || this.DataType == ModbusServerDataType.InputRegisters)) modbusDT = 4;

                // The computed value overwrites any size that was set, so the setter only matters
                // until the next read.
                this._size = this.MappingVariable.Size * modbusDT;
                return this._size;
            }
            set //used when composing this binding
            {
                this._size = value;
            }
        }

        /// <summary>
        /// Defines the datatype size
        /// </summary>
        [PositionId(10002L, 5)]
        public int DefaultSize
        {
            get { return this.MappingVariable.Size; }
        }

        /// <summary>
        /// Defines the data range to read on the modbus slave.
        /// </summary>
        [DisplayNameLocalized(typeof(Strings), "ModbusServerMapping_Range")]
        [PositionId(10002L, 4)]
        [VisibleInGrid]
        [ReadOnlyProperty]
        public string DataRange
        {
            get
            {
                // A size of 0 or less shows "-". Otherwise the range is inclusive, so start 10
                // with size 4 gives "10..13".
                if (this.DataSize <= 0)
                    return "-";
                else
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}..{1}", this.DataStartAddress, this.DataStartAddress + this.DataSize - 1);
            }
        }

        /// <summary>
        /// Defines the IEC variable type (this parameter is scanner internal use only)
        /// </summary>
        public string VariableType
        {
            get { return this.MappingVariable.VariableType; }
        }

        /// <summary>
        /// Maps range properties if it is rangeable.
        /// </summary>
        public MapRange MapRangeInformations
        {
            get
            {
                return new ModbusMapRange(this);
            }
        }

        /// <summary>
        /// Describes the row to the grid's range handling. Rows are grouped by data type, so
        /// address overlaps are only compared within the same Modbus table.
        /// </summary>
        class ModbusMapRange : MapRange
        {
            public ModbusMapRange(BaseMappingBinding mapping)
            {
                Grouping = new[] { mapping.DataType.GetHashCode() };
                Index = mapping.DataStartAddress;
                Size = mapping.DataSize;
                Range = mapping.DataRange;
                RowOffset = mapping.Index;

                CodeBase.DeviceBinding.DeviceAdapter bindMapping = new CodeBase.DeviceBinding.DeviceAdapter();
                bindMapping.AddDeviceBindType(mapping.GetType());
                // The allowed address limits are read from the mapping type's own description of
                // DataStartAddress and are parsed with the invariant culture.
                var descr = bindMapping.GetPropertyDescription(mapping.GetType(), "DataStartAddress");
                MinIndex = int.Parse(descr.MinValue, System.Globalization.CultureInfo.InvariantCulture);
                MaxIndex = int.Parse(descr.MaxValue, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Sets the IEC association object for this binding.
        /// </summary>
        /// <param name="metaObject">The CDS object associated.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
            MappingVariable.SetMetaObject(metaObject);
        }

        /// <summary>
        /// Suspend reloading of IEC variable properties when a new name is set.
        /// </summary>
        public void SuspendReload()
        {
            // Stops the variable from reloading its properties while a new name is being set. It
            // should be paired with ResumeReload.
            MappingVariable.SuspendPropertyReload();
        }

        /// <summary>
        /// Resume reloading of IEC variable properties to update view.
        /// </summary>
        public void ResumeReload()
        {
            MappingVariable.ResumePropertyReload();
        }

        /// <summary>
        /// Gets the hash code of this object.
        /// </summary>
        /// <returns>The hash code of the item.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
