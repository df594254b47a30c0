using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using CodeBase.Mappings;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the NX3003 IO Mappings Digital Inputs
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(CommonIoMappingsDigitalInputsBinding.ParameterListHeaderId)]
    [Point(CommonIoMappingsDigitalInputsBinding.FirstParameterId)]
    [DeviceExportable("NX3003_IoConnectorMappingsDigitalInputs", true)]
    public class NX3003IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }


    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the NX3003 IO Mappings Digital Outputs
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(CommonIoMappingsDigitalOutputsBinding.ParameterListHeaderId)]
    [Point(CommonIoMappingsDigitalOutputsBinding.FirstParameterId)]
    [DeviceExportable("NX3003_IoConnectorMappingsDigitalOutputs", true)]
    public class NX3003IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
        /// <summary>
        /// Declaring the parameterised constructor below removes the implicit parameterless one, so
        /// this explicit empty constructor keeps creation without arguments available.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1606:ElementDocumentationMustHaveSummaryText", Justification = "TODO: Fix and remove this when possible.")]
        public NX3003IoMappingsDigitalOutputsBinding()
        {
        }

        /// <summary>
        /// Index is stored as given, with no range check, so zero or negative values are accepted.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1606:ElementDocumentationMustHaveSummaryText", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1614:ElementParameterDocumentationMustHaveText", Justification = "TODO: Fix and remove this when possible.")]
        public NX3003IoMappingsDigitalOutputsBinding(int index, string variableName, string channelName, string description, string dataType = "BOOL")
        {
            // DataType goes through the setter, so a null or empty argument is stored as "BOOL"
            // rather than as given. The order of these assignments does not matter, because no
            // setter here reads another property.
            Index = index;
            // VariableName is stored without any check here; null or empty passes through
            // unchanged.
            VariableName = variableName;
            // Passing dataType explicitly as null does not override the fallback: the setter still
            // stores "BOOL".
            DataType = dataType;
            // ChannelName and Description are stored as given, so null stays null here, unlike
            // DataType.
            ChannelName = channelName;
            // Description may be null; nothing in this constructor replaces it.
            Description = description;
        }
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP300 IO Mappings Digital Inputs
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(CommonIoMappingsDigitalInputsBinding.ParameterListHeaderId)]
    [Point(CommonIoMappingsDigitalInputsBinding.FirstParameterId)]
    [DeviceExportable("XP300_IoConnectorMappingsDigitalInputs", true)]
    public class XP300IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP300 IO Mappings Digital Outputs
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(CommonIoMappingsDigitalOutputsBinding.ParameterListHeaderId)]
    [Point(CommonIoMappingsDigitalOutputsBinding.FirstParameterId)]
    [DeviceExportable("XP300_IoConnectorMappingsDigitalOutputs", true)]
    public class XP300IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the Common Digital Inputs.
    /// </summary>
    public class CommonIoMappingsDigitalInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Id for the parameter HeaderId. (from all the ParameterListHeader attributes)
        /// </summary>
        public const long ParameterListHeaderId = 2147485440;

        /// <summary>
        /// Id for the first add property FirstParameterId + ParameterIdIteratorIncrement * (offset of 0)
        /// </summary>
        public const long FirstParameterId = ParameterListHeaderId + 2;

        /// <summary>
        /// Name of the Index subelement that has it's value read in this module.
        /// </summary>
        private const string IndexSubelement = "Index";

        /// <summary>
        /// Offset of the Index from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short IndexOffSet = 0;

        /// <summary>
        /// Name of the VariableName subelement that has it's value read in this module.
        /// </summary>
        private const string VariableNameSubelement = "VariableName";

        /// <summary>
        /// Offset of the VariableName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short VariableNameOffSet = 1;

        /// <summary>
        /// Name of the DataType subelement that has it's value read in this module.
        /// </summary>
        private const string DataTypeSubelement = "DataType";

        /// <summary>
        /// Offset of the DataType from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DataTypeOffSet = 2;

        /// <summary>
        /// Name of the ChannelName subelement that has it's value read in this module.
        /// </summary>
        private const string ChannelNameSubelement = "ChannelName";

        /// <summary>
        /// Offset of the Channel Name from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short ChannelNameOffSet = 3;

        /// <summary>
        /// Name of the DescriptionName subelement that has it's value read in this module.
        /// </summary>
        private const string DescriptionSubelement = "Description";

        /// <summary>
        /// Offset of the DescriptionName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DescriptionOffSet = 4;

        /// <summary>
        /// This explicit empty constructor behaves like the implicit one. The NX3003 digital input
        /// subclass declares no constructor, so it relies on this one.
        /// </summary>
        public CommonIoMappingsDigitalInputsBinding()
        {
        }

        /// <summary>
        /// Gets or sets the Index Value.
        /// </summary>
        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Variable Name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [Exportable]
        [NextoIoMappingDigitalInputConfigurationVerifier(VariableNameSubelement)]
        public string VariableName { get; set; }

        /// <summary>
        /// This starts with the same value the setter falls back to, so a digital input that was
        /// never assigned a type reads the same as one assigned null or empty.
        /// </summary>
        private string _dataType = "BOOL";

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            // The getter has no side effects, so grid display and export can read it any number of
            // times.
            get
            {
                // This always returns a non-empty value, either the last non-empty assignment or
                // "BOOL".
                return _dataType;
            }

            // Every write is normalised here, including writes from the constructor, so no path
            // stores null or empty.
            set
            {
                // Null and empty both fall back to "BOOL", so the getter never returns null or
                // empty. Whitespace-only text is not empty and is stored as given.
                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value is stored exactly as given. It is not checked against a
                    // list of known types and its case is not changed.
                    _dataType = value;
                }
                else
                {
                    // This literal must stay equal to the field initialiser, or an unset DataType
                    // and a cleared one would read differently.
                    _dataType = "BOOL";
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChannelName.
        /// </summary>
        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string Description { get; set; }

        /// <summary>
        /// The setter is private, so only SetDeviceBinding can change this value. It stays null
        /// until that method is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores the reference without a null check, so passing null clears the binding. A
        /// later call replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only place MetaObject is assigned.
            MetaObject = metaObject;
        }

        /// <summary>
        /// Suspending has no effect here: the properties are plain values with no reload logic to
        /// defer.
        /// </summary>
        public void SuspendReload()
        {
        }

        /// <summary>
        /// Resuming has no effect here, so calls to Suspend and Resume need not be balanced.
        /// </summary>
        public void ResumeReload()
        {
        }
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the Common Digital Outputs.
    /// </summary>
    public class CommonIoMappingsDigitalOutputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Id for the parameter HeaderId. (from all the ParameterListHeader attributes)
        /// </summary>
        public const long ParameterListHeaderId = 2147485568;

        /// <summary>
        /// Id for the first add property FirstParameterId + ParameterIdIteratorIncrement * (offset of 0)
        /// </summary>
        public const long FirstParameterId = ParameterListHeaderId + 2;

        /// <summary>
        /// Name of the Index subelement that has it's value read in this module.
        /// </summary>
        private const string IndexSubelement = "Index";

        /// <summary>
        /// Offset of the Index from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short IndexOffSet = 0;

        /// <summary>
        /// Name of the VariableName subelement that has it's value read in this module.
        /// </summary>
        private const string VariableNameSubelement = "VariableName";

        /// <summary>
        /// Offset of the VariableName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short VariableNameOffSet = 1;

        /// <summary>
        /// Name of the DataType subelement that has it's value read in this module.
        /// </summary>
        private const string DataTypeSubelement = "DataType";

        /// <summary>
        /// Offset of the DataType from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DataTypeOffSet = 2;

        /// <summary>
        /// Name of the ChannelName subelement that has it's value read in this module.
        /// </summary>
        private const string ChannelNameSubelement = "ChannelName";

        /// <summary>
        /// Offset of the Channel Name from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short ChannelNameOffSet = 3;

        /// <summary>
        /// Name of the DescriptionName subelement that has it's value read in this module.
        /// </summary>
        private const string DescriptionSubelement = "Description";

        /// <summary>
        /// Offset of the DescriptionName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DescriptionOffSet = 4;

        /// <summary>
        /// Gets or sets the Index Value.
        /// </summary>
        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Variable Name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [Exportable]
        [NextoIoMappingDigitalOutputConfigurationVerifier(VariableNameSubelement)]
        public string VariableName { get;  set; }

        /// <summary>
        /// This starts with the same value the setter falls back to, so never setting DataType and
        /// clearing it give the same result.
        /// </summary>
        private string _dataType = "BOOL";

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            // The getter has no side effects, so repeated reads give the same value.
            get
            {
                // This always returns a non-empty value, either the last non-empty assignment or
                // "BOOL".
                return _dataType;
            }

            // Every write is normalised here, including writes from the constructor, so no path
            // stores null or empty.
            set
            {
                // Null and empty both fall back to "BOOL", so the getter never returns null or
                // empty. Whitespace-only text is kept as given.
                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value is stored exactly as given, with no check against known
                    // types and no change of case.
                    _dataType = value;
                }
                else
                {
                    // This literal must stay equal to the field initialiser, or an unset DataType
                    // and a cleared one would read differently.
                    _dataType = "BOOL";
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChannelName.
        /// </summary>
        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string Description { get; set; }

        /// <summary>
        /// The setter is private, so only SetDeviceBinding changes this value. It is null until
        /// that method is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores the reference without a null check, so passing null clears the binding. A
        /// later call replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only place MetaObject is assigned.
            MetaObject = metaObject;
        }

        /// <summary>
        /// Suspending has no effect here, since nothing in this binding reloads.
        /// </summary>
        public void SuspendReload()
        {
        }

        /// <summary>
        /// Resuming has no effect here, so calls to Suspend and Resume need not be balanced.
        /// </summary>
        public void ResumeReload()
        {
        }
    }
}

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP300 IO Mappings Fast Inputs.
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP300_IoConnectorFastInputs", true)]
    public class XP300IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP315 IO Mappings Fast Inputs.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP315_IoConnectorFastInputs", true)]
    public class XP315IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP300 IO Mappings Fast Outputs.
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP300_IoConnectorFastOutputs", true)]
    public class XP300IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP315 IO Mappings Fast Outputs.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP315_IoConnectorFastOutputs", true)]
    public class XP315IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the XP325 IO Mappings Fast Outputs.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP325_IoConnectorFastOutputs", true)]
    public class XP325IoFastOutputsBinding : CommonIoFastOutputsBinding
    {
    }
}

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the Common Analog Inputs.
    /// </summary>
    public class CommonIoMappingsAnalogInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Id for the parameter HeaderId. (from all the ParameterListHeader attributes)
        /// </summary>
        public const long ParameterListHeaderId = 2147485696;

        /// <summary>
        /// Id for the first add property FirstParameterId + ParameterIdIteratorIncrement * (offset of 0)
        /// </summary>
        public const long FirstParameterId = ParameterListHeaderId + 2;

        /// <summary>
        /// Name of the Index subelement that has it's value read in this module.
        /// </summary>
        private const string IndexSubelement = "Index";

        /// <summary>
        /// Offset of the Index from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short IndexOffSet = 0;

        /// <summary>
        /// Name of the VariableName subelement that has it's value read in this module.
        /// </summary>
        private const string VariableNameSubelement = "VariableName";

        /// <summary>
        /// Offset of the VariableName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short VariableNameOffSet = 1;

        /// <summary>
        /// Name of the DataType subelement that has it's value read in this module.
        /// </summary>
        private const string DataTypeSubelement = "DataType";

        /// <summary>
        /// Offset of the DataType from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DataTypeOffSet = 2;

        /// <summary>
        /// Name of the ChannelName subelement that has it's value read in this module.
        /// </summary>
        private const string ChannelNameSubelement = "ChannelName";

        /// <summary>
        /// Offset of the Channel Name from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short ChannelNameOffSet = 3;

        /// <summary>
        /// Name of the DescriptionName subelement that has it's value read in this module.
        /// </summary>
        private const string DescriptionSubelement = "Description";

        /// <summary>
        /// Offset of the DescriptionName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DescriptionOffSet = 4;

        /// <summary>
        /// Gets or sets the Index Value.
        /// </summary>
        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Variable Name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [Exportable]
        [NextoIoMappingAnalogInputConfigurationVerifier(VariableNameSubelement)]
        public string VariableName { get; set; }

        /// <summary>
        /// This starts with the same value the setter falls back to, so an unset analog input reads
        /// "INT".
        /// </summary>
        private string _dataType = "INT";

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            // The getter has no side effects, so repeated reads give the same value.
            get
            {
                // This always returns a non-empty value, either the last non-empty assignment or
                // "INT".
                return _dataType;
            }

            // Every write is normalised here, so no path stores null or empty.
            set
            {
                // Analog channels fall back to "INT" rather than "BOOL", so null or empty input
                // still leaves a non-empty type. Whitespace-only text is kept as given.
                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value is stored exactly as given, with no check against known
                    // types and no change of case.
                    _dataType = value;
                }
                else
                {
                    // This literal must stay equal to the field initialiser, or an unset DataType
                    // and a cleared one would read differently.
                    _dataType = "INT";
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChannelName.
        /// </summary>
        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string Description { get; set; }

        /// <summary>
        /// The setter is private, so only SetDeviceBinding changes this value. It is null until
        /// that method is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores the reference without a null check, so passing null clears the binding. A
        /// later call replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only place MetaObject is assigned.
            MetaObject = metaObject;
        }

        /// <summary>
        /// Suspending has no effect here, since nothing in this binding reloads.
        /// </summary>
        public void SuspendReload()
        {
        }

        /// <summary>
        /// Resuming has no effect here, so calls to Suspend and Resume need not be balanced.
        /// </summary>
        public void ResumeReload()
        {
        }
    }

    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the Common Analog Outputs.
    /// </summary>
    public class CommonIoMappingsAnalogOutputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Id for the parameter HeaderId. (from all the ParameterListHeader attributes)
        /// </summary>
        public const long ParameterListHeaderId = 2147485824;

        /// <summary>
        /// Id for the first add property FirstParameterId + ParameterIdIteratorIncrement * (offset of 0)
        /// </summary>
        public const long FirstParameterId = ParameterListHeaderId + 2;

        /// <summary>
        /// Name of the Index subelement that has it's value read in this module.
        /// </summary>
        private const string IndexSubelement = "Index";

        /// <summary>
        /// Offset of the Index from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short IndexOffSet = 0;

        /// <summary>
        /// Name of the VariableName subelement that has it's value read in this module.
        /// </summary>
        private const string VariableNameSubelement = "VariableName";

        /// <summary>
        /// Offset of the VariableName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short VariableNameOffSet = 1;

        /// <summary>
        /// Name of the DataType subelement that has it's value read in this module.
        /// </summary>
        private const string DataTypeSubelement = "DataType";

        /// <summary>
        /// Offset of the DataType from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DataTypeOffSet = 2;

        /// <summary>
        /// Name of the ChannelName subelement that has it's value read in this module.
        /// </summary>
        private const string ChannelNameSubelement = "ChannelName";

        /// <summary>
        /// Offset of the Channel Name from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short ChannelNameOffSet = 3;

        /// <summary>
        /// Name of the DescriptionName subelement that has it's value read in this module.
        /// </summary>
        private const string DescriptionSubelement = "Description";

        /// <summary>
        /// Offset of the DescriptionName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DescriptionOffSet = 4;

        /// <summary>
        /// Gets or sets the Index Value.
        /// </summary>
        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Variable Name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [Exportable]
        [NextoIoMappingAnalogOutputConfigurationVerifier(VariableNameSubelement)]
        public string VariableName { get; set; }

        /// <summary>
        /// This starts with the same value the setter falls back to, so an unset analog output
        /// reads "INT".
        /// </summary>
        private string _dataType = "INT";

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            // The getter has no side effects, so repeated reads give the same value.
            get
            {
                // This always returns a non-empty value, either the last non-empty assignment or
                // "INT".
                return _dataType;
            }

            // Every write is normalised here, so no path stores null or empty.
            set
            {
                // Null and empty both fall back to "INT", so the getter never returns null or
                // empty. Whitespace-only text is kept as given.
                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value is stored exactly as given, with no check against known
                    // types and no change of case.
                    _dataType = value;
                }
                else
                {
                    // This literal must stay equal to the field initialiser, or an unset DataType
                    // and a cleared one would read differently.
                    _dataType = "INT";
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChannelName.
        /// </summary>
        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string Description { get; set; }

        /// <summary>
        /// The setter is private, so only SetDeviceBinding changes this value. It is null until
        /// that method is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores the reference without a null check, so passing null clears the binding. A
        /// later call replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only place MetaObject is assigned.
            MetaObject = metaObject;
        }

        /// <summary>
        /// Suspending has no effect here, since nothing in this binding reloads.
        /// </summary>
        public void SuspendReload()
        {
        }

        /// <summary>
        /// Resuming has no effect here, so calls to Suspend and Resume need not be balanced.
        /// </summary>
        public void ResumeReload()
        {
        }
    }
}

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// An XML Parameters Binding (dynamic properties) for the Common RTD Inputs.
    /// </summary>
    public class CommonIoMappingsRtdInputsBinding : IDeviceBinding, IDeviceIndexed, IPropertyReload
    {
        /// <summary>
        /// Id for the parameter HeaderId. (from all the ParameterListHeader attributes)
        /// </summary>
        public const long ParameterListHeaderId = 2147485952;

        /// <summary>
        /// Id for the first add property FirstParameterId + ParameterIdIteratorIncrement * (offset of 0)
        /// </summary>
        public const long FirstParameterId = ParameterListHeaderId + 2;

        /// <summary>
        /// Name of the Index subelement that has it's value read in this module.
        /// </summary>
        private const string IndexSubelement = "Index";

        /// <summary>
        /// Offset of the Index from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short IndexOffSet = 0;

        /// <summary>
        /// Name of the VariableName subelement that has it's value read in this module.
        /// </summary>
        private const string VariableNameSubelement = "VariableName";

        /// <summary>
        /// Offset of the VariableName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short VariableNameOffSet = 1;

        /// <summary>
        /// Name of the DataType subelement that has it's value read in this module.
        /// </summary>
        private const string DataTypeSubelement = "DataType";

        /// <summary>
        /// Offset of the DataType from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DataTypeOffSet = 2;

        /// <summary>
        /// Name of the ChannelName subelement that has it's value read in this module.
        /// </summary>
        private const string ChannelNameSubelement = "ChannelName";

        /// <summary>
        /// Offset of the Channel Name from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short ChannelNameOffSet = 3;

        /// <summary>
        /// Name of the DescriptionName subelement that has it's value read in this module.
        /// </summary>
        private const string DescriptionSubelement = "Description";

        /// <summary>
        /// Offset of the DescriptionName from the first parameter.
        /// </summary>
        /// <remarks> Properties should all be in the same position as this
        /// is set in PLCHandler XmlPresenter(GetParameterNode) </remarks>
        private const short DescriptionOffSet = 4;

        /// <summary>
        /// Gets or sets the Index Value.
        /// </summary>
        [ParameterBind(IndexSubelement)]
        [PositionId(FirstParameterId, IndexOffSet)]
        [PropertyDescription(ParameterSubElementName = IndexSubelement)]
        [ReadOnlyProperty]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Variable Name.
        /// </summary>
        [ParameterBind(VariableNameSubelement)]
        [PositionId(FirstParameterId, VariableNameOffSet)]
        [PropertyDescription(ParameterSubElementName = VariableNameSubelement)]
        [VisibleInGrid]
        [Exportable]
        [NextoIoMappingRtdInputConfigurationVerifier(VariableNameSubelement)]
        public string VariableName { get; set; }

        /// <summary>
        /// This starts with the same value the setter falls back to, so an unset RTD input reads
        /// "INT".
        /// </summary>
        private string _dataType = "INT";

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        [ParameterBind(DataTypeSubelement)]
        [PositionId(FirstParameterId, DataTypeOffSet)]
        [PropertyDescription(ParameterSubElementName = DataTypeSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "TODO: Fix and remove this when possible.")]
        public string DataType
        {
            // The getter has no side effects, so repeated reads give the same value.
            get
            {
                // This always returns a non-empty value, either the last non-empty assignment or
                // "INT".
                return _dataType;
            }

            // Every write is normalised here, so no path stores null or empty.
            set
            {
                // RTD inputs fall back to "INT", as the analog bindings do. Null and empty never
                // reach the backing field.
                if (!string.IsNullOrEmpty(value))
                {
                    // A non-empty value is stored exactly as given, with no check against known
                    // types and no change of case.
                    _dataType = value;
                }
                else
                {
                    // This literal must stay equal to the field initialiser, or an unset DataType
                    // and a cleared one would read differently.
                    _dataType = "INT";
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChannelName.
        /// </summary>
        [ParameterBind(ChannelNameSubelement)]
        [PositionId(FirstParameterId, ChannelNameOffSet)]
        [PropertyDescription(ParameterSubElementName = ChannelNameSubelement)]
        [ReadOnlyProperty]
        [VisibleInGrid]
        [Exportable]
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [ParameterBind(DescriptionSubelement)]
        [PositionId(FirstParameterId, DescriptionOffSet)]
        [PropertyDescription(ParameterSubElementName = DescriptionSubelement)]
        [VisibleInGrid]
        [Exportable]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public string Description { get; set; }

        /// <summary>
        /// The setter is private, so only SetDeviceBinding changes this value. It is null until
        /// that method is called.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This stores the reference without a null check, so passing null clears the binding. A
        /// later call replaces the earlier object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // This is the only place MetaObject is assigned.
            MetaObject = metaObject;
        }

        /// <summary>
        /// Suspending has no effect here, since nothing in this binding reloads.
        /// </summary>
        public void SuspendReload()
        {
        }

        /// <summary>
        /// Resuming has no effect here, so calls to Suspend and Resume need not be balanced.
        /// </summary>
        public void ResumeReload()
        {
        }
    }
}
