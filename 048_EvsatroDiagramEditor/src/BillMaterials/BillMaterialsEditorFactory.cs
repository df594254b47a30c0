/*
 * Factory the host uses to create a bill of materials editor; it accepts BillMaterialsObject and
 * its subtypes only when no embedded object types are given.
 */
#region

using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    [TypeGuid("{DD83494A-021B-44D4-8060-84587D7815E8}")]
    public class BillMaterialsEditorFactory : IEditorFactory
    {
        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return BillMaterialsCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        public IEditor Create()
        {
            return new BillMaterialEditor();
        }
    }
}
