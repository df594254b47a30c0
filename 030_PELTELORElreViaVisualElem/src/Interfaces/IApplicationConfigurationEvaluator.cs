using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Finds the application that holds the data an element of a visualisation shows.</summary>
    public interface IApplicationConfigurationEvaluator
    {
        IMetaObjectStub GetDataContainingApplication(IMetaObject moVisu, IVisualElem elem);

        /// <summary>The full name of the application that holds the element's data, or empty.</summary>
        string GetDataContainingApplication(IVisualElem elem);
    }
}
