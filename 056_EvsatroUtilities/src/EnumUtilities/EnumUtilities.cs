namespace Evsatro.Utilities.EnumUtilities
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Gives a custom display text for an enum value.
    /// </summary>
    public delegate string SpecializedToStringDelegate(object value);

    /// <summary>
    /// Contains configuraitons for the level of compression for a CoDeSysProject.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "TODO: Fic and remove this when possible.")]
    public enum ProjectCompressionLevel
    {
        /// <summary>
        /// Listed from least to most compression.
        /// </summary>
        Least,

        Medium,

        Most,

        // Named by 048's BehavioralHooks (the level it sets once the UI is ready); number chosen (the next free one).
        Compress,
    }
}
