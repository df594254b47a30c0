namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// Told the progress of a long EtherCAT online operation (file or EEPROM transfer, device
    /// replacing): a percentage, or a progress update code.
    /// </summary>
    public delegate void EtherCATProgressCallback(uint uiPercentage);

    /// <summary>The progress codes that are not a percentage.</summary>
    public enum ProgressUpdateTypes : uint
    {
        /// <summary>The operation goes on; no percentage is known.</summary>
        NormalUpdate = 0
    }
}
