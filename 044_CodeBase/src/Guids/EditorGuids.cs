using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Identifiers of the host's option editors the product hides.
    /// </summary>
    public static class EditorGuids
    {
        /// <summary>The host's library options editor.</summary>
        public static readonly Guid LibraryOptionEditorGuid = new Guid("{f842f1b5-463e-4502-8b70-02639243a01c}");

        /// <summary>The host's library download options editor.</summary>
        public static readonly Guid LibraryDownloadOptionEditorGuid = new Guid("{28cc8626-3957-4eac-a4c7-20ddc955dc83}");
    }
}
