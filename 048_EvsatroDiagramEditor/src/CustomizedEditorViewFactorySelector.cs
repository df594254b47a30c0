/*
 * Rewrites the list of editor view factories offered for an object. When the diagram editor
 * factory is listed, it is removed and DefaultFactory takes its place; DefaultFactory is added
 * only if absent, so it never appears twice, and lists without the diagram editor factory are left
 * untouched.
 */
namespace Evsatro.DiagramEditor
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    /// <summary>
    /// Customizes editor view list.
    /// Specifies the editor views that can be used to edit the object.
    /// </summary>
    [TypeGuid("{51364B63-D662-4BBD-B800-417B3C5FADBE}")]
    public class CustomizedEditorViewFactorySelector : ICustomizedEditorViewFactorySelector
    {
        private static readonly Guid DefaultFactory = new Guid("{02867743-ec58-47a2-ae84-4eeaa6617bb0}");

        public void EditEditorViewFactoryList(IList<Guid> editorViewFactoryGuids, Type objectType, Type[] embeddedObjectTypes)
        {
            if (editorViewFactoryGuids.Remove(CodeBase.Guids.ObjectGuids.DiagramEditorFactoryGuid))
            {
                if (!editorViewFactoryGuids.Contains(DefaultFactory))
                {
                    editorViewFactoryGuids.Add(DefaultFactory);
                }
            }
        }
    }
}
