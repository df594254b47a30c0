namespace Evsatro.Forms.ModulePages.CPU
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Represents the arguments for the event raised when the store address changes.
	/// </summary>
	public class StoreAddressEventArgs : EventArgs
	{
		/// <summary>
		/// Addresses available.
		/// </summary>
		private string[] _addresses;

		/// <summary>
		/// Address selected at the moment.
		/// </summary>
		private int _selectedIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreAddressEventArgs"/> class.
		/// </summary>
		/// <param name="addresses">Addresses available.</param>
		/// <param name="selectedIndex">Address selected at the moment.</param>
		public StoreAddressEventArgs(string[] addresses, int selectedIndex)
		{
			// The array is kept by reference and not copied. Later changes by the caller show
			// through Addresses.
			this._addresses = addresses;
			// The index is not checked against the array, so a value outside 0 to Length-1 is kept
			// as given.
			this._selectedIndex = selectedIndex;
		}

		/// <summary>
		/// Gets the addresses associated to a store area.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Seems to be a bug in FxCop")]
		public string[] Addresses
		{
			get { return this._addresses; }
		}

		/// <summary>
		/// Gets the index of the selected store area in the addresses.
		/// </summary>
		public int SelectedIndex
		{
			get { return this._selectedIndex; }
		}
	}
}
