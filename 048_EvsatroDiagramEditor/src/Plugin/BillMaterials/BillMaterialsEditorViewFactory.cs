/*
 * Describes the modeless bill-of-materials view to the host, using a fixed English description and
 * the shared default name and icon, and creates a new BillMaterialsEditorView per request. Object
 * types are accepted by the same BillMaterialsCommon test as the editor factory, so the view and
 * editor factories cover the same objects.
 */
#region Using Directives

using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core;

using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("{B922387E-9A56-4B3F-873C-EDBEE1141759}")]
    public class BillMaterialsEditorViewFactory : IModelessEditorViewFactory
    {
        public string Description
        {
            get { return "Shows an editor for Bill of Materials objects"; }
        }

        public Icon LargeIcon
        {
            get { return Icons.BillMaterials; }
        }

        public string Name
        {
            get { return BillMaterialsCommon.DefaultName; }
        }

        public Icon SmallIcon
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
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
