// Stand-in for the host platform: the factory of the editor of a variable's conversion (the part after the
// variable in a value that names a variable with a conversion).
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IConversionForVariableEditorFactory : IPropertyViewEditorFactory
    {
    }
}
