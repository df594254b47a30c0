/*
 * Two binding classes each expose one row of an I/O mapping table, one for analog inputs and one
 * for analog outputs, as five properties: Index, VariableName, DataType, ChannelName and
 * Description. Each property's attributes combine a shared FirstParameterId with a per-column
 * offset from 0 to 4 and the matching sub-element name, so a column's position and name are
 * defined once in the constants block. DataType is the only property with logic: it turns a null
 * or empty value into "INT". The host assigns MetaObject through SetDeviceBinding. Subclasses such
 * as XP315IoMappingsAnalogInputsBinding add the device, point and list-header attributes.
 */
using System;
using _3S.ElreVia.DeviceObject;
using CodeBase.Grid;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Mappings;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// Row binding for an analog input mapping entry. VariableName and Description are the only
    /// columns not marked ReadOnlyProperty, and Index is the only column without VisibleInGrid.
    /// </summary>
    public class CommonIoMappingsAnalogInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// List header id. FirstParameterId is this value plus 2 (2147485696 + 2 = 2147485698). The
        /// XP315 and XP35x subclasses repeat both literals in their Point and ParametersListHeader
        /// attributes, so a change here must be mirrored there.
        /// </summary>
        public const long ParameterListHeaderId = 2147485696;

        public const long FirstParameterId = 2147485698;
        /// <summary>
        /// Each column pairs a sub-element name with its offset from FirstParameterId. The names
        /// feed ParameterBind and PropertyDescription and the offsets feed PositionId, so changing
        /// a constant here moves the column for every attribute at once.
        /// </summary>
        private const string IndexSubelement = "Index";            private const short IndexOffSet = 0;            private const string VariableNameSubelement = "VariableName";            private const short VariableNameOffSet = 1;            private const string DataTypeSubelement = "DataType";            private const short DataTypeOffSet = 2;            private const string ChannelNameSubelement = "ChannelName";            private const short ChannelNameOffSet = 3;            private const string DescriptionSubelement = "Description";            private const short DescriptionOffSet = 4;        
        /// <summary>
        /// Starts at "INT", so a fresh row reports INT before any value is bound.
        /// </summary>
        private string _dataType = "INT";

        #region IDeviceBinding Members

        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// Bound to sub-element "VariableName" at offset 1, and checked by
        /// NextoIoMappingAnalogInputConfigurationVerifier under that same property name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [NextoIoMappingAnalogInputConfigurationVerifier("VariableName")]
        public string VariableName
        {
            get;
            set;
        }

        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)] 
        [ReadOnlyProperty]
        [VisibleInGrid]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                // Null or empty falls back to "INT". For example, "" or null yields "INT", while
                // "REAL" is kept as given; a whitespace-only string is not empty and is stored
                // unchanged.
                if (!String.IsNullOrEmpty(value))
                {
                    _dataType = value;
                }
                else
                {
                    _dataType = "INT";
                }
            }
        }

        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        public string ChannelName
        {
            get;
            set;
        }

        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Null until SetDeviceBinding runs. The private setter makes that method the only writer.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion

        #region IPropertyReload Members

        /// <summary>
        /// Both reload hooks are empty, so calls to them in any order or number leave the row
        /// unchanged.
        /// </summary>
        public void SuspendReload()
        {
            // Cannot do anything because each new A/F I/O has been recently added to the FAST I/O devices. 
        }

        public void ResumeReload()
        {
            // Cannot do anything because each new A/F I/O has been recently added to the FAST I/O devices. 
        }
        #endregion
    }

    /// <summary>
    /// Same five-column layout as the analog input row, but with its own parameter ids and
    /// NextoIoMappingAnalogOutputConfigurationVerifier on VariableName. The two classes share no
    /// base class, so a column change in one must be copied into the other by hand.
    /// </summary>
    public class CommonIoMappingsAnalogOutputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Header 2147485824 and first parameter 2147485826, the same two-apart spacing as the
        /// input class.
        /// </summary>
        public const long ParameterListHeaderId = 2147485824;

        public const long FirstParameterId = 2147485826;
        private const string IndexSubelement = "Index"; private const short IndexOffSet = 0; private const string VariableNameSubelement = "VariableName"; private const short VariableNameOffSet = 1; private const string DataTypeSubelement = "DataType"; private const short DataTypeOffSet = 2; private const string ChannelNameSubelement = "ChannelName"; private const short ChannelNameOffSet = 3; private const string DescriptionSubelement = "Description"; private const short DescriptionOffSet = 4;

        private string _dataType = "INT";

        #region IDeviceBinding Members

        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index
        {
            get;
            set;
        }

        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [NextoIoMappingAnalogOutputConfigurationVerifier("VariableName")]
        public string VariableName
        {
            get;
            set;
        }

        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                // Null or empty resets to "INT"; any other string, including whitespace, is stored
                // as given.
                if (!String.IsNullOrEmpty(value))
                {
                    _dataType = value;
                }
                else
                {
                    _dataType = "INT";
                }
            }
        }

        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        public string ChannelName
        {
            get;
            set;
        }

        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Assigned only by SetDeviceBinding, and stays null until the host calls it.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion

        #region IPropertyReload Members

        public void SuspendReload()
        {
            // Cannot do anything because each new A/F I/O has been recently added to the FAST I/O devices. 
        }

        public void ResumeReload()
        {
            // Cannot do anything because each new A/F I/O has been recently added to the FAST I/O devices. 
        }
        #endregion
    }
}
