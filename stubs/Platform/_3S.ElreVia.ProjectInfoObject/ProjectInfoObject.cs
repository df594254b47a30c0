// Stand-in for the host platform: a project information object that holds the values set on it.
using System.Collections.Generic;

namespace _3S.ElreVia.ProjectInfoObject
{
    public class ProjectInfoObject : IProjectInfoObject3
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }

        public object GetValue(string key) => _values.TryGetValue(key, out var value) ? value : null;

        public void PutValue(string key, object value) => _values[key] = value;
    }
}
