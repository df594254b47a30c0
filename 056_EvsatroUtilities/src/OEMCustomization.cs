namespace Evsatro.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using System.Xml;
    using CodeBase;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Gets the OEM customization file information.
    /// </summary>
    public sealed class OEMCustomization
    {
        /// <summary>
        /// Company name that corresponds to Veltebex.
        /// </summary>
        public const string VeltebexCompanyName = "Veltebex";

        /// <summary>
        /// Company name that corresponds to Veltebex.
        /// </summary>
        public const string VeltebexSACompanyName = "Veltebex S.A.";

        /// <summary>
        /// Company name that corresponds to Weldera Electronics.
        /// </summary>
        public const string WelderaElectronicsCompanyName = "Weldera Electronics";

        /// <summary>
        /// OEM Customization file element CompanyName
        /// </summary>
        public const string ElementCompanyName = "CompanyName";

        /// <summary>
        /// OEM Customization file element ProductName
        /// </summary>
        public const string ElementProductName = "ProductName";

        /// <summary>
        /// OEM Customization file element Homepage
        /// </summary>
        public const string ElementHomepage = "Homepage";

        /// <summary>
        /// OEM Customization file element VisualManagerEditorName
        /// </summary>
        public const string VisualManagerEditorName = "VisualManagerEditor";

        // The VendorId is intended to distiguish different hardware that shares the same VendorId
        // among different OEM. For example, the vendor id 00CE is used in some different hardware
        // platforms (General cRIO REFLEX STAMP and UNIVERSAL). The vendor id 074B is exclusive from
        // Veltebex but it was chosen to be unable to use OEF customization here. All Veltebex devices
        // (normal or bootloader) must have vendor 074B for all existing and future soluton. This
        // must be the new vendor id for all future Veltebex hardware.
        private const string ElementVendorId = "VendorId";
        /// <summary>
        /// Fallback text stored when VendorId, CompanyName or ProductName is absent, so those
        /// properties are never null after Load.
        /// </summary>
        private const string ElementNone = "None";
        private const string ElementContactSupportUrl = "ContactSupportUrl";
        private const string ElementHelpFileName = "HelpFileName";
        /// <summary>
        /// Attribute name compared case-sensitively, so "Language" is not recognized.
        /// </summary>
        private const string ElementLanguage = "language";
        /// <summary>
        /// Every lookup is a direct child of the OEMCustomization root, e.g. "CompanyName" becomes
        /// "/OEMCustomization/CompanyName".
        /// </summary>
        private const string OEMCustom = "/OEMCustomization/{0}";

        private string _vendorId;
        private string _companyName;
        private string _productName;
        private bool _isVeltebex;
        private bool _isWelderaElectronics;
        private string _contactSupportPage;
        private string _helpFileName;

        /// <summary>
        /// Private so instances come only from Load or LoadFromDefaultPath.
        /// </summary>
        private OEMCustomization()
        {
        }

        /// <summary>
        /// Gets the device vendorId.
        /// </summary>
        public string VendorId
        {
            get 
            { 
                return _vendorId;
            }
        }

        /// <summary>
        /// Gets OEM Company Name
        /// </summary>
        public string CompanyName
        {
            get
            {
                return _companyName;
            }
        }

        /// <summary>
        /// Gets OEM Product name
        /// </summary>
        public string ProductName
        {
            get
            {
                return _productName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current compilation is Veltebex Specific or not.
        /// </summary>
        public bool IsVeltebex
        {
            get
            {
                return _isVeltebex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current compilation is Weldera Electronics Specific or not.
        /// </summary>
        public bool IsWelderaElectronics
        {
            get
            {
                return _isWelderaElectronics;
            }
        }

        /// <summary>
        /// Gets the web page for contacting support. 
        /// </summary>
        public string ContactSupportPage
        {
            get
            {
                return _contactSupportPage;
            }
        }

        /// <summary>
        /// Gets the name of the help file; empty when the file names none.
        /// </summary>
        public string HelpFileName
        {
            get
            {
                return _helpFileName;
            }
        }

        /// <summary>
        /// Load and OEM customization file
        /// </summary>
        /// <param name="oemFileName">OEM customization file</param>
        /// <returns>The loaded OEM customization.</returns>
        [SuppressMessage("Microsoft.Security", "CA3075:InsecureDTDProcessing", Justification = "TODO: Fix and remove this when possible.")]
        public static OEMCustomization Load(string oemFileName)
        {
            XmlDocument oemXmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            oemXmlDoc.XmlResolver = null;
            // A missing or malformed file throws here; there is no fallback object.
            oemXmlDoc.Load(oemFileName);
            XmlElement root = oemXmlDoc.DocumentElement;
            OEMCustomization oemCustomization = new OEMCustomization();
            oemCustomization._vendorId = GetValue(root, ElementVendorId, ElementNone);
            oemCustomization._companyName = GetValue(root, ElementCompanyName, ElementNone);
            oemCustomization._productName = GetValue(root, ElementProductName, ElementNone);

            // Both the short and the "S.A." spellings count as the same company; the match is
            // exact and case-sensitive.
            if (oemCustomization._companyName.Equals(VeltebexCompanyName, StringComparison.Ordinal) ||
                oemCustomization._companyName.Equals(VeltebexSACompanyName, StringComparison.Ordinal)) 
            {
                oemCustomization._isVeltebex = true;
            }

            oemCustomization._isWelderaElectronics = oemCustomization._companyName.Equals(WelderaElectronicsCompanyName, StringComparison.Ordinal);

            CultureInfo culture = null;
            // Outside a running component manager the current UI culture is used directly.
            if (ComponentManager.Singleton != null)
            {
                // When startup culture follows the OS, the current UI culture is used; otherwise
                // the configured specific startup culture decides.
                culture = ComponentManager.Singleton.SameStartupCultureAsOS ? CultureInfo.CurrentUICulture : CultureInfoHelper.GetCurrentUICulture(ComponentManager.Singleton.SameStartupCultureAsOS, ComponentManager.Singleton.SpecificStartupCulture);
            }
            else
            {
                culture = CultureInfo.CurrentUICulture;
            }

            // Missing support URLs leave an empty string, not the "None" marker used for the other
            // fields.
            oemCustomization._contactSupportPage = GetValue(root, ElementContactSupportUrl, culture, string.Empty);
            oemCustomization._helpFileName = GetValue(root, ElementHelpFileName, string.Empty);
            return oemCustomization;
        }

        /// <summary>
        /// Loads the oem customisation from the default path
        /// </summary>
        /// <returns>The loaded OEM customization.</returns>
        public static OEMCustomization LoadFromDefaultPath()
        {
            return OEMCustomization.Load(CodeBase.Customization.Oem.OemFilePath);
        }

        /// <summary>
        /// Given an OEM customization file element name, gets its value.
        /// </summary>
        /// <param name="root">Root element.</param>
        /// <param name="elementName">Element name.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>The element value or the default value if it is not found.</returns>
        private static string GetValue(XmlElement root, string elementName, string defaultValue)
        {
            // Only the first matching element is read; duplicates are ignored.
            var e = (XmlElement)root.SelectSingleNode(GetXPath(elementName));
            return (e == null) ? defaultValue : e.InnerText;
        }

        /// <summary>
        /// Given an OEM customization file element name, gets its value.
        /// </summary>
        /// <param name="root">Root element.</param>
        /// <param name="elementName">Element name.</param>
        /// <param name="attributeName">Attribute name.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>The attribute value or the default value if it is not found.</returns>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1000:KeywordsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private static string GetAttributeValue(XmlElement root, string elementName, string attributeName, string defaultValue)
        {
            var element = (XmlElement)root.SelectSingleNode(GetXPath(elementName));
            if (element != null && element.HasAttribute(attributeName))
            {
                // An attribute present with an empty value returns that empty value, not the
                // default.
                return element.Attributes[attributeName].Value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Given an OEM customization file element name, gets its value using the current
        /// language to select the right element.
        /// </summary>
        /// <param name="root">Root element.</param>
        /// <param name="elementName">Element name.</param>
        /// <param name="currentLanguage">Current language.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>The element value or a default value if it is not found.</returns>
        private static string GetValue(XmlElement root, string elementName, CultureInfo currentLanguage, string defaultValue)
        {
            // Get all strings for elementName with different languages.
            var values = new Dictionary<CultureInfo, string>();

            // Get a string for elementName that has no language specification.
            string noLanguageValue = null;

            // All same-named elements are read, one per language variant.
            foreach (XmlElement element in root.SelectNodes(GetXPath(elementName)))
            {
                if (element.HasAttribute(ElementLanguage))
                {
                    string lang = element.Attributes[ElementLanguage].Value;
                    CultureInfo culture = null;
                    try
                    {
                        // An unknown or malformed language tag throws ArgumentException, which is
                        // swallowed so that element is simply ignored.
                        culture = CultureInfo.GetCultureInfo(lang);
                    }
                    catch (ArgumentException)
                    {
                    }

                    if (culture != null)
                    {
                        // A later element with the same culture overwrites an earlier one.
                        AddLanguage(values, culture, element.InnerText);

                        // The first language-tagged value becomes a fallback only until an
                        // untagged element appears.
                        if (noLanguageValue == null)
                        {
                            noLanguageValue = element.InnerText;
                        }
                    }
                }
                else
                {
                    // An untagged element always wins as fallback over tagged ones, and the last
                    // untagged element wins among several.
                    noLanguageValue = element.InnerText;
                }
            }

            // Check if the current language is a neutral language without region (i.e. pt).
            var isOnlyRegion = currentLanguage.Parent.Equals(CultureInfo.InvariantCulture);

            // Search for the current language.
            foreach (CultureInfo culture in values.Keys)
            {
                // A neutral current culture matches any specific variant, e.g. "pt" picks "pt-BR";
                // a specific one needs an exact match, so "pt-BR" does not pick "pt". Dictionary
                // order decides among several variants.
                if (isOnlyRegion && culture.Parent.Equals(currentLanguage)
                    || !isOnlyRegion && culture.Equals(currentLanguage))
                {
                    return values[culture];
                }
            }

            // Not found, is there a string without specific language?
            if (!string.IsNullOrEmpty(noLanguageValue))
            {
                // An empty fallback string is treated as absent and falls through to the default.
                return noLanguageValue;
            }

            // No string found, return the defauld string.
            return defaultValue;
        }

        /// <summary>
        /// Gets an XPath from an element name.
        /// </summary>
        /// <param name="elementName">An OEM Customization element name.</param>
        /// <returns>An Xpath to find the element in the OEM Customization file.</returns>
        private static string GetXPath(string elementName)
        {
            // Invariant culture keeps the XPath text unaffected by the user's locale.
            return string.Format(CultureInfo.InvariantCulture, OEMCustom, elementName);
        }

        /// <summary>
        /// Adds an element to a language dictionary.
        /// </summary>
        /// <param name="values">An language dictionary.</param>
        /// <param name="language">The element language.</param>
        /// <param name="value">The element value.</param>
        private static void AddLanguage(Dictionary<CultureInfo, string> values, CultureInfo language, string value)
        {
            if (!values.ContainsKey(language))
            {
                // Insert or overwrite, so the last value for a culture is kept.
                values.Add(language, value);
            }
            else
            {
                values[language] = value;
            }
        }

        /// <summary>
        /// Class that represents an OEM Device
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "TODO: Fix and remove this when possible.")]
        public class Device
        {
            /// <summary>
            /// Gets or sets DeviceId
            /// </summary>
            public string DeviceId { get; set; }

            /// <summary>
            /// Gets or sets ModuleId
            /// </summary>
            public string ModuleId { get; set; }
        }
    }
}
