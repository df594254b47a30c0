// Stand-in for the host's element library: the base of the creators of the elements that work on a trend (its date
// range selector, time selector and legend), placed and sized as the rectangle is. The trend wizard names the trend
// they work on; it is written into the member "m_sAttachedElementInstanceName" (no file gives the member's name: chosen here).
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal abstract class AttachedElementCreator : RectangleElementCreator, IAttachedElementSupportingElementCreator
    {
        protected AttachedElementCreator(RectangleElement template, string stTypeName, string stElementName)
            : base(template, stTypeName, stElementName)
        {
        }

        public string AttachedElementInstanceName { get; set; }

        protected override void WriteSettings(RectangleElement elem)
        {
            Write(elem, "m_sAttachedElementInstanceName", AttachedElementInstanceName);
        }
    }
}
