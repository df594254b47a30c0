/*
 * Declares the parameter binding classes for a family of CPU and head devices. Each class is tied
 * by DeviceBind to one device type keyed on DeviceIdentificationId, by ConnectorBind to a
 * connector name and by DeviceExportable to an export name. Its Exportable properties each carry a
 * numeric parameter id through ParameterBind. Nothing here reads those attributes; the classes
 * hold only auto-properties and, where IDeviceBinding is implemented directly, a SetDeviceBinding
 * that keeps the given IMetaObject, so MetaObject reads null until that call. The other classes
 * derive from the Common* bases and add at most one property of their own.
 */
using System;
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;


using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    #region XP315

    /// <summary>
    /// Implements IDeviceBinding itself with a single parameter. The XP325 and XP340 general
    /// parameter classes further down have the same body and differ only in their three class
    /// attributes, so a change here does not carry over to them.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP315")]
    [DeviceExportable("XP315_GeneralParameters", true)]
    public class XP315GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        /// <summary>
        /// Id 0x80000040 with this enum type also appears on the XP325, XP340, NX3003, NX3004 and
        /// NX3005 general parameter classes.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        #endregion

        /// <summary>
        /// Stores the argument with no check, so passing null leaves MetaObject null, and a second
        /// call replaces the first object.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        /// <summary>
        /// The private setter means SetDeviceBinding is the only way this value changes; it stays
        /// null until that method runs.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region XP300

    /// <summary>
    /// Adds no members, so everything it binds comes from CommonSntpBinding; the attributes alone
    /// give it its device, connector and export name.
    /// </summary>
    [DeviceBind(typeof(XP300), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP300")]
    [DeviceExportable("XP300_Sntp", true)]
    public class XP300SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region XP315

    /// <summary>
    /// Extends CommonNetBinding with one extra parameter. XP325Net1Binding and XP340Net1Binding
    /// repeat the same property and id on the same "Nexto.ETH" connector name.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("XP315_Net1", true)]
    public class XP315Net1Binding : CommonNetBinding
    {
        #region Binding Parameters
        
        /// <summary>
        /// Bound at the short id 0x14 rather than in the 0x8000xxxx range that the general
        /// parameter classes use.
        /// </summary>
        [Exportable]
        [ParameterBind(0x14)]
        public bool ObtainIpAutomatic { get; set; }
        #endregion
    }
    #endregion

    #region XP325

    /// <summary>
    /// Adds one parameter on top of CommonComBinding; XP340Com1Binding declares the same property
    /// with the same id.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("XP325_Com1", true)]
    public class XP325Com1Binding : CommonComBinding
    {

        #region Binding Parameters

        /// <summary>
        /// Id 0x0E, typed as EnabledDisabledEnum rather than the EnabledDisabledOppositeLogic used
        /// by the watchdog parameters.
        /// </summary>
        [Exportable]
        [ParameterBind(0x0E)]
        public EnabledDisabledEnum EnableComTermination { get; set; }
        #endregion
    }
    #endregion

    #region XP325

    /// <summary>
    /// Same body as XP315GeneralParametersBinding, bound to XP325 and its own connector and export
    /// names.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP325")]
    [DeviceExportable("XP325_GeneralParameters", true)]
    public class XP325GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        #endregion

        /// <summary>
        /// Keeps the meta object as given; see the matching method in the XP315 class.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region NX3003

    /// <summary>
    /// Declares its nine parameters itself rather than inheriting them.
    /// NX3004GeneralParametersBinding and NX3005GeneralParametersBinding carry the same nine names,
    /// types and ids, so an id change must be made in all three to keep them alike.
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3003")]
    [DeviceExportable("NX3003_GeneralParameters", true)]
    public class NX3003GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        /// <summary>
        /// StartQ sits alone at 0x80000051; the retain and persistent values that follow form their
        /// own run of ids.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000051)]
        public Int32 StartQ { get; set; }
        
        /// <summary>
        /// Retain and persistent areas are each a start and size pair on consecutive ids,
        /// 0x80000080 through 0x80000083, all Int32.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000080)]
        public Int32 RetainStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000081)]
        public Int32 RetainSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000082)]
        public Int32 PersitentStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000083)]
        public Int32 PersistentSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        
        /// <summary>
        /// Hot swap mode at 0x80000060, the only parameter in this class typed as HotSwapModesEnum.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000060)]
        public HotSwapModesEnum UcpHotSwap { get; set; }
        
        /// <summary>
        /// The two TCP/IP values are a consecutive pair, 0x80000030 and 0x80000031, both plain
        /// Int32 with no range enforced here.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000030)]
        public Int32 TcpIpInitTimeout { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000031)]
        public Int32 TcpIpDelayAck { get; set; }
        #endregion

        /// <summary>
        /// Same one-line store as the other IDeviceBinding classes in this file.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region NX3003

    /// <summary>
    /// Bound to the "Nexto.MII" connector rather than the device-named connector of
    /// NX3003GeneralParametersBinding; the "_Project" suffix keeps its export name apart from that
    /// class's.
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3003_GeneralParameters_Project", true)]
    public class NX3003GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region XP325

    /// <summary>
    /// Binds five analog input channels with three parameters each, written out by hand per channel
    /// rather than generated from the constants below.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("XP325_IoConnectorAnalogInputs", true)]
    public class XP325IoAnalogInputsBinding : IDeviceBinding
    {
        
        /// <summary>
        /// Five channels times three properties gives 15, which matches the count of ParameterBind
        /// properties in this class.
        /// </summary>
        public const int ChannelsCount = 5;
        public const int PropertiesPerChannel = 3;
        
        /// <summary>
        /// These offsets match the type and filter ids below. Counting from 0x80000401, channel n's
        /// type id is 2n + TypeOffset further on and its filter id 2n + FilterOffset, with
        /// ChannelsOffsetOfFirstTwoProprieties as the step of 2. For channel 3's filter that gives
        /// 0x80000401 + 7 = 0x80000408.
        /// </summary>
        private const int TypeOffset = 0;
        private const int FilterOffset = 1;
        private const int ChannelsOffsetOfFirstTwoProprieties = 2;
        private const int Channel0 = 0;
        private const int Channel1 = 1;
        private const int Channel2 = 2;
        private const int Channel3 = 3;
        private const int Channel4 = 4;
        
        /// <summary>
        /// Open-circuit ids follow the type and filter block. From 0x80000401, channel n's id is
        /// OpenCircuitOffset + n further on, so channel 4 gives 0x80000401 + 14 = 0x8000040F.
        /// </summary>
        private const int OpenCircuitOffset = 10;
        private const int OpenCircuitChannel0 = 0;
        private const int OpenCircuitChannel1 = 1;
        private const int OpenCircuitChannel2 = 2;
        private const int OpenCircuitChannel3 = 3;
        private const int OpenCircuitChannel4 = 4;
        #region Binding Parameters

        [Exportable]
        [ParameterBind(0x80000401)]
        public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000402)]
        public DigitalFilterEnum InputFilterAI00 { get; set; }
        
        /// <summary>
        /// IgnoreWhenNonExistent is set only on the five open-circuit bindings, not on any type or
        /// filter binding in this class.
        /// </summary>
        [Exportable]
        [ParameterBind(0x8000040B, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000403)]
        public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000404)]
        public DigitalFilterEnum InputFilterAI01 { get; set; }
        
        [Exportable]
        [ParameterBind(0x8000040C, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000405)]
        public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000406)]
        public DigitalFilterEnum InputFilterAI02 { get; set; }
        
        [Exportable]
        [ParameterBind(0x8000040D, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000407)]
        public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000408)]
        public DigitalFilterEnum InputFilterAI03 { get; set; }
        
        [Exportable]
        [ParameterBind(0x8000040E, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000409)]
        public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }
        
        [Exportable]
        [ParameterBind(0x8000040A)]
        public DigitalFilterEnum InputFilterAI04 { get; set; }
        
        [Exportable]
        [ParameterBind(0x8000040F, IgnoreWhenNonExistent = true)]
        public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }
        #endregion
        
        /// <summary>
        /// Unlike the other IDeviceBinding classes here, MetaObject is declared before
        /// SetDeviceBinding, which has no effect on behaviour.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
  
        /// <summary>
        /// Stores the meta object unchecked; a repeat call overwrites it.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
    #endregion

    #region XP315

    /// <summary>
    /// Shares the "Nexto.XP315" connector name with XP315GeneralParametersBinding; only the export
    /// name tells the two apart.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP315")]
    [DeviceExportable("XP315_Sntp", true)]
    public class XP315SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region XP325

    /// <summary>
    /// Same extra property and id as XP315Net1Binding, for XP325.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("XP325_Net1", true)]
    public class XP325Net1Binding : CommonNetBinding
    {
        #region Binding Parameters
        
        [Exportable]
        [ParameterBind(0x14)]
        public bool ObtainIpAutomatic { get; set; }
        #endregion
    }
    #endregion

    #region XP325

    /// <summary>
    /// No members of its own; it shares the "Nexto.XP325" connector with
    /// XP325GeneralParametersBinding.
    /// </summary>
    [DeviceBind(typeof(XP325), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP325")]
    [DeviceExportable("XP325_Sntp", true)]
    public class XP325SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3003

    /// <summary>
    /// Everything comes from CommonSntpBinding, bound to NX3003's own connector name.
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3003")]
    [DeviceExportable("NX3003_Sntp", true)]
    public class NX3003SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3003

    /// <summary>
    /// Adds nothing to CommonIoDigitalInputsOutputsBinding. It uses the same "Nexto.IO" connector
    /// name as XP325IoAnalogInputsBinding, and the device type in DeviceBind separates the two.
    /// </summary>
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.IO")]
    [DeviceExportable("NX3003_IoConnectorDigitalInputs", true)]
    public class NX3003IoDigitalInputsOutputsBinding : CommonIoDigitalInputsOutputsBinding
    {
        
    }
    #endregion

    #region NX5100

    /// <summary>
    /// Takes its parameters from CommonModbusHeadGeneralParametersBinding rather than declaring
    /// them, as NX5101GeneralParametersBinding does too.
    /// </summary>
    [DeviceBind(typeof(NX5100), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX5100")]
    [DeviceExportable("NX5100_GeneralParameters", true)]
    public class NX5100GeneralParametersBinding : CommonModbusHeadGeneralParametersBinding
    {

        
    }
    #endregion

    #region NX3005

    /// <summary>
    /// Same nine parameters and ids as NX3003GeneralParametersBinding.
    /// </summary>
    [DeviceBind(typeof(NX3005), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3005")]
    [DeviceExportable("NX3005_GeneralParameters", true)]
    public class NX3005GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        /// <summary>
        /// Ids here must stay equal to the NX3003 and NX3004 classes if the three are to remain
        /// identical.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000051)]
        public Int32 StartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000080)]
        public Int32 RetainStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000081)]
        public Int32 RetainSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000082)]
        public Int32 PersitentStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000083)]
        public Int32 PersistentSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000060)]
        public HotSwapModesEnum UcpHotSwap { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000030)]
        public Int32 TcpIpInitTimeout { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000031)]
        public Int32 TcpIpDelayAck { get; set; }
        #endregion

        /// <summary>
        /// Plain store; MetaObject is null before this call.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region NX3004

    /// <summary>
    /// Third copy of the NX3003 general parameter set, bound to NX3004.
    /// </summary>
    [DeviceBind(typeof(NX3004), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3004")]
    [DeviceExportable("NX3004_GeneralParameters", true)]
    public class NX3004GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        [Exportable]
        [ParameterBind(0x80000051)]
        public Int32 StartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000080)]
        public Int32 RetainStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000081)]
        public Int32 RetainSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000082)]
        public Int32 PersitentStartQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000083)]
        public Int32 PersistentSizeQ { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000060)]
        public HotSwapModesEnum UcpHotSwap { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000030)]
        public Int32 TcpIpInitTimeout { get; set; }
        
        [Exportable]
        [ParameterBind(0x80000031)]
        public Int32 TcpIpDelayAck { get; set; }
        #endregion

        /// <summary>
        /// Plain store, same as in the NX3003 and NX3005 classes.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region NX3005

    /// <summary>
    /// Empty subclass of CommonGeneralParametersProjectBinding on the shared "Nexto.MII" connector
    /// name.
    /// </summary>
    [DeviceBind(typeof(NX3005), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3005_GeneralParameters_Project", true)]
    public class NX3005GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region NX3004

    /// <summary>
    /// Same as the NX3005 project binding, keyed to NX3004.
    /// </summary>
    [DeviceBind(typeof(NX3004), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3004_GeneralParameters_Project", true)]
    public class NX3004GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region NX3005

    /// <summary>
    /// Inherits all of its members; shares the "Nexto.NX3005" connector with the general parameter
    /// class.
    /// </summary>
    [DeviceBind(typeof(NX3005), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3005")]
    [DeviceExportable("NX3005_Sntp", true)]
    public class NX3005SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3004

    /// <summary>
    /// Inherits all of its members; shares the "Nexto.NX3004" connector with the general parameter
    /// class.
    /// </summary>
    [DeviceBind(typeof(NX3004), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3004")]
    [DeviceExportable("NX3004_Sntp", true)]
    public class NX3004SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3010

    /// <summary>
    /// Takes its general parameters from CommonGeneralParametersBinding instead of listing them
    /// like NX3003, NX3004 and NX3005; NX3020 and NX3030 do the same.
    /// </summary>
    [DeviceBind(typeof(NX3010), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3010")]
    [DeviceExportable("NX3010_GeneralParameters", true)]
    public class NX3010GeneralParametersBinding : CommonGeneralParametersBinding
    {
        
    }
    #endregion

    #region NX3010

    /// <summary>
    /// Project-level binding for NX3010 on "Nexto.MII", with no members of its own.
    /// </summary>
    [DeviceBind(typeof(NX3010), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3010_GeneralParameters_Project", true)]
    public class NX3010GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region NX3020

    /// <summary>
    /// Inherits the shared general parameter set, bound to NX3020.
    /// </summary>
    [DeviceBind(typeof(NX3020), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3020")]
    [DeviceExportable("NX3020_GeneralParameters", true)]
    public class NX3020GeneralParametersBinding : CommonGeneralParametersBinding
    {
        
    }
    #endregion

    #region NX3020

    /// <summary>
    /// Project-level binding for NX3020 with no members of its own.
    /// </summary>
    [DeviceBind(typeof(NX3020), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3020_GeneralParameters_Project", true)]
    public class NX3020GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region NX3020

    /// <summary>
    /// NX3020 has three bindings on its own connector name: general parameters, SNTP and SOE.
    /// </summary>
    [DeviceBind(typeof(NX3020), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3020")]
    [DeviceExportable("NX3020_Sntp", true)]
    public class NX3020SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3020

    /// <summary>
    /// SOE configuration bindings exist here only for NX3020 and NX3030, both empty subclasses of
    /// CommonSoeConfigurationBinding.
    /// </summary>
    [DeviceBind(typeof(NX3020), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3020")]
    [DeviceExportable("NX3020_SoeConfiguration", true)]
    public class NX3020SoeConfigurationBinding : CommonSoeConfigurationBinding
    {
        
    }
    #endregion

    #region NX3030

    /// <summary>
    /// Project-level binding for NX3030 on "Nexto.MII".
    /// </summary>
    [DeviceBind(typeof(NX3030), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.MII")]
    [DeviceExportable("NX3030_GeneralParameters_Project", true)]
    public class NX3030GeneralParametersProjectBinding : CommonGeneralParametersProjectBinding
    {
        
    }
    #endregion

    #region NX3030

    /// <summary>
    /// Inherits the shared general parameter set, bound to NX3030.
    /// </summary>
    [DeviceBind(typeof(NX3030), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3030")]
    [DeviceExportable("NX3030_GeneralParameters", true)]
    public class NX3030GeneralParametersBinding : CommonGeneralParametersBinding
    {
        
    }
    #endregion

    #region NX3030

    /// <summary>
    /// Empty SNTP binding on NX3030's own connector name.
    /// </summary>
    [DeviceBind(typeof(NX3030), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3030")]
    [DeviceExportable("NX3030_Sntp", true)]
    public class NX3030SntpBinding : CommonSntpBinding
    {
        
    }
    #endregion

    #region NX3030

    /// <summary>
    /// Same empty SOE binding as NX3020's, bound to NX3030.
    /// </summary>
    [DeviceBind(typeof(NX3030), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX3030")]
    [DeviceExportable("NX3030_SoeConfiguration", true)]
    public class NX3030SoeConfigurationBinding : CommonSoeConfigurationBinding
    {
        
    }
    #endregion

    #region NX5101

    /// <summary>
    /// Same base as NX5100GeneralParametersBinding, bound to NX5101 and its connector name.
    /// </summary>
    [DeviceBind(typeof(NX5101), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.NX5101")]
    [DeviceExportable("NX5101_GeneralParameters", true)]
    public class NX5101GeneralParametersBinding : CommonModbusHeadGeneralParametersBinding
    {

        
    }
    #endregion

    #region XP340

    /// <summary>
    /// Same extra termination parameter as XP325Com1Binding, bound to XP340.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.COM")]
    [DeviceExportable("XP340_Com1", true)]
    public class XP340Com1Binding : CommonComBinding
    {

        #region Binding Parameters

        [Exportable]
        [ParameterBind(0x0E)]
        public EnabledDisabledEnum EnableComTermination { get; set; }
        #endregion
    }
    #endregion

    #region XP340

    /// <summary>
    /// Third copy of the single-parameter general class, after the XP315 and XP325 ones.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.XP340")]
    [DeviceExportable("XP340_GeneralParameters", true)]
    public class XP340GeneralParametersBinding : IDeviceBinding
    {

        #region Binding Parameters

        /// <summary>
        /// Same id and type as the watchdog parameter in the other general parameter classes.
        /// </summary>
        [Exportable]
        [ParameterBind(0x80000040)]
        public EnabledDisabledOppositeLogic UcpStartAppAfterWatchdog { get; set; }
        #endregion

        /// <summary>
        /// Plain store of the meta object, with no null check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        /// <summary>
        /// Null until SetDeviceBinding runs; only that method can set it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }
    }
    #endregion

    #region XP340

    /// <summary>
    /// Same single added property as the XP315 and XP325 Net1 classes.
    /// </summary>
    [DeviceBind(typeof(XP340), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.ETH")]
    [DeviceExportable("XP340_Net1", true)]
    public class XP340Net1Binding : CommonNetBinding
    {
        #region Binding Parameters

        /// <summary>
        /// Bound at 0x14 like its XP315 and XP325 counterparts, on top of the inherited
        /// CommonNetBinding members.
        /// </summary>
        [Exportable]
        [ParameterBind(0x14)]
        public bool ObtainIpAutomatic { get; set; }
        #endregion
    }
    #endregion
}
