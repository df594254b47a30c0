using System;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Entry for array configuration representing a visual member element 
    /// </summary>
    internal sealed class VisualElemMemberArrayConfigurationEntry : AbstractArrayConfigurationEntry, IArrayConfigurationEntry
    {
        /// <summary>
        /// Member id stored at analysis time; the member is looked up again on each read and write.
        /// </summary>
        private long _lId;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElemMemberArrayConfigurationEntry" /> class.
        /// </summary>
        /// <param name="arrayInfo">The array information.</param>
        /// <param name="lId">The visual member id</param>
        internal VisualElemMemberArrayConfigurationEntry(ArrayInformation arrayInfo, long lId)
            : base(arrayInfo)
        {
            _lId = lId;
        }

        /// <summary>
        /// Finds the member.
        /// </summary>
        /// <param name="iVisualElemMemberList">The i visual element member list.</param>
        /// <returns>The corresponding visual element member, <code>null</code> in case the specified id was not found.</returns>
        private IVisualElemMember FindVisualElemMemberById(IVisualElemMemberList iVisualElemMemberList)
        {
            // Linear search; the first member with a matching id is used.
            for (int i = 0; i < iVisualElemMemberList.Count; ++i)
            {
                if (iVisualElemMemberList[i].Id == this._lId)
                {
                    return iVisualElemMemberList[i];
                }
            }
            return null;
        }

        #region IArrayConfigurationEntry
        /// <summary>
        /// Gets the value of this array configuration entry.
        /// </summary>
        /// <returns>The string value of this entry.</returns>
        public override string GetConfigurationEntry(IVisualElem5 elem)
        {
            string result = null;

            // A missing member gives null, which the callers treat as nothing to replace.
            IVisualElemMember member = FindVisualElemMemberById(elem.MemberList);
            if (null != member)
            {
                // Non-string member values also give null and are left untouched.
                result = member.Value as string;
            }

            return result;
        }

        /// <summary>
        /// Sets the value of this array configuration entry.
        /// </summary>
        /// <param name="elem">The visual element</param>
        /// <param name="stValue">The new value</param>
        public override void SetConfigurationEntry(IVisualElem5 elem, string stValue)
        {
            IVisualElemMember member = FindVisualElemMemberById(elem.MemberList);
            if (null != member)
            {
                // If the member is no longer present the write is silently skipped.
                member.Value = stValue;
            }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Creates a clone
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // The array information reference is shared with the clone; only the values are
            // copied.
            VisualElemMemberArrayConfigurationEntry newClone = new VisualElemMemberArrayConfigurationEntry(this._arrayInfo, this._lId);
            newClone.NewValue = this.NewValue;
            newClone.OldValue = this.OldValue;
            return newClone;
        }
        #endregion
    }
}
