using System.Windows;
using System.Windows.Controls;

namespace TargetWizard.TargetPages.SelectTargetPage
{
    /// <summary>
    /// The selected target's picture and summary.
    /// </summary>
    public class SelectTargetPageInfo : UserControl
    {
        public SelectTargetPageInfo()
        {
            var image = new Image { MaxHeight = 200 };
            image.SetBinding(Image.SourceProperty, nameof(SelectTargetPageInfoViewModel.TargetImage));
            var text = new TextBlock { TextWrapping = TextWrapping.Wrap };
            text.SetBinding(TextBlock.TextProperty, nameof(SelectTargetPageInfoViewModel.TargetInfoText));
            var root = new StackPanel();
            root.Children.Add(image);
            root.Children.Add(text);
            Content = root;
        }
    }
}
