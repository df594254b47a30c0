using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.DeviceBinding;
using CodeBase.DeviceIndexes;
using CodeBase.Grid;
using CodeBase.Mappings;
using CodeBase.Mappings.Verifiers;
using CodeBase.ObjectBinding;
using ImportExport.Attributes;
using Modbus.Client.Bindings.Verifiers;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using Utility.Mapping;
using System.Globalization;
using Utility.DeviceIndex;

#pragma warning disable SA1623 // Property summary documentation should match accessors

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// This object contains the base mapping parameters.
    /// </summary>
    public class BaseMappingBinding : IDeviceBinding, IDeviceIndexed, IMappingVariable, IMapRangeable, IPropertyReload
    {
        /// <summary>
        /// The size.
        /// </summary>
        private int _size;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMappingBinding"/> class.
        /// </summary>
        public BaseMappingBinding()
        {
            // The value variable and the quality variable use different flag sets; the value
            // variable sets only the third flag and the quality variable only the seventh.
            MappingVariable = new MappingVariable(
                false,
                false,
                true,
                false,
                false,
                false,
                false,
                false);

            MappingQualityVariable = new MappingVariable(
                false,
                false,
                false,
                false,
                false,
                false,
                true,
                false);
        }

        /// <summary>
        /// Gets the Meta Object of this Device.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the value variable.
        /// </summary>
        [PropertyDescription(ParameterSubElementName = "VariableName")]
        [PositionId(10002, 1)]
        [MappingVariableNameVerifier("MappingVariable")]
        [Verifiers.ConstantVerifier]
        [VisibleInGrid]
        [Exportable]
        public string ValueVariable
        {
            // The grid text and the mapping variable share one name, so editing either one changes
            // the other.
            get
            {
                return MappingVariable.VariableName;
            }

            set
            {
                MappingVariable.VariableName = value;
            }
        }

        /// <summary>
        /// Gets or sets the AccessName of the variable.
        /// </summary>
        public string AccessName
        {
            get
            {
                return MappingVariable.AccessName;
            }

            set
            {
                MappingVariable.AccessName = value;
            }
        }

        /// <summary>
        /// Gets the value variable, which returns a language independent expression. The
        /// parameter name is used by codesys to get a stable expression-access.
        /// </summary>
        [ParameterBind("VariableName")]
        [MappingVariableAccessProvider]
        public MappingVariable MappingVariable { get; private set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        [ParameterBind("DataType")]
        [PositionId(10002, 2)]
        [Verifiers.DataTypeVerifier]
        [VisibleInGrid]
        [Exportable]
        public ModbusDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets the data address.
        /// </summary>
        [ParameterBind("StartAddress")]
        [PositionId(10002, 3)]
        [MaxRangeVerifier]
        [VisibleInGrid]
        [Exportable]
        public int DataStartAddress { get; set; }

        /// <summary>
        /// Gets or sets the size of the binding.
        /// </summary>
        [ParameterBind("Size", IgnoreDefaultVerifier = true)]
        [CodeBase.DeviceBinding.PositionId(10002, 4)]
        [VisibleInGrid]
        [ReadOnlyProperty]
        public int DataSize
        {
            get
            {
                // The multiplier stays 0 when the variable type does not fit the function code,
                // for example a REAL on a bit function, so DataSize becomes 0 and DataRange shows
                // "-".
                var multiplier = 0;
                string varType = MappingVariable.VariableType;

                // Bit functions take one unit for each BIT or BOOL element.
                if (DataType is ModbusDataType.ReadInputBits or ModbusDataType.ReadBits or ModbusDataType.WriteBits)
                {
                    if (varType == "BIT" || varType == "BOOL")
                    {
                        multiplier = 1;
                    }
                }
                else if (DataType is ModbusDataType.ReadHoldingResgisters or ModbusDataType.ReadInputResgisters or ModbusDataType.WriteMultipleRegisters)
                {
                    if (varType == "INT" || varType == "UINT" || varType == "WORD")
                    {
                        multiplier = 1;
                    }
                    else if (varType == "REAL" || varType == "DINT" || varType == "UDINT" || varType == "DWORD")
                    {
                        multiplier = 2;
                    }
                    else if (varType == "LREAL" || varType == "LINT" || varType == "ULINT" || varType == "LWORD")
                    {
                        multiplier = 4;
                    }
                }
                else if (DataType is ModbusDataType.WriteSingleRegister or ModbusDataType.WriteMask)
                {
                    // Single-register and mask writes accept only 16-bit types, one register each.
                    if (varType == "INT" || varType == "UINT" || varType == "WORD")
                    {
                        multiplier = 1;
                    }
                }

                // The mapping variable's Size is multiplied by the registers needed per element.
                _size = MappingVariable.Size * multiplier;

                return _size;
            }

            set
            {
                // The getter always recomputes the size, so a value set here is overwritten on the
                // next read.
                _size = value;
            }
        }

        /// <summary>
        /// Gets the default size value to be stored in configuation file.
        /// </summary>
        [PositionId(10002, 6)]
        public int DefaultSize
        {
            get
            {
                // This is the raw element count of the variable, before the per-type multiplier.
                return MappingVariable.Size;
            }
        }

        /// <summary>
        /// Gets the data address range.
        /// </summary>
        [DisplayNameLocalized(typeof(Strings), "ModbusClientDeviceMappings_Range")]
        [VisibleInGrid]
        [ReadOnlyProperty]
        public string DataRange
        {
            get
            {
                // A size of zero or less means an unsupported type, so the range is shown as "-"
                // instead of an inverted range.
                if (DataSize <= 0)
                {
                    return "-";
                }

                // The range is inclusive; for example, start 10 with size 4 gives "10..13".
                return string.Format(CultureInfo.InvariantCulture, "{0}..{1}", DataStartAddress, DataStartAddress + DataSize - 1);
            }
        }

        /// <summary>
        /// Gets or sets the quality variable, which returns a language independent expression.
        /// The parameter name is used by codesys to get a stable expression-access.
        /// </summary>
        [PropertyDescription(ParameterSubElementName = "QualityVariableName")]
        [PositionId(10002, 5)]
        [MappingVariableNameVerifier("MappingQualityVariable", AcceptEmptyValue = true)]
        [Exportable]
        [CodeBase.Mappings.Verifiers.QualityVerifier]
        [VisibleInGrid]
        [OemIgnoreProperty("Modbus", "IsIgnoreQualityProperty", false)]
        public string QualityVariable
        {
            get
            {
                return MappingQualityVariable.VariableName;
            }

            set
            {
                MappingQualityVariable.VariableName = value;
            }
        }

        /// <summary>
        /// Gets or sets the AccessName of the quality variable.
        /// </summary>
        public string QualityAccessName
        {
            get
            {
                return MappingQualityVariable.AccessName;
            }

            set
            {
                MappingQualityVariable.AccessName = value;
            }
        }

        /// <summary>
        /// Gets the value quality, which returns a language independent expression.
        /// The parameter name is used by codesys to get a stable expression-access.
        /// </summary>
        [ParameterBind("QualityVariableName")]
        [MappingVariableAccessProvider]
        public MappingVariable MappingQualityVariable { get; private set; }

        /// <summary>
        /// Gets the absolute address.
        /// </summary>
        [Exportable]
        public int AbsoluteAddress
        {
            get
            {
                // The start address is offset by a fixed amount for each function group; for
                // example, a holding-register start of 5 gives 400005.
                var absAddr = DataStartAddress;

                switch (DataType)
                {
                    case ModbusDataType.ReadBits:
                    case ModbusDataType.WriteBits:
                        // Coil reads and writes keep the start address unchanged.
                        absAddr += 0;
                        break;
                    case ModbusDataType.ReadInputBits:
                        absAddr += 100000;
                        break;
                    case ModbusDataType.ReadInputResgisters:
                        absAddr += 300000;
                        break;
                    case ModbusDataType.ReadHoldingResgisters:
                    case ModbusDataType.WriteMultipleRegisters:
                    case ModbusDataType.WriteSingleRegister:
                    case ModbusDataType.WriteMask:
                        absAddr += 400000;
                        break;
                }

                // A data type not listed in the switch keeps the plain start address.
                return absAddr;
            }
        }

        /// <summary>
        /// Gets the IEC data type.
        /// </summary>
        [Exportable]
        public string IecDataType
        {
            get
            {
                return MappingVariable.IecDataType;
            }
        }

        /// <summary>
        /// Gets the resolved variable type.
        /// </summary>
        public string VariableType
        {
            get { return MappingVariable.VariableType; }
        }

        /// <summary>
        /// Gets information about the address range and PLC variable object.
        /// </summary>
        public MapRange MapRangeInformations
        {
            get
            {
                // A new range object is built on each read, so it always reflects the current
                // type, start and size.
                return new MappingDeviceMapRange(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Only the value variable's error text is checked; errors on the quality variable
                // do not count here.
                return !string.IsNullOrEmpty(MappingVariable.ErrorText);
            }
        }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The device object.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The meta object must be set on both variables so they resolve against this device.
            MetaObject = metaObject;

            MappingVariable.SetMetaObject(metaObject);
            MappingQualityVariable.SetMetaObject(metaObject);
        }

        /// <summary>
        /// Suspends the reload.
        /// </summary>
        public void SuspendReload()
        {
            // Reload is suspended and resumed on both variables together, so they are always
            // paired.
            MappingVariable.SuspendPropertyReload();
            MappingQualityVariable.SuspendPropertyReload();
        }

        /// <summary>
        /// Continues the reload.
        /// </summary>
        public void ResumeReload()
        {
            MappingVariable.ResumePropertyReload();
            MappingQualityVariable.ResumePropertyReload();
        }

        #region Internals

        /// <summary>
        /// A class to identify what are the mappings that don't get to collide on themselves.
        /// </summary>
        private class MappingDeviceMapRange : MapRange
        {
            /// <summary>
            /// Initializes a new instance of the MappingDeviceMapRange class.
            /// </summary>
            /// <param name="mapping">The mapping device from where we get the data.</param>
            public MappingDeviceMapRange(BaseMappingBinding mapping)
            {
                var groupings = new List<int>();
                // Each mapping is always checked for overlap against its own data type.
                groupings.Add(mapping.DataType.GetHashCode());

                // Single- and multiple-register writes may not overlap each other, so each one
                // also lists the other's group.
                if (mapping.DataType == ModbusDataType.WriteMultipleRegisters)
                {
                    groupings.Add(ModbusDataType.WriteSingleRegister.GetHashCode());
                }
                else if (mapping.DataType == ModbusDataType.WriteSingleRegister)
                {
                    groupings.Add(ModbusDataType.WriteMultipleRegisters.GetHashCode());
                }

                // Grouping holds only the mapping's own type; the wider overlap set is kept in
                // GroupOverlapping.
                Grouping = new int[] { mapping.DataType.GetHashCode() };
                GroupOverlapping = groupings.ToArray();
                Index = mapping.DataStartAddress;
                Size = mapping.DataSize;
                // DataSize and DataRange are computed each time they are read, so the range object
                // holds the values from when it was built.
                Range = mapping.DataRange;
                // RowOffset ties any conflict back to this mapping's grid row.
                RowOffset = mapping.Index;

                var devAdapter = new DeviceAdapter();
                devAdapter.AddDeviceBindType(mapping.GetType());
                var propDesc = devAdapter.GetPropertyDescription(mapping.GetType(), "DataStartAddress");
                // The index limits come from the DataStartAddress property description and are
                // parsed with the invariant culture; a missing or non-numeric limit makes
                // int.Parse throw.
                MinIndex = int.Parse(propDesc.MinValue, CultureInfo.InvariantCulture);
                MaxIndex = int.Parse(propDesc.MaxValue, CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}
