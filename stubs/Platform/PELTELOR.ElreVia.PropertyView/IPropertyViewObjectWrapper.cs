// Stand-in for the host platform: turns a property's stored form (a list of values) into the object the property view
// edits and back; the later levels check a value the view offers, give the list's localized texts and the property's
// tree in the project compare.
using System.Collections;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewObjectWrapper
    {
        object ConvertToStandardObject(ArrayList arrayObject);

        ArrayList ConvertToArrayObject(object standardObject);

        ArrayList ArrayListObject { get; set; }

        object StandardObject { get; set; }
    }

    public interface IPropertyViewObjectWrapper2 : IPropertyViewObjectWrapper
    {
        bool IsAllowedValueObject(object value);
    }

    public interface ILocalizablePropertyViewObjectWrapper
    {
        ArrayList LocalizedArrayListObject { get; }
    }

    public interface IPropertyViewObjectWrapperGenericDiffTree
    {
        IDiffGenericNode GetTree(IDiffGenericContentProviderBase provider, IDiffGenericNode parent);
    }
}
