using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.VersionCompatibilityManager;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor
{
	/// <summary>
	/// Represents a provider for information about the import installation.
	/// There is never a recognized import installation.
	/// </summary>
	[TypeGuid("{8620d467-923e-4d66-b96b-cee04f584155}")]
	public class ImportInstallationProvider : IImportInstallationProvider
	{
		/// <summary>
		/// Gets whether this provider supports importing.
		/// </summary>
		public bool SupportsImport
		{
			// Always false, which matches GetInstallationInformation never reporting an
			// installation.
			get { return false; }
		}

		/// <summary>
		/// Gets the version and the path of the import installation.
		/// </summary>
		/// <param name="stVersionDisplayName">The version display name of the import installation.</param>
		/// <param name="stInstallationRootPath">The installation root path of the import installation.</param>
		/// <returns>Returns false because no import installation exists.</returns>
		public bool GetInstallationInformation(out string stVersionDisplayName, out string stInstallationRootPath)
		{
			// Both outputs are null whenever false is returned; callers should check the result
			// before using them.
			stVersionDisplayName = null;
			stInstallationRootPath = null;
			return false;
		}
	}

}
