using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TargetWizard.TargetPages.ProgramsWizardPage
{
    /// <summary>
    /// The information of each program group.
    /// </summary>
    public class ProgramsInfoView : UserControl
    {
        public ProgramsInfoView()
        {
            var information = new FrameworkElementFactory(typeof(TextBlock));
            information.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            information.SetBinding(TextBlock.TextProperty, new Binding("ProgramGroup.Information"));
            var groups = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = information } };
            groups.SetBinding(ItemsControl.ItemsSourceProperty, nameof(ProgramsViewModel.ProgramGroups));
            Content = groups;
        }
    }
}
