// Stand-in for the host platform: the option storage (values by key, kept for the session).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.Options
{
    public interface IOptionStorage
    {
        /// <summary>The value stored under the key, or null.</summary>
        object this[string stKey] { get; set; }
    }

    public class OptionStorage : IOptionStorage
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public object this[string stKey]
        {
            get
            {
                object value;
                return s_values.TryGetValue(stKey, out value) ? value : null;
            }
            set { s_values[stKey] = value; }
        }
    }
}
