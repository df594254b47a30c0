namespace Veltebex.PIDControl
{
	public class PIDConstants
    {
		public const byte ViewRaw = 0x00; //Raw values view
		public const byte ViewPerc = 0x01; //Percentage values view
		public const byte ViewEng = 0x02; //Engineering unit values view
		/// <summary>
		/// Prefix added to generated task names so they stay distinct from user tasks.
		/// </summary>
		public const string PidTaskPrefix = "ATPid11efa6fa_";
	}
}
