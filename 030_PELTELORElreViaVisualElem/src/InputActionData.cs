namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The value of a configured input action's cell in the property view: the action, and the numbers of its event
    /// among the element's configured events and of the action within the event.
    /// </summary>
    public interface IInputActionData
    {
        IInputAction InputAction { get; }

        int EventNr { get; }

        int ActionNr { get; }
    }

    /// <summary>A configured input action of an element as its property view cell holds it.</summary>
    public class InputActionData : IInputActionData
    {
        private readonly IVisualElem _elem;
        private readonly int _nProjectHandle;

        public InputActionData(IInputAction inputAction, IVisualElem elem, int nProjectHandle, int iInputEventIndex, int iInputActionIndex)
        {
            InputAction = inputAction;
            _elem = elem;
            _nProjectHandle = nProjectHandle;
            EventNr = iInputEventIndex;
            ActionNr = iInputActionIndex;
        }

        public IInputAction InputAction { get; }

        public int EventNr { get; }

        public int ActionNr { get; }
    }
}
