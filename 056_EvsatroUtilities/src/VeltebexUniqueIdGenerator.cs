using System.Globalization;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Class for generator unique ID's.
    /// </summary>
    public class VeltebexUniqueIdGenerator : IUniqueIdGenerator
    {
        #region fields

        /// <summary>
        /// Defines the next ID.
        /// </summary>
        private long _nextId;

        #endregion

        #region methods

        /// <summary>
        /// Get the next Id.
        /// </summary>
        /// <param name="bMarkAsUsed">bMArkAsUsed value.</param>
        /// <returns>returns long.</returns>
        public long GetNext(bool bMarkAsUsed)
        {
            // IDs are kept to the low 48 bits. The next ID after 0xFFFFFFFFFFFF wraps around to 0.
            var nextId = (_nextId + 1) & 0x0000ffffffffffff;

            // When bMarkAsUsed is false, this only looks ahead and the counter is not advanced.
            if (bMarkAsUsed)
            {
                _nextId = nextId;
            }

            return nextId;
        }

        /// <summary>
        /// Indicates whether it is used or not.  .
        /// </summary>
        /// <param name="nId">The nId value.</param>
        /// <returns>A bool value.</returns>
        public bool IsUsed(long nId)
        {
            // Every ID up to and including the last one handed out counts as used, and so do
            // negative IDs.
            return nId <= _nextId;
        }

        /// <summary>
        /// Method to reset the parameters of the id.
        /// </summary>
        public void Reset()
        {
            _nextId = 0;
        }

        /// <summary>
        /// Restores the last used id from its string form.
        /// </summary>
        /// <param name="st">The string holding the id.</param>
        public void RestoreFromString(string st)
        {
            // Throws a FormatException or an OverflowException when the text is not a valid long.
            _nextId = long.Parse(st, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Transforms the information into a string.
        /// </summary>
        /// <returns>An string value.</returns>
        public string StoreToString()
        {
            return _nextId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks the uses the Id.
        /// </summary>
        /// <param name="nId">The nId value.</param>
        public void Use(long nId)
        {
            // The counter only moves forward, so using an ID lower than the current one changes
            // nothing.
            _nextId = System.Math.Max(_nextId, nId);
        }
        #endregion
    }
}
