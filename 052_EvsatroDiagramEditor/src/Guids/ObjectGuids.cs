namespace Evsatro.DiagramEditor.Guids
{
    using System;

    /// <summary>
    /// Fixed object-type GUIDs, kept both as text and as a parsed Guid.
    /// </summary>
    public static class ObjectGuids
    {
        /// <summary>
        /// Kept as a const string so it can appear where only compile-time constants are allowed;
        /// the Guid property below parses this same text.
        /// </summary>
        public const string ProjectWizardGuidText = "{70bb23a0-617b-4171-aa27-89c164e59c2b}";

        public static Guid ProjectWizardGuid { get; } = new Guid(ProjectWizardGuidText);

        /// <summary>The host's page setup editor (an option editor of the frame).</summary>
        public static Guid PageSetupEditorGuid { get; } = new Guid("{d93b304a-e91c-4765-9d9d-e2aab6b40f4b}");
    }
}
