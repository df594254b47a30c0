/*
 * Extends the replace-all contract with line-level access: implementations report a length, get or
 * remove a line by int index, and append one implementation object onto another.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.ImplementationObject;

    public interface ICreatePousFromTemplateReplaceLine : ICreatePousFromTemplateReplaceAll
    {
        IImplementationObject GetLine(IImplementationObject implementationObject, int line);
        IImplementationObject RemoveLine(IImplementationObject implementationObject, int line);
        IImplementationObject AppendLineImplementation(IImplementationObject implementationObject, IImplementationObject replaceImplementation);
        int GetImplementationLength(IImplementationObject implementationObject);
    }
}
