using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualElem;

namespace Tests.Parts
{
    /// <summary>
    /// What the tests' elements take from the host's element library beyond what each test looks at: an element
    /// keeps its rectangle and selection, moves by an offset and takes no editing of its own.
    /// </summary>
    public abstract class TestVisualElem : GenericVisualElem
    {
        protected Rectangle Rect;
        public event VisualElementChangedHandler ElementChanged { add { } remove { } }
        public void Update(VisualUpdateFlags flags) { }
        public void ModifyPoint(int nModifyPoint, Point ptFrom, Point ptTo, Point ptStart, ModifyPointAction action) { }
        public ArrayList PropertiesChanged(IPropertyViewNode[] nodes, ArrayList values) => new ArrayList();
        public void UpdateChanges() { }
        public string Text { get; set; }
        public bool Selected { get; set; }
        public void Offset(int nX, int nY) => Rect.Offset(nX, nY);
        public void GetModifyPoint(ref int nModifyPoint, ref Point pt) { }
        public bool HandleMouse(Control editor, MessageType mtType, int x, int y) => true;
        public object GetPropertyNodeAsObject(object key) => null;
        public IPropertyViewNode GetPropertyRootNode() => null;
        public bool HandleMouseOnCreate(PELTELOR.ElreVia.VisualEditor.IVisualEditor editor, MessageType mtType, int x, int y) => true;
        public IVisualElemEditState EditState { get; set; }
        public ITypeNode GetTypeNodeByObject(object node) => null;
        public void SetRect(int x, int y, int nWidth, int nHeight) => Rect = new Rectangle(x, y, nWidth, nHeight);
    }
}
