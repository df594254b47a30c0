namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its caller (036's VisualEditor, which marks the source position of a variable's conversion as a
    /// sub value when the property node is edited through it): the editor factory of a variable's conversion.
    /// </summary>
    public interface IConversionForVariableEditorFactory : PELTELOR.ElreVia.PropertyView.IPropertyViewEditorFactory
    {
    }
}
