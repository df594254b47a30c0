using System.Drawing.Design;
using System.Windows.Forms;

using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.ComConnector
{
	/// <summary>
	/// The page array is built in the constructor, so CreatePages is left empty on purpose; filling
	/// it there as well would create a second set of pages.
	/// </summary>
	public class ComConnectorEditor : BaseConnectorEditor
	{
		#region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ComConnectorEditor"/> class.
        /// </summary>
		public ComConnectorEditor()
		{
            this.Pages = new IEditorPage[] {
                new ComConnectorPage(this)
            };
		}

		#endregion Construction

        /// <summary>
        /// Creates the pages.
        /// </summary>
        protected override void CreatePages()
        {
        }
	}
}
