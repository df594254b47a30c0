namespace PELTELOR.ElreVia.VisualElement
{
    /// <summary>
    /// Names one element of a visualisation: by its ID where the element has one, else by its
    /// index (_iElemIndexOrID), together with its index in the element list (_iElemIndex).
    /// </summary>
    public class VisualElemIndexOrID
    {
        public int _iElemIndexOrID;

        public int _iElemIndex;
    }
}
