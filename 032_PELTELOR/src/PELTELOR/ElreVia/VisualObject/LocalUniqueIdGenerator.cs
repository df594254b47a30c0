/*
 * Exposes the ID operations of DefaultUniqueIdGenerator through IUniqueIdGenerator, using explicit
 * interface members that each forward to the base method of the same name. The class keeps no
 * state of its own, so any caller holding the interface works directly on the base generator's
 * state.
 */
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Adapter class offering the <see cref="DefaultUniqueIdGenerator"/> through
    /// the <see cref="IUniqueIdGenerator"/> interface.
    /// </summary>
    internal class LocalUniqueIdGenerator : DefaultUniqueIdGenerator, IUniqueIdGenerator
    {
        /// <summary>
        /// The standard constructor.
        /// </summary>
        public LocalUniqueIdGenerator()
        {
        }
        #region IUniqueIdGenerator Members
        /// <summary>
        /// These members are explicit, so they can be reached only through an IUniqueIdGenerator
        /// reference.
        /// </summary>
        void IUniqueIdGenerator.Reset()
        {
            base.Reset();
        }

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

        #endregion
    }
}
