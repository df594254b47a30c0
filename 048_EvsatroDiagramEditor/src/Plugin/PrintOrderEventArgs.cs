/*
 * Event arguments that carry a list of object GUIDs. The list reference is stored as given, so
 * later changes to that list show through ObjectList.
 */
using System;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Plugin
{
    public class PrintOrderEventArgs:EventArgs
    {
        #region Fields
        private List<Guid> _list;
        #endregion

        #region Constructor
        public PrintOrderEventArgs(List<Guid> objectList)
        {
            _list = objectList;
        }
        #endregion

        #region Properties
        public List<Guid> ObjectList
        {
            get { return _list; }
        }
        #endregion
    }
}
