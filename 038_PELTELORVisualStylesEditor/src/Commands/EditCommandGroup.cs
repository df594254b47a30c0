/*
 * Defines the Edit menu group that every edit command here returns from Group, sharing one
 * instance through Singleton; its Ordinal 2000 is above the File group's 1000.
 */
namespace PELTELOR.VisualStylesEditor.Commands
{
    using ElreVia.Core.Components;

    public class EditCommandGroup : ICommandGroup
    {
        #region ICommandGroup Members

        public string Name => Properties.Resources.Edit;

        public int Ordinal => 2000;

		#endregion

		/// <summary>
		/// Static singleton instance
		/// </summary>
		public static readonly ICommandGroup Singleton = new EditCommandGroup();
    }
}
