/*
 * Exposes one row of a digital input mapping table as five bound columns: Index, VariableName,
 * DataType, ChannelName and Description. Each column sits at FirstParameterId plus an offset from
 * 0 to 4 and is named by the matching sub-element constant. The layout matches the analog mapping
 * rows, except that DataType defaults to "BOOL" and VariableName is checked by
 * NextoIoMappingDigitalInputConfigurationVerifier. The host assigns MetaObject through
 * SetDeviceBinding, and subclasses add the device, point and list-header attributes.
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
    public class CommonIoMappingsDigitalInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// The first parameter id is the header plus 2 (2147485440 + 2 = 2147485442). The XP315 and
        /// XP35x subclasses repeat both literals in Point and ParametersListHeader, so keep them in
        /// step.
        /// </summary>
        public const long ParameterListHeaderId = 2147485440;

        public const long FirstParameterId = 2147485442;
        private const string IndexSubelement = "Index"; private const short IndexOffSet = 0; private const string VariableNameSubelement = "VariableName"; private const short VariableNameOffSet = 1; private const string DataTypeSubelement = "DataType"; private const short DataTypeOffSet = 2; private const string ChannelNameSubelement = "ChannelName"; private const short ChannelNameOffSet = 3; private const string DescriptionSubelement = "Description"; private const short DescriptionOffSet = 4;

        /// <summary>
        /// Starts at "BOOL", so an unbound row reports BOOL.
        /// </summary>
        private string _dataType = "BOOL";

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
        [NextoIoMappingDigitalInputConfigurationVerifier("VariableName")]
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
                // Null or empty falls back to "BOOL". For example, "" gives "BOOL", while a
                // non-empty value such as "BYTE" is kept unchanged; a whitespace-only string
                // counts as non-empty.
                if (!String.IsNullOrEmpty(value))
                {
                    _dataType = value;
                }
                else
                {
                    _dataType = "BOOL";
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
        /// Null until SetDeviceBinding is called, which is its only writer.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
        #endregion

        #region IPropertyReload Members

        /// <summary>
        /// Both reload hooks do nothing, so calls to them in any order leave the row unchanged.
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
}
