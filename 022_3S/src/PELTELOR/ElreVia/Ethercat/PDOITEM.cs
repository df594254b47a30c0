/*
 * Describes one EtherCAT process data object (PDO) together with its mapped entries, its sync
 * manager placement and its editor flags, and lets callers copy one description into another or
 * test two for equality. Clone fills this instance from another, rebuilding the entry list with
 * fresh PDOITEMENTRY copies. IsEqual checks list counts, list elements in order and a fixed set of
 * scalar fields.
 */
using _3S.ElreVia.Utilities;
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Ethercat
{
	public class PDOITEM
	{
		/// <summary>
		/// Kept apart from Entry.Count; nothing here keeps the two in step, and IsEqual compares
		/// both.
		/// </summary>
		public int		iPdoEntryCount;
		public	PDOTYPE	Type;				// PdoInput or PdoOutput
		public	UInt32	uiIndex;			// 0x1400  PDO-Index
		public string	sName;              // PDO-Name
		/// <summary>
		/// Values are copied one by one in Clone and compared by position in IsEqual, so the same
		/// values in another order count as different.
		/// </summary>
		public List<uint> Exclude = new List<uint>(); // excludes
		public List<PDOITEMENTRY> Entry = new List<PDOITEMENTRY>();

		public bool	bFixed;
		public bool bMandatory;

		public int		iSm = -1;           // sm assigned value (<0 indicates unused)
		public int		iExpectedSm = -1;	// SM expected for this PDO

		//used in SM for PDO config editor
		public bool		bVirtual;			// is a virtual PDO, visible only in config editor in ESI, not visible in SM-Assign
		public int		iSyncUnit=0;		// check expected SM based on synchronisation unit

		public int		iConfigIndex = -1;  // index into PDO assignment array
		public bool		bNoChannels;
        public bool bMarkForDelete;
        public bool bDependOnSlot;
        public bool bDependOnSlotGroup;

        public bool bIsLogicalParameter;

        /// <summary>
        /// Overwrites every field of this instance with the values of original. Exclude and Entry
        /// are cleared and refilled rather than replaced, so this instance keeps its own list
        /// objects, and a null list in original leaves the matching list empty.
        /// </summary>
        public void Clone( PDOITEM original)
        {
            this.iPdoEntryCount = original.iPdoEntryCount;
            this.Type = original.Type;
            this.uiIndex = original.uiIndex;
            this.sName = original.sName;
            this.Exclude.Clear();
            if (original.Exclude != null)
            {
                
                foreach (uint i in original.Exclude)
                {
                    this.Exclude.Add(i);
                }
            }
            this.Entry.Clear();
            if (original.Entry != null)
            {
                // Each entry is copied into a new PDOITEMENTRY, so later edits to the clone's
                // entries do not reach original's. Because each target is new, its mapping
                // dictionary is empty before PDOITEMENTRY.Clone fills it.
                foreach (PDOITEMENTRY i in original.Entry)
                {
                    PDOITEMENTRY p = new PDOITEMENTRY();
                    p.Clone(i);
                    this.Entry.Add(p);
                }
            }
            this.bFixed = original.bFixed;
            this.bMandatory = original.bMandatory;
            this.bVirtual = original.bVirtual;
            this.iSm = original.iSm;
            this.iExpectedSm = original.iExpectedSm;
            this.iSyncUnit = original.iSyncUnit;
            this.iConfigIndex = original.iConfigIndex;
            this.bNoChannels = original.bNoChannels;
            this.bMarkForDelete = original.bMarkForDelete;
            this.bDependOnSlot = original.bDependOnSlot;
            this.bDependOnSlotGroup = original.bDependOnSlotGroup;
            this.bIsLogicalParameter = original.bIsLogicalParameter;
        }

        /// <summary>
        /// Returns true only if both lists and the scalar fields checked below all match.
        /// iExpectedSm, iSyncUnit, bMarkForDelete, bDependOnSlot, bDependOnSlotGroup and
        /// bIsLogicalParameter are not compared, so two items that differ only in those fields
        /// count as equal.
        /// </summary>
        public bool IsEqual(PDOITEM compare)
        {
            if (this.iPdoEntryCount != compare.iPdoEntryCount)
            {
                return false;
            }
            // Counts are checked before the element loop so that compare.Exclude[j] stays in
            // range; for example, lists {1,2} and {1,2,3} return false here.
            if (Exclude.Count != compare.Exclude.Count)
            {
                return false;
            }
            for (int j = 0; j < Exclude.Count; ++j)
            {
                if (this.Exclude[j] != compare.Exclude[j])
                {
                    return false;
                }
            }
            if (this.Entry.Count != compare.Entry.Count)
            {
                return false;
            }
            for (int j = 0; j < Entry.Count; ++j)
            {
                // Entries are matched by position through PDOITEMENTRY.IsEqual, which ignores
                // mapping variables and slot flags.
                if (!this.Entry[j].IsEqual(compare.Entry[j]))
                {
                    return false;
                }
            }
            if (this.Type != compare.Type)
            {
                return false;
            }
            if (this.uiIndex != compare.uiIndex)
            {
                return false;
            }

            // String != compares contents, so two null names count as equal.
            if (this.sName != compare.sName)
            {
                return false;
            }
            if (this.bFixed != compare.bFixed)
            {
                return false;
            }
            if (this.bMandatory != compare.bMandatory)
            {
                return false;
            }
            if (this.bVirtual != compare.bVirtual)
            {
                return false;
            }
            if (this.iSm != compare.iSm)
            {
                return false;
            }
            if (this.iConfigIndex != compare.iConfigIndex)
            {
                return false;
            }
            if (this.bNoChannels != compare.bNoChannels)
            {
                return false;
            }
            return true;
        }
    }
}
