/*
 * Constant lookup keys for target information, written as slash-separated paths under
 * "Information" and grouped into Interfaces, IoChannels, Memory and Features, plus short names for
 * some sections.
 */
namespace TargetWizard.TargetPages.SelectTargetPage.Factories
{
    public static class TargetInfoRepository
    {
        public const string EthernetKey = "Information/Interfaces/Ethernet";
        public const string SerialKey = "Information/Interfaces/Serial";
        public const string CANKey = "Information/Interfaces/CAN";
        public const string MemoryCardKey = "Information/Interfaces/MemoryCard";
        public const string USBKey = "Information/Interfaces/USB";
        public const string SDI12Key = "Information/Interfaces/SDI12";

        public const string DigitalInputKey = "Information/IoChannels/DigitalInput";
        public const string DigitalOutputDOTKey = "Information/IoChannels/DigitalOutput-DOT";
        public const string RetainPersistantKey = "Information/Memory/RetainPersistantMemory";

        public const string AnalogInputsVIKey = "Information/IoChannels/AnalogInputs-VI";
        public const string AnalogInputsIKey = "Information/IoChannels/AnalogInputs-I";
        public const string AnalogIntputsRTDKey = "Information/IoChannels/AnalogIntputs-RTD";
        public const string AnalogOutputsVIKey = "Information/IoChannels/AnalogOutputs-VI";

        /// <summary>
        /// FeaturesKey is the full path of the Features section, while FeaturesName is only its
        /// last segment.
        /// </summary>
        public const string FeaturesKey = "Information/Features";
        public const string FeaturesName = "Features";

        /// <summary>
        /// MemoryName matches the middle segment of RetainPersistantKey; no full Memory key is
        /// defined here.
        /// </summary>
        public const string MemoryName = "Memory";
    }
}
