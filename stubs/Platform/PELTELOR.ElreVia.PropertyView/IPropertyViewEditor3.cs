// Stand-in for the host platform: a property view editor of a cell: it begins and accepts an edit, may be a button
// the property view clicks, converts its control's text, and keeps a position offset for find and replace.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewEditor3 : IPropertyViewEditor
    {
        Control BeginEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, char cImmediate, ref bool bEditComplete);

        object AcceptEdit(IPropertyViewNodeDescription nodeDescription, Control control);

        bool OneClickEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex);

        Control PerformButtonClick(IWin32Window owner, Control control);

        bool IsTextEditable(Control control);

        string ConvertToString(Control control);

        void ConvertFromString(string stText, Control control);

        void SetPositionOffset(long lPositionOffset, Control control);

        long GetPositionOffset(Control control);
    }
}
