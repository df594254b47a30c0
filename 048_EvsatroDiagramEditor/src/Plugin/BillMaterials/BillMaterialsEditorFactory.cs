/*
 * Answers whether an object type is handled by delegating to BillMaterialsCommon, the same test
 * the view factory uses. Each Create call returns a new BillMaterialEditor, which still needs
 * SetObject before use.
 */
#region Using Directives

using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("{DD83494A-021B-44D4-8060-84587D7815E8}")]
    public class BillMaterialsEditorFactory : IEditorFactory
    {
        #region Methods

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return BillMaterialsCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
        }

        public IEditor Create()
        {
            return new BillMaterialEditor();
        }

        #endregion Methods
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
