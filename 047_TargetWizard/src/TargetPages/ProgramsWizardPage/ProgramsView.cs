using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels;

namespace TargetWizard.TargetPages.ProgramsWizardPage
{
    /// <summary>
    /// The programs view, in its plainest form: the default language, and each group's programs
    /// with the language chosen for each.
    /// </summary>
    public class ProgramsView : UserControl
    {
        public ProgramsView()
        {
            var defaultLanguage = new ComboBox { DisplayMemberPath = nameof(IIecLanguageModel.DisplayName) };
            defaultLanguage.SetBinding(ItemsControl.ItemsSourceProperty, nameof(ProgramsViewModel.DefaultLanguages));
            defaultLanguage.SetBinding(Selector.SelectedItemProperty, nameof(ProgramsViewModel.SelectedDefaultLanguage));

            var program = new FrameworkElementFactory(typeof(StackPanel));
            program.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Program.Name"));
            name.SetValue(WidthProperty, 200d);
            var language = new FrameworkElementFactory(typeof(ComboBox));
            language.SetValue(ItemsControl.DisplayMemberPathProperty, nameof(IIecLanguageModel.DisplayName));
            language.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(IProgramModel.AvailableLanguages)));
            language.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(IProgramModel.SelectedLanguage)));
            program.AppendChild(name);
            program.AppendChild(language);

            var group = new FrameworkElementFactory(typeof(GroupBox));
            group.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("ProgramGroup.Description"));
            var programs = new FrameworkElementFactory(typeof(ItemsControl));
            programs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(IProgramGroupModel.Programs)));
            programs.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = program });
            group.AppendChild(programs);

            var groups = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = group } };
            groups.SetBinding(ItemsControl.ItemsSourceProperty, nameof(ProgramsViewModel.ProgramGroups));

            var root = new DockPanel();
            DockPanel.SetDock(defaultLanguage, Dock.Top);
            root.Children.Add(defaultLanguage);
            root.Children.Add(new ScrollViewer { Content = groups });
            Content = root;
        }
    }
}
