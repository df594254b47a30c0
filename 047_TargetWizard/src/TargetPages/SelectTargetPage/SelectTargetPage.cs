using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace TargetWizard.TargetPages.SelectTargetPage
{
    /// <summary>
    /// The select-target view, in its plainest form: the search box, the targets grouped by
    /// family, and the option to create a folder for the project.
    /// </summary>
    public class SelectTargetPage : UserControl
    {
        public SelectTargetPage()
        {
            var search = new TextBox();
            search.SetBinding(TextBox.TextProperty, new Binding(nameof(SelectTargetViewModel.SearchText)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            search.PreviewKeyDown += (sender, e) => (DataContext as SelectTargetViewModel)?.DownArrowKeyClick.Execute(e);

            TargetFamilyListView = new TreeView();
            TargetFamilyListView.SetBinding(ItemsControl.ItemsSourceProperty, nameof(SelectTargetViewModel.FilteredFamilies));
            TargetFamilyListView.ItemTemplate = new HierarchicalDataTemplate
            {
                ItemsSource = new Binding(nameof(TargetFamily.FilteredTargets)),
                VisualTree = CreateText(nameof(TargetFamily.Name)),
                ItemTemplate = new DataTemplate { VisualTree = CreateText(nameof(TargetEntries.ITargetEntry.Name)) },
            };
            TargetFamilyListView.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler((sender, e) => (DataContext as SelectTargetViewModel)?.SelectedTargetChangedCommand.Execute(e)));

            var createDirectory = new CheckBox { Content = "Create a folder for the project" };
            createDirectory.SetBinding(ToggleButton.IsCheckedProperty, nameof(SelectTargetViewModel.IsToCreateDirectory));

            var root = new DockPanel();
            DockPanel.SetDock(search, Dock.Top);
            DockPanel.SetDock(createDirectory, Dock.Bottom);
            root.Children.Add(search);
            root.Children.Add(createDirectory);
            root.Children.Add(TargetFamilyListView);
            Content = root;
        }

        public TreeView TargetFamilyListView { get; }

        private static FrameworkElementFactory CreateText(string path)
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(path));
            return text;
        }
    }
}
