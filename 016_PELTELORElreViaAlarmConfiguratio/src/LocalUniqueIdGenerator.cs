/*
 * Exposes DefaultUniqueIdGenerator through IUniqueIdGenerator with explicit interface members.
 * Each member passes its call and arguments straight to the base class, so interface callers get
 * exactly the base behavior.
 */
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors
{
	sealed class LocalUniqueIdGenerator : DefaultUniqueIdGenerator, IUniqueIdGenerator
	{
		#region IUniqueIdGenerator

		void IUniqueIdGenerator.Reset()
		{
			base.Reset();
		}

		/// <summary>
		/// bMarkAsUsed is passed on unchanged, so the base class decides whether the id it returns
		/// counts as used.
		/// </summary>
		long IUniqueIdGenerator.GetNext(bool bMarkAsUsed)
		{
			return base.GetNext(bMarkAsUsed);
		}

		void IUniqueIdGenerator.Use(long nId)
		{	
			base.Use(nId);
		}

		bool IUniqueIdGenerator.IsUsed(long nId)
		{
			return base.IsUsed(nId);
		}

		void IUniqueIdGenerator.RestoreFromString(string st)
		{
			base.RestoreFromString(st);
		}

		string IUniqueIdGenerator.StoreToString()
		{
			return base.StoreToString();
		}

		#endregion // IUniqueIdGenerator
	}
}
