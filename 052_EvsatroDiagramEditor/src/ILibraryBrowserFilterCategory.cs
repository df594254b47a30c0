namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Device;

    public interface ILibraryBrowserFilterCategory
    {
        /// <summary>
        /// Says whether this filter applies to the given target at all; Filter is only meaningful
        /// when this is true.
        /// </summary>
        bool IsMatch(IDeviceIdentification targetIdentification);

        /// <returns>True if <paramref name="category" /> is filtered. False otherwise.</returns>
        bool Filter(int category);
    }
}
