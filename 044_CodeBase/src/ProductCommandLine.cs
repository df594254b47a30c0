using _3S.ElreVia.Utilities;

namespace CodeBase
{
    /// <summary>
    /// The switches and options of the product's command line.
    /// </summary>
    public static class ProductCommandLine
    {
        public const string SwitchNoUI = "noUI";
        public const string OptionNameCulture = "culture";
        public const string OptionNameProfile = "profile";
        public const string OptionNameFilePath = "project";

        /// <summary>
        /// Gets a value indicating whether the program runs without its window.
        /// </summary>
        public static bool ContainsSwitchNoUI => new CommandLine().ContainsSwitch(SwitchNoUI);

        /// <summary>
        /// Gets the culture given on the command line, or null.
        /// </summary>
        public static string OptionCulture => new CommandLine().GetOptionValue(OptionNameCulture);

        /// <summary>
        /// Gets the profile given on the command line, or null.
        /// </summary>
        public static string OptionProfileName => new CommandLine().GetOptionValue(OptionNameProfile);

        /// <summary>
        /// Gets the project file to open, or null.
        /// </summary>
        public static string OptionFilePath => new CommandLine().GetOptionValue(OptionNameFilePath);
    }
}
