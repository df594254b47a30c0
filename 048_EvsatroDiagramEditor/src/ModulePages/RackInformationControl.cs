/*
 * Builds a table of per-slot current consumption for a rack, with a coloured running total.
 * SetRack adds a row for the rack itself, unless a protocol master name is given and the rack is
 * virtual or the slave id passes the helper check. It then adds one row per module, hides the name
 * and description columns on request, and grows the control's height. Every row goes through
 * AddDeviceCurrent, which appends five labels to the table and feeds the value into
 * UpdateCurrentSum. Nothing resets the rows or the sum, so a second SetRack call on the same
 * control appends to the first.
 */
using Evsatro.Resources;
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evsatro.Devices.Products;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using SysConvert = System.Convert;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.ModulePages
{
    public partial class RackInformationControl : UserControl
    {
        /// <summary>
        /// Label height in pixels, also used by AdjustHeight as the growth per row.
        /// </summary>
        private const int RowHeight = 23;
        /// <summary>
        /// Signed sum of every current passed to AddDeviceCurrent since construction.
        /// </summary>
        private int currentSum;

        public RackInformationControl()
        {
            InitializeComponent();

            Dock = DockStyle.Top;

            slotHeaderLabel.Text = Strings.RackInformationControl_Slot;
            deviceHeaderLabel.Text = Strings.RackInformationControl_Device;
            // label3 heads column 4, where AddDeviceCurrent puts the current.
            label3.Text = Strings.RackInformationControl_Current;

            // Before any row is added, the total shows an empty sign and 0.
            lblTotal.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.RackInformationControl_Total, string.Empty, 0);
        }

        public void SetRack(Rack rack)
        {
            SetRack(rack, true, string.Empty, null);
        }

        public void SetRack(Rack rack, bool showNameAndDescription)
        {
            SetRack(rack, showNameAndDescription, string.Empty, null);
        }

        /// <summary>
        /// rack must not be null, since its RackNumberText, Name, Description and Consumption are
        /// read on every path. An empty or whitespace protocolMasterName selects the plain rack
        /// title and always adds the rack row.
        /// </summary>
        public void SetRack(Rack rack, bool showNameAndDescription, string protocolMasterName, IDeviceObject protocolSlaveDevice)
        {
            if (string.IsNullOrWhiteSpace(protocolMasterName))
            {
                lblRackName.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.CurrentInformationPage_Rack, rack.RackNumberText);
                AddDeviceCurrent("-", rack.Name, string.Empty, rack.Description, rack.Consumption);
            }
            else
            {
                // The title is chosen in order: the Profinet check on the slave device, then the
                // Profibus check on its categories, else the master name alone.
                if (protocolSlaveDevice != null && Devices.ProfinetHelper.IsProfinet(protocolSlaveDevice))
                {
                    lblRackName.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: " + protocolSlaveDevice.MetaObject.Name, protocolMasterName, rack.RackNumberText);
                }
                else if (protocolSlaveDevice != null && Devices.ProfibusHelper.IsProfibus(protocolSlaveDevice.DeviceInfo.Categories))
                {
                    lblRackName.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.CurrentInformationPage_NX5001, protocolMasterName, rack.RackNumberText);
                }
                else
                {
                    lblRackName.Text = protocolMasterName;
                }

                // The rack row is left out when the rack is a VirtualRack or when IsProfibusPonto
                // is true; with a null slave device, null is passed as the id.
                var virtualRackSelected = rack is VirtualRack;
                var showCurrentFlag = Devices.ProfibusHelper.IsProfibusPonto(protocolSlaveDevice?.DeviceIdentification.Id);
                if (!virtualRackSelected && !showCurrentFlag)
                {
                    AddDeviceCurrent("-", rack.Name, string.Empty, rack.Description, rack.Consumption);
                }
            }

            // Once a module whose id is in the NX8000 id list is met, this stays true for the rest
            // of the loop, so only modules that come before it in rack.Modules can take the
            // connector-parameter current.
            var hasCommFamily = false;
            foreach (var module in rack.Modules)
            {
                if (module.MetaObject != null)
                {
                    if (module.MetaObject.Object is IDeviceObject moduleDevice && Devices.ShapeControllers.Modules.NX8000.DeviceIdentificationId.Contains(moduleDevice.DeviceIdentification.Id))
                    {
                        hasCommFamily = true;
                    }

                    // For ids in SpecificParameterDeviceIds, the current is read from a parameter
                    // on connector 1 using the number shown; if that parameter is missing, the
                    // module's Consumption is used as for any other row.
                    if (module.MetaObject.Object is IDeviceObject device && SpecificParameterDeviceIds.Contains(device.DeviceIdentification.Id) && !hasCommFamily)
                    {
                        IParameter parameter = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2231369742L, (device.Connectors as IConnectorCollection2).GetById(1));
                        if (parameter != null)
                        {
                            // The parameter value is converted to int with the invariant culture.
                            AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, SysConvert.ToInt32(parameter.Value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, module.Consumption);
                        }
                    }
                    else
                    {
                        AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, module.Consumption);
                    }
                }
                else
                {
                    // MetaObject is null on this path, so the name column falls back to
                    // module.Name.
                    AddDeviceCurrent(module.SlotText, module.Name, module.MetaObject != null ? module.MetaObject.Name : module.Name, module.Description, module.Consumption);
                }
            }

            // Runs after all rows are added, so both the header labels and the data labels in the
            // name and description columns get the same visibility.
            var nameCol = mainLayout.GetColumn(nameHeaderLabel);
            var descriptionCol = mainLayout.GetColumn(descriptionHeaderLabel);
            // Iterate over the controls, hiding the cells in the name and description.
            foreach (var control in mainLayout.Controls)
            {
                var column = mainLayout.GetColumn(control as Control);
                if (column == nameCol || column == descriptionCol)
                {
                    (control as Control).Visible = showNameAndDescription;
                }
            }

            AdjustHeight();
        }

        /// <summary>
        /// Negative values are drawn OrangeRed, zero and positive ForestGreen; for example, -50 is
        /// red and 0 is green.
        /// </summary>
        private static Color GetCurrentColor(int current)
        {
            if (current < 0)
            {
                return Color.OrangeRed;
            }

            return Color.ForestGreen;
        }

        /// <summary>
        /// Device ids whose current comes from a connector parameter instead of Consumption.
        /// </summary>
        private static readonly string[] SpecificParameterDeviceIds = {
            Devices.ShapeControllers.Modules.NX3003.DeviceIdentificationId,
            Devices.ShapeControllers.Modules.NX3004.DeviceIdentificationId,
            Devices.ShapeControllers.Modules.NX3005.DeviceIdentificationId,
            Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId,
            Devices.ShapeControllers.Modules.NX5100.DeviceIdentificationId,
            Devices.ShapeControllers.Modules.NX5101.DeviceIdentificationId,
        };
        /// <summary>
        /// RowStyles.Add returns the new style's index, which is used as the row; the five labels
        /// fill columns 0 to 4 in header order. Slot and current keep a fixed size, while the text
        /// columns auto-size and fill their cells.
        /// </summary>
        private void AddDeviceCurrent(string slot, string device, string deviceName, string description, int current)
        {
            var row = mainLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            int column = 0;

            Label label = new Label();
            label.Text = slot;
            label.AutoSize = false;
            label.Height = RowHeight;
            label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = device;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = deviceName;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            label.Text = description;
            label.AutoSize = true;
            label.Dock = DockStyle.Fill;
            label.Height = RowHeight;
            label.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            mainLayout.Controls.Add(label, column++, row);

            label = new Label();
            // The sign and magnitude are written separately: -150 becomes "- 150 mA" and 0 becomes
            // "+ 0 mA".
            label.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} mA", current >= 0 ? "+" : "-", Math.Abs(current));
            label.ForeColor = GetCurrentColor(current);
            label.AutoSize = false;
            label.Height = RowHeight;
            label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            mainLayout.Controls.Add(label, column++, row);

            UpdateCurrentSum(current);
        }

        /// <summary>
        /// Keeps location and width and adds RowHeight for each entry in RowStyles; with 4 entries
        /// the height grows by 92. Each call adds to the current height.
        /// </summary>
        private void AdjustHeight()
        {
            // The form_layout has already positioned the rows in the table, so we need to adjust the height of the 
            // control.
            SetBounds(Location.X, Location.Y, Size.Width, Size.Height + (RowHeight * mainLayout.RowStyles.Count));
        }

        /// <summary>
        /// Running total: a rack row of 500 followed by modules of -200 and -400 gives -100, shown
        /// with sign "-", value 100 and OrangeRed.
        /// </summary>
        private void UpdateCurrentSum(int current)
        {
            currentSum += current;
            lblTotal.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.RackInformationControl_Total, currentSum >= 0 ? "+" : "-", Math.Abs(currentSum));
            lblTotal.ForeColor = GetCurrentColor(currentSum);
        }
    }
}
