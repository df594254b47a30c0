// Stand-in for the host platform: a project information object that holds the values set on it.
using System.Collections.Generic;

namespace _3S.ElreVia.ProjectInfoObject
{
    public class ProjectInfoObject : IProjectInfoObject3
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }

        public object GetValue(string stKey) => _values.TryGetValue(stKey, out var value) ? value : null;

        public void SetValue(string stKey, object value) => _values[stKey] = value;
    }
}
