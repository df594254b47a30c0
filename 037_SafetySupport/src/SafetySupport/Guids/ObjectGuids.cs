using System;

namespace SafetySupport.Guids
{
    /// <summary>
    /// Provides guids for the objects of this plugin.
    /// </summary>
    public static class ObjectGuids
    {
        /// <summary>
        /// The guid of <see cref="IObjectsImportedManager"/>.
        /// </summary>
        public const string ObjectsImportedManagerGuidText = "{51020c01-7bd0-46da-81c0-e2499beab197}";

        /// <summary>
        /// Gets the guid of <see cref="IObjectsImportedManager"/>.
        /// </summary>
        public static Guid ObjectsImportedManagerGuid { get; } = new Guid(ObjectsImportedManagerGuidText);
    }
}
