// Stand-in for the host's element library: the rectangle element type as the element repository lists it
// (the repository finds the installed element types by this contract in the plug-in cache). Its input events are the
// mouse events the visualisation's inputs block handles (032's input template: method "EXECUTE" + the event's name).
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualElements
{
    [TypeGuid("{5d0c3a61-8f2e-4b7a-9c41-6e2f0b9d7a13}")]
    public class RectangleElementIdentification : IVisualElementIdentification2
    {
        public string TypeName
        {
            get { return RectangleElement.TYPENAME; }
        }

        public string ElementName
        {
            get { return RectangleElement.ELEMENTNAME; }
        }

        /// <summary>The library's texts come in one language here.</summary>
        public string LocalizedName
        {
            get { return RectangleElement.ELEMENTNAME; }
        }

        /// <summary>The library's images are not installed with this stand-in.</summary>
        public Icon SmallIcon
        {
            get { return null; }
        }

        public IAvailableInputEvent[] AvailableInputEvents
        {
            get { return new[] { "MOUSEDOWN", "MOUSEUP", "MOUSEMOVE", "MOUSEENTER", "MOUSELEAVE" }.Select(e => (IAvailableInputEvent)new InputEvent(e)).ToArray(); }
        }

        private sealed class InputEvent : IAvailableInputEvent
        {
            internal InputEvent(string stEventName)
            {
                EventName = stEventName;
            }

            public string EventName { get; }

            public string MethodName => "EXECUTE" + EventName;
        }
    }
}
