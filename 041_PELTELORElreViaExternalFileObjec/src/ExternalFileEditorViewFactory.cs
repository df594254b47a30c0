/*
 * Opens an external file object in the program the operating system associates with it, and
 * supplies per-object icons taken from the Windows shell. Create checks the user's permission,
 * reads the object, and passes the file's edit path to ShellExecute, turning any failure code into
 * a localized error message. GetSmallIcon and GetLargeIcon both go through GetIcon, which asks
 * SHGetFileInfo for the file's icon. GetIcon falls back to the factory's resource icons when the
 * reference cannot be resolved, no icon comes back, or anything throws.
 */
namespace PELTELOR.ElreVia.ExternalFileObject
{
	using System;
	using System.Drawing;
	using System.Diagnostics;
	using System.Security;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Controls;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.Core.XmlSerialization;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.Utilities;
	using PELTELOR.ElreVia.PInvoke;

	[TypeGuid("{05BF6522-82CA-4331-95A5-EA41C8BAFF8F}")]
	public class ExternalFileEditorViewFactory : IExternalEditorViewFactory, IHasDynamicIcons
	{
		#region InteropServices
		/// <summary>
		/// Retrieves information about a file system object.
		/// </summary>
		[DllImport("Shell32.dll", CharSet=CharSet.Ansi)]
		[SuppressUnmanagedCodeSecurity]	
		private static extern IntPtr SHGetFileInfo(
			string pszPath,				// pointer to a null-terminated string of maximum length MAX_PATH that contains the full path and file name of the file to be examined
			uint dwFileAttributes,		// combination of one or more file attribute flags that are combined by using the bitwise OR operator. 
										// If uFlags does not include the SHGFI_USEFILEATTRIBUTES value, this parameter is ignored
			ref SHFILEINFO psfi,		// pointer to a SHFILEINFO structure to receive file information
			uint cbSizeFileInfo,		// specifies the size, in bytes, of the structure pointed to by the psfi parameter
			uint uFlags					// flags that specify the file information to retrieve
			);

		#endregion

		#region IEditorViewFactory

		/// <summary>
		/// No view is built inside the program: the file is handed to the shell and the method
		/// returns. Apart from a null stub, problems are shown through the message service rather
		/// than thrown.
		/// </summary>
		public void Create(IMetaObjectStub mos)
		{
			if (mos == null)
			{
				throw new ArgumentNullException("mos");
			}
			// The access check runs before the object is read. A non-null exception means the
			// object may not be opened, so nothing is launched.
			Exception ex = APEnvironment.Engine.CheckObjectAccess(mos.ProjectHandle, mos.ObjectGuid, ObjectPermissionKind.OpenObjectToDisplay);
			if (ex != null)
			{
				APEnvironment.MessageService.Error(
					ex.Message, "CheckObjectAccess");
				return;
			}

			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
			System.Diagnostics.Debug.Assert(mo != null);
			// The cast throws if the object is not an IExternalFileObject; AcceptsObjectType only
			// accepts types assignable to that interface.
			IExternalFileObject efo = (IExternalFileObject)mo.Object;
			System.Diagnostics.Debug.Assert(efo != null);

			PELTELOR.ElreVia.Core.External.IFileReference fileReference = efo.FileReference;
			if (fileReference != null)
			{
				// A null verb makes the shell use the file type's default action, with the main
				// frame as the parent window. This uses the edit path, while GetIcon uses the
				// absolute path.
				int val = Shell32.ShellExecute(
					APEnvironment.FrameForm.Handle,
					null,
					fileReference.GetEditPath(),
					null,
					null,
					Constants.SW_SHOWNORMAL);

				// ShellExecute returns a value above 32 on success. For example, 0 selects the
				// OutOfMemory text, and any code not listed keeps the generic
				// UnknownShellExecuteError text.
				if (val <= 32)
				{
					string s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "UnknownShellExecuteError");
					switch (val)
					{
						case 0:
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "OutOfMemory");
							break;
						case Constants.SE_ERR_FNF: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ERROR_FILE_NOT_FOUND");
							break;
						case Constants.SE_ERR_PNF: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ERROR_PATH_NOT_FOUND");
							break;
						case Constants.ERROR_BAD_FORMAT: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ERROR_BAD_FORMAT");
							break;
						case Constants.SE_ERR_ACCESSDENIED: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_ACCESSDENIED");
							break;
						case Constants.SE_ERR_ASSOCINCOMPLETE: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_ASSOCINCOMPLETE");
							break;
						case Constants.SE_ERR_DDEBUSY: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_DDEBUSY");
							break;
						case Constants.SE_ERR_DDEFAIL: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_DDEFAIL");
							break;
						case Constants.SE_ERR_DDETIMEOUT: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_DDETIMEOUT");
							break;
						case Constants.SE_ERR_DLLNOTFOUND: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_DLLNOTFOUND");
							break;
						case Constants.SE_ERR_NOASSOC: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_NOASSOC");
							break;
						case Constants.SE_ERR_OOM: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_OOM");
							break;
						case Constants.SE_ERR_SHARE: 
							s = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "SE_ERR_SHARE");
							break;
					}

					APEnvironment.MessageService.Error(s, "ShellExecuteError");
					return;
				}
			}
			else
			{
				// The object's name fills the placeholder in the localized format string.
				string s = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ReferencedFileNotExisting"), mo.Name);
				APEnvironment.MessageService.Error(s, "ReferencedFileNotExisting");
			}
		}

		public bool AcceptsObjectType(Type objectItfType, Type[] embeddedObjectTypes)
		{
			// A null array and an empty array both count as having no embedded objects; any
			// embedded type makes the factory decline.
			return typeof(IExternalFileObject).IsAssignableFrom(objectItfType)
				&& (embeddedObjectTypes == null || embeddedObjectTypes.Length == 0);
		}

		public Icon LargeIcon
		{
			get
			{
				// These static resource icons are also the fallback whenever GetIcon cannot get an
				// icon from the shell.
				return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.ExternalFileObject.Resources.ExternalFileLarge.ico");
			}
		}

		public string Description
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ViewFactory_Description");
			}
		}

		public string Name
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ViewFactory_Name");
			}
		}

		public Icon SmallIcon
		{
			get
			{
				return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.ExternalFileObject.Resources.ExternalFileSmall.ico");
			}
		}

		public Icon GetSmallIcon(IMetaObjectStub mos)
		{
			return GetIcon(mos, false);
		}

		public Icon GetLargeIcon(IMetaObjectStub mos)
		{
			return GetIcon(mos, true);
		}

		private Icon GetIcon(IMetaObjectStub mos, bool bLarge)
		{
			if (mos == null)
			{
				throw new ArgumentNullException("mos");
			}

			try
			{
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
				Debug.Assert(mo != null);
				IExternalFileObject efo = (IExternalFileObject)mo.Object;

				SHFILEINFO shfi = new SHFILEINFO();
				uint uFlags = Constants.SHGFI_ICON | Constants.SHGFI_USEFILEATTRIBUTES;
				// With SHGFI_USEFILEATTRIBUTES and zero attributes, the shell picks the icon from
				// the file name and extension without opening the file. The small-icon flag is
				// added only when bLarge is false.
				uFlags |= (uint)(bLarge ? 0 : Constants.SHGFI_SMALLICON);

				PELTELOR.ElreVia.Core.External.IFileReference fileReference;
				// IExternalFileObject2 reports resolution failure through its out exception
				// instead of throwing. Either a null reference or a reported exception gives the
				// default icon.
				if (efo is IExternalFileObject2)
				{
					Exception ex;
					fileReference = ((IExternalFileObject2)efo).TryGetFileReference(out ex);
					if (fileReference == null || ex != null)
					{
						return bLarge ? this.LargeIcon : this.SmallIcon;
					}
				}
				else
				{
					// If this reference were null, the GetAbsolutePath call below would throw, and
					// the catch would return the default icon.
					fileReference = efo.FileReference;
					Debug.Assert(fileReference != null);
				}

				// The return value is ignored; success is judged only by whether hIcon was filled
				// in.
				SHGetFileInfo(
					fileReference.GetAbsolutePath(false),
					0,
					ref shfi,
					(uint)Marshal.SizeOf(shfi),
					uFlags
					);
				if (shfi.hIcon == IntPtr.Zero)
				{
					return bLarge ? this.LargeIcon : this.SmallIcon;
				}

				// copy icon
				Icon result = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
				User32.DestroyIcon(shfi.hIcon);
				return result;
			}
			catch
			{
				// Any failure here, including a failed cast or a failed shell call, gives the
				// factory's static icon instead of an error.
				return bLarge ? this.LargeIcon : this.SmallIcon;
			}
		}

		#endregion
	}
}
