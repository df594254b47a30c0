/*
 * Builds a fixed-size modal dialog with one row for each element that can be attached to a trend.
 * Each row has a check box to generate the element, a list of places next to the trend and a text
 * box for its instance name. The rows are kept in a list so that GenerationInfo can, after the
 * dialog closes, turn every checked row into a generation record. Whether an element is already
 * attached is decided once in AddRow, by finding its stored instance name in the element list.
 * That decision fixes the row's starting state and whether the element is later inserted or
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>
    /// Written from its callers: the trend wizard's dialog in its plainest form. For each element
    /// that can be attached to the trend (date range selector, time selector, legend) the user
    /// chooses whether it is generated, where it stands and its instance name; an element already
    /// attached to the trend starts chosen under its name and is replaced, others are inserted new.
    /// OK gives the choices as the GenerationInfo.
    /// </summary>
    internal class TrendWizardView : Form
    {
        /// <summary>
        /// The date range selector can only stand above or below the trend; its row offers just
        /// these two places and starts on Above.
        /// </summary>
        private static readonly AttachedElementLocation[] s_dateRangeLocations = { AttachedElementLocation.Above, AttachedElementLocation.Below };
        /// <summary>
        /// The time selector and the legend offer these six places and start on Left.
        /// </summary>
        private static readonly AttachedElementLocation[] s_sideLocations =
        {
            AttachedElementLocation.Left, AttachedElementLocation.Right,
            AttachedElementLocation.AboveLeftAligned, AttachedElementLocation.AboveRightAligned,
            AttachedElementLocation.BelowLeftAligned, AttachedElementLocation.BelowRightAligned,
        };

        /// <summary>
        /// Rows in the order AddRow was called, which is also the order of the generated records.
        /// </summary>
        private readonly List<Row> _rows = new List<Row>();

        internal TrendWizardView(TrendControlElements tces, int iTrendIndex, IVisualElemList visualElems, IVisualElemCreatorFactory visualElemCreatorFactory, Rectangle trendPosition)
        {
            Text = Strings.TrendWizard_Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Three columns: each row adds its check box, location list and name box in turn, so
            // they fill one table row; the button panel later spans all three.
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            AddRow(table, visualElems, TrendControlElement.DateRangeSelector, "VisuFbElemDateRangeSelector", tces.m_stDateRangeSelectorInstanceName, s_dateRangeLocations);
            AddRow(table, visualElems, TrendControlElement.TimeSelector, "VisuFbElemTimeSelector", tces.m_stTimeSelectorInstanceName, s_sideLocations);
            AddRow(table, visualElems, TrendControlElement.LegendDisplayer, "VisuFbElemLegendDisplayer", tces.m_stLegendDisplayerInstanceName, s_sideLocations);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            // Right-to-left flow puts Cancel, added first, to the right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 3);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The elements chosen to be generated.</summary>
        internal ICollection<TrendControlElementGenerationInfo> GenerationInfo
        {
            get
            {
                List<TrendControlElementGenerationInfo> infos = new List<TrendControlElementGenerationInfo>();
                foreach (Row row in _rows)
                {
                    // An unchecked row produces nothing, so an attached element the user unchecks
                    // is left out of the result.
                    if (!row.Generate.Checked)
                        continue;
                    // m_bInsert is true only for an element not yet attached; an attached element
                    // is generated in place of the existing one under the same read-only name.
                    infos.Add(new TrendControlElementGenerationInfo
                    {
                        m_ControlElement = row.ControlElement,
                        m_location = (AttachedElementLocation)row.Location.SelectedItem,
                        m_bInsert = !row.bAttached,
                        m_visuElement = new TrendControlVisuElement(row.IECTypeName),
                        m_stInstanceName = row.InstanceName.Text,
                    });
                }
                return infos;
            }
        }

        private void AddRow(TableLayoutPanel table, IVisualElemList visualElems, TrendControlElement controlElement, string stIECTypeName, string stAttachedInstanceName, AttachedElementLocation[] locations)
        {
            int iIndex;
            // The found index is not needed here, only whether an element with the stored instance
            // name exists.
            bool bAttached = TrendWizardController.FindVisualElem(visualElems, stAttachedInstanceName, out iIndex) != null;
            // An attached element starts checked, keeps its existing name and has a read-only name
            // box. Otherwise the row starts unchecked and proposes the element's ToString text
            // followed by the first free number.
            Row row = new Row
            {
                ControlElement = controlElement,
                IECTypeName = stIECTypeName,
                bAttached = bAttached,
                Generate = new CheckBox { Text = controlElement.ToString(), Checked = bAttached, AutoSize = true },
                Location = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList },
                InstanceName = new TextBox { Text = bAttached ? stAttachedInstanceName : UniqueInstanceName(visualElems, controlElement.ToString()), ReadOnly = bAttached, Width = 160 },
            };
            foreach (AttachedElementLocation location in locations)
                row.Location.Items.Add(location);
            row.Location.SelectedIndex = 0;
            _rows.Add(row);
            table.Controls.Add(row.Generate);
            table.Controls.Add(row.Location);
            table.Controls.Add(row.InstanceName);
        }

        /// <summary>The base name with the first number that no element of the list has as its instance name.</summary>
        private static string UniqueInstanceName(IVisualElemList visualElems, string stBase)
        {
            int iIndex;
            // Counts up from 1: with base X and elements X1 and X2 present, the loop tries X1 and
            // X2 and returns X3.
            for (int n = 1; ; ++n)
            {
                string stName = stBase + n;
                if (TrendWizardController.FindVisualElem(visualElems, stName, out iIndex) == null)
                    return stName;
            }
        }

        /// <summary>
        /// One row's controls plus what GenerationInfo needs from it; bAttached is fixed when the
        /// row is made.
        /// </summary>
        private sealed class Row
        {
            internal TrendControlElement ControlElement;
            internal string IECTypeName;
            internal bool bAttached;
            internal CheckBox Generate;
            internal ComboBox Location;
            internal TextBox InstanceName;
        }
    }
}
