/*
 * Sets up the OEM branding. A lazily loaded OEMCustomization supplies company, product, vendor and
 * help-file values, and ConfigureCustomization copies them into static settings that other classes
 * and forms read. A fixed catalogue of ProductInformation entries, each built from a part-code
 * constant, a display name and an edition word, is exposed through read-only properties and
 * gathered by GetProductsAllowed. The Veltebex and Weldera flags decide the default licensed
 * product and which icons, logo and splash image are used. ConfigureCustomization has to run
 * before any form that reads these static settings, such as the splash, is built.
 */
using Key;

using Evsatro.Forms;
using Evsatro.Utilities;

namespace MasterTool
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "The name of the identifier is cased correctly.")]
    public static class MasterToolOEMCustomization
    {
        /// <summary>
        /// Part codes for each product. The Professional, Advanced and Lite groups each hold a base
        /// code, an L code used by the License entries and a FENRATRA code, and Basic also has a
        /// FENRATRA L code. Each constant is the first argument of one ProductInformation field
        /// below.
        /// </summary>
        public const string MasterToolProfessional6M = "6003-707.5";
        public const string MasterToolProfessionalL6M = "6003-709.1";
        public const string FENRATRAProfessional6M = "6003-727.0";

        public const string MasterToolAdvanced6M = "6003-705.9";
        public const string MasterToolAdvancedL6M = "6003-710.5";
        public const string FENRATRAAdvanced6M = "6003-725.3";

        public const string MasterToolBasic6M = "6003-711.3";
        public const string MasterToolBasicL6M = "6003-712.1";
        public const string FENRATRABasic6M = "6003-728.8";
        public const string FENRATRABasicL6M = "6003-729.6";

        public const string MasterToolLite6M = "6003-706.7";
        public const string MasterToolLiteL6M = "6003-708.3";
        public const string FENRATRALite6M = "6003-726.1";

        public const string FENRATRABigProgram6M = "6003-729.6";

        #region Options

        /// <summary>
        /// Cached customization settings; null until Options is first read.
        /// </summary>
        private static OEMCustomization _config;

        public static OEMCustomization Options
        {
            get
            {
                // The load runs only on first access, and later reads return the same instance. If
                // the load returns null, the field stays null and the next read runs the load
                // again.
                if (_config == null)
                {
                    _config = OEMCustomization.LoadFromDefaultPath();
                }
                return _config;
            }
        }

        #endregion

        #region Products

        /// <summary>
        /// Each product property returns one of the static readonly instances below, so every read
        /// gives the same object and all callers share it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Professional
        {
            get
            {
                return _MasteTool_IEC_XE_Professional;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Advanced
        {
            get
            {
                return _MasteTool_IEC_XE_Advanced;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Basic
        {
            get
            {
                return _MasteTool_IEC_XE_Basic;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Lite
        {
            get
            {
                return _MasteTool_IEC_XE_Lite;
            }
        }

        /// <summary>
        /// The _L properties return the License entries, which are built from the L part codes and
        /// have display names ending in License.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Professional_L
        {
            get
            {
                return _MasteTool_IEC_XE_Professional_L;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Advanced_L
        {
            get
            {
                return _MasteTool_IEC_XE_Advanced_L;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Basic_L
        {
            get
            {
                return _MasteTool_IEC_XE_Basic_L;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation MasteTool_IEC_XE_Lite_L
        {
            get
            {
                return _MasteTool_IEC_XE_Lite_L;
            }
        }

        /// <summary>
        /// The FENRATRA properties expose the entries built from the FENRATRA part codes, with the
        /// same edition words as the MasterTool entries.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_Professional
        {
            get
            {
                return _FENRATRA_Tools_Professional;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_Advanced
        {
            get
            {
                return _FENRATRA_Tools_Advanced;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_Basic
        {
            get
            {
                return _FENRATRA_Tools_Basic;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_Lite
        {
            get
            {
                return _FENRATRA_Tools_Lite;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_Basic_L
        {
            get
            {
                return _FENRATRA_Tools_Basic;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Identifier is in correct casing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public static ProductInformation FENRATRA_Tools_BigProgram
        {
            get
            {
                return _FENRATRA_Tools_BigProgram_L;
            }
        }

        #endregion

        /// <summary>
        /// Arguments are the part code, the display name and the edition word. The base and License
        /// entries of one edition share that word, so the word alone can't tell them apart. Static
        /// initializers run before any of these fields is first used, so the getters above never
        /// return an unset field.
        /// </summary>
        private static readonly ProductInformation _MasteTool_IEC_XE_Professional = new ProductInformation(
                MasterToolProfessional6M,
                "MasterTool IEC XE Professional",
                "Professional"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Professional_L = new ProductInformation(
                MasterToolProfessionalL6M,
                "MasterTool IEC XE Professional License",
                "Professional"
        );

        private static readonly ProductInformation _FENRATRA_Tools_Professional = new ProductInformation(
                FENRATRAProfessional6M,
                "FENRATRA Tools Professional",
                "Professional"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Advanced = new ProductInformation(
                MasterToolAdvanced6M,
                "MasterTool IEC XE Advanced",
                "Advanced"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Advanced_L = new ProductInformation(
                MasterToolAdvancedL6M,
                "MasterTool IEC XE Advanced License",
                "Advanced"
        );

        private static readonly ProductInformation _FENRATRA_Tools_Advanced = new ProductInformation(
                FENRATRAAdvanced6M,
                "FENRATRA Tools Advanced",
                "Advanced"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Basic = new ProductInformation(
                MasterToolBasic6M,
                "MasterTool IEC XE Basic",
                "Basic"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Basic_L = new ProductInformation(
                MasterToolBasicL6M,
                "MasterTool IEC XE Basic License",
                "Basic"
        );

        private static readonly ProductInformation _FENRATRA_Tools_Basic = new ProductInformation(
                FENRATRABasic6M,
                "FENRATRA Tools Basic",
                "Basic"
        );

        private static readonly ProductInformation _FENRATRA_Tools_Basic_L = new ProductInformation(
                FENRATRABasicL6M,
                "FENRATRA Tools Basic License",
                "Basic"
        );

        /// <summary>
        /// This is the only entry whose edition word is BigProgram rather than Professional,
        /// Advanced, Basic or Lite.
        /// </summary>
        private static readonly ProductInformation _FENRATRA_Tools_BigProgram_L = new ProductInformation(
            FENRATRABigProgram6M,
            "FENRATRA Tools Big Program License",
            "BigProgram"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Lite = new ProductInformation(
                MasterToolLite6M,
                "MasterTool IEC XE Lite",
                "Lite"
        );

        private static readonly ProductInformation _MasteTool_IEC_XE_Lite_L = new ProductInformation(
                MasterToolLiteL6M,
                "MasterTool IEC XE Lite License",
                "Lite"
        );

        private static readonly ProductInformation _FENRATRA_Tools_Lite = new ProductInformation(
                FENRATRALite6M,
                "FENRATRA Tools Lite",
                "Lite"
        );

        /// <summary>
        /// Builds a new array on every call, so a caller can reorder or replace items without
        /// changing the catalogue; the items themselves are the shared instances. This order is the
        /// one given to ProductInformation.Produtos: MasterTool entries first with Lite leading,
        /// then FENRATRA.
        /// </summary>
        public static ProductInformation[] GetProductsAllowed()
        {
            return new ProductInformation[] {
                MasteTool_IEC_XE_Lite,
                MasteTool_IEC_XE_Lite_L,
                MasteTool_IEC_XE_Professional,
                MasteTool_IEC_XE_Professional_L,
                MasteTool_IEC_XE_Advanced,
                MasteTool_IEC_XE_Advanced_L,
                MasteTool_IEC_XE_Basic_L,
                MasteTool_IEC_XE_Basic,
                FENRATRA_Tools_Basic,
                FENRATRA_Tools_Basic_L,
                FENRATRA_Tools_Lite,
                FENRATRA_Tools_Professional,
                FENRATRA_Tools_Advanced,
                FENRATRA_Tools_BigProgram
            };
        }

        /// <summary>
        /// Copies the loaded settings into static configuration, and the order of steps matters.
        /// The first read of Options triggers the load. ProductOEMCustomization.Name, FormIcon and
        /// CompanyLogo must be set before the lines further down copy them into VeltebexMessageBox
        /// and AboutForm. IsVeltebex must be set before the category list reads it.
        /// </summary>
        public static void ConfigureCustomization()
        {
            SoftwareInformation.CompanyName = Options.CompanyName;
            SoftwareInformation.ProductName = Options.ProductName;

            ProductOEMCustomization.VendorId = Options.VendorId;
            ProductOEMCustomization.CompanyName = Options.CompanyName;
            ProductOEMCustomization.IsVeltebex = Options.IsVeltebex;

            ProductOEMCustomization.Name = Options.ProductName;

            ProductOEMCustomization.HelpFileName = Options.HelpFileName;

            // The full product list is installed whichever branding branch runs below.
            ProductInformation.Produtos = GetProductsAllowed();

            // Veltebex is tested first, so when both flags are true only this branch runs. When
            // neither flag is true, no default product is set, and the icon, logo and splash
            // values keep what they held before; AboutForm then copies those values.
            if (Options.IsVeltebex)
            {
                // The default product is the Lite License entry here and the plain FENRATRA Lite
                // entry in the Weldera branch.
                LicenseKey.SetDefaultProduct(MasteTool_IEC_XE_Lite_L);
                
                ProductOEMCustomization.Icon = Evsatro.Resources.Icons.MasterToolIECXE;
                // Here the form icon reuses the main icon, while the Weldera branch sets separate
                // 32x32 and 16x16 icons.
                ProductOEMCustomization.FormIcon = ProductOEMCustomization.Icon;
                ProductOEMCustomization.CompanyLogo = Evsatro.Resources.Logo.VeltebexLogo;
                ProductOEMCustomization.SplashForm = Properties.Resources.SplashScreen_2013_revb;
                // The Gateway, NoteSplash and PLC images are set only in this branch.
                ProductOEMCustomization.Gateway = Properties.Resources.gateway_mt;
                ProductOEMCustomization.NoteSplash = Properties.Resources.note_splash_mt;
                ProductOEMCustomization.PLC = Properties.Resources.plc_mt;
            }
            else if (Options.IsWelderaElectronics)
            {
                LicenseKey.SetDefaultProduct(FENRATRA_Tools_Lite);
                // This flag is copied only here, so it is written only when IsVeltebex is false.
                ProductOEMCustomization.IsWelderaElectronics = Options.IsWelderaElectronics;

                ProductOEMCustomization.Icon = Evsatro.Resources.Icons.FENRATRATools32x32;
                ProductOEMCustomization.FormIcon = Evsatro.Resources.Icons.FENRATRATools16x16;
                ProductOEMCustomization.CompanyLogo = Evsatro.Resources.Logo.WelderaLogo;
                ProductOEMCustomization.SplashForm = Evsatro.Resources.SplashImages.SplashScreenWeldera;
            }

            // These reads come after both branches so they pick up the name, icon and logo the
            // chosen branch set.
            VeltebexMessageBox.ProductName = ProductOEMCustomization.Name;

            AboutForm.ProductNameAbout = ProductOEMCustomization.Name;
            AboutForm.ProductLogoIcon = ProductOEMCustomization.FormIcon;
            AboutForm.ProductLogoImage = ProductOEMCustomization.CompanyLogo;

            // Nine category codes. The last two depend on the IsVeltebex value set above and
            // become 0 when it is false, so the array keeps nine entries either way.
            ProductLibraryOEMCustomization.CategoriesToShow = new int[]
            {
                48000,
                41200,
                41100,
                41300,
                -1,
                44000,
                49000,
                ProductOEMCustomization.IsVeltebex ? 49200 : 0,
                ProductOEMCustomization.IsVeltebex ? 49100 : 0
            };

            // Script templates from resources are filled with program names, using
            // InvariantCulture so the formatting does not depend on the current culture.
            ProductInformationInfo.DefaultPrgInterface = Evsatro.Resources.Files.DefaultPrgInterface;
            ProductInformationInfo.MainPrgInterface = string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Files.MainPrgInterface, "MainPrg");
            // Placeholders 0 and 1 become StartPrg and UserPrg. Passing the literal {2} as the
            // third argument writes {2} back wherever the template uses that placeholder, which
            // leaves a slot that a later string.Format call can fill.
            ProductInformationInfo.MainPrgImplementation = string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Files.MainPrgImplementation, "StartPrg", "UserPrg", "{2}");
            // The redundant-CPU interface is the same text as the normal main interface, so it
            // must be assigned after MainPrgInterface.
            ProductInformationInfo.MainPrgInterfaceCpuRedundancy = ProductInformationInfo.MainPrgInterface;
            // Six arguments fill placeholders 0 to 5, and placeholder 3 is filled with an empty
            // string.
            ProductInformationInfo.MainPrgImplementationCpuRedundancy = string.Format(
                System.Globalization.CultureInfo.InvariantCulture, 
                Evsatro.Resources.Files.MainPrgImplementationCpuRedundancy,
                "StartPrg",
                "NonSkippedPrg",
                "ActivePrg",
                string.Empty,
                "SpecialVariablesPrg",
                "SpecialVariablesRedundantPrg"
            );

            ProductInformationInfo.SpecialVariablesGvl = Evsatro.Resources.Files.SpecialVariablesGvl;
            ProductInformationInfo.SpecialVariablesGvlCpuRedundancy = Evsatro.Resources.Files.SpecialVariablesGvlCpuRedundancy;

            // The attribute text is passed as an argument rather than written into the template
            // because string.Format does not parse its arguments, so these braces reach the output
            // unchanged.
            var attributeHiden = "{attribute 'hide'}";
            // One interface template yields two programs that differ only in name:
            // SpecialVariablesPrg here and SpecialVariablesRedundantPrg for the redundant CPU.
            ProductInformationInfo.SpecialVariablesPrgInterface = string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Files.SpecialVariablesPrgInterface, attributeHiden, "SpecialVariablesPrg");
            ProductInformationInfo.SpecialVariablesPrgInterfaceCpuRedundancy = string.Format(System.Globalization.CultureInfo.InvariantCulture, Evsatro.Resources.Files.SpecialVariablesPrgInterface, attributeHiden, "SpecialVariablesRedundantPrg");
            ProductInformationInfo.SpecialVariablesPrgImplementation = Evsatro.Resources.Files.SpecialVariablesPrgImplementation;
            ProductInformationInfo.SpecialVariablesPrgImplementationCpuRedundancy = Evsatro.Resources.Files.SpecialVariablesPrgImplementationCpuRedundancy;
        }
    }
}
