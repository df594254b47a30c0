namespace CodeBase.Enuns
{
    /// <summary>Device categories the diagnostics code tells apart.</summary>
    public enum DeviceType
    {
        // The output switch modules (ECDev870, EDC300) keep their diagnostics at a fixed start address.
        // No file gives this category's number; it was chosen to clash with none that DeviceCategories gives.
        PLC_device_output_switch = 101037
    }
}
