namespace CodeBase.Enuns
{
    /// <summary>Device categories the diagnostics code tells apart.</summary>
    public enum DeviceType
    {
        // The output switch modules (ECDev870, EDC300) keep their diagnostics at a fixed start address.
        // No file gives this category's number; it was chosen to clash with none that DeviceCategories gives.
        PLC_device_output_switch = 101037,

        // The category of a PLC's device editor (048's PrintCommandsCustomization; its older copy gives 40064).
        PLC_device_editor = 40064
    }
}
