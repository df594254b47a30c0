using System;
using System.IO;
using System.Reflection;

using CodeBase.Helper;

namespace CodeBase
{
    /// <summary>
    /// Static class with basic definitions for all compliant tools.
    /// Provides the product, version and folder definitions derived from the setup values.
    /// </summary>
    public static class ProductDef
    {
        #region Fields
        private static string productPathComponent = null;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the product code.
        /// </summary>
        /// <value>
        /// The product code.
        /// </value>
        public static string ProductCode { get; private set; }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <value>
        /// The product version.
        /// </value>
        public static Version ProductVersion { get; private set; }

        /// <summary>
        /// Gets the product path component.
        /// If none is set, it is taken from the location of the entry assembly.
        /// </summary>
        public static string ProductPathComponent
        {
            get
            {
                // An unset or empty component is never cached; each read falls back to the entry
                // assembly's location, so the value can differ between processes started from
                // different folders.
                if (string.IsNullOrEmpty(productPathComponent))
                {
                    // The computed fallback is not stored in the field.
                    return GetProductPathComponentFromAssembly();
                }

                return productPathComponent;
            }

            private set { productPathComponent = value; }
        }

        /// <summary>
        /// Gets the product path internal.
        /// The product path internal is the ProductCode without spaces.
        /// </summary>
        public static string ProductPathInternal { get; private set; }

        /// <summary>
        /// Gets the name of the profile.
        /// The profile name is the product name plus the product version stage.
        /// </summary>
        public static string ProfileName { get; private set; }

        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        /// <value>
        /// The name of the company.
        /// </value>
        public static string CompanyName { get; private set; }

        /// <summary>
        /// Gets the working folder.
        /// </summary>
        /// <value>
        /// The working folder.
        /// </value>
        public static string WorkingFolder { get; private set; }

        /// <summary>
        /// Gets the common folder.
        /// </summary>
        /// <value>
        /// The common folder.
        /// </value>
        public static string CommonFolder { get; private set; }

        /// <summary>
        /// Gets the common debug folder.
        /// </summary>
        /// <value>
        /// The common debug folder.
        /// </value>
        public static string CommonDebugFolder { get; private set; }

        /// <summary>
        /// Gets the LAC binaries.
        /// </summary>
        /// <value>
        /// The LAC binaries.
        /// </value>
        public static string LacBinaries { get; private set; }

        /// <summary>
        /// Gets the root folder.
        /// </summary>
        /// <value>
        /// The root folder.
        /// </value>
        public static string RootFolder { get; private set; }

        /// <summary>
        /// Gets the common application folder.
        /// </summary>
        /// <value>
        /// The common application folder.
        /// </value>
        public static string CommonApplicationFolder { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Setups the specified product code.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="companyName">Name of the company.</param>
        /// <param name="workingFolder">The working folder.</param>
        /// <param name="parallelInstall">Used for parallel installation.</param>
        public static void Setup(string productCode, string productName, string companyName, string workingFolder, string parallelInstall = null)
        {
            // These fields are assigned before UpdateProperties because the derived folders read
            // them.
            ProductCode = productCode;
            CompanyName = companyName;
            WorkingFolder = workingFolder;
            UpdateProperties(productName, parallelInstall);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Updates the properties of the productDef
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        /// <param name="parallelInstall">Used for parallel installation.</param>
        private static void UpdateProperties(string productName, string parallelInstall = null)
        {
            string productVersion = "3.77.300.00";
            string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            string programDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // ProductVersion has to be parsed before SetProfileName, which reads it to derive the
            // version stage.
            ProductVersion = Version.Parse(productVersion);
            // ProductCode must be non-null before Setup runs; a product code of "My Tool" gives
            // "MyTool" here.
            ProductPathInternal = ProductCode.Replace(" ", string.Empty);
            // ProductPathComponent is read here, so the root folder depends on the entry
            // assembly's grandparent folder name whenever no component has been set.
            RootFolder = Path.Combine(programFilesPath, CompanyName, ProductPathComponent, ProductPathInternal);
            // This must stay after ProductVersion is set, or GetVersionStage would see a null
            // version.
            SetProfileName(productName);
            CommonFolder = Path.Combine(RootFolder, "Common");

            // The debug folder is the same as the common folder.
            CommonDebugFolder = CommonFolder;
            LacBinaries = Path.Combine(RootFolder, "LacBinaries");
            // The shared application-data folder is keyed only by the product path component, not
            // by ProductPathInternal, so two products with the same component share it.
            CommonApplicationFolder = Path.Combine(programDataPath, ProductPathComponent);
        }

        /// <summary>
        /// Sets the name of the profile.
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        private static void SetProfileName(string productName)
        {
            string productStage = VersionConverter.GetVersionStage(ProductVersion);
            ProfileName = productName + " " + productStage;
        }

        /// <summary>
        /// Sets the product path component on debug (non deterministic build).
        /// </summary>
        /// <param name="parallelInstall">The parallel install.</param>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void SetProductPathComponentOnDebug(string parallelInstall)
        {
            // A null parallel install becomes empty so the formatted component ends at the minor
            // version.
            parallelInstall = parallelInstall ?? string.Empty;
            ProductPathComponent = string.Format("{0} {1}.{2}{3}", ProductCode, ProductVersion.Major, ProductVersion.Minor, parallelInstall);
        }

        /// <summary>
        /// Sets the product path component on release (deterministic build).
        /// </summary>
        [System.Diagnostics.Conditional("RELEASE")]
        private static void SetProductPathComponentOnRelease()
        {
            // The component comes from the working folder with two parent segments appended, so it
            // depends on the working folder's form.
            ProductPathComponent = Path.GetDirectoryName(WorkingFolder + "\\..\\..");
        }

        /// <summary>
        /// Gets the product path component from assembly.
        /// Actual code is 
        /// Directory.GetParent(x).Parent.Parent
        /// We do not want to use Environment.CurrentDirectory here as we also use ProductDef in tests
        /// where it is an ambigious situation.
        /// </summary>
        /// <returns>Name of the grand parent folder of the entry assembly's folder.</returns>
        private static string GetProductPathComponentFromAssembly()
        {
            // Directory.GetParent gives the folder holding the entry assembly; two more Parent
            // steps reach its grandparent, and only that folder's name is returned, not a full
            // path.
            return Directory.GetParent(AssemblyHelper.GetFilePath(Assembly.GetEntryAssembly())).Parent.Parent.Name;
        }
        #endregion
    }
}
