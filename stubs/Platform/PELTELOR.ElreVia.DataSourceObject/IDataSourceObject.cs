// Stand-in for the host platform: a data source object of an application (the editor reads which application
// its provider is configured for).
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.DataSourceObject
{
    public interface IDataSourceObject : IObject
    {
        /// <summary>The provider the data source reads its data through.</summary>
        object Provider { get; }
    }
}
