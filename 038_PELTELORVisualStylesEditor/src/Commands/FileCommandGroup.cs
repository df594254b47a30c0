namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;

    /// <summary>
	/// The standard command group 'File'
	/// </summary>
	public class FileCommandGroup : ICommandGroup
	{
		#region ICommandGroup Members

		/// <summary>
		/// The File group sorts before Edit because 1000 is less than 2000.
		/// </summary>
		public string Name => Properties.Resources.File;

		public int Ordinal => 1000;

		#endregion

		/// <summary>
		/// Static singleton instance
		/// </summary>
		public static readonly ICommandGroup Singleton = new FileCommandGroup();
    }
}
