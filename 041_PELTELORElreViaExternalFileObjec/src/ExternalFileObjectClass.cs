using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Storage;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.ExternalFileObject
{
	/// <summary>
	/// How an external file is kept in the project: linked by its path, linked and embedded, or embedded only.
	/// </summary>
	public enum ReferenceMode
	{
		Link,
		LinkAndEmbed,
		Embed
	}

	/// <summary>
	/// A project object that stands for a file outside the project.
	/// </summary>
	public interface IExternalFileObject : IObject
	{
		IFileReference FileReference { get; }

		/// <summary>The id under which the embedded data of the file is kept in the project.</summary>
		string FileId { get; }
	}

	public interface IExternalFileObject2 : IExternalFileObject
	{
		/// <summary>The file reference, or null with the reason when it cannot be had.</summary>
		IFileReference TryGetFileReference(out Exception exception);
	}

	[TypeGuid("{B4F9B1B0-3E2B-4C5F-9D0E-6A7C5B8E2F11}")]
	[StorageVersion("3.3.0.0")]
	public class ExternalFileObject : GenericObject2, IExternalFileObject2
	{
		public ExternalFileObject()
		{
		}

		internal ExternalFileObject(IFileReference fileReference)
		{
			FileReferenceToStore = fileReference;
			FileId = Guid.NewGuid().ToString("B");
		}

		public IMetaObject MetaObject { get; set; }

		[DefaultSerialization("FileReference")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		private IFileReference FileReferenceToStore { get; set; }

		[DefaultSerialization("FileId")]
		public string FileId { get; private set; }

		public IFileReference FileReference => FileReferenceToStore;

		public IFileReference TryGetFileReference(out Exception exception)
		{
			exception = FileReferenceToStore == null ? new FileNotFoundException("The external file object has no file") : null;
			return FileReferenceToStore;
		}
	}

	/// <summary>
	/// Adds external file objects: the add-object dialog shows the wizard page, the object is made from its input.
	/// </summary>
	[TypeGuid("{4C43B3E6-1F1A-4E53-8B7E-9A2C1D5F6E27}")]
	public class ExternalFileObjectFactory : IObjectFactory
	{
		public string Name => APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "ViewFactory_Name");

		public Icon SmallIcon => APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.ExternalFileObject.Resources.ExternalFileSmall.ico");

		public Type ObjectType => typeof(ExternalFileObject);

		public Control CreateWizardPage() => new ExternalFileWizardPage();

		public string GetObjectName(Control wizardPage) => ((ExternalFileWizardPage)wizardPage).ObjectNameControl.Text;

		/// <summary>The object for the file of the page: linked by its path, embedded with the file's data, or both.</summary>
		public IObject CreateObject(Control wizardPage, int nProjectHandle)
		{
			ExternalFileWizardPage page = (ExternalFileWizardPage)wizardPage;
			FileReference reference = new FileReference(page.FilePath, null, page.ReferenceMode != ReferenceMode.Link);
			reference.AutoUpdateMode = page.AutoUpdateMode;
			if (page.ReferenceMode == ReferenceMode.Embed)
				reference.Freeze();
			return new ExternalFileObject(reference);
		}
	}
}
