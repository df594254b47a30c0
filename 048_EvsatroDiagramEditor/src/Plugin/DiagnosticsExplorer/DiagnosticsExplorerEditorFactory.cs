/*
 * Registers the diagnostics editor as a modeless view factory. Each Create returns a new combined
 * editor and view, and the name, description and icons all come from one shared name and the
 * diagnostic icon.
 */
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.DiagnosticsExplorer
{
    [TypeGuidAttribute("669AB620-6C49-4B3F-A779-99FD529D8257")]
    public class DiagnosticsExplorerEditorFactory : IModelessEditorViewFactory
    {
        #region From IEditorViewFactory
        public string Description
        {
            get { return ((IModelessEditorViewFactory)this).Name; }
        }

        public Icon LargeIcon
        {
            get { return ((IModelessEditorViewFactory)this).SmallIcon; }
        }

        public string Name
        {
            get { return DiagnosticsExplorerCommon.DefaultName; }
        }

        public Icon SmallIcon
        {
            get { return Icons.Diagnostic; }
        }

        public IEditorView Create()
        {
            return new DiagnosticsExplorerEditor();
        }

        /// <summary>
        /// Accepts the shared object type or a subtype, and only with an empty embedded-type array;
        /// a null array throws.
        /// </summary>
        public bool AcceptsObjectType(System.Type objectType, System.Type[] embeddedObjectTypes)
        {
            return DiagnosticsExplorerCommon.ObjectType.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0;
        }
        #endregion
    }
}
