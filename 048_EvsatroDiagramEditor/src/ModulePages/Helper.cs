/*
 * Builds a grid of combo boxes, one row per channel and one column per property-name format, and
 * binds them through a FormParameterLoader. The channel-0 property description of each format
 * decides whether that format gets a column. Each channel's section name labels its row.
 * ChannelsTableBuilder then places and binds the controls. Afterwards the header of any column
 * with an empty cell is hidden.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CodeBaseUI.Loader;
using DeviceBinding;

namespace Evsatro.DiagramEditor.ModulePages
{
    internal static class Helper
    {
        /// <summary>
        /// Same as the full overload, but with no post-build callback (null is passed).
        /// </summary>
        public static void BuildTable(int channelsCount, FormParameterLoader loader, TableLayoutPanel tableLayout, params string[] propertiesNamesFormats)
        {
            BuildTable(channelsCount, loader, tableLayout, null, propertiesNamesFormats);
        }

        public static void BuildTable(int channelsCount, FormParameterLoader loader, TableLayoutPanel tableLayout, Action<IList<Control>> posBuild, params string[] propertiesNamesFormats)
        {
            // Fills column c's format with the row index, e.g. a format "Ch{0}Mode" with r = 2
            // gives "Ch2Mode".
            string Prop(int c, int r) { return string.Format(CultureInfo.InvariantCulture, propertiesNamesFormats[c], r); }

            var builder = new ChannelsTableBuilder();

            foreach (var c in Enumerable.Range(0, propertiesNamesFormats.Length))
            {
                // Only the channel-0 property is checked, so a null visible name on it drops that
                // column for every channel.
                var propDescr = loader.Adapter.GetPropertyDescription(loader.DeviceBinding, Prop(c, 0));

                if (propDescr.VisibleName != null)
                {
                    builder.AddColumn(propDescr.VisibleName, typeof(ComboBox));
                }
            }

            foreach (var r in Enumerable.Range(0, channelsCount))
            {
                // The row label comes from the column-0 property; without a section name, r = 7
                // becomes "# 07".
                var sectionName = loader.Adapter.GetPropertyDescription(loader.DeviceBinding, Prop(0, r)).SectionName ?? $"# {r:D2}";

                builder.AddRow(sectionName);
            }

            builder.Build(loader, tableLayout, Prop, posBuild);
            // Must run after Build, because it inspects the controls Build placed in the grid.
            ConsistentTableLayout(tableLayout);
        }

        private static void ConsistentTableLayout(TableLayoutPanel tableLayout)
        {
            var hide = false;

            // Column 0 and row 0 hold labels and headers, so scanning starts at 1. The first empty
            // cell in a column hides that column's row-0 header and moves on to the next column.
            for (var column = 1; column < tableLayout.ColumnCount; column++)
            {
                for (var row = 1; row < tableLayout.RowCount; row++)
                {
                    if (tableLayout.GetControlFromPosition(column, row) == null && !hide)
                    {
                        hide = true;
                        break;
                    }
                }

                if (hide)
                {
                    tableLayout.GetControlFromPosition(column, 0).Hide();

                    hide = false;
                }
            }
        }
    }
}
