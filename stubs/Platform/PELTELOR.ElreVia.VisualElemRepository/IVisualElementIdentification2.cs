// Stand-in for the host platform: an installed element type that names the input events its elements offer.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementIdentification2 : IVisualElementIdentification
    {
        /// <summary>The input events the element type offers; null where the library names none.</summary>
        IAvailableInputEvent[] AvailableInputEvents { get; }
    }
}
