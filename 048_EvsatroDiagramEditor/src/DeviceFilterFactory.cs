/*
 * Each call wraps the given category numbers, possibly none, in a new VeltebexDeviceFilter and
 * returns it as a catalogue filter.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{A19B6581-5770-4D85-AE73-A6708FD275E1}")]
    public class DeviceFilterFactory : IDeviceFilterFactory
    {
        public IDeviceCatalogueFilter Create(params int[] deviceCategory)
        {
            return new VeltebexDeviceFilter(deviceCategory);
        }
    }
}
