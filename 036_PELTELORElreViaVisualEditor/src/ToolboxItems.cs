using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.ToolBox;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the visual editor's toolbox, element list and drag and drop): the toolbox items an
    /// editor offers, and the item the toolbox view has selected or the user dragged in.
    /// </summary>
    internal class ToolboxItems : IEnumerable
    {
        private readonly List<IToolBoxItem> _items;

        internal ToolboxItems(IEnumerable<IToolBoxItem> items)
        {
            _items = new List<IToolBoxItem>(items);
        }

        public IToolBoxItem[] Items
        {
            get { return _items.ToArray(); }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>The item of these the data object carries (an item dragged from the toolbox view), or null.</summary>
        public IToolBoxItem ItemFromDataObject(IDataObject dataObject)
        {
            foreach (string stFormat in dataObject.GetFormats())
            {
                IToolBoxItem item = dataObject.GetData(stFormat) as IToolBoxItem;
                if (item != null && _items.Contains(item))
                    return item;
            }
            return null;
        }

        /// <summary>The element item the toolbox view has selected, where it is one of these; else null (the pointer).</summary>
        public VisualElemToolBoxItem SelectedItem(IToolBoxView toolBoxView)
        {
            if (toolBoxView == null)
                return null;
            VisualElemToolBoxItem item = toolBoxView.SelectedItem as VisualElemToolBoxItem;
            return item != null && _items.Contains(item) ? item : null;
        }

        /// <summary>Once the item has been drawn, the toolbox view goes back to the pointer.</summary>
        public void SelectPointerTool(IToolBoxView toolBoxView, IToolBoxItem currentItem)
        {
            if (toolBoxView != null && toolBoxView.SelectedItem == currentItem)
                toolBoxView.SelectPointer();
        }
    }
}
