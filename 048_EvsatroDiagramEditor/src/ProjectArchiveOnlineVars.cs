namespace Evsatro.DiagramEditor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.ProjectArchive;
    using ResourceString = Evsatro.Resources.Strings;
    using ExportImportOnlineVars = Evsatro.DiagramEditor.ExportImportOnlineVariables;

    /// <summary>
    /// Implementation of <see cref="IProjectArchiveCategory"/> for the exported online variables files.
    /// </summary> 
    [TypeGuid("{51502fb6-fa05-4e23-802e-93d8a566a317}")]
    public class ProjectArchiveOnlineVars : IProjectArchiveCategory
    {

        #region Implementation of IProjectArchiveCategory

        /// <summary>
        /// Gets the short name of the category.
        /// </summary>
        /// <value>
        /// The short name of the category.
        /// </value>
        public string Name => ResourceString.ProjectArchiveOnlineVars_OptionName;

        /// <summary>
        /// Gets the description of the category.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description => ResourceString.ProjectArchiveOnlineVars_Description;

        /// <summary>
        /// Gets a value indicating whether [select by default].
        /// </summary>
        /// <value>
        /// <c>true</c> if [select by default]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectByDefault => true;

        /// <summary>
        /// Extracts the archive item.
        /// </summary>
        /// <param name="stProjectFilePath">The st project file path.</param>
        /// <param name="stArchiveItemId">The st archive item id.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="notifyHandler">The notify handler.</param>
        /// <returns><c>True</c> when item was extracted, otherwise <c>false</c>.</returns>
        public bool ExtractArchiveItem(string stProjectFilePath, string stArchiveItemId, Stream stream, IExtractProjectArchiveNotifyHandler notifyHandler)
        {
            // Take the last path component, including its leading separator
            string lastComponent = string.Empty;
            // charsFromEnd starts at 0, so the first pass takes an empty substring. The loop ends
            // once the piece contains a backslash. A path without one makes Substring throw
            // instead of looping forever.
            int charsFromEnd = 0;
            while (!lastComponent.Contains("\\"))
            {
                lastComponent = stProjectFilePath.Substring(stProjectFilePath.Length - charsFromEnd);
                charsFromEnd++;
            }

            // Strip the project file name to get its folder
            lastComponent = lastComponent.Remove(lastComponent.IndexOf("\\"), 1);
            // Only the file name is removed. The remaining path ends with the separator, so an
            // item ID can be appended directly. IndexOf finds the first occurrence, so a folder
            // with the same name earlier in the path would be cut there instead.
            stProjectFilePath = stProjectFilePath.Remove(stProjectFilePath.IndexOf(lastComponent, StringComparison.OrdinalIgnoreCase));

            string baseFolder = Path.GetFullPath(stProjectFilePath);
            // A trailing separator lets the prefix test below reject sibling folders such as
            // "Proj2" when the base is "Proj".
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }

            string targetPath = Path.GetFullPath(stProjectFilePath + stArchiveItemId);
            // Items whose ID resolves outside the project folder, for example through "..", are
            // not extracted.
            if (!targetPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // FileMode.Create overwrites an existing file of the same name.
            using (FileStream fileStream = new FileStream(targetPath, FileMode.Create))
            {
                stream.CopyTo(fileStream);
            }

            return true;
        }

        /// <summary>
        /// Finishes the archive items.
        /// </summary>
        /// <param name="stProjectFilePath">The st project file path.</param>
        /// <param name="stArchiveItemIds">The st archive item ids.</param>
        /// <remarks>Called after all <see cref="ExtractArchiveItem"/> of all plugins were called.</remarks>
        public void FinishArchiveItems(string stProjectFilePath, string[] stArchiveItemIds)
        {
            // Currently, there is nothing more to do.
        }

        /// <summary>
        /// Gets the archive item display name.
        /// </summary>
        /// <param name="stArchiveItemId">The st archive item id.</param>
        /// <returns>Archive item id.</returns>
        /// <remarks>
        /// This method is called for each archive item ID returned by <see cref="GetArchiveItemIds"/>.
        /// </remarks>
        public string GetArchiveItemDisplayName(string stArchiveItemId)
        {
            return stArchiveItemId;
        }

        /// <summary>
        /// Gets the archive item IDs.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>Archive item ids.</returns>
        public IEnumerable<string> GetArchiveItemIds(int projectHandle)
        {

            // Item IDs are bare file names from the export folder. This returns null when the
            // folder does not exist.
            return GetOnlineVarsFiles(ExportImportOnlineVars.ExportImportOnlineVarsService.GetProjectPath());
        }


        /// <summary>
        /// Saves the archive item.
        /// </summary>
        /// <param name="nProjectHandle">The n project handle.</param>
        /// <param name="stArchiveItemId">The st archive item id.</param>
        /// <param name="stream">The stream.</param>
        /// <remarks>
        /// This method is called for each archive item ID returned by <see cref="GetArchiveItemIds"/>.
        /// </remarks>
        public void SaveArchiveItem(int nProjectHandle, string stArchiveItemId, Stream stream)
        {
            string path = ExportImportOnlineVars.ExportImportOnlineVarsService.GetFilePath(stArchiveItemId);
            // A file deleted after its ID was listed writes nothing to the stream instead of
            // throwing.
            if (File.Exists(path))
            {
                byte[] bytes = File.ReadAllBytes(path);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Gets file names from the project path.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <returns>Collection of file names.</returns>
        public static List<string> GetOnlineVarsFiles(string projectPath)
        {
            if (!Directory.Exists(projectPath))
                return null;

            List<string> extension = new List<string>()
            {
                ExportImportOnlineVars.ExportImportOnlineVarsService.Extension,
                ExportImportOnlineVars.ExportImportOnlineVarsService.OldFileNameExportedVariables
            };

            string[] files = Directory.GetFiles(projectPath);
            List<string> fileNames = new List<string>();
            foreach (var file in files)
            {
                string fileName = Path.GetFileName(file);
                // Names are matched by substring, not by suffix, so the old fixed file name is
                // found too, as is any name that contains the extension text.
                if(extension.Any(pattern => fileName.Contains(pattern)))
                {
                    fileNames.Add(fileName);
                }
            }

            return fileNames;
        }

        #endregion
    }
}
