/*
 * Builds a device catalogue filter from zero or more category numbers.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.DeviceObject;

    public interface IDeviceFilterFactory
    {
        IDeviceCatalogueFilter Create(params int[] deviceCategory);
    }
}
