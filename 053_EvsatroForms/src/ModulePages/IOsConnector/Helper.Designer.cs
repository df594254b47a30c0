namespace Evsatro.Forms.ModulePages.IOsConnector
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using CodeBaseUI.Loader;

    /// <summary>
    /// Provides helper functions to control creation.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Function for build the table with the PLC addresses for channel inputs and outputs.
        /// </summary>
        /// <param name="channelsCount">The number of channels.</param>
        /// <param name="loader">The loader.</param>
        /// <param name="tableLayout">The table layout.</param>
        /// <param name="propertiesNamesFormats">The properties names formats.</param>
        public static void BuildTable(int channelsCount, FormParameterLoader loader, TableLayoutPanel tableLayout, params string[] propertiesNamesFormats)
        {
            BuildTable(channelsCount, loader, tableLayout, null, propertiesNamesFormats);
        }

        /// <summary>
        /// Function for build the table with the PLC addresses for channel inputs and outputs.
        /// </summary>
        /// <param name="channelsCount">The number of channels.</param>
        /// <param name="loader">The loader.</param>
        /// <param name="tableLayout">The table layout.</param>
        /// <param name="posBuild">The actions to execute in the end of build.</param>
        /// <param name="propertiesNamesFormats">The properties names formats.</param>
        public static void BuildTable(int channelsCount, FormParameterLoader loader, TableLayoutPanel tableLayout, Action<IList<Control>> posBuild, params string[] propertiesNamesFormats)
        {
            Func<int, int, string> getPropertyName = (colIndex, rowIndex) => string.Format(CultureInfo.InvariantCulture, propertiesNamesFormats[colIndex], rowIndex);

            ChannelsTableBuilder tableBuilder = new ChannelsTableBuilder();
            foreach (int i in Enumerable.Range(0, propertiesNamesFormats.Length))
            {
                var description = loader.Adapter.GetPropertyDescription(loader.DeviceBindingType, getPropertyName(i, 0));
                if (description.VisibleName != null)
                {
                    tableBuilder.AddColumn(description.VisibleName, typeof(ComboBox));
                }
            }

            foreach (int i in Enumerable.Range(0, channelsCount))
            {
                var description = loader.Adapter.GetPropertyDescription(loader.DeviceBindingType, getPropertyName(0, i));
                string channelTitle = description.SectionName ?? string.Format("# {0:D2}", i);
                tableBuilder.AddRow(channelTitle);
            }

            tableBuilder.Build(loader, tableLayout, (c, r) => getPropertyName(c, r), posBuild);

            ConsistentTableLayout(tableLayout);
        }

        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:CommasMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        private static void ConsistentTableLayout(TableLayoutPanel tableLayout)
        {
            bool columnHide = false;
            for (int columnIndex = 1; columnIndex < tableLayout.ColumnCount; columnIndex++)
            {
                for (int rowIndex = 1; rowIndex < tableLayout.RowCount; rowIndex++)
                {
                    if (tableLayout.GetControlFromPosition(columnIndex, rowIndex) == null && !columnHide)
                    {
                        columnHide = true;
                        break;
                    }
                }

                if (columnHide)
                {
                    tableLayout.GetControlFromPosition(columnIndex, 0).Hide();
                    columnHide = false;
                }
            }
        }
    }
}
