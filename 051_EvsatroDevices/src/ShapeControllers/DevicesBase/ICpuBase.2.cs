namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Represents the most basic CPU information.
    /// </summary>
    public interface ICpuBase
    {
        /// <summary>
        /// Gets the GUID containing the information of the specific PLC.
        /// </summary>
        /// <remarks>It is the first attribute of the characteristics text field.</remarks>
        string DeviceId { get; }

        /// <summary>
        /// Gets the GUID linking the configurations to the specific PLC.
        /// </summary>
        /// <remarks>It is the second attribute of the characteristics text field.</remarks>
        string TargetId { get; }
    }
}
