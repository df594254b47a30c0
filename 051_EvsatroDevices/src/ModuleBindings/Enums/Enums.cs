using System;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>Enum list type representing the possible backplane rack types</summary>
    public enum BackplaneRackEnum
    {
        /// <summary>
        /// NX9000
        /// </summary>
        NX9000,
        /// <summary>
        /// NX9001
        /// </summary>
        NX9001,
        /// <summary>
        /// NX9002
        /// </summary>
        NX9002,
        /// <summary>
        /// NX9003
        /// </summary>
        NX9003
    }

    /// <summary>
    /// Enum containing the possible values for the 'CableType' parameter of the NX4000 module.
    /// </summary>
    public enum CableTypeEnum
    {
        /// <summary>
        /// No cable is used to connect the racks.
        /// </summary>
        NotConnected,
        /// <summary>
        /// The cable NX9202 (2m) is used to connect the racks.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="m", Justification="This is the way the users want to see the word")]
        NX9202_2m,
        /// <summary>
        /// The cable NX9205 (5m) is used to connect the racks.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="m", Justification="This is the way the users want to see the word")]
        NX9205_5m,
        /// <summary>
        /// The cable NX9210 (10m) is used to connect the racks.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="m", Justification="This is the way the users want to see the word")]
        NX9210_10m,
        /// <summary>
        /// A custom cable is used to connect the racks.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Enum containing the possible values for the BaudRate.
    /// </summary>
    public enum BaudRateEnum
    {
        /// <summary>
        /// 9600 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        Bd9_6 = 0,
        /// <summary>
        /// 19200 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        Bd19_2 = 1,
        /// <summary>
        /// 31250 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        Bd31_25 = 10,
        /// <summary>
        /// 45450 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        Bd45_45 = 11,
        /// <summary>
        /// 93750 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the way the users want to see the word")]
        Bd93_75 = 2,
        /// <summary>
        /// 187500 baud
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification="This is the way the users want to see the word")]
        Bd187_5 = 3,
        /// <summary>
        /// 500000 baud
        /// </summary>
        Bd500 = 4,
        /// <summary>
        /// 1500000 baud
        /// </summary>
        Bd1500 = 6,
        /// <summary>
        /// 3000000 baud
        /// </summary>
        Bd3000 = 7,
        /// <summary>
        /// 6000000 baud
        /// </summary>
        Bd6000 = 8,
        /// <summary>
        /// 12000000 baud
        /// </summary>
        Bd12000 = 9,
    }

    /// <summary>Enum list type representing the possible values of the behaviorWhenCpuInStop of the NX6034 module</summary>
    public enum BehaviorWhenCPUInStop
    {
        ///<summary>Disabled</summary>
        Disabled = 0,
        ///<summary>Low</summary>
        Low = 1,
        ///<summary>High</summary>
        High = 2,
        ///<summary>LastValue</summary>
        LastValue = 3,
    }

    /// <summary>Enum list type representing the possible values of the calculationWindowSize of the NX6004 module</summary>
    public enum CalculationWindowSize
    {
        ///<summary>One sixth of cycle</summary>
        OneSixthOfCycle,
        ///<summary>Half cycle</summary>
        HalfCycle,
        ///<summary>One cycle</summary>
        OneCycle,
        ///<summary>Two cycles</summary>
        TwoCycles,
        ///<summary>Four cycles</summary>
        FourCycles,
        ///<summary>Six cycles</summary>
        SixCycles,
        ///<summary>Eight cycles</summary>
        EightCycles,
        ///<summary>Ten cycles</summary>
        TenCycles,
        ///<summary>Twelve cycles</summary>
        TwelveCycles,
    }

    /// <summary>Enum list type representing the possible values of the calculationWindowForControlVoltage of the NX6004 module</summary>
    public enum CalculationWindowForControlVoltage
    {
        ///<summary>OneSixthOfCycle</summary>
        OneSixthOfCycle,
        ///<summary>TwoSixthsOfCycle</summary>
        TwoSixthsOfCycle,
        ///<summary>ThreeSixthsOfCycle</summary>
        ThreeSixthsOfCycle,
    }

    #region AnalogInChannelTypeEnums

    /// <summary>
    /// Enum containing the possible values for the 'Analog Input 2WF' module configured input's type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions", "")]
    public enum ChannelTypeEnum
    {
        /// <summary>
        /// The input is not configured.
        /// </summary>
        ChannelNotActivated = 0x0,  // 0x00

        /// <summary>
        /// Voltage -100 to 100 mV
        /// </summary>
        Voltage_n100_to_p100mV = 0x1,  // 0x01

        /// <summary>
        /// Voltage 0 to 1 V
        /// </summary>
        Voltage_0_to_p1V = 0x2,  // 0x02

        /// <summary>
        /// Voltage 0 to 5 V
        /// </summary>
        Voltage_0_to_p5V = 0x3,  // 0x03

        /// <summary>
        /// Voltage 0 to 10 V
        /// </summary>
        Voltage_0_to_10V = 0x4,  // 0x04

        /// <summary>
        /// Voltage -1 to 1 V
        /// </summary>
        Voltage_n1_to_p1V = 0x5,  // 0x05

        /// <summary>
        /// Voltage -5 to 5 V
        /// </summary>
        Voltage_n5_to_p5V = 0x6,  // 0x06

        /// <summary>
        /// Voltage -10 to 10 V
        /// </summary>
        Voltage_n10_to_p10V = 0x7,  // 0x07

        /// <summary>
        /// Current -1 to 1 mA
        /// </summary>
        Current_n1_to_p1mA = 0x8,  // 0x08

        /// <summary>
        /// Current 0 to 20 mA
        /// </summary>
        Current_0_to_p20mA = 0x9,  // 0x09

        /// <summary>
        /// Current 4 to 20 mA
        /// </summary>
        Current_p4_to_p20mA = 0xA,  // 0x0A

        /// <summary>
        /// Current -20 to 20 mA
        /// </summary>
        Current_n20_to_p20mA = 0xB,  // 0x0B

        /// <summary>
        /// Thermocouple type J
        /// </summary>
        J_TypeThermocouple = 0x10,  // 0x10

        /// <summary>
        /// Thermocouple type K
        /// </summary>
        K_TypeThermocouple = 0x11,  // 0x11

        /// <summary>
        /// Thermocouple type B
        /// </summary>
        B_TypeThermocouple = 0x12,  // 0x12

        /// <summary>
        /// Thermocouple type E
        /// </summary>
        E_TypeThermocouple = 0x13,  // 0x13

        /// <summary>
        /// Thermocouple type T
        /// </summary>
        T_TypeThermocouple = 0x14,  // 0x14

        /// <summary>
        /// Thermocouple type R
        /// </summary>
        R_TypeThermocouple = 0x15,  // 0x15

        /// <summary>
        /// Thermocouple type S
        /// </summary>
        S_typeThermocouple = 0x16,  // 0x16

        /// <summary>
        /// Thermocouple type N
        /// </summary>
        N_TypeThermocouple = 0x17,  // 0x17

        /// <summary>
        /// RTD PT100 Type
        /// </summary>
        PT100_Rtd = 0x18,  // 0x18

        /// <summary>
        /// RTD PT1000 Type
        /// </summary>
        PT1000_Rtd = 0x19,  // 0x19

        /// <summary>
        /// Resistence 0 to 400 ohms
        /// </summary>
        Resistence_0_to_400ohms = 0x1B,  // 0x1B

        /// <summary>
        /// Resistence 0 to 4000 ohms
        /// </summary>
        Resistence_0_to_4000ohms = 0x1C  // 0x1C

    }

    /// <summary>
    /// Enum containing the possible values for the 'Analog Input 2WF' module configured input's filter.
    /// </summary>
    public enum ChannelFilterEnum
    {
        /// <summary>
        /// 0.2 ms
        /// </summary>
        T0_2ms = 0x0,  // 0x00

        /// <summary>
        /// 100 ms
        /// </summary>
        T100ms = 0x1,  // 0x01

        /// <summary>
        /// 1 sec
        /// </summary>
        T1s = 0x2,  // 0x02

        /// <summary>
        /// 10 sec
        /// </summary>
        T10s = 0x3  // 0x03
    }

    /// <summary>
    /// Enum containing the possible values for the 'Analog Input HART' module configured input's filter.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Easy and dirty way to ignore multiple fxcop vefifications. This enum must have the valule names just like this due to using restrictions", "")]
    public enum ChannelFilterHartInputEnum
    {
        /// <summary>
        /// Single sample filter.
        /// </summary>
        Time1Sample_176ms,

        /// <summary>
        /// Filter with 5 samples.
        /// </summary>
        Filer5Samples_880ms,

        /// <summary>
        /// Filter with 10 samples.
        /// </summary>
        Filer10Samples_1760ms
    }

    #endregion
}
