/*
 * Declares a contract over implementation objects: IsMatch tests one, and ReplaceImplementation
 * returns a rewritten version built from old and new parameter lists.
 */
namespace Evsatro.DiagramEditor
{
    using System.Collections.Generic;
    using global::_3S.ElreVia.ImplementationObject;

    public interface ICreatePousFromTemplateReplaceAll
    {
        bool IsMatch(IImplementationObject implementationObject);
        IImplementationObject ReplaceImplementation(IImplementationObject implementationObject, List<string> oldParameters, List<string> newParameters);
    }
}
