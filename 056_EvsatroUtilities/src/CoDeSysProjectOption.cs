using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
// using Evsatro.Resources.Codesys; (names a namespace no part declares; nothing of it is used here)

namespace Evsatro.Utilities
{
    /// <summary>
    /// Provides CODESYS project options settings.
    /// </summary>
    public static class CoDeSysProjectOption
    {
        /// <summary>
        /// An constant <see cref="string"/> used to identify the subkey into the
        /// option storage.
        /// </summary>
        private const string ProjectSubKey = "{A45C4DEC-304A-491c-BB07-0413896AA152}";

        /// <summary>
        /// An constant <see cref="string"/> used to identify the option key.
        /// </summary>
        [SuppressMessage(
                "Microsoft.StyleCop.CSharp.NamingRules",
                            "SA1310:FieldNamesMustNotContainUnderscore",
            Justification = "Rule not apply.")]
        private const string PROJECT_COMPRESSION_LEVEL = "ProjectCompressionLevel";

        /// <summary>
        /// An constant <see cref="string"/> used to identify the aux file that store the CRC.
        /// </summary>
        private const string ProjectCRCAuxiliaryFileName = "ProjectCRC_70fcdff1";

        /// <summary>
        /// An constant <see cref="TypeConverter"/> used as converter for the
        /// <see cref="EnumUtilities.ProjectCompressionLevel"/>.
        /// </summary>
        [SuppressMessage(
                                "Microsoft.StyleCop.CSharp.NamingRules",
                                            "SA1310:FieldNamesMustNotContainUnderscore",
            Justification = "Rule not apply.")]
        private static readonly TypeConverter PROJECT_COMPRESSION_LEVEL_CONVERTER = TypeDescriptor.GetConverter(typeof(EnumUtilities.ProjectCompressionLevel));

        /// <summary>
        /// Gets or sets the Homepage page.
        /// </summary>
        /// <value>A <see cref="string"/> value that represents the address of the page.</value>
        public static string HomePage
        {
            get
            {
                // An empty string is returned when no home page is stored, or when the stored
                // value is not a string.
                if (OptionKey.HasValue("Homepage", typeof(string)))
                {
                    return OptionKey["Homepage"] as string;
                }

                return string.Empty;
            }

            set => OptionKey["Homepage"] = value;
        }

        #region File Extensions

        /// <summary>
        /// Gets the file extension used to identify a project.
        /// </summary>
        /// <value>A <see cref="string"/> value that represents the extension file
        /// used to identify a project.</value>
        public static readonly string ExtMTProj = ".project";

        /// <summary>
        /// Gets the file extension used to identify a library.
        /// </summary>
        /// <value>A <see cref="string"/> value that represents the extension file
        /// used to identify a library.</value>
        public static readonly string ExtMTLibrary = ".library";

        /// <summary>
        /// Gets the file extension used to identify a project archive.
        /// </summary>
        /// <value>A <see cref="string"/> value that represents the extension file
        /// used to identify a project archive.</value>
        public static readonly string ExtMTProjectArchive = ".projectarchive";
        #endregion

        public static string ActivePathString { get; set; }
        
        public static EnumUtilities.ProjectCompressionLevel ProjectCompressionLevel
        {
            get
            {
                if (OptionKey.HasValue(PROJECT_COMPRESSION_LEVEL, typeof(string)))
                {
                    // A stored string that does not name an enum member makes the converter throw.
                    // Only a missing value falls back to Least.
                    return (EnumUtilities.ProjectCompressionLevel)PROJECT_COMPRESSION_LEVEL_CONVERTER.ConvertFromInvariantString((string)OptionKey[PROJECT_COMPRESSION_LEVEL]);
                }

                return EnumUtilities.ProjectCompressionLevel.Least;
            }

            set
            {
                // The level is stored as an invariant string so the stored text does not depend on
                // the user's culture.
                OptionKey[PROJECT_COMPRESSION_LEVEL] = PROJECT_COMPRESSION_LEVEL_CONVERTER.ConvertToInvariantString(value);
                // The new level is applied to the open project at once. Projects opened later only
                // get it through other callers of the option.
                if (AP.Deps.Engine.Projects.PrimaryProject != null)
                {
                    AdaptProjectCompressionLevel(AP.Deps.Engine.Projects.PrimaryProject.Handle);
                }
            }
        }

        /// <summary>
        /// Gets the application root partition subkey name.
        /// </summary>
        /// <value>A <see cref="IOptionKey" /> value that represents the project sub key.</value>
        private static IOptionKey OptionKey => AP.Deps.OptionStorage.GetRootKey(OptionRoot.UserApplication).CreateSubKey(ProjectSubKey);

        /// <summary>
        /// Gets the CRC from Auxiliary File where the CRC is stored.
        /// </summary>
        /// <returns>A <see cref="string" /> value that represents the CRC.</returns>
        public static string GetApplicationCRCFromAuxiliaryFile()
        {
            // "0" is returned when there is no open project, no CRC entry, or too short a stored
            // value.
            string auxFileCRC = "0";
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                int handle = project.Handle;
                using (MemoryStream stream = new MemoryStream())
                {
                    if (AP.Deps.ObjectMgr.ExistsAuxiliaryFileEntry(handle, ProjectCRCAuxiliaryFileName))
                    {
                        AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(handle, ProjectCRCAuxiliaryFileName, stream);

                        var codingWay = new System.Text.UTF8Encoding();
                        stream.Seek(0, SeekOrigin.Begin);
                        // The first byte is the UTF-8 byte count written by SaveAuxiliaryCRCFile.
                        // ReadByte returns -1 on an empty entry.
                        var length = (int)stream.ReadByte();
                        // A count of 0 or 1, or an empty entry, leaves the result at "0", so a
                        // one-byte CRC is never returned.
                        if (length > 1)
                        {
                            var crcArr = new byte[length];
                            stream.Read(crcArr, 0, length);
                            auxFileCRC = codingWay.GetString(crcArr);
                        }
                    }
                }
            }

            return auxFileCRC;
        }

        /// <summary>
        /// Save the CRC into an aux file.
        /// </summary>
        /// <param name="crc">A <see cref="string" /> value that represents the CRC to store.</param>
        [SuppressMessage(
                "Microsoft.Reliability",
                            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "TODO: Fix and remove this when possible.")]
        public static void SaveAuxiliaryCRCFile(string crc)
        {
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            // With no open project or a null CRC, nothing is written and any existing entry is
            // left unchanged.
            if (project != null && crc != null)
            {
                var projectHandle = project.Handle;
                // Any existing entry is loaded first and then overwritten from position 0. If the
                // old CRC was longer, its extra bytes stay after the new ones. The reader ignores
                // them because it reads only as many bytes as the length byte gives.
                var stream = new MemoryStream();

                if (AP.Deps.ObjectMgr.ExistsAuxiliaryFileEntry(projectHandle, ProjectCRCAuxiliaryFileName))
                {
                    AP.Deps.ObjectMgr.GetAuxiliaryFileEntry(projectHandle, ProjectCRCAuxiliaryFileName, stream);
                }

                stream.Seek(0, SeekOrigin.Begin);

                var codingWay = new System.Text.UTF8Encoding();
                var length = codingWay.GetByteCount(crc);
                // Only the first byte of the four from BitConverter is written, so the header is a
                // single length byte. On a little-endian machine that is the low byte, and a CRC
                // of more than 255 UTF-8 bytes keeps only its length modulo 256. For example,
                // "1A2B" is stored as 04 31 41 32 42.
                stream.Write(BitConverter.GetBytes(length), 0, 1);
                stream.Write(codingWay.GetBytes(crc), 0, length);

                // The stream is rewound so that PutAuxiliaryFileEntry reads the whole entry from
                // the length byte on, not from the end of the last write.
                stream.Seek(0, SeekOrigin.Begin);

                AP.Deps.ObjectMgr.PutAuxiliaryFileEntry(projectHandle, ProjectCRCAuxiliaryFileName, stream);
            }
        }

        /// <summary>
        /// Adapt the Project Compression Level variable into the Codesys project.
        /// </summary>
        /// <param name="projectHandle">An <see cref="int" /> value that represents the project handle.</param>
        private static void AdaptProjectCompressionLevel(int projectHandle)
        {
            // When the object manager is not available, the level stays only in the options and is
            // not applied to the project.
            if (AP.Deps.ObjectMgr == null)
            {
                return;
            }

            // This reads the stored option again rather than taking a parameter, so it always
            // applies what was last persisted.
            switch (ProjectCompressionLevel)
            {
                case EnumUtilities.ProjectCompressionLevel.Medium:
                    AP.Deps.ObjectMgr.SetProjectCompressionLevel(projectHandle, _3S.ElreVia.Core.Objects.ProjectCompressionLevel.Medium);
                    break;
                case EnumUtilities.ProjectCompressionLevel.Most:
                    AP.Deps.ObjectMgr.SetProjectCompressionLevel(projectHandle, _3S.ElreVia.Core.Objects.ProjectCompressionLevel.Most);
                    break;
                // Least, and any value without its own case, map to the least compression level of
                // the platform.
                default:
                    AP.Deps.ObjectMgr.SetProjectCompressionLevel(projectHandle, _3S.ElreVia.Core.Objects.ProjectCompressionLevel.Least);
                    break;
            }
        }
    }
}
