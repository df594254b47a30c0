using System;

namespace PELTELOR.ElreVia.VisualElem.Obsolete
{
	/// <summary>
	/// The names shown for the properties of elements whose type nodes are not localizable (the old
	/// elements). No table of renamed old properties is in the checkout, so each name stands as it is.
	/// </summary>
	internal class ObsoletePropertyNames
	{
		private static readonly ObsoletePropertyNames s_singleton = new ObsoletePropertyNames();

		public static ObsoletePropertyNames Singleton
		{
			get { return s_singleton; }
		}

		/// <summary>The name shown for the property name.</summary>
		public string this[string stName]
		{
			get { return stName ?? String.Empty; }
		}
	}
}
