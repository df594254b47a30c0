using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The attributes of a type node or a declaration: names with their (possibly null) values.
	/// Names are IEC identifiers, so they match whatever their case; adding a name again replaces
	/// its value.
	/// </summary>
	public class AttributeCollection
	{
		public bool HasAttribute(string stName)
		{
			return _values.ContainsKey(stName);
		}

		/// <summary>The attribute's value, or null for an unknown attribute.</summary>
		public string GetAttributeValue(string stName)
		{
			string stValue;
			return _values.TryGetValue(stName, out stValue) ? stValue : null;
		}

		public void Add(string stName, string stValue)
		{
			if (stName == null)
				throw new ArgumentNullException("stName");
			_values[stName] = stValue;
		}

		readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The attributes' names with their values.</summary>
		public IEnumerable<KeyValuePair<string, string>> Entries
		{
			get { return _values; }
		}
	}
}
