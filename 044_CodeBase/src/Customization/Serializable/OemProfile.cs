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
    }
}
