using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.InputAssistant;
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

		public void Initialize(int nProjectHandle, Guid objectGuid)
		{
			_nProjectHandle = nProjectHandle;
			_objectGuid = objectGuid;
		}

		/// <summary>
		/// Opens the input assistant with a category for each image pool of the project and, where the editor has a
		/// default entry, the element's default image found in one of them; gives the chosen image's ID, or null.
		/// </summary>
		public string OpenImagePoolInputAssistantDialog(object tag, IWin32Window owner, string stImageId)
		{
			List<IInputAssistantCategory> categories = new List<IInputAssistantCategory>();
			DefaultImagePoolInputAssistantCategory defaultCategory = null;
			foreach (IMetaObject mo in APEnvironment.ObjectMgr.GetAllObjects(_nProjectHandle))
			{
				if (!(mo.Object is IImagePoolObject))
					continue;
				categories.Add(new AvailableImagePoolsInputAssistantCategory(mo.ProjectHandle, mo.ObjectGuid, mo.Name));
				if (defaultCategory == null && AdditionalDefaultEntry())
				{
					Image defaultImage;
					IImagePoolItem3 defaultItem;
					GetDefaultImageForDefaultCategory(mo.ProjectHandle, mo.ObjectGuid, out defaultImage, out defaultItem);
					if (defaultItem != null)
						defaultCategory = new DefaultImagePoolInputAssistantCategory(mo.ProjectHandle, mo.ObjectGuid, Strings.DefaultImagePool_Category, defaultImage, defaultItem);
				}
			}
			if (defaultCategory != null)
				categories.Insert(0, defaultCategory);
			return APEnvironment.CreateInputAssistantService().Invoke(categories.ToArray(), null, null, null, null, null, _nProjectHandle, _objectGuid, owner);
		}

		/// <summary>Whether the editor offers the element's default image as an entry of its own.</summary>
		protected virtual bool AdditionalDefaultEntry()
		{
			return false;
		}

		/// <summary>The input help's entry that stands for the default image.</summary>
		protected virtual IntelliSenseItem GetDefaultIntelliSenseItem()
		{
			return null;
		}

		/// <summary>The element's default image in the given image pool and its item; both null where the pool lacks it.</summary>
		protected virtual void GetDefaultImageForDefaultCategory(int projectHandleForDefault, Guid objectGuidForDefault, out Image defaultImage, out IImagePoolItem3 defaultItem)
		{
			defaultImage = null;
			defaultItem = null;
		}
	}
}
