// Stand-in for the host platform: the factory of the POU editor, as the frame finds it by its TypeGuid when it
// opens a structured-text POU.
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.STEditor
{
    [TypeGuid("{3D0F773B-E6D8-4116-BE80-06B97ACC3EF3}")]
    public class STEditorViewFactory : IModelessEditorViewFactory
    {
        public string Name => "POU editor";
        public string Description => "The declaration and the structured text of a POU";
        public Icon SmallIcon => null;
        public Icon LargeIcon => null;
        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes) => typeof(POUObject.POUObject).IsAssignableFrom(objectType);
        public IEditorView Create() => new STEditorView();
    }
}
