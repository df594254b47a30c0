/*
 * A WinForms control that shows a device's diagnostics web page in an embedded browser, picked
 * from a combo box of addresses. SetupAddresses fills the list, wraps the first entry in a
 * localized "current active device" label and navigates to it. ShowDiagnosticsPage builds a
 * request to the diagnostics CGI on the selected address, or loads a local page when no address is
 * set; failed navigations load a local error page. Enter or Go adds the typed text to the list,
 * raises StoreAddresses with the whole list and the chosen index, then reloads.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using Evsatro.Forms.Properties;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.CPU
{
    using System.Diagnostics.CodeAnalysis;

    public class CpuPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Pulls the dotted address out of the first list entry, which is shown wrapped in label
        /// text but handed out bare.
        /// </summary>
        private static readonly Regex ActiveDeviceIPRegex = new Regex("[0-9]+.[0-9]+.[0-9]+.[0-9]+", RegexOptions.Compiled);

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const string NoAddressHtmlFileName = "NoAddress.html";
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const string ErrorHtmlFileName = "Error.html";

        /// <summary>
        /// Requested relative to the selected device address, not from the local folder.
        /// </summary>
        private const string DiagnosticsHtmlFileName = "NextoDiag.cgi";

        private System.ComponentModel.IContainer components;
        private ExtendedWebBrowser browserControl;
        private System.Windows.Forms.ComboBox sourceAddress;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Local fallback pages (no address, error) are resolved under this folder.
        /// </summary>
        private static string HtmlBasePath => ComponentManager.Singleton.CommonFolder;

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public CpuPageControl() => this.InitializeComponent();

        /// <summary>
        /// Raised by AddAndSelect; with no handler attached, typed text is never added to the list
        /// or selected.
        /// </summary>
        public event EventHandler<StoreAddressEventArgs> StoreAddresses;

        /// <inheritdoc/>
        public string GetOnlineHelpKeyword() => null;

        /// <remarks>
        /// The return type must be string to match interface implementation.
        /// </remarks>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1055:UriReturnValuesShouldNotBeStrings",
           Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.DiagnosticExplorer.chm::/Diagnostic Explorer/Diagnostic_Explorer.htm";
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void SetupAddresses(string[] addresses)
        {
            // Clearing first means a null array leaves the list empty and triggers no navigation.
            sourceAddress.Items.Clear();
            if (addresses != null)
            {
                // Requires at least one element, and rewrites the caller's first element in place;
                // if no address matches, the label gets an empty string.
                addresses[0] = string.Format(CultureInfo.InvariantCulture, Strings.CpuPageControl_CurrentActiveDevice, ActiveDeviceIPRegex.Match(addresses[0]).Groups[0].Value);
                sourceAddress.Items.AddRange(addresses);
                sourceAddress.SelectedIndex = 0;
                // Index 0 was just selected, so this navigates to the active device.
                this.ShowDiagnosticsPage();
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void ShowDiagnosticsPage() => this.ShowDiagnosticsPage(string.Empty);

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void ShowDiagnosticsPage(string queryString)
        {
            Uri uri = null;
            // An empty list, or a selection that is empty or not a string, falls back to the local
            // no-address page.
            if (sourceAddress.Items.Count == 0 || string.IsNullOrEmpty(sourceAddress.SelectedItem as string))
            {
                uri = new Uri(Path.Combine(HtmlBasePath, Properties.Resources.NoAddressHtmlPath), UriKind.Absolute);
            }
            else
            {
                try
                {
                    string address = sourceAddress.SelectedItem as string;
                    // Only index 0 carries the label wrapper, so only there is the bare address
                    // extracted before building the URL.
                    if (sourceAddress.SelectedIndex == 0 && ActiveDeviceIPRegex.IsMatch(address))
                    {
                        address = ActiveDeviceIPRegex.Match(address).Groups[0].Value;
                    }
    
                    if (!address.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        address = "http://" + address;
                    }
                    uri = new Uri(
                        string.Format(CultureInfo.InvariantCulture, "{0}/{1}?{2}", address, DiagnosticsHtmlFileName, string.IsNullOrEmpty(
                            queryString)
                            ? "&list=modules" +
                              "&info=diagnostic" +
                              "&randomid=" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture)
                            : queryString),
                        UriKind.Absolute);
                }
                catch (UriFormatException)
                {
                    // A malformed address loads the local error page directly and skips the
                    // browser navigation below.
                    this.OnNavigateError(this, new WebBrowserNavigateErrorEventArgs(sourceAddress.SelectedItem as string, string.Empty, 0, true));
                    return;
                }
            }

            if (!this.browserControl.IsDisposed)
            {
                // Chooses which UI culture supplies the two-letter language code sent to the
                // device.
                CultureInfo uiCulture = ComponentManager.Singleton.SameStartupCultureAsOS ? CultureInfo.CurrentUICulture : Thread.CurrentThread.CurrentUICulture;
                // The language parameter goes on every device URL but not the no-address page; it
                // relies on the URL already having a query part.
                if (!uri.AbsoluteUri.Contains("NoAddress"))
                {
                    uri = new Uri(
                           string.Format(CultureInfo.InvariantCulture, "{0}{1}", uri.AbsoluteUri,
                                        "&language=" + uiCulture.TwoLetterISOLanguageName)
                                        , UriKind.Absolute);
                }
                this.browserControl.Navigate(uri);
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void SaveAddresses()
        {
            // Stores the current text as an address without reloading the page.
            this.AddAndSelect(false);
        }

        private void OnNavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
        {
            Uri uri = new Uri(Path.Combine(HtmlBasePath, Properties.Resources.ErrorHtmlPath), UriKind.Absolute);
            this.browserControl.Navigate(uri);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.AddAndSelect(true);
            }
        }

        private void BtnGo_Click(object sender, EventArgs e)
        {
            this.AddAndSelect(true);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void AddAndSelect(bool showPage)
        {
            if (this.StoreAddresses != null)
            {
                int index;
                // Text already in the list is reused at its index instead of being added again.
                if (this.sourceAddress.Items.Contains(this.sourceAddress.Text))
                {
                    index = this.sourceAddress.Items.IndexOf(this.sourceAddress.Text);
                }
                else
                {
                    index = this.sourceAddress.Items.Add(this.sourceAddress.Text);
                }

                // A copy is sent so the stored first entry is the bare address, while the list
                // keeps its label wrapper.
                string[] addresses = new string[this.sourceAddress.Items.Count];
                this.sourceAddress.Items.CopyTo(addresses, 0);

                if (ActiveDeviceIPRegex.IsMatch(addresses[0]))
                {
                    addresses[0] = ActiveDeviceIPRegex.Match(addresses[0]).Groups[0].Value;
                }
                this.StoreAddresses(this, new StoreAddressEventArgs(addresses, index));
                // The selection moves only after handlers have stored the list.
                this.sourceAddress.SelectedIndex = index;
            }

            if (showPage)
            {
                this.ShowDiagnosticsPage();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and wires the key, click and navigation-error handlers used
        /// above.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuPageControl));
            this.sourceAddress = new System.Windows.Forms.ComboBox();
            this.browserControl = new ExtendedWebBrowser();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnGo = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // sourceAddress
            //
            this.sourceAddress.AccessibleDescription = null;
            this.sourceAddress.AccessibleName = null;
            resources.ApplyResources(this.sourceAddress, "sourceAddress");
            this.sourceAddress.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.sourceAddress.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.sourceAddress.BackgroundImage = null;
            this.sourceAddress.Font = null;
            this.sourceAddress.FormattingEnabled = true;
            this.sourceAddress.Name = "sourceAddress";
            this.sourceAddress.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            //
            // browserControl
            //
            this.browserControl.AccessibleDescription = null;
            this.browserControl.AccessibleName = null;
            this.browserControl.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.browserControl, "browserControl");
            this.browserControl.IsWebBrowserContextMenuEnabled = false;
            this.browserControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.browserControl.Name = "browserControl";
            this.browserControl.ScriptErrorsSuppressed = true;
            this.browserControl.Url = new System.Uri("", System.UriKind.Relative);
            this.browserControl.WebBrowserShortcutsEnabled = false;
            this.browserControl.NavigateError += new System.EventHandler<WebBrowserNavigateErrorEventArgs>(this.OnNavigateError);
            //
            // groupBox1
            //
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.sourceAddress);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnGo);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            //
            // label1
            //
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            //
            // btnGo
            //
            this.btnGo.AccessibleDescription = null;
            this.btnGo.AccessibleName = null;
            resources.ApplyResources(this.btnGo, "btnGo");
            this.btnGo.BackgroundImage = null;
            this.btnGo.Font = null;
            this.btnGo.Name = "btnGo";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.BtnGo_Click);
            //
            // groupBox2
            //
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.browserControl);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            //
            // CpuPageControl
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = null;
            this.Name = "CpuPageControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
