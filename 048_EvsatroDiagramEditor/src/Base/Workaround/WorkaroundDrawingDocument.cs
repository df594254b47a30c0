/*
 * Widens lookup by unique id in a drawing document. The document first checks its own id, then
 * tries the base lookup, and runs a descendant search only when that returns null.
 */
#region namespaces

using System;
using System.ComponentModel;
using Nevron.Dom;

#endregion

namespace Evsatro.DiagramEditor.Base.Workaround
{
    [Serializable]
    public class WorkaroundDrawingDocument : Nevron.Diagram.NDrawingDocument
    {
        public override INElement GetElementFromUniqueId(Guid uid)
        {
            if (UniqueId.Equals(uid))
                return this;

            INElement element = base.GetElementFromUniqueId(uid);
            if (element != null)
                return element;

            return GetDescendantFromUniqueId(uid, -1);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkaroundDrawingDocument));
            DesignTimeState = ((Nevron.Diagram.NBinaryState)(resources.GetObject("$this.DesignTimeState")));
        }
    }
}
