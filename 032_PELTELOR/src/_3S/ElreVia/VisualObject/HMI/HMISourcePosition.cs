namespace PELTELOR.ElreVia.VisualObject.HMI
{
	/// <summary>
	/// Defines numbers used to uniquely identify different source locations
	/// within visu files. These numbers can then be used by external components
	/// to designate the correct places. (ie. messages sent to the tool can
	/// be linked to visu source)
	/// </summary>
	internal static class HMISourcePosition
	{
		/// <summary>
		/// visu consumes configuration (visu type, plc ids, scan api version)
		/// Note that the source locations are provided not by visu itself but by
		/// an additional plugin.
		/// </summary>
		public const long DeviceConfiguration = 1;

		/// <summary>
		/// device does not provide communication settings
		/// </summary>
		public const long MissingDeviceCommunication = 2;

		/// <summary>
		/// visu does not have a start visualization
		/// </summary>
		public const long MissingStartVisu = 3;

		/// <summary>
		/// scan information configuration contains no name of plc
		/// </summary>
		public const long MissingScanPlcName = 4;

		/// <summary>
		/// scan information configuration contains no id of plc
		/// </summary>
		public const long MissingScanPlcId = 5;

		/// <summary>
		/// scan information configuration contains no version of plc
		/// </summary>
		public const long MissingScanPlcVersion = 6;

		/// <summary>
		/// scan information configuration contains no parent address of plc
		/// </summary>
		public const long MissingScanPlcParentAddr = 7;
	}
}
