namespace Evsatro.Utilities
{
    using System.Drawing;

    /// <summary>
    /// Automation API hold general properties about the product (OEM Customization) and its resources.
    /// 
    /// In  general we must reconsider about the way we define some OEM customization properties and its 
    /// distribution because we are mixing Visualization font settings, OEM product image options and some 
    /// fixed information there.
    /// </summary>
    public static class ProductOEMCustomization
    {
        /// <summary>
        /// Vendor id shared by several hardware platforms.
        /// </summary>
        public const string OldVendorId = "00CE";

        /// <summary>
        /// Vendor id kept for all Veltebex devices, including bootloaders.
        /// </summary>
        public const string NewVendorId = "074B";

        /// <summary>
        /// Gets or sets a value indicating whether the current compilation is Veltebex Specific or not.
        /// </summary>
        public static bool IsVeltebex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current compilation is Weldera Electronics Specific or not.
        /// </summary>
        public static bool IsWelderaElectronics { get; set; }

        /// <summary>
        /// Gets or sets the device vendorId.
        /// </summary>
        public static string VendorId { get; set; }

        /// <summary>
        /// Gets or sets OEM company name.
        /// </summary>
        public static string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets Product name.
        /// </summary>
        public static string Name { get; set; }

        /// <summary>
        /// Gets or sets the application icon.
        /// </summary>
        public static Icon Icon { get; set; }

        /// <summary>
        /// Gets or sets OEM form Icon.
        /// </summary>
        public static Icon FormIcon { get; set; }

        /// <summary>
        /// Gets or sets OEM company logo
        /// </summary>
        public static Bitmap CompanyLogo { get; set; }
    

        /// <summary>
        /// Gets or sets the name of the help file.
        /// </summary>
        public static string HelpFileName { get; set; }

        /// <summary>
        /// Gets or sets the splash window's background.
        /// </summary>
        public static Bitmap SplashForm { get; set; }

        /// <summary>
        /// Gets or sets the gateway image.
        /// </summary>
        public static Bitmap Gateway { get; set; }

        /// <summary>
        /// Gets or sets the note image of the splash.
        /// </summary>
        public static Bitmap NoteSplash { get; set; }

        /// <summary>
        /// Gets or sets the controller image.
        /// </summary>
        public static Bitmap PLC { get; set; }
    }
}
