using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using CodeBase;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using CodeUtil;
using ImportExport.Attributes;
using Modbus.Client.Bindings.Verifiers;
using CodeBase.Grid;
using CodeBase.Translation;
using CodeBase.Mappings;
using CodeBase.Mappings.Verifiers;
using CodeBase.Verifiers;

namespace Modbus.Client.Bindings
{
    /// <summary>
    /// Binds one polled request row under the 40002 parameter list; the second PositionId argument
    /// is the field offset, and AllowVerify relies on those offsets matching.
    /// </summary>
    public class BaseRequestBinding : IDeviceBinding, IDeviceIndexed, IAllowVerifier, IPropertyReload
    {
        public IMetaObject MetaObject { get; private set; }
        public int Index { get; set; }

        /// <summary>
        /// Both mapping variables are created here, so DiagnosticVariable and DisablingVariable
        /// never hit a null wrapper, even before SetDeviceBinding is called.
        /// </summary>
        public BaseRequestBinding()
        {
            this.DiagnosticMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
            this.DisableMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
        }

        #region Parameter

        /// <summary>
        /// Gets or sets the function code.
        /// </summary>
        /// <value>The FunctionCode.</value>
        [ParameterBind("ModbusFunction")]
        [PositionId(40002L, 1)]
        [VisibleInGrid]
        [Exportable]
        public ModbusFunction FunctionCode { get; set; }

        /// <summary>
        /// Gets or sets the polling.
        /// </summary>
        /// <value>The polling.</value>
        [ParameterBind("Polling")]
        [PositionId(40002L, 2)]
        [VisibleInGrid]
        [Exportable]
        public Int32 Polling { get; set; }

        /// <summary>
        /// Gets or sets the index of the beginning of data to be read.
        /// </summary>
        /// <value>The hold register read data start address.</value>
        [ParameterBind("ReadDataStart")]
        [PositionId(40002L, 3)]
        [VisibleInGrid]
        [ReadOnlyPropertyVerifier(3)]
        [ObfuscatedPropertyVerifier(3)]
        [MaxRangeDataSizeVerifier(3, 4)]
        [Exportable]
        public Int32 ReadDataStartAddress { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes that will be read.
        /// </summary>
        /// <value>The hold register read data size.</value>
        [ParameterBind("ReadDataSize")]
        [PositionId(40002L, 4)]
        [VisibleInGrid]
        [ReadOnlyPropertyVerifier(4)]
        [ObfuscatedPropertyVerifier(4)]
        [MaxReadDataSizeVerifier()]
        [Exportable]
        public Int32 ReadDataSize { get; set; }

        [DisplayNameLocalized(typeof(Strings), "ModbusClientDeviceRequests_ReadDataRange")]
        [VisibleInGrid]
        [ObfuscatedPropertyVerifier(5)]
        [ReadOnlyProperty()]
        public string ReadDataRange
        {
            // Shows the inclusive address span, e.g. start 100 with size 10 gives "100..109". A
            // size of 0 yields "100..99". Invariant culture keeps numbers unlocalized in the grid.
            get { return String.Format(CultureInfo.InvariantCulture, "{0}..{1}", this.ReadDataStartAddress, (this.ReadDataStartAddress + this.ReadDataSize - 1)); }
        }

        /// <summary>
        /// Gets or sets the index of the beginning of data to be write.
        /// </summary>
        /// <value>The hold register write data start address.</value>
        [ParameterBind("WriteDataStart")]
        [PositionId(40002L, 6)]
        [VisibleInGrid]
        [ReadOnlyPropertyVerifier(6)]
        [ObfuscatedPropertyVerifier(6)]
        [MaxRangeDataSizeVerifier(6, 7)]
        [Exportable]
        public Int32 WriteDataStartAddress { get; set; }

        /// <summary>
        /// Gets or sets the number of bytes that will be write.
        /// </summary>
        /// <value>The hold register write data size.</value>
        [ParameterBind("WriteDataSize")]
        [PositionId(40002L, 7)]
        [VisibleInGrid]
        [ReadOnlyPropertyVerifier(7)]
        [ObfuscatedPropertyVerifier(7)]
        [MaxWriteDataSizeVerifier()]
        [Exportable]
        public Int32 WriteDataSize { get; set; }

        [DisplayNameLocalized(typeof(Strings), "ModbusClientDeviceRequests_WriteDataRange")]
        [VisibleInGrid]
        [ObfuscatedPropertyVerifier(8)]
        [ReadOnlyProperty()]
        public string WriteDataRange
        {
            // Same inclusive span as ReadDataRange; start 0 with size 1 gives "0..0".
            get { return String.Format(CultureInfo.InvariantCulture, "{0}..{1}", this.WriteDataStartAddress, (this.WriteDataStartAddress + this.WriteDataSize - 1)); }
        }

        /// <summary>
        /// Gets or sets the DiagnosticsVariable.
        /// </summary>
        /// <value>The DiagnosticsVariable.</value>
        [PropertyDescription(ParameterSubElementName = "Diagnostic")]
        [PositionId(40002L, 9)]
        [Exportable]
        [MappingVariableNameVerifier("DiagnosticMappingVariable", AcceptEmptyValue = true)]
        [DiagnosticsVerifier(40002L, 9)]
        [VisibleInGrid]
        public string DiagnosticVariable // Required for PropertyGird
        {
            // Writes through to DiagnosticMappingVariable, so the grid and the stored parameter
            // share one name.
            get { return DiagnosticMappingVariable.VariableName; }
            set { DiagnosticMappingVariable.VariableName = value; }
        }
        [MappingVariableAccessProvider]
        [ParameterBind("Diagnostic")]
        public MappingVariable DiagnosticMappingVariable { get; private set; }

        /// <summary>
        /// Exposes the access name of the same mapping variable whose name DiagnosticVariable
        /// edits.
        /// </summary>
        public string DiagnosticAccessName
        {
            get { return DiagnosticMappingVariable.AccessName; }
            set { DiagnosticMappingVariable.AccessName = value; }
        }

        // requeridos pela PropertyGird
        /// <summary>
        /// Gets or sets the DisablingVariable.
        /// </summary>
        /// <value>The DisablingVariable.</value>
        [PropertyDescription(ParameterSubElementName = "DisableVariableName")]
        [PositionId(40002L, 10)]
        [Exportable]
        [MappingVariableNameVerifier("DisableMappingVariable", AcceptEmptyValue = true)]
        [DisablePropertyVerifier()]
        [VisibleInGrid]
        public string DisablingVariable // Required for PropertyGird
        {
            // Writes through to DisableMappingVariable; the verifiers name that property by
            // string, so renaming it breaks them.
            get { return DisableMappingVariable.VariableName; }
            set { DisableMappingVariable.VariableName = value; }
        }
        [MappingVariableAccessProvider]
        [ParameterBind("DisableVariableName")]
        public MappingVariable DisableMappingVariable { get; private set; }

        public string DisableAccessName
        {
            get { return DisableMappingVariable.AccessName; }
            set { DisableMappingVariable.AccessName = value; }
        }

        public Boolean IsDisableVariableSimplePoint
        {
            get 
            { 
                // A null dimension list is taken to mean no variable is assigned yet.
                if(DisableMappingVariable.ArrayDimensions == null)
                {
                    return true; // no variable assigned - hide dimensions field
                }
                else if(DisableMappingVariable.ArrayDimensions.Count > 0 && DisableMappingVariable.Size == 1 && DisableMappingVariable.Dimension == 1)
                {
                    return true; // hide the dimensions field in Binding editor when dimension is only 1
                }
                else if(DisableMappingVariable.ArrayDimensions.Count == 0)
                {
                    return true; // hide the dimensions field in Binding editor when Type of variable is BOOL, USINT, INT, ...
                }
                else
                {
                    return false; // show dimensions field in Binding editor
                }
            }
        }

        public string DisableVariableType
        {
            get { return DisableMappingVariable.VariableType; }
        }

        #endregion

        #region Methods (4)

        // Public Methods (4) 

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // Both mapping variables need the meta object to resolve names and access, so they are
            // set together with MetaObject.
            this.MetaObject = metaObject;
            this.DiagnosticMappingVariable.SetMetaObject(metaObject);
            this.DisableMappingVariable.SetMetaObject(metaObject);
        }

        public void SuspendReload()
        {
            // Suspends reload on both variables; each suspend should be paired with ResumeReload.
            this.DiagnosticMappingVariable.SuspendPropertyReload();
            this.DisableMappingVariable.SuspendPropertyReload();
        }

        public void ResumeReload()
        {
            this.DiagnosticMappingVariable.ResumePropertyReload();
            this.DisableMappingVariable.ResumePropertyReload();
        }

        public bool AllowVerify(PropertyDescription propertyDescription)
        {
            PropertyInfo pi = propertyDescription.PropInfo;
            // Only PositionId attributes declared directly on the property are read; properties
            // without one are always verified.
            PositionIdAttribute edd = pi.GetCustomAttributes(typeof(PositionIdAttribute), false).FirstOrDefault() as PositionIdAttribute;

            if (edd != null)
            {
                // Offsets 4 and 7 are ReadDataSize and WriteDataSize; those are excluded from this
                // verification pass.
                return !(edd.Offset == 4 || edd.Offset == 7);
            }
            return true;
        }

        #endregion Methods
    }
}
