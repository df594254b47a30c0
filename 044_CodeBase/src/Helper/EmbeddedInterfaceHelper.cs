using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.VarDeclObject;

namespace CodeBase.Helper
{
    /// <summary>
    /// Replaces the declaration text of the POU an editor holds.
    /// </summary>
    public static class EmbeddedInterfaceHelper
    {
        /// <summary>
        /// Takes the object for modification only when the text differs (a null text leaves it); returns whether it did.
        /// </summary>
        public static bool UpdateText(IEditor editor, string text)
        {
            var current = ((editor.GetObjectToRead().Object as IPOUObject)?.Interface as ITextVarDeclObject)?.TextDocument;
            if (current == null || text == null || current.Text == text)
                return false;
            var pou = (IPOUObject)editor.GetObjectToModify().Object;
            ((ITextVarDeclObject)pou.Interface).TextDocument.Text = text;
            return true;
        }
    }
}
