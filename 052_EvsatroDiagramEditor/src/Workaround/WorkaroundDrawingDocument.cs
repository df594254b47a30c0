/*
 * Resolves an element by unique id in a drawing document. It tries the document's own id first,
 * then the base lookup, then a descendant search.
 */
using System;
using System.Xml;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Nevron.Dom;
using System.ComponentModel;

namespace Evsatro.DiagramEditor.Workaround
{
	[Serializable]
	public class WorkaroundDrawingDocument : NDrawingDocument
	{
        public override INElement GetElementFromUniqueId(Guid uid)
        {
            if (this.UniqueId.Equals(uid))
            {
                return this; 
            }

            INElement result = base.GetElementFromUniqueId(uid);

            if (result != null)
            {
                return result;
            }

            // Runs only when the base lookup returned null, and this search may still return null.
            return GetDescendantFromUniqueId(uid, -1);
        }	

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkaroundDrawingDocument));
			this.DesignTimeState = ((Nevron.Diagram.NBinaryState)(resources.GetObject("$this.DesignTimeState")));
		}
		#endregion
	}
}
