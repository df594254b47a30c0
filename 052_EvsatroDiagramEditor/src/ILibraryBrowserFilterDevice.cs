namespace Evsatro.DiagramEditor
{
    using DevicesShapeControllers.DevicesBase;
    using global::_3S.ElreVia.Core.Device;

    /// <summary>
    /// Device counterpart of the category filter: hides library devices for matching targets.
    /// </summary>
    public interface ILibraryBrowserFilterDevice
    {
        bool IsMatch(IDeviceIdentification targetIdentification);

        /// <returns>True if <paramref name="deviceBase" /> is filtered. False otherwise.</returns>
        bool Filter(IDeviceBase deviceBase);
    }
}
