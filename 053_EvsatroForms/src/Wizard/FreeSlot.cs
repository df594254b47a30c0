using System;

namespace Evsatro.Forms.Wizard
{
	/// <summary>
	/// Class representing a free slot in a module bus system.
	/// </summary>
	public class FreeSlot
	{
		/// <summary>
		/// Constructor of a free slot.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="slotNumber"></param>
		/// <param name="supplyCurrent"></param>
		public FreeSlot(int index, int slotNumber, int supplyCurrent)
		{
			// Values are stored as given, with no range check; the properties have private
			// setters, so a slot is fixed once built. Index is the position in the compact table,
			// not the project file index.
			Index = index;
			SlotNumber = slotNumber;
			SupplyCurrent = supplyCurrent;
		}

		/// <summary>
		/// Get the index from the slot in the compact table; need not the same as the index stored in the project file.
		/// </summary>
		public Int32 Index { get; private set; }
		/// <summary>
		/// Get the slot number an addable module has to be placed in.
		/// </summary>
		public Int32 SlotNumber { get; private set; }
		/// <summary>
		/// Get the number mA tzhe power supply grants for the further bus modules.
		/// </summary>
		public Int32 SupplyCurrent { get; private set; }
	}
}
