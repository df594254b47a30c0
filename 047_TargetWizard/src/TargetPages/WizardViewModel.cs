/*
 * Drives the wizard by owning the ordered list of pages, tracking which one is shown and
 * assembling the final XML configuration. The select-target page is created first and is placed
 * back at index 0 on each rebuild. Whenever its selection changes, every later page is dropped and
 * rebuilt for the new target model from the providers and the page factory. Validation errors
 * stored per page id in the page service are joined into ErrorText, which disables Finish. Finish
 * and Save XML both let each page write into one Wizard root element and keep the result in
 * WizardConfiguration for callers to read.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using Encoding = System.Text.Encoding;
using System.Windows.Input;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetPages.Interfaces;
using TargetWizard.TargetPages.SelectTargetPage;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;
using TargetWizard.TargetPages.PageService;
using System.Collections.Generic;
using System.Windows.Controls;
using TargetWizard.TargetModels;
using UserInterface.Components.VariableCustomSortedListView.SortObjects;
using OEMSettings;
using System.Xml.Linq;
using Microsoft.Win32;
using System.IO;

namespace TargetWizard.TargetPages;

public class WizardViewModel : INotifyPropertyChanged
{
    private readonly IWizardPageService wizardPageService;
    private readonly IWizardPagesFactory wizardPagesFactory;
    private readonly IEnumerable<IWizardPagesProvider> wizardPagesProviders;
    private readonly ITargetWizardXmlUpdater xmlUpdater;
    private readonly IOEMSettingsManager oemSettingsManager;

    private int selectedPageIndex;
    private XDocument? wizardConfiguration;
    private Control? currentPageInformationControl;

    public WizardViewModel() : this(new WizardPageService(), new WizardPagesFactory(), AP.Deps.TryCreateWizardPagesProviders(), AP.Deps.TargetWizardXmlUpdater, AP.Deps.OEMSettingsManager)
    {
    }

    public ObservableCollection<IWizardPage> WizardPages { get; private set; } = new();

    public WizardViewModel(IWizardPageService wizardPageService, IWizardPagesFactory wizardPagesFactory, IEnumerable<IWizardPagesProvider> wizardPagesProviders, ITargetWizardXmlUpdater xmlUpdater, IOEMSettingsManager oemSettingsManager)
    {
        Guard.IsNotNull(wizardPageService, nameof(wizardPageService));
        Guard.IsNotNull(wizardPagesFactory, nameof(wizardPagesFactory));
        Guard.IsNotNull(wizardPagesProviders, nameof(wizardPagesProviders));
        Guard.IsNotNull(xmlUpdater, nameof(xmlUpdater));
        Guard.IsNotNull(oemSettingsManager, nameof(oemSettingsManager));

        this.wizardPageService = wizardPageService;
        this.wizardPageService.Errors.Changed += OnWizardPageServiceErrorsChanged;
        this.wizardPagesFactory = wizardPagesFactory;
        this.wizardPagesProviders = wizardPagesProviders;
        this.xmlUpdater = xmlUpdater;
        this.oemSettingsManager = oemSettingsManager;

        // The factory's page must also implement ISelectTargetViewModel, because the wizard
        // listens to its selection event to rebuild the remaining pages.
        var selectTargetPage = this.wizardPagesFactory.CreateSelectTargetPage();
        WizardPages.Add(selectTargetPage);
        SelectTargetViewModel = selectTargetPage as ISelectTargetViewModel;
        SelectTargetViewModel.TargetSelectedChanged += SelectedTarget_SelectionChanged;
        SetCommands();

        // The index is still 0 here, so the panel shows the select-target page's information
        // control.
        UpdateCurrentPageInformation();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public XDocument? WizardConfiguration
    {
        get
        {
            // Before Finish or Save XML has run, callers get an empty document created on first
            // read.
            wizardConfiguration ??= new XDocument();
            return wizardConfiguration;
        }
    }

    public ICommand NextClickCommand { get; private set; }

    public ICommand PreviousClickCommand { get; private set; }

    public ICommand FinishClickCommand { get; private set; }

    public ICommand SaveXmlClickCommand { get; private set; }

    public int SelectedPageIndex
    {
        get => selectedPageIndex;
        set
        {
            if (selectedPageIndex == value)
            {
                return;
            }

            // Out-of-range values are ignored. With three pages, Next on index 2 asks for 3 and
            // nothing happens, and Previous on index 0 asks for -1.
            if (value < 0 || value >= WizardPages.Count)
            {
                return;
            }

            ChangePage(value);
        }
    }

    public Control? CurrentPageInformationControl
    {
        get => currentPageInformationControl;
        private set
        {
            currentPageInformationControl = value;
            OnPropertyChanged(nameof(CurrentPageInformationControl));
        }
    }

    public ISelectTargetViewModel? SelectTargetViewModel { get; }

    public int PageCount => WizardPages.Count;

    public bool IsNotInFirstPage => SelectedPageIndex > 0;

    public bool IsNotInLastPage => SelectedPageIndex < PageCount - 1;

    /// <summary>
    /// Both navigation buttons also need a selected target; UpdateWizardPages adds later pages only
    /// when a target model is present.
    /// </summary>
    public bool IsNextButtonEnabled => IsNotInLastPage && IsSelected;

    public bool IsPreviousButtonEnabled => IsNotInFirstPage && IsSelected;

    public bool IsFinishButtonEnabled => !HasAnyPageError && IsSelected;

    public ITargetEntry? SelectedTarget => SelectTargetViewModel?.SelectedTarget;

    public bool IsSelected => SelectedTarget != null;

    public string ErrorText { get; private set; }

    public ImageSource ErrorIcon => SystemIconsExtensions.MessagesIcons[MessageBoxImage.Error];

    public bool HasAnyPageError => !string.IsNullOrWhiteSpace(ErrorText);

    /// <summary>
    /// Read from the OEM settings on every access, not cached.
    /// </summary>
    public bool ShowSaveXmlButton => oemSettingsManager.GetDefaultValue<bool>("TargetWizard/ShowSaveXmlButton");

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnWizardPageServiceErrorsChanged(object? sender, EventArgs e)
    {
        // Produces one line per stored error, in page order, formatted as the page name, a colon
        // and the error. Pages with no errors add nothing, so an empty result means no error.
        ErrorText = string.Join(Environment.NewLine,
            from page in WizardPages
            from error in wizardPageService.Errors.Retrieve(page.Id)
            select page.Name + ": " + error
        );

        NotifyPageErrorsChanged();
    }

    private void NotifyPageErrorsChanged()
    {
        OnPropertyChanged(nameof(ErrorText));
        OnPropertyChanged(nameof(HasAnyPageError));
        OnPropertyChanged(nameof(IsFinishButtonEnabled));
    }

    private void ChangePage(int newIndex)
    {
        // Sets the field directly because the setter has already checked equality and range, then
        // notifies the bindings that depend on the index.
        selectedPageIndex = newIndex;

        OnPropertyChanged(nameof(SelectedPageIndex));
        OnPropertyChanged(nameof(IsNextButtonEnabled));
        OnPropertyChanged(nameof(IsPreviousButtonEnabled));

        UpdateCurrentPageInformation();
    }

    private void UpdateCurrentPageInformation()
    {
        var page = WizardPages[SelectedPageIndex];
        CurrentPageInformationControl = page.Information;
    }

    private void ClearErrors()
    {
        // Stores an empty list for each current page id so earlier errors are not shown again when
        // ErrorText is rebuilt.
        foreach (var page in WizardPages)
            wizardPageService.Errors.Store(page.Id, Enumerable.Empty<string>());

        ErrorText = string.Empty;
        NotifyPageErrorsChanged();
    }

    private void SetCommands()
    {
        NextClickCommand = new RelayCommand<object>(Next_Click);
        PreviousClickCommand = new RelayCommand<object>(Previous_Click);
        FinishClickCommand = new RelayCommand<object>(Finish_Click);
        SaveXmlClickCommand = new RelayCommand<object>(SaveXml_Click);
    }

    private void SelectedTarget_SelectionChanged(object? sender, EventArgs e)
    {
        // Errors are cleared while the old pages are still in the list, because the loop in
        // ClearErrors only reaches the ids of pages currently present.
        ClearErrors();
        UpdateWizardPages();
        UpdateCurrentPageInformation();
        OnPropertyChanged(nameof(SelectedTarget));
        OnPropertyChanged(nameof(IsSelected));
        OnPropertyChanged(nameof(IsPreviousButtonEnabled));
        OnPropertyChanged(nameof(IsNextButtonEnabled));
        OnPropertyChanged(nameof(IsFinishButtonEnabled));
        OnPropertyChanged(nameof(ErrorText));
    }

    private void UpdateWizardPages()
    {
        // Keeps only the first page. The check after it puts the select-target page back at index
        // 0 when it is not already there, comparing by reference.
        while (WizardPages.Count > 1)
        {
            WizardPages.RemoveAt(1);
        }

        // Ensure select target page is first
        if (WizardPages.Count == 0 || WizardPages[0] != SelectTargetViewModel)
        {
            WizardPages.Insert(0, (IWizardPage)SelectTargetViewModel);
        }

        var targetModel = SelectedTarget?.Model;

        // With no target, only the first page remains. Otherwise the order is provider pages in
        // provider order, then an optional fieldbus page, then the programs page last; two
        // providers giving one page each plus a fieldbus page yield five pages.
        if (targetModel != null)
        {
            var pages = wizardPagesProviders.SelectMany(provider => provider.GetPages(targetModel, wizardPageService));
            foreach (var page in pages)
            {
                WizardPages.Add(page);
            }

            if (wizardPagesFactory.TryCreateFieldbusPage(targetModel, out var fieldbusPage))
            {
                WizardPages.Add(fieldbusPage);
            }

            var programPage = wizardPagesFactory.CreateProgramsPage(targetModel);
            WizardPages.Add(programPage);
        }

        OnPropertyChanged(nameof(PageCount));
        NotifyPageErrorsChanged();
    }

    private XDocument BuildWizardConfigurationDocument()
    {
        // Every page writes into the same Wizard root in list order, and the XML updater runs only
        // after all pages have written.
        var wizardDoc = new XDocument(new XElement("Wizard"));
        var wizardXml = wizardDoc.Root!;

        foreach (var page in WizardPages)
        {
            page.UpdateXML(wizardXml);
        }

        if (SelectedTarget?.Model is { } targetModel)
        {
            xmlUpdater.UpdateXML(targetModel, wizardXml);
        }

        return wizardDoc;
    }

    private void Finish_Click(object? param)
    {
        // Only stores the document; reading it is left to whoever uses WizardConfiguration.
        wizardConfiguration = BuildWizardConfigurationDocument();
    }

    private void Previous_Click(object? param)
    {
        SelectedPageIndex--;
    }

    private void Next_Click(object? param)
    {
        SelectedPageIndex++;
    }

    private void SaveXml_Click(object? param)
    {
        // The document is kept in WizardConfiguration even if the dialog is then cancelled.
        var wizardDoc = BuildWizardConfigurationDocument();
        wizardConfiguration = wizardDoc;
        var saveFileDialog = new SaveFileDialog
        {
            FileName = "wizard-config.xml",
            DefaultExt = ".xml",
            Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*"
        };

        if (saveFileDialog.ShowDialog() == true)
        {
            // The file is written only when the dialog returns true, and Encoding.UTF8 makes
            // File.WriteAllText emit a byte-order mark.
            File.WriteAllText(saveFileDialog.FileName, wizardDoc.ToString(), Encoding.UTF8);
        }
    }
}
