namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// One project profile of the OEM customization file.
    /// </summary>
    public class OemProfile
    {
        public string Name { get; set; }

        public string AlternativeName { get; set; }

        public bool CustomProfile { get; set; }

        public bool MachineProfile { get; set; }

        public bool RtuProfile { get; set; }

        /// <summary>Gets or sets whether the profile is one the CPU modules take (the profile kind their CPUs accept).</summary>
        public bool SafetyProfile { get; set; }

        /// <summary>Gets or sets whether the profile is one the compact controllers take.</summary>
        public bool UserProfile { get; set; }

        public bool RedundancyProfile { get; set; }

        public bool ModbusTcpHeadProfile { get; set; }

        /// <summary>Gets or sets the tasks and POUs of the common task page.</summary>
        [System.Xml.Serialization.XmlArrayItem("Task", typeof(OemTask)), System.Xml.Serialization.XmlArrayItem("Pou", typeof(OemPou))]
        public object[] CommonObjects { get; set; }

        /// <summary>Gets or sets the tasks and POUs of the interrupt task page.</summary>
        [System.Xml.Serialization.XmlArrayItem("Task", typeof(OemTask)), System.Xml.Serialization.XmlArrayItem("Pou", typeof(OemPou))]
        public object[] InterruptObjects { get; set; }

        /// <summary>Gets or sets the tasks and POUs of the free task page.</summary>
        [System.Xml.Serialization.XmlArrayItem("Task", typeof(OemTask)), System.Xml.Serialization.XmlArrayItem("Pou", typeof(OemPou))]
        public object[] FreeObjects { get; set; }

        /// <summary>Gets or sets whether the profile's controller grants complete access (the project update writes it to the controller).</summary>
        public bool CompleteAccess { get; set; }
    }
}
