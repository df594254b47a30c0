using System;
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using CodeObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor
{
	/// <summary>
	/// This class adds the libraries that belong to a device when the device is added or modified.
	/// </summary>
	[TypeGuid("{bf101406-4900-400c-baaf-3256ab45d967}")]
	[SystemInterface("Evsatro.DiagramEditor.LibFromDevice")]
	public class LibFromDevice : InstallLibraryList, ISystemInstanceRequiresInitialization
	{

		/// <summary>
		/// This method will be called when all ObjectsMgr's are registered.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			// Added and modified objects both trigger the check, so changing a device to a listed
			// type also pulls in its library.
			AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
			AP.ObjectManager.ObjectModified += OnObjectModified;
		}

		void AddLibraries(int projectHandle, Guid objectGuid)
		{
			IMetaObjectStub stub = Stubber.ToStub(projectHandle, objectGuid);
			// Objects that are not devices are ignored, so only device objects are looked up in
			// the library table.
			if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
			{
				InstallLibraryList installLibrary = new InstallLibraryList();
				string objectId = installLibrary.GetObjectId(stub);
				string libnameIndex = installLibrary.GetLibraryInstall(objectId);
				// A null result means the device has no associated library.
				if (libnameIndex != null)
					stub.AddLibraryFrom(libnameIndex);
			}

		}

		void OnObjectAdded(object sender, ObjectEventArgs e)
		{
			AddLibraries(e.ProjectHandle, e.ObjectGuid);
		}
		void OnObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			AddLibraries(e.ProjectHandle, e.ObjectGuid);
		}
	}
}
