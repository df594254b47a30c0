/*
 * Event arguments for a print order, carrying the caller's GUID list by reference.
 */
using System;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor
{
	public class PrintOrderEventArgs : EventArgs
	{
		private List<Guid> _list;

		public PrintOrderEventArgs(List<Guid> objectList)
		{
			_list = objectList;
		}

		public List<Guid> ObjectList => _list;
	}
}
