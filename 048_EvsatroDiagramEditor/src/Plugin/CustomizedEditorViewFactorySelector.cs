using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using CodeBase.Guids;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Class providing the switch-over of editors for certain types of objects.
    /// </summary>
    [TypeGuid("{51364B63-D662-4BBD-B800-417B3C5FADBE}")]
    public class CustomizedEditorViewFactorySelector : ICustomizedEditorViewFactorySelector
    {
        /// <summary>Guid of the editor factory used instead of the diagram editor.</summary>
        private static readonly Guid DefaultFactory = new Guid("{02867743-ec58-47a2-ae84-4eeaa6617bb0}");

        /// <inheritdoc />
        public void EditEditorViewFactoryList(IList<Guid> editorViewFactoryGuids, Type objectType, Type[] embeddedObjectTypes)
        {
            // The replacement is added only when the diagram editor was listed and removed, and it
            // is never added twice.
            if (editorViewFactoryGuids.Remove(ObjectGuids.DiagramEditorFactoryGuid) &&
                !editorViewFactoryGuids.Contains(DefaultFactory))
            {
                editorViewFactoryGuids.Add(DefaultFactory);
            }
        }
    }
}
