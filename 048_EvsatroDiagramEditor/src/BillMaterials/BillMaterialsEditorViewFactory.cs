/*
 * Registers the bill of materials view with the host. It supplies the name, description and icons
 * shown for the view, creates a new BillMaterialsEditorView on each Create call, and accepts the
 * same object types as the editor factory: BillMaterialsObject or a subtype with no embedded
 * object types.
 */
#region

using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    [TypeGuid("{B922387E-9A56-4B3F-873C-EDBEE1141759}")]
    public class BillMaterialsEditorViewFactory : IModelessEditorViewFactory
    {
        #region IModelessEditorViewFactory Members

        public string Description
        {
            get
            {
                return "Shows an editor for Bill of Materials objects";
            }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Icons.BillMaterials; }
        }

        public string Name
        {
            get { return BillMaterialsCommon.DefaultName; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Icons.BillMaterials; }
        }

        public IEditorView Create()
        {
            return new BillMaterialsEditorView();
        }

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return BillMaterialsCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        #endregion
    }
}
