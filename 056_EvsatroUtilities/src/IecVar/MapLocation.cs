using System.Collections.Generic;
using System.Linq;
using NetExtensions;

namespace Evsatro.Utilities.IecVar
{
    /// <summary>
    /// Map location offers a "fixed" location of IecVariables, by their location character
    /// </summary>
    public class MapLocation
    {
        #region Private Fields

        /// <summary>
        /// The map holds at most one variable per location character. A later Update for the same
        /// character replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<char, IecVariable> maploc;

        #endregion Private Fields

        public MapLocation()
        {
            maploc = new Dictionary<char, IecVariable>();
        }

        /// <summary>
        /// Copy the given IecVariable map
        /// </summary>
        /// <param name="maploc"></param>
        public MapLocation(MapLocation maploc)
        {
            Contracts.RequireArgNotNull(maploc, nameof(maploc));

            // The new dictionary has its own key set, but its entries refer to the same
            // IecVariable objects as the source.
            this.maploc = new Dictionary<char, IecVariable>(maploc.maploc);
        }

        #region Public Properties

        /// <summary>
        /// Loaction keys
        /// </summary>
        public IEnumerable<char> Locations { get { return maploc.Keys; } }

        /// <summary>
        /// Number of mapped locations
        /// </summary>
        public int Count { get { return maploc.Count; } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Get a IecVariable, using its location
        /// </summary>
        /// <param name="iecVariable">Get the location from this IecVariable</param>
        /// <returns>IecVariable at this location</returns>
        public IecVariable GetIecVariable(IecVariable iecVariable)
        {
            // The lookup uses only the variable's Location. The returned entry may be a different
            // object holding other values.
            Contracts.RequireArgNotNull(iecVariable, nameof(iecVariable));

            return GetIecVariable(iecVariable.Location);
        }

        /// <summary>
        /// Get "fixed" location of a given IecVariable
        /// </summary>
        /// <param name="location"><see cref="IecVariable.Location"/></param>
        /// <returns>Fixed location IecVariable</returns>
        public IecVariable GetIecVariable(char location)
        {
            IecVariable iv;

            if (maploc.TryGetValue(location, out iv))
            {
                return iv;
            }

            // A location that was never updated gives null rather than throwing.
            return null;
        }

        /// <summary>
        /// Update a map location
        /// </summary>
        /// <param name="iecVariable">IecVariable offering a new location and values</param>
        public void Update(IecVariable iecVariable)
        {
            // Updating has no separate add step, so a new location is inserted and an existing one
            // is overwritten.
            Contracts.RequireArgNotNull(iecVariable, nameof(iecVariable));

            //rebind
            maploc[iecVariable.Location] = iecVariable;
        }

        #region Equals And Hash

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj == this)
            {
                return true;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            MapLocation other = (MapLocation)obj;
            // Both key sets are copied into arrays so the counts can be compared before any values
            // are.
            char[] lk = this.Locations.ToArray();   //Local keys
            char[] ok = other.Locations.ToArray();  //Other  keys

            if (lk.Length != ok.Length)
            {
                return false;
            }

            // Both views walk this map's keys in the same order, so each pair compares the two
            // variables stored at the same location. For example, keys 'I' and 'Q' give the pairs
            // (this['I'], other['I']) and (this['Q'], other['Q']).
            var view = lk.Select(GetIecVariable);
            var oview = lk.Select(other.GetIecVariable);
            // The maps are equal only if every pair is equal. Because the key counts match, a key
            // missing from other yields null for that pair.
            bool equal =
                view.Zip(oview, (t, o) => t.Equals(o)).All(e => e);

            return equal;
        }

        public override int GetHashCode()
        {
            return maploc.Keys.Aggregate(maploc.Count, (h, k) => h ^ k.GetHashCode());
        }
        #endregion Equals And Hash
        #endregion Public Methods
    }
}
