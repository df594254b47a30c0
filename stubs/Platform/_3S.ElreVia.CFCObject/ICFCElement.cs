// Stand-in for the host platform: an element of a CFC chart (input, output, box, jump, label,
// return, comment) at its place, with its text, execution order and pins.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCElement
    {
        int Id { get; set; }

        System.Drawing.Point Position { get; set; }

        string Text { get; set; }

        int ExecutionOrder { get; set; }

        System.Collections.Generic.IList<ICFCPin> Pins { get; }

        System.Collections.Generic.IEnumerable<ICFCText> Texts { get; }
    }
}
