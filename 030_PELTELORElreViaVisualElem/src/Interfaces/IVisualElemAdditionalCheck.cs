namespace PELTELOR.ElreVia.VisualElem
{
    public interface IVisualElemAdditionalCheck
    {
        /// <summary>Hands over the element type's check attribute value (the check's GUID, then its fields, separated by ';'), the element and its visualisation.</summary>
        void Initialize(string CheckInformation, IVisualElem elem, PELTELOR.ElreVia.VisualObject.IVisualObject visObj);

        /// <summary>The message the check gives for the element, or null where it passes.</summary>
        PELTELOR.ElreVia.Core.Messages.IMessage Check();
    }
}
