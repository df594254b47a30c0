using Evsatro.Forms.Wizard;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Evsatro.Forms.BaseForms.Wizard
{
    [System.ComponentModel.Designer(typeof(DesignModeHelper))]
    public partial class WizardControl : UserControl
    {
        private readonly WizardFeatures _features = new WizardFeatures();
        /// <summary>
        /// The current page index
        /// </summary>
        private int _pageIndex;

        /// <summary>
        /// Pages to exclude from the navigation list
        /// </summary>
        private List<IWizardPage> _pagesToHide;

        /// <summary>
        /// Should the last page be forced at the end
        /// </summary>
        private bool _forceLastPage;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardControl"/> class.
        /// </summary>
        public WizardControl()
        {
            // -1 means no page is shown yet; Load sets it to 0 only when the container holds
            // pages, so CurrentPageIndex can stay -1.
            _pageIndex = -1;

            InitializeComponent();
            // Created here so HideWizardPage works even when called before Load.
            _pagesToHide = new List<IWizardPage>();
        }

        /// <summary>
        /// Occurs when [page changed].
        /// </summary>
        public event EventHandler<PageChangedEventArgs> PageChanged;

        /// <summary>
        /// Occurs when [page changing].
        /// </summary>
        public event EventHandler<PageChangingEventArgs> PageChanging;

        /// <summary>
        /// Occurs when [on Cancel].
        /// </summary>
        public event EventHandler OnCancel;

        /// <summary>
        /// Occurs when [on Finish].
        /// </summary>
        public event EventHandler OnFinish;

        /// <summary>
        /// Gets or sets a value indicating whether [last page].
        /// </summary>
        /// <value><c>true</c> if [last page]; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Browsable(false)]
        public bool ForceLastPage
        {
            get { return _forceLastPage; }
            set { _forceLastPage = value; }
        }

        /// <summary>
        /// Gets the index of the current page.
        /// </summary>
        /// <value>The index of the current page.</value>
        [System.ComponentModel.Browsable(false)]
        public int CurrentPageIndex
        {
            get { return _pageIndex; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has error.
        /// </summary>
        /// <value><c>true</c> if this instance has error; otherwise, <c>false</c>.</value>
        [System.ComponentModel.Browsable(false)]
        public bool HasError
        {
            get
            {
                // any() is faster but some implementations set HasError by querying child controls
                // so we need to parse the whole list

                // get IEnumerable of pages
                // search an error in pages
                var hasError = PagesContainer.Controls.OfType<IWizardPage>().Where(wizPage => wizPage.HasError).Any();

                foreach (var control in PagesContainer.Controls)
                {
                    if (((IWizardPage)control).HasError)
                    {
                        return true; // end loop here
                    }
                }

                return hasError;
            }
        }

        /// <summary>
        /// Gets the pages container and must be the root in hierarchy.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public Panel PagesContainer
        {
            get { return panelContainer; }
        }

        #region Customer navigation

        /// <summary>
        /// Hide/Show a page in navigation pages
        /// </summary>
        /// <param name="page">The wizard page.</param>
        /// <param name="hide">if set to <c>true</c> [hide].</param>
        public void HideWizardPage(IWizardPage page, bool hide)
        {
            // A page is added only once. Hiding also sets IsHiddenPage. Showing it again only
            // removes it from the list and leaves IsHiddenPage as it is until ChangePage displays
            // the page.
            if (hide == true && !_pagesToHide.Contains(page))
            {
                _pagesToHide.Add(page);
                page.IsHiddenPage = true;
            }
            else
            {
                if (hide == false)
                {
                    _pagesToHide.Remove(page);
                }
            }
        }
        #endregion Customer navigation

        /// <summary>
        /// Sets the enabled state of previous and/or next buttons.
        /// </summary>
        public void UpdatePrevNextButtons()
        {
            var hasErrorInCurrentPage = false;
            var hasErrorInOtherPage = false;

            foreach (IWizardPage page in PagesContainer.Controls)
            {
                if (PagesContainer.Controls.Count >= CurrentPageIndex &&
                    CurrentPageIndex >= 0)
                {
                    var currentPage = (IWizardPage)PagesContainer.Controls[CurrentPageIndex];

                    if (page == currentPage)
                    {
                        // An error counts only on a page that can be shown, so hidden or empty
                        // pages never block Next.
                        hasErrorInCurrentPage |= (page.HasError && CanShowPage(page));
                    }
                }

                // This covers every showable page, the current one included, and any such error
                // disables Finish.
                hasErrorInOtherPage |= (page.HasError && CanShowPage(page));
            }

            var onLastPage = this.OnLastPage;

            // Previous depends only on the index. If no earlier page can be shown,
            // ChangePage(false) keeps the index and shows the same page again.
            previousButton.Enabled = _pageIndex > 0;
            nextButton.Enabled = !onLastPage && !hasErrorInCurrentPage;
            finishButton.Enabled = onLastPage && !hasErrorInOtherPage;
        }

        /// <summary>
        /// Detect hidden pages
        /// </summary>
        /// <param name="wizPage">The wizard page.</param>
        private bool CanShowPage(IWizardPage wizPage)
        {
            // A page takes part in navigation only if the caller has not hidden it, it is not
            // empty, and the features do not hide it for the selected PLC. That PLC is null when
            // there is no NewProjectControl page.
            return !_pagesToHide.Contains(wizPage) && !wizPage.IsPageEmpty && !_features.HideWizardPage(PlcIdentification, wizPage);
        }

        /// <summary>
        /// Gets a value indicating wether or not Wizard has another nonempty page
        /// over the current page in navigation stack
        /// </summary>
        private bool HasNextPage()
        {
            for (int idx = _pageIndex + 1; idx < PagesContainer.Controls.Count; ++idx)
            {
                var wizPage = (IWizardPage)PagesContainer.Controls[idx];

                if (CanShowPage(wizPage))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Boolean to detect last page or forceLastPage boolean
        /// </summary>
        private bool OnLastPage
        {
            get
            {
                // Trailing hidden or empty pages count as past the end, so Next turns off and
                // Finish can turn on before the last index. ForceLastPage has the same effect on
                // any page.
                return _forceLastPage || _pageIndex == PagesContainer.Controls.Count - 1 || !this.HasNextPage();
            }
        }

        #region ButtonEvents

        private void OnPreviousButtonClick(object sender, EventArgs e)
        {
            if (this.PageChanging != null)
            {
                // Handlers get the adjacent index, not the one ChangePage lands on after skipping.
                // From page 2 with page 1 hidden, they see 1 while page 0 is shown.
                var args = new PageChangingEventArgs(_pageIndex - 1);
                this.PageChanging(this, args);
                // Cancelling returns before the index or visibility changes.
                if (args.Cancel)
                {
                    return;
                }
            }

            this.ChangePage(false);
        }

        private void OnNextButtonClick(object sender, EventArgs e)
        {
            if (this.PageChanging != null)
            {
                var args = new PageChangingEventArgs(_pageIndex + 1);
                this.PageChanging(this, args);
                if (args.Cancel)
                {
                    return;
                }
            }

            this.ChangePage(true);
        }

        /// <summary>
        /// finishButton has DialogResult.OK, so in a modal form the form closes after this event.
        /// cancelButton does the same with Cancel.
        /// </summary>
        private void OnFinishButtonClick(object sender, EventArgs e)
        {
            if (this.OnFinish != null)
            {
                this.OnFinish(this, EventArgs.Empty);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (this.OnCancel != null)
            {
                this.OnCancel(this, EventArgs.Empty);
            }
        }
        #endregion ButtonEvents

        private void WizardControl_Load(object sender, EventArgs e)
        {
            // This only fills empty Accept and Cancel slots, so Enter triggers Finish and Escape
            // triggers Cancel unless the parent form chose other buttons.
            if (this.ParentForm != null)
            {
                if (this.ParentForm.CancelButton == null)
                {
                    this.ParentForm.CancelButton = cancelButton;
                }

                if (this.ParentForm.AcceptButton == null)
                {
                    this.ParentForm.AcceptButton = finishButton;
                }
            }

            // Skipped in the designer so that all pages stay visible and editable there.
            if (!this.DesignMode)
            {
                AutoSize = true;
                panelContainer.AutoSize = true;
                panelContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                if (panelContainer.Controls.Count > 0)
                {
                    SuspendLayout();

                    var maxPanelWidth = 0;
                    var maxPanelHeight = 0;

                    foreach (Control control in panelContainer.Controls)
                    {
                        // Every page starts hidden with IsHiddenPage set, and ChangePage clears
                        // both for the page it shows.
                        control.Visible = false;
                        control.Dock = DockStyle.Fill;
                        control.AutoSize = true;

                        var wizard = control as IWizardPage;

                        if (wizard != null)
                        {
                            wizard.IsHiddenPage = true;
                        }

                        // The container is pinned to the largest width and the largest height over
                        // all pages, so its size stays the same between pages. Pages of 400x300
                        // and 350x420 give 400x420.
                        maxPanelWidth = Math.Max(maxPanelWidth, control.Width);
                        maxPanelHeight = Math.Max(maxPanelHeight, control.Height);
                    }

                    var maxSize = new System.Drawing.Size(maxPanelWidth, maxPanelHeight);
                    panelContainer.MinimumSize = maxSize;
                    panelContainer.MaximumSize = maxSize;

                    ResumeLayout();

                    // Page 0 is shown without the CanShowPage test.
                    _pageIndex = 0;
                    this.ChangePage();
                }

                this.UpdatePrevNextButtons();
            }
        }

        private void ChangePage(bool isNext)
        {
            var increment = isNext ? 1 : -1;
            var incPageIndex = _pageIndex + increment;

            // Steps in one direction until a showable page is found. If none is found, _pageIndex
            // stays as it was.
            while ((incPageIndex >= 0) && (incPageIndex < PagesContainer.Controls.Count))
            {
                var wizPage = (IWizardPage)PagesContainer.Controls[incPageIndex];

                if (this.CanShowPage(wizPage))
                {
                    // Only when moving back does the page being left get IsHiddenPage cleared.
                    if (incPageIndex < _pageIndex)
                    {
                        var prevPage = PagesContainer.Controls[_pageIndex] as IWizardPage;
                        prevPage.IsHiddenPage = false;
                    }
                    _pageIndex = incPageIndex;
                    break;
                }
                else
                {
                    incPageIndex += increment;
                }
            }

            // Runs even when the index did not move, so visibility, buttons and PageChanged are
            // refreshed on every click.
            this.ChangePage();
        }

        private void ChangePage()
        {
            // The Detail button appears only on a ProfileConfigurationControl page, and only when
            // the device helper accepts the selected PLC.
            var controlPage = (PagesContainer.Controls[_pageIndex] as ProfileConfigurationControl);

            if (controlPage != null && Devices.CoDeSysDeviceHelper.IsNextoPlcDevice(PlcIdentification))
            {
                this.DetailButton.Visible = true;
            }
            else
            {
                this.DetailButton.Visible = false;
            }

            // Visibility and button states change while layout is suspended. PageChanged is raised
            // after layout resumes and carries the final index.
            this.SuspendLayout();
            for (var i = 0; i < PagesContainer.Controls.Count; ++i)
            {
                PagesContainer.Controls[i].Visible = (i == _pageIndex);
            }

            var pageContainer = panelContainer.Controls[_pageIndex] as IWizardPage;
            pageContainer.IsHiddenPage = false;

            this.UpdatePrevNextButtons();
            this.ResumeLayout();

            if (this.PageChanged != null)
            {
                this.PageChanged(this, new PageChangedEventArgs(this._pageIndex));
            }
        }

        private class DesignModeHelper : ParentControlDesigner
        {
            /// <summary>
            /// Called to initialize the designer with the specified component.
            /// </summary>
            public override void Initialize(System.ComponentModel.IComponent component)
            {
                base.Initialize(component);
                var ctrl = this.Control as WizardControl;
                if (ctrl != null)
                {
                    // Lets pages be dropped into and arranged inside PagesContainer in the
                    // designer.
                    this.EnableDesignMode(ctrl.PagesContainer, "PagesContainer");
                }
            }
        }

        /// <summary>
        /// Gets the PLC identification of the selected device
        /// </summary>
        /// <value>The PLC identification of the selected device or null if not found.</value>
        private _3S.ElreVia.Core.Device.IDeviceIdentification PlcIdentification
        {
            get
            {
                // The first NewProjectControl page holds the selected plc identification.
                var newProjectControlPage = PagesContainer.Controls.OfType<NewProjectControl>().FirstOrDefault();
                return newProjectControlPage == null ? null : newProjectControlPage.PlcIdentification;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "TODO: Fix and remove this when possible.")]
        private void Button1_Click(object sender, EventArgs e)
        {
            var pageForm = this.PagesContainer.Controls[this._pageIndex] as ProfileConfigurationControl;
            // The message is the localized profile name, a blank line, then the details text.
            var displayMsg = CodeBase.Customization.Oem.Profiles.GetLocalizedProfileName(pageForm.Profile) + ":\n\n";
            // The resource key is built from the profile, so profile Basic gives
            // WizardControl_BasicProfileDetails. Its {0} placeholder receives the OEM
            // customization name.
            var line = Evsatro.Resources.Strings.ResourceManager.GetString(string.Format(System.Globalization.CultureInfo.InvariantCulture, "WizardControl_{0}ProfileDetails", pageForm.Profile));

            line = string.Format(System.Globalization.CultureInfo.InvariantCulture, line, Utilities.ProductOEMCustomization.Name);

            displayMsg += line;

            AP.Deps.Engine.MessageService.Information(displayMsg);
        }
    }
}
