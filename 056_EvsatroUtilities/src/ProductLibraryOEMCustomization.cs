namespace Evsatro.Utilities
{
    /// <summary>
    /// Static holder for the product library category filter shared by the whole process.
    /// </summary>
    public static class ProductLibraryOEMCustomization
    {
        /// <summary>
        /// Gets or sets an array of the categories to show on the IDE
        /// </summary>
        public static int[] CategoriesToShow { get; set; }
    }
}
