// Stand-in for the host platform: a project information object that holds the values set on it; a value never
// set reads as empty text.
using System.Collections.Generic;

namespace _3S.ElreVia.ProjectInfoObject
{
    public class ProjectInfoObject : IProjectInfoObject3
    {
        /// <summary>The object guid of every project's information object.</summary>
        public static readonly System.Guid ObjectGuid = new System.Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }

        public object GetValue(string key) => _values.TryGetValue(key, out var value) ? value : string.Empty;

        public void PutValue(string key, object value) => _values[key] = value;
    }
}
