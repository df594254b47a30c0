/*
 * Table control listing a rack and its modules with the current each draws, plus a running total.
 * SetRack writes the title, optionally adds a row for the rack itself, adds one row per module
 * through AddDeviceCurrent, shows or hides the name and description columns and grows the
 * control's height. Each AddDeviceCurrent call appends five labels in a new mainLayout row and
 * adds the value to currentSum, which UpdateCurrentSum shows in lblTotal. Nothing is cleared
 * between calls, so rows and the total accumulate over the control's lifetime.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Products;
using Evsatro.Localization;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
    public partial class RackInformationControl : UserControl
    {
        /// <summary>
        /// Fixed pixel height of the added labels, and the per-row step AdjustHeight uses.
        /// </summary>
        const int RowHeight = 23;

        /// <summary>
        /// Sum in mA of every value passed to AddDeviceCurrent, rack row included.
        /// </summary>
        int currentSum = 0;

        public RackInformationControl()
        {
            InitializeComponent();
            this.Dock = DockStyle.Top;

            slotHeaderLabel.Text = Resources.Strings.RackInformationControl_Slot;
            deviceHeaderLabel.Text = Resources.Strings.RackInformationControl_Device;
            label3.Text = Resources.Strings.RackInformationControl_Current;
            // Before any row is added the total shows 0 with an empty sign.
            lblTotal.Text = string.Format(CultureInfo.InvariantCulture, Resources.Strings.RackInformationControl_Total, string.Empty, 0);
        }

        public void SetRack(Rack rack)
        {
            SetRack(rack, true, string.Empty, string.Empty);
        }

        public void SetRack(Rack rack, bool showNameAndDescription)
        {
            SetRack(rack, showNameAndDescription, string.Empty, string.Empty);
        }

        public void SetRack(Rack rack, bool showNameAndDescription, string profibusMasterName, string profibusSlaveDeviceId)
        {
            // Without a master name the title uses the plain rack format and the rack row is
            // always added; with one, the title includes the master name and the rack row is
            // skipped when ProfibusHelper.IsProfibusPonto accepts the slave id.
            if (string.IsNullOrWhiteSpace(profibusMasterName))
            { 
                //SEM MASTER PROFIBUS
                lblRackName.Text = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CurrentInformationPage_Rack, rack.RackNumberText);
                AddDeviceCurrent("-", rack.Name, string.Empty, rack.Description, rack.Consumption);
            }
            else 
            {
                //COM MASTER PROFIBUS
                lblRackName.Text = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CurrentInformationPage_NX5001, profibusMasterName, rack.RackNumberText);
                if (!ProfibusHelper.IsProfibusPonto(profibusSlaveDeviceId))
                    AddDeviceCurrent("-", rack.Name, string.Empty, rack.Description, rack.Consumption);
            }

            foreach (var module in rack.Modules)
            {
                // A module without a meta object, or whose object is not an IDeviceObject, yields
                // null and falls through to the general case below.
                var deviceObject = module.MetaObject?.Object as IDeviceObject;
                if (deviceObject is not null &&
                    (deviceObject.DeviceIdentification.Id.Equals(NX3003.DeviceIdentificationId)
                    || deviceObject.DeviceIdentification.Id.Equals(NX3004.DeviceIdentificationId)
                    || deviceObject.DeviceIdentification.Id.Equals(NX3005.DeviceIdentificationId)
                    || deviceObject.DeviceIdentification.Id.Equals(NX5100.DeviceIdentificationId)
                    || deviceObject.DeviceIdentification.Id.Equals(NX5101.DeviceIdentificationId)
                ))
                {
                    // For these five device ids the current comes from parameter 2231369742 on
                    // connector 1 when it exists, converted with the invariant culture; otherwise
                    // module.Consumption is used, as for every other module.
                    var parameter = ParameterHelper.GetConnectorParameter(2231369742L, (deviceObject.Connectors as _3S.ElreVia.DeviceObject.IConnectorCollection2).GetById(1)); ;
                    if (parameter is not null)
                    {
                        AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture));
                        continue;
                    }
                    else 
                    {
                        AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, module.Consumption);
                        continue;
                    }
                }

                // Caso geral
                AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, module.Consumption);
            }

            // Header labels included, every control in the name or description column follows
            // showNameAndDescription.
            int nameColumn = mainLayout.GetColumn(nameHeaderLabel);
            int descriptionColumn = mainLayout.GetColumn(descriptionHeaderLabel);
            foreach (Control control in mainLayout.Controls)
            {
                int column = mainLayout.GetColumn(control);

                if (column == nameColumn || column == descriptionColumn)
                    control.Visible = showNameAndDescription;
            }
            AdjustHeight();
        }

        /// <summary>
        /// Negative currents are shown in OrangeRed, zero and positive in ForestGreen; for example
        /// -150 is OrangeRed and 0 is ForestGreen.
        /// </summary>
        private static Color GetCurrentColor(int current)
        {
            if (current < 0)
                return Color.OrangeRed;

            return Color.ForestGreen;
        }

        private void AddDeviceCurrent(string slot, string device, string deviceName, string description, int current)
        {
            // RowStyles.Add returns the new style's index, used as the row for all five labels;
            // column runs 0 to 4, matching the header columns for slot, device, name, description
            // and current.
            int row = mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            int column = 0;

            Label label;
            label = new Label();
            label.Text = slot;
            // Slot and current labels keep the fixed RowHeight; the three text columns auto-size
            // and fill their cells.
            label.AutoSize = false;
            label.Height = RowHeight;
            label.TextAlign = ContentAlignment.TopCenter;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = device;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = deviceName;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = description;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            // Sign and magnitude are written separately: -150 becomes "- 150 mA" and 0 becomes "+
            // 0 mA".
            label.Text = string.Format(CultureInfo.InvariantCulture, "{0} {1} mA", current >= 0 ? "+" : "-", Math.Abs(current));
            label.ForeColor = GetCurrentColor(current);
            label.AutoSize = false;
            label.Height = RowHeight;
            label.TextAlign = ContentAlignment.TopRight;
            mainLayout.Controls.Add(label, column++, row);
            UpdateCurrentSum(current);
        }

        private void AdjustHeight()
        {
            // Adds RowHeight for each row style in mainLayout to the present height, so a second
            // call grows the control again. Example: three row styles and a height of 100 give
            // 169.
            this.SetBounds(this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height + (RowHeight * mainLayout.RowStyles.Count));
        }

        private void UpdateCurrentSum(int current)
        {
            currentSum += current;
            // Rewritten after every row; for example rows of +200 and -350 leave currentSum at
            // -150, shown with a "-" sign, 150 and OrangeRed.
            lblTotal.Text = string.Format(CultureInfo.InvariantCulture, Resources.Strings.RackInformationControl_Total, currentSum >= 0 ? "+" : "-", Math.Abs(currentSum));
            lblTotal.ForeColor = GetCurrentColor(currentSum);
        }
    }
}
