namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    /// <summary>
    /// Makes I/O module models from catalogue device ids.
    /// </summary>
    public interface IIoModuleModelFactory
    {
        /// <summary>
        ///     Creates the specified device item.
        /// </summary>
        /// <param name="deviceId">The device item.</param>
        /// <param name="text">The text.</param>
        /// <returns>A IO module model created with the device id.</returns>
        IIoModuleModel Create(string deviceId, string text);
    }
}
