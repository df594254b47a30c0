/*
 * Code-behind for the fieldbus page view. Its handlers scroll a list view by a fixed amount per
 * mouse-wheel notch. They also stop list items from scrolling the list when an item asks to be
 * brought into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TargetWizard.TargetPages.FieldbusWizardPage
{
    public partial class FieldbusView : UserControl
    {
        /// <summary>
        /// One notch of a standard mouse wheel reports a Delta of 120.
        /// </summary>
        private const double DeltaValue = 120d;
        private const double ScrollLines = 3d;
        private const double LineHeight = 16d;

        public FieldbusView()
        {
            InitializeComponent();
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // If an earlier handler already took the event, the list keeps whatever it did.
            if (e.Handled)
            {
                return;
            }

            var listView = sender as ListView;
            if (listView == null)
            {
                return;
            }

            var scrollViewer = GetScrollViewer(listView);
            if (scrollViewer == null)
            {
                return;
            }

            // Example: one notch down gives Delta -120, so offset = (120 / 120) * 3 * 16 = 48
            // units down; one notch up gives -48.
            var offset = (-e.Delta / DeltaValue) * ScrollLines * LineHeight;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + offset);
            // Marking the preview event handled stops the list's own scrolling, so each notch
            // moves the list once.
            e.Handled = true;
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first ScrollViewer found,
        /// including the root itself, or null if there is none.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject rootObject)
        {
            if (rootObject == null)
            {
                return null;
            }

            if (rootObject is ScrollViewer viewer)
            {
                return viewer;
            }

            var count = VisualTreeHelper.GetChildrenCount(rootObject);
            for (var index = 0; index < count; index++)
            {
                var scrollViewer = GetScrollViewer(VisualTreeHelper.GetChild(rootObject, index));
                if (scrollViewer != null)
                {
                    return scrollViewer;
                }
            }

            return null;
        }
        
        private void ListViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Handling the request stops the ScrollViewer from jumping to an item when that item
            // is focused or selected.
            e.Handled = true;
        }
    }
}
