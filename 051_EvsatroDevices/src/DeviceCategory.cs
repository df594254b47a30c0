namespace Evsatro.Devices
{
    /// <summary>
    /// Catalogue categories the device helpers look devices up by (the older helpers passed the
    /// same numbers directly).
    /// </summary>
    public static class DeviceCategory
    {
        /// <summary>Fieldbus master devices (Profibus DP masters); their children are the slaves.</summary>
        public const int Profibus = 32;

        /// <summary>Programmable controllers.</summary>
        public const int Master = 4096;

        /// <summary>CPU modules.</summary>
        public const int Cpu = 43000;

        /// <summary>Devices with an optical-fibre link (the NX3035R). No file gives its number: it
        /// takes one that clashes with none of the categories here or in DeviceCategories.</summary>
        public const int OpticalFiber = 43200;
    }
}
