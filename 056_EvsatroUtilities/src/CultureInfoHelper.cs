namespace Evsatro.Utilities
{
    using System.Globalization;

    /// <summary>
    /// Helpers about the culture the program runs in.
    /// </summary>
    public static class CultureInfoHelper
    {
        /// <summary>
        /// Gets the UI culture of the program: the one of the operating system, or the specific
        /// startup culture chosen in the options.
        /// </summary>
        /// <param name="sameStartupCultureAsOS">Whether the program starts in the culture of the operating system.</param>
        /// <param name="specificStartupCulture">The startup culture chosen in the options.</param>
        /// <returns>The UI culture.</returns>
        public static CultureInfo GetCurrentUICulture(bool sameStartupCultureAsOS, CultureInfo specificStartupCulture)
        {
            return sameStartupCultureAsOS || specificStartupCulture == null ? CultureInfo.CurrentUICulture : specificStartupCulture;
        }
    }
}
