/*
 * Fills an About dialog when it loads: the caption, the list of installed plug-in components with
 * their resolved versions, the license details, the OS and runtime versions, and an optional OEM
 * logo and icon. The static fields are shared by every instance. The component list is built once
 * and reused by later dialogs. The logo, icon and product name take effect only if they are set
 * through the static properties before a form loads. Two buttons add actions: one decrypts a
 * chosen file into the primary project's folder, the other opens the options form modally.
 */
using Key;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Evsatro.Forms.Controls;
using Evsatro.Resources;
using Evsatro.Devices;
using Evsatro.Utilities;
using _3S.ElreVia;
// The usings below name namespaces no part declares; nothing of them is used here.
// using _3S.ElreVia.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceObject;
// using _3S.ElreVia.Drawing;
// using _3S.ElreVia.Engine;
// using _3S.ElreVia.IO.CtrlFile;
// using _3S.ElreVia.LanguageModelObject;
// using _3S.ElreVia.Messaging;
// using _3S.ElreVia.Online;
// using _3S.ElreVia.Online.AP;
// using _3S.ElreVia.OnlineInterface.SharedTarget;
// using _3S.ElreVia.TargetSettings;
using _3S.ElreVia.Utilities;
// using _3S.ElreVia.Windows.Forms;
// using _3S.ElreVia.CmpUserManagement;
// using _3S.ElreVia.DeviceObject.CmpDeviceObject;
using _3S.ElreVia.VarDeclObject;

namespace Evsatro.Forms
{
    /// <summary>
    /// Shows Information about the application.
    /// </summary>
    public partial class AboutForm : DialogBaseForm, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Cache built by the first LoadComponents call. Each entry is {title, version}, matching
        /// the name and version columns, and the list is sorted by title.
        /// </summary>
        private static List<string[]> _components;
        /// <summary>
        /// Null keeps the image set by the designer; LoadOEMImage only replaces it when a value was
        /// assigned.
        /// </summary>
        private static Image _productLogoImage;
        private static Icon _productLogoIcon;
        private static String _productName;
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        public AboutForm()
        {
            InitializeComponent();
            // Only OK stays visible, and since btnOk is the CancelButton, Escape also closes the
            // dialog.
            btnCancel.Visible = false;
            // The configuration flag is read once here, so changing it later does not affect an
            // already constructed form.
            optionConfigurationsButton.Visible = ConfigurationOptions.ShowOptionsConfigurationButton.Value;
        }
        /// <summary>
        /// Gets or sets the product logo image.
        /// </summary>
        /// <value>The product logo image.</value>
        public static Image ProductLogoImage 
        {
            get => _productLogoImage; set => _productLogoImage = value; }
        /// <summary>
        /// Gets or sets the product logo icon.
        /// </summary>
        /// <value>The product logo icon.</value>
        public static Icon ProductLogoIcon { get => _productLogoIcon; set => _productLogoIcon = value; }
        /// <summary>
        /// Gets or sets the name of the product about.
        /// </summary>
        /// <value>The name of the product about.</value>
        public static string ProductNameAbout { get => _productName; set => _productName = value; }
        /// <summary>
        /// Gets the keyword that should be used when searching the associated
        ///             online help topic.
        /// </summary>
        ///
        /// <returns>
        /// A keyword, or <see langword="null"/> to display this topic in the help
        /// topic browser.
        /// </returns>
        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        /// <summary>
        /// Gets the URL of this help topic.
        /// </summary>
        ///
        /// <returns>
        /// An absolute URL.
        /// </returns>
        [SuppressMessage( "Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "MT8500.chm::/About.htm";
        }
        private void AboutForm_Load(object sender, EventArgs e)
        {

            // The same text goes to the window caption and the title label; when ProductNameAbout
            // is null, the assembly's product name fills the format instead.
            lblTitle.Text = Text = String.Format(CultureInfo.InvariantCulture, Strings.AboutForm_Title, ProductNameAbout != null ? ProductNameAbout : AssembliesCommonInfo.AssemblyProduct);
            this.LoadComponents();

            LoadLicense();
            LoadVersions();
            // Runs last, so the OEM image and icon replace whatever the designer resources
            // applied.
            LoadOEMImage();
        }
        private void LoadOEMImage()
        {
            if (ProductLogoImage != null)
                imageTop.Image = ProductLogoImage;
            if (ProductLogoIcon != null)
                Icon = ProductLogoIcon;
        }
        private void LoadComponents()
        {
            // The plug-in cache is queried only on the first load in the process; later dialogs
            // show the same list even if plug-ins change.
            if (_components == null)
            {
                _components = new List<string[]>();
                // Relies on the singleton being a ComponentManager5; the as-cast yields null
                // otherwise.
                ComponentManager5 cm = ComponentManager.Singleton as ComponentManager5;
                foreach (Guid id in cm.PlugInCache.GetPlugInsFast())
                {
                    IEnumerable<Version> versions = cm.PlugInCache.GetPlugInVersionsFast(id);
                    VersionConstraint vc = cm.ActiveProfile.GetVersionConstraint(id);
                    // A plug-in is skipped when it has no known versions or when the active
                    // profile sets no constraint for it.
                    if (versions != null && vc != null)
                    {
                        Version v = vc.FindVersionFast(versions);
                        // A plug-in is also skipped when none of its versions satisfies the
                        // constraint.
                        if (v != null)
                        {
                            PlugInName pin = new PlugInName(id, v);
                            PlugInInformation pii = cm.PlugInCache.GetPlugInInformation(pin);
                            _components.Add(new string[] { pii.Title, pin.Version.ToString() });
                        }
                    }
                }

                // Case-insensitive ordinal order by title, so "alpha" sorts before "Beta".
                _components.Sort(delegate (string[] c1, string[] c2)
                {
                    return String.Compare(c1[0], c2[0], StringComparison.OrdinalIgnoreCase);
                }
                );
            }

            // Runs on every load, because each new form has an empty list view even though the
            // cache is reused.
            foreach (string[] c in _components)
            {
                listBoxComponents.Items.Add(new ListViewItem(c));
            }
        }
        private void LoadLicense()
        {
            LicenseKey license1 = null;
            SoftwareInformation.Instance.License = license1;

            LicenseKey license = SoftwareInformation.Instance.License;
           
            lblVersionValue.Text = SoftwareInformation.CurrentVersion.StaggedLongVersion;
            lblTypeValue.Text = license.ProductCode.LicenseName;
            // An invalid license leaves only the version and type rows visible.
            if (license.IsValid)
            {
                lblLicenseVersionValue.Text = license.SoftwareVersion.Text;
                lblCompanyValue.Text = license.Company;
                lblKeyValue.Text = license.SoftwareKey;
                lblSerialValue.Text = license.SerialNumber;
                if (license.NeverExpires)
                {
                    lblDateValue.Text = Strings.AboutForm_LicenseNoExpiration;
                }
                else
                {
                    // TimeSpan.Days truncates toward zero, so the +1 counts a partial day. Expiry
                    // 36 hours away gives 1 + 1 = 2 days, and 10 hours away gives 0 + 1 = 1.
                    // ExpirationDate must have a value whenever NeverExpires is false.
                    lblDateValue.Text = String.Format(CultureInfo.InvariantCulture, Strings.AboutForm_LicenseTime, (license.ExpirationDate.Value - DateTime.Now).Days + 1, license.ExpirationDate.Value.ToShortDateString());
                }
            }
            else
            {
                lblLicenseVersion.Visible = lblLicenseVersionValue.Visible = false;
                lblCompany.Visible = lblCompanyValue.Visible = false;
                lblDate.Visible = lblDateValue.Visible = false;
                lblKey.Visible = lblKeyValue.Visible = false;
                lblSerial.Visible = lblSerialValue.Visible = false;
            }

        }
        private void LoadVersions()
        {
            lblOSVersionValue.Text = VersionHelper.OSVersion.ToString();
            lblNETVersionValue.Text = RuntimeEnvironment.GetSystemVersion();
        }

        private void ShowParameters_Click(object sender, EventArgs e)
        {
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        private void Read_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog whether or not a file was chosen.
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.Title = Text;
                openFileDialog1.DefaultExt = "mcf";
                openFileDialog1.Filter = "mcf files (*.mcf)|*.mcf|All files (*.*)|*.*";


                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The whole file is read into memory and handed to DecryptAES as one byte
                    // array.
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(openFileDialog1.FileName.ToString())))
                    {
                        using (MemoryStream ms1 = new MemoryStream(SdcConfiguration.DecryptAES(ms.ToArray())))
                        {
                            ms1.Seek(0, SeekOrigin.Begin);
                            // The decrypted bytes are written as NextoCPU.xml in the primary
                            // project's directory, replacing any existing file of that name. This
                            // requires an open primary project.
                            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(AP.Deps.Engine.Projects.PrimaryProject.Path), "NextoCPU.xml"), ms1.ToArray());
                        }
                    }
                }
            }
        }

        private void OnConfigurateOptionsButtonClick(object sender, EventArgs e)
        {
            // Shown modally with this form as owner, and disposed once it closes.
            using (ConfigurationOptionForm cof = new ConfigurationOptionForm())
            {
                cof.ShowDialog(this);
            }
        }

    }
}
