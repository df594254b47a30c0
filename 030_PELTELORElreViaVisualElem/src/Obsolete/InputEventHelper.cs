using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem.Obsolete
{
    /// <summary>
    /// Written from its caller (InputEventHelper.CreateInstance in VisuInputConfigurationWrapper.cs, which takes it
    /// while no installed element library names its elements' input events): the events of such an element are those
    /// configured for it, each handled by its inputs block's method "EXECUTE" + event name (InputEvent's naming).
    /// </summary>
    internal class InputEventHelper : VisualElem.InputEventHelper
    {
        private const string METHOD_PREFIX = "EXECUTE";

        private readonly GenericVisualElem _elem;

        internal InputEventHelper(GenericVisualElem elem)
            : base(elem)
        {
            _elem = elem;
        }

        public override IEnumerable<InputEventInfo> AvailableEvents
        {
            get
            {
                List<InputEventInfo> lstInfos = new List<InputEventInfo>();
                foreach (IInputEvent inputEvent in _elem.InputConfiguration.InputEvents)
                    lstInfos.Add(new InputEventInfo(inputEvent.EventName, null, null));
                return lstInfos;
            }
        }

        public override string MethodFromEvent(string stEvent)
        {
            return METHOD_PREFIX + stEvent;
        }
    }
}
