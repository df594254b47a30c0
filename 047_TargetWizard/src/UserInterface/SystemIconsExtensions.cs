using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UserInterface.Components.VariableCustomSortedListView.SortObjects
{
    /// <summary>
    /// The system's message icons as WPF images.
    /// </summary>
    public static class SystemIconsExtensions
    {
        public static IDictionary<MessageBoxImage, ImageSource> MessagesIcons { get; } = new Dictionary<MessageBoxImage, ImageSource>
        {
            { MessageBoxImage.Error, ToImageSource(SystemIcons.Error) },
            { MessageBoxImage.Warning, ToImageSource(SystemIcons.Warning) },
            { MessageBoxImage.Information, ToImageSource(SystemIcons.Information) },
            { MessageBoxImage.Question, ToImageSource(SystemIcons.Question) },
        };

        private static ImageSource ToImageSource(Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
