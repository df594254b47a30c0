using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;

namespace CodeBase.Helper
{
    /// <summary>
    /// Replaces the structured-text implementation of the POU an editor holds.
    /// </summary>
    public static class EmbeddedImplemetationHelper
    {
        /// <summary>
        /// Takes the object for modification only when the text differs; returns whether it did.
        /// </summary>
        public static bool UpdateText(IEditor editor, string text)
        {
            var current = ((editor.GetObjectToRead().Object as IPOUObject)?.Implementation as ISTImplementationObject)?.TextDocument;
            if (current == null || current.Text == text)
                return false;
            var pou = (IPOUObject)editor.GetObjectToModify().Object;
            ((ISTImplementationObject)pou.Implementation).TextDocument.Text = text;
            return true;
        }
    }
}
