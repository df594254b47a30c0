// Stand-in for the host platform: an input event an installed element type offers (its name, the method of the
// visualisation's inputs block that handles it), and the later forms with a category and a description to show.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IAvailableInputEvent
    {
        string EventName { get; }

        string MethodName { get; }
    }

    public interface IAvailableInputEvent2 : IAvailableInputEvent
    {
        /// <summary>The property view's categories the event is listed under ('|' separates the levels).</summary>
        string LocalizedCategory { get; }
    }

    public interface IAvailableInputEvent3 : IAvailableInputEvent2
    {
        string LocalizedDescription { get; }
    }
}
