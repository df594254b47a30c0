/*
 * Backs the first wizard page, where the user picks a device target from entries grouped into
 * families by category. Entries come from a factory once, at construction. Families holds every
 * group, and FilteredFamilies is the list the page shows; Filter rebuilds it whenever SearchText
 * changes. Selection arrives through commands bound to the tree view and the search box, and every
 * assignment to SelectedTarget raises TargetSelectedChanged, which the info panel view model and
 * the wizard listen to. The chosen device's identification is later written into the wizard XML
 * through UpdateXML.
 */
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using TargetWizard.Options;
using TargetWizard.Properties;
using TargetWizard.TargetPages.Interfaces;
using TargetWizard.TargetPages.SelectTargetPage.Factories;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;
// using UtilityBase.UI; -- nothing of it is used here and no part holds it.
using Utility.Xml;

namespace TargetWizard.TargetPages.SelectTargetPage;

public class SelectTargetViewModel :
    ISelectTargetViewModel,
    IWizardPage
{
    private readonly ITargetWizardOptions options;

    public SelectTargetViewModel()
        : this(AP.Deps.TargetWizardEntriesFactory, AP.Deps.TargetWizardOptions)
    {
    }

    public ObservableCollection<TargetFamily> Families { get; } = new();

    public ObservableCollection<TargetFamily> FilteredFamilies { get; } = new();

    public SelectTargetViewModel(ITargetWizardEntriesFactory targetWizardEntriesFactory, ITargetWizardOptions options)
    {
        Guard.IsNotNull(targetWizardEntriesFactory, nameof(targetWizardEntriesFactory));
        Guard.IsNotNull(options, nameof(options));

        this.options = options;

        // Families must be filled before ResetFilter copies them into FilteredFamilies. The info
        // view model is created last, so it subscribes once the rest of the page is set up.
        var entries = targetWizardEntriesFactory.Create();
        SetCommands();
        SetTargetFamilies(entries);
        ResetFilter();

        // Writes the field, not the property, so loading the stored option does not write it
        // straight back to the options.
        isToCreateDirectory = this.options.CreateDirectoryForProject;

        informationViewModel = new SelectTargetPageInfoViewModel(this);
    }

    private string searchText = string.Empty;
    public string SearchText
    {
        get => searchText;
        set
        {
            searchText = value;
            Filter(searchText);
        }
    }

    public event EventHandler TargetSelectedChanged;

    public ICommand SelectedTargetChangedCommand { get; private set; }
        
    public ICommand DownArrowKeyClick { get; private set; }

    private ITargetEntry selectedTarget;
    public ITargetEntry SelectedTarget
    {
        get => selectedTarget;
        set
        {
            // There is no equality check, so assigning the same entry again still raises the event
            // and listeners refresh each time.
            selectedTarget = value;
            TargetSelectedChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public string Id => Name;

    public string Name => Resources.Wizard_Controller;

    private Control? control;
    public Control Control
    {
        get
        {
            if (control is null)
            {
                control = new SelectTargetPage
                {
                    DataContext = this
                };
            }

            return control;
        }
    }

    private Control? informationControl;

    private SelectTargetPageInfoViewModel informationViewModel;

    public Control Information
    {
        get
        {
            if (informationControl == null)
            {
                informationControl = new SelectTargetPageInfo
                {
                    DataContext = informationViewModel
                };
            }

            return informationControl;
        }
    }

    private bool isToCreateDirectory;
    public bool IsToCreateDirectory
    {
        get => isToCreateDirectory;
        set
        {
            if (isToCreateDirectory == value)
                return;

            isToCreateDirectory = value;
            options.SetCreateDirectoryForProject(value);
        }
    }

    public void Filter(string filterText)
    {
        FilteredFamilies.Clear();

        if (string.IsNullOrWhiteSpace(filterText))
        {
            ResetFilter();
            return;
        }

        // This is a case-insensitive substring match on the family name or on any target name. For
        // "ab", a family "Alpha" holding a target "Tab1" is kept, and its targets are narrowed to
        // Tab1.
        foreach (var family in Families.Where(family => family.Name.ToUpperInvariant().Contains(filterText.ToUpperInvariant()) || family.Targets.Any(target => target.Name.ToUpperInvariant().Contains(filterText.ToUpperInvariant()))))
        {
            FilteredFamilies.Add(family);

            // When the family name itself matches, its full target list is shown rather than
            // narrowed.
            if (!family.Name.ToUpperInvariant().Contains(filterText.ToUpperInvariant()))
            {
                family.Filter(filterText);
            }
            else
            {
                family.ResetFilter();
            }
        }
    }

    public void ResetFilter()
    {
        // Appends without clearing, so FilteredFamilies must be empty first. Filter clears it
        // before calling here, and in the constructor it is still new.
        foreach (var family in Families)
        {
            FilteredFamilies.Add(family);
            family.ResetFilter();
        }
    }

    public void UpdateXML(XElement wizardXml)
    {
        // Requires a selected target. The identification's type, id and version go into attributes
        // of the Target element, whose Name attribute is always set to "Device".
        var targetIdentification = SelectedTarget.Model.DeviceIdentification;

        wizardXml.UpdateValuesByXPath(
           ("Target/@Name", "Device"),
           ("Target/@Type", targetIdentification.Type),
           ("Target/@Id", targetIdentification.Id),
           ("Target/@Version", targetIdentification.Version)
        );
    }

    internal void SetTargetFamilies(IEnumerable<ITargetEntry> entries)
    {
        // Creates one family per distinct Model.Category, in order of first appearance, each
        // keeping its entries in input order. The families are appended to any that are already
        // present.
        var categories = entries.GroupBy(entry => entry.Model.Category);
        foreach (var category in categories)
        {
            var family = new TargetFamily(category.Key);
            family.Targets.AddRange(category);
            Families.Add(family);
        }
    }

    private void SetCommands()
    {
        SelectedTargetChangedCommand = new RelayCommand<RoutedEventArgs>(TreeViewItem_Selected);
        DownArrowKeyClick = new RelayCommand<KeyEventArgs>(SearchBox_DownArrowClick);
    }

    private void TreeViewItem_Selected(RoutedEventArgs args)
    {
        // A selection whose source is not a tree view item, or whose item is not bound to an
        // ITargetEntry, leaves SelectedTarget unchanged.
        var treeViewItem = args.Source as TreeViewItem;
        if (treeViewItem is null)
        {
            return;
        }

        var wizardPageEntry = treeViewItem?.DataContext as ITargetEntry;
        if (wizardPageEntry is null)
        {
            return;
        }

        SelectedTarget = wizardPageEntry;
    }

    private void SearchBox_DownArrowClick(KeyEventArgs args)
    {
        // The down arrow in the search box moves focus to the page's family list, creating the
        // page through Control if needed. It then selects the first entry of the first shown
        // family's full Targets list, not its filtered list, or null when no family is shown.
        if (args.Key == System.Windows.Input.Key.Down)
        {
            ((SelectTargetPage)Control).TargetFamilyListView.Focus();
            SelectedTarget = FilteredFamilies.FirstOrDefault()?.Targets.FirstOrDefault();
        }
    }
}
