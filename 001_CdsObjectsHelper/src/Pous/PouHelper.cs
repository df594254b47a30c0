/*
 * Replaces the interface and implementation text of a POU. It works either through an editor that
 * the editor helper opens and saves, or on an editor the caller already holds.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CommunityToolkit.Diagnostics;
using CdsObjectsHelper.Editors;

namespace CdsObjectsHelper.Pous
{
    [TypeGuid("{c4dfdd69-568d-42de-bf0c-aaf7d5fac2a2}")]
    public class PouHelper : IPouHelper
    {
        public bool UpdateST(IMetaObjectStub pouStub, string interfaceContent, string implementationContent)
        {
            Guard.IsNotNull(pouStub, nameof(pouStub));
            // Returns whatever TryModifyAndSave reports, and the inner update runs on the editor
            // that call supplies.
            return AP.Deps.EditorHelper.TryModifyAndSave<IObject>(
                pouStub,
                editor => UpdateST((IEditor)editor, interfaceContent, implementationContent)
                );
        }

        public bool UpdateST(IEditor pouEditor, string interfaceContent, string implementationContent)
        {
            Guard.IsNotNull(pouEditor, nameof(pouEditor));
            var updatedInterface = CodeBase.Helper.EmbeddedInterfaceHelper.UpdateText(pouEditor, interfaceContent);
            var updatedImplementation = CodeBase.Helper.EmbeddedImplemetationHelper.UpdateText(pouEditor, implementationContent);
            // Both updates run before the or is evaluated, so a change to the interface never
            // causes the implementation update to be skipped.
            return updatedInterface || updatedImplementation;
        }
    }
}
