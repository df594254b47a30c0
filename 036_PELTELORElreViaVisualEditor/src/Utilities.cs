namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Helpers of the visual editor.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Milliseconds since the system started, as an unsigned count that wraps around after about
		/// 49 days (differences of two readings stay right across the wrap).
		/// </summary>
		public static uint TickCount
		{
			get { return unchecked((uint)System.Environment.TickCount); }
		}
	}
}
