/*
 * Declares the NX2025 parameter binding. Each public property has a ParameterBind attribute that
 * pairs it with a numeric parameter ID and a path inside that parameter. The class attributes tie
 * it to the NX2025 type and a connector name. The two integer durations and the eight per-output
 * behaviour enums each take a whole parameter through the path "Value". The test and diagnostic
 * flags are packed as single bits. SetDeviceBinding stores the meta object the binding is attached
 * to and exposes it through MetaObject.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX2025), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    public class NX2025ParametersBinding : IDeviceBinding
    {
        [ParameterBind(0x61001000, "Value")]
        public int LightPulseDuration { get; set; }

        [ParameterBind(0x61001001, "Value")]
        public int DarkPulseDuration { get; set; }

        /// <summary>
        /// The eight LightTestOutput flags all share parameter 0x61001002 and differ only in the
        /// bit path, so output 00 is bit 0 and output 07 is bit 7. For example, a stored value of 9
        /// (binary 1001) corresponds to LightTestOutput00 and LightTestOutput03 being true.
        /// Changing the bit number in one of these paths moves that flag onto another output's bit.
        /// </summary>
        [ParameterBind(0x61001002, "Value/Bit0")]
        public bool LightTestOutput00 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit1")]
        public bool LightTestOutput01 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit2")]
        public bool LightTestOutput02 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit3")]
        public bool LightTestOutput03 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit4")]
        public bool LightTestOutput04 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit5")]
        public bool LightTestOutput05 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit6")]
        public bool LightTestOutput06 { get; set; }

        [ParameterBind(0x61001002, "Value/Bit7")]
        public bool LightTestOutput07 { get; set; }

        /// <summary>
        /// Same bit layout as the light test flags, but on parameter 0x61001003.
        /// </summary>
        [ParameterBind(0x61001003, "Value/Bit0")]
        public bool DarkTestOutput00 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit1")]
        public bool DarkTestOutput01 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit2")]
        public bool DarkTestOutput02 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit3")]
        public bool DarkTestOutput03 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit4")]
        public bool DarkTestOutput04 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit5")]
        public bool DarkTestOutput05 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit6")]
        public bool DarkTestOutput06 { get; set; }

        [ParameterBind(0x61001003, "Value/Bit7")]
        public bool DarkTestOutput07 { get; set; }

        /// <summary>
        /// The per-output behaviour IDs run from 0x61001069 to 0x61001070, one per output. 0x6F
        /// plus one is 0x70, so output 07 at 0x61001070 directly follows output 06 at 0x6100106F.
        /// </summary>
        [ParameterBind(0x61001069, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState00 { get; set; }

        [ParameterBind(0x6100106A, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState01 { get; set; }

        [ParameterBind(0x6100106B, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState02 { get; set; }

        [ParameterBind(0x6100106C, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState03 { get; set; }

        [ParameterBind(0x6100106D, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState04 { get; set; }

        [ParameterBind(0x6100106E, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState05 { get; set; }

        [ParameterBind(0x6100106F, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState06 { get; set; }

        [ParameterBind(0x61001070, "Value")]
        public BehaviorWhenCPUInStop OutputBehaviorState07 { get; set; }

        /// <summary>
        /// Diagnostic enable flags use bits 0 to 7 of parameter 0x61001004, in the same output
        /// order as the test flags.
        /// </summary>
        [ParameterBind(0x61001004, "Value/Bit0")]
        public bool DiagnosticEnableOutput00 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit1")]
        public bool DiagnosticEnableOutput01 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit2")]
        public bool DiagnosticEnableOutput02 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit3")]
        public bool DiagnosticEnableOutput03 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit4")]
        public bool DiagnosticEnableOutput04 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit5")]
        public bool DiagnosticEnableOutput05 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit6")]
        public bool DiagnosticEnableOutput06 { get; set; }

        [ParameterBind(0x61001004, "Value/Bit7")]
        public bool DiagnosticEnableOutput07 { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding is called; after that it holds the meta object from the
        /// latest call.
        /// </summary>
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }
    }
}
