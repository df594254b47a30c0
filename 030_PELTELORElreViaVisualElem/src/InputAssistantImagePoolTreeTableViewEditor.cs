using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The property editor of an image ID, with the input assistant over the image pools of the project and object
	/// it is made for. The editor's dependency bag makes it by its type guid.
	/// </summary>
	[TypeGuid("{1BA3A6F6-3831-4FEA-8B62-1610BA6FB0C2}")]
	public class InputAssistantImagePoolTreeTableViewEditor : IPropertyViewEditor, IImagePoolInputAssistantHelper
	{
		private int _nProjectHandle;
		private Guid _objectGuid;

		public InputAssistantImagePoolTreeTableViewEditor()
		{
		}

		public InputAssistantImagePoolTreeTableViewEditor(int nProjectHandle, Guid objectGuid)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
		}
	}
}
