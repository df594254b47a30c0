using System.IO;

namespace CodeBase.Customization
{
    /// <summary>
    /// The OEM customization file of the product.
    /// </summary>
    public static class Oem
    {
        /// <summary>
        /// Gets or sets the file name of the OEM customization file, in the product's working folder.
        /// </summary>
        public static string OEMFileName { get; set; } = "OEM_MasterToolIECXE.xml";

        /// <summary>
        /// Gets the full path of the OEM customization file.
        /// </summary>
        public static string OemFilePath
        {
            get { return Path.Combine(ProductDef.WorkingFolder, OEMFileName); }
        }
    }
}
