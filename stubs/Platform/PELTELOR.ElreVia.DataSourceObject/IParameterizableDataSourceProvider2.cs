// Stand-in for the host platform: a data source provider that is configured by arguments.
namespace PELTELOR.ElreVia.DataSourceObject
{
    public interface IParameterizableDataSourceProvider2
    {
        /// <summary>The provider's configuration arguments (such as the guid of the application it reads from).</summary>
        string[] ConfigurationArguments { get; }
    }
}
