// Stand-in for the host platform: an editor that hands the property view the nodes of what is selected in it,
// and hears the values the user changes there.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewModelProvider
    {
        IPropertyNode GetPropertyRootNode();

        string ProviderName { get; }

        IPropertyViewNode[] PropertyRootNodes { get; }

        IPropertyViewComparer PropertyComparer { get; }

        IPropertyViewFilter PropertyFilter { get; }

        event PropertyViewModelEventHandler ChangedProperties;
    }

    /// <summary>A provider whose nodes have an expert part and categories to filter by.</summary>
    public interface IPropertyViewModelProvider2 : IPropertyViewModelProvider
    {
        bool ShowExpert { get; }

        string CategoryFilter { get; set; }

        string DefaultCategory { get; }
    }

    /// <summary>Later versions of the provider; the editors' expansion state reaches the view by the generic interface.</summary>
    public interface IPropertyViewModelProvider3 : IPropertyViewModelProvider2
    {
    }

    public interface IPropertyViewModelProvider4 : IPropertyViewModelProvider3
    {
    }
}
