/*
 * Supplies a fixed set of three generic attribute names to the attribute mechanism. The
 * constructor fills the list once, and ProvidedAttributes hands back that same list on every call.
 */
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	[TypeGuid("{FFB2FD22-7608-498C-87BB-092DBF42D616}")]
	class AlarmConfigAttributeProvider : IAttributeProvider
	{
		public AlarmConfigAttributeProvider()
		{
			this._attributes.Add(new GenericAttribute("AlarmManagerAdditionalData"));
			this._attributes.Add(new GenericAttribute("AlarmManagerMandatoryParameter"));
			this._attributes.Add(new GenericAttribute("analysis"));
		}

		public System.Collections.Generic.IEnumerable<IAttribute> ProvidedAttributes
		{
			get { return _attributes; }
		}

		/// <summary>
		/// Minimal IAttribute that carries nothing but the name given at construction.
		/// </summary>
		private class GenericAttribute : IAttribute
		{
			internal GenericAttribute(string stName)
			{
				_stName = stName;
			}

			public string Name
			{
				get { return _stName; }
			}

			private string _stName;
		}

		/// <summary>
		/// Filled only by the constructor, and the getter exposes it directly.
		/// </summary>
		LList<IAttribute> _attributes = new LList<IAttribute>();
	}
}
