namespace PELTELOR.ElreVia.VisualObject
{
    public interface ITargetVisuLight
    {
        /// <summary>Reads the reduced-target settings of the device above the object (or of the project's visualisation manager).</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid);

        /// <summary>Whether the target has a reduced set of visualisation features.</summary>
        bool IsTargetVisuLight();

        /// <summary>Whether the reduced target supports the element (by its element name).</summary>
        bool IsSupportedElement(string stElementName);

        /// <summary>Whether the reduced target supports the element's member with the id.</summary>
        bool IsSupportedElementMember(PELTELOR.ElreVia.VisualElem.IVisualElem elem, long Id, bool bForPropertyView);
    }
}
