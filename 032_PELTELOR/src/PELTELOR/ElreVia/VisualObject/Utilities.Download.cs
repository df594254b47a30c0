using System;
using System.IO;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.ImagePool;

namespace PELTELOR.ElreVia.VisualObject
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The file an image pool item's image comes from (written from its caller, the download): the path its file
		/// id names (after a '|' where it has one), relative to the folder of the pool's project; null where the item
		/// names no file.
		/// </summary>
		public static IFileReference GetFileReferenceByItem(IImagePoolItem item, int nProjectHandle, Guid gdImagePool)
		{
			if (item == null || string.IsNullOrEmpty(item.FileID))
				return null;
			string[] stParts = item.FileID.Split('|');
			string stPath = stParts.Length > 1 ? stParts[1] : stParts[0];
			if (string.IsNullOrEmpty(stPath))
				return null;
			Core.IProject project = APEnvironment.Engine.Projects.GetProjectByHandle(nProjectHandle);
			string stProjectFolder = project != null && !string.IsNullOrEmpty(project.Path) ? Path.GetDirectoryName(project.Path) : null;
			return new FileReference(stProjectFolder != null && !Path.IsPathRooted(stPath) ? Path.Combine(stProjectFolder, stPath) : stPath, stProjectFolder, false);
		}

		/// <summary>The paths of the script extensions an element includes (its attribute names them separated by ';' or ',').</summary>
		public static string[] SplitWebvisuExtensionInclude(string stInclude)
		{
			if (string.IsNullOrEmpty(stInclude))
				return new string[0];
			string[] stPaths = stInclude.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < stPaths.Length; i++)
				stPaths[i] = stPaths[i].Trim();
			return Array.FindAll(stPaths, stPath => stPath.Length > 0);
		}
	}
}
