/*
 * Shows the configuration-and-consumption page as a document and turns its data into a print job.
 * The view owns one editor and hands it to the page, so the caption, equality and printing all
 * read the object that editor is bound to. Printing walks the editor's racks and adds a heading
 * and a table for each one. It then adds a table for the slave rack of each device found under
 * each master module in that rack. Tables are filled by a lazy row generator that sums consumption
 * into a closing total row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices.Products;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    [TypeGuid("C83617DA-7A5A-4EAA-BE27-F50A36E1854E")]
    public class ConfigAndConsumptionEditorView : IEditorView, IPrintableEx
    {
        #region Fields
        private readonly ConfigAndConsumptionEditor _editor;
        private readonly ConfigAndConsumptionPage _control;
        #endregion

        #region Constructors
        /// <summary>
        /// The page receives the same editor instance that the Editor property exposes, so the page
        /// and the view share one binding and one cached object.
        /// </summary>
        public ConfigAndConsumptionEditorView()
        {
            _editor = new ConfigAndConsumptionEditor();
            _control = new ConfigAndConsumptionPage(_editor);
        }
        #endregion

        #region From IView
        public IEditor Editor
        {
            get { return _editor; }
        }

        /// <summary>
        /// Reads through the editor, so the first use fetches and caches the meta object; the
        /// editor must be bound by then.
        /// </summary>
        public string Caption
        {
            get { return ((IEditor) _editor).GetObjectToRead().Name; }
        }

        public Control Control
        {
            get { return _control; }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Document; }
        }

        public string Description
        {
            get { return ((IEditorView)this).Caption; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }

        public Control[] Panes
        {
            get { return null; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.Document; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }
        #endregion
        #region From IEditorView
        /// <summary>
        /// Selection and marking are not supported: no selection is reported (-1, length 0), and
        /// any two positions compare equal.
        /// </summary>
        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            nPosition = -1;
            nLength = 0;
        }

        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        public void Select(long nPosition, int nLength)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }
        #endregion

        #region From Object
        /// <summary>
        /// Two views are equal when their editors are equal, that is, bound to the same project
        /// handle and GUID. The hash code below is derived from the editor's hash, so it stays
        /// consistent with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            ConfigAndConsumptionEditorView view = obj as ConfigAndConsumptionEditorView;
            return view != null && ((IEditorView)this).Editor.Equals(view.Editor);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = 17;
                result = result * 23 + _editor.GetHashCode();
                return result;
            }
        }
        #endregion

        #region From IPrintableEx
        /// <summary>
        /// Each rack is handled in two passes. The first adds the rack's heading, table and spacing
        /// and collects the modules that ProfibusHelper reports as masters. The second adds one
        /// section per device found under each collected master.
        /// </summary>
        public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            var product = new Utilities.Print.PrintJob(((IEditorView) this).Editor.GetObjectToRead().Name);
            // This list is cleared for each rack, so only the masters found in the current rack
            // are printed under it.
            var profibusModules = new List<Devices.DeviceData.DevicesBase.ModuleDataBase>();
            foreach (Rack rack in _editor.RacksProducts)
            {
                profibusModules.Clear();
                var products = rack.Modules;
                // A rack without modules prints nothing. Because the list was already cleared, it
                // also adds no master sections.
                if (products.Count > 0)
                {
                    var name = string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.CurrentInformationPage_Rack, rack.RackNumberText);
                    product.Add(new Utilities.Print.PrintText(name, RackFont, BlackBrush, System.Drawing.ContentAlignment.TopLeft));
                    product.Add(ToPrintTable(rack, products));
                    product.Add(new Utilities.Print.PrintSpace(30));
                    foreach (var productItem in products)
                    {
                        // A module is kept only if both lookups succeed: its device data must be a
                        // ModuleDataBase and its built device a ModuleBase.
                        var device = Devices.DeviceData.Configuration.FindDevice(productItem.MetaObject) as Devices.DeviceData.DevicesBase.ModuleDataBase;
                        if (device != null)
                        {
                            var module = Devices.DeviceBuilder.FindDevice(device) as ModuleBase;
                            if (module != null && Devices.ProfibusHelper.IsProfibusMaster(module.Categories))
                                profibusModules.Add(device);
                        }
                    }
                }

                foreach (var profibusModule in profibusModules)
                {
                    // The numbering counts every device found under the master, even one without a
                    // slave rack configuration, so headings can skip numbers. Example: if the
                    // second of three devices has no rack, the headings read 1 and 3.
                    var count = 0;

                    foreach (var guid in profibusModule.MetaObject.SubObjectGuids)
                    {
                        var innerDevice = Devices.CoDeSysDeviceHelper.GetDevice(profibusModule.MetaObject.ProjectHandle, guid);
                        if (innerDevice != null)
                        {
                            count++;
                            var name = String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.CurrentInformationPage_NX5001, profibusModule.DeviceName, count);
                            var innerRack = Devices.ProfibusHelper.ProfibusSlaveRackConfiguration(innerDevice);
                            if (innerRack != null)
                            {
                                product.Add(new Utilities.Print.PrintText(name, RackFont, BlackBrush, System.Drawing.ContentAlignment.TopLeft));
                                product.Add(ToPrintTable(innerRack, innerRack.Modules));
                                product.Add(new Utilities.Print.PrintSpace(30));
                            }
                        }
                    }
                }
            }

            return product;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shared drawing resources, created once for the type and reused by every print job.
        /// </summary>
        private static readonly System.Drawing.Brush BlackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        private static readonly System.Drawing.Font RackFont =
            new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 15, System.Drawing.FontStyle.Regular);
        private static readonly System.Drawing.Font CurrentSumFont =
            new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8, System.Drawing.FontStyle.Regular);
        /// <summary>
        /// Captions and sizes are paired by index. Both arrays must keep five entries, in the same
        /// column order as the rows that ToProductsData yields.
        /// </summary>
        private static readonly string[] HeaderColumnsNames = new[]
        {
            Strings.ConfigAndConsumption_ColumnSlot ,
            Strings.ConfigAndConsumption_ColumnDevice ,
            Strings.ConfigAndConsumption_ColumnDeviceName ,
            Strings.ConfigAndConsumption_ColumnDescription,
            Strings.ConfigAndConsumption_ColumnConsumption
        };
        private static readonly int[] HeaderColumnsSizes = new[]
        {
            -1, -1, -1, 0, -1
        };

        /// <summary>
        /// The sign is formatted apart from the magnitude, so the format string receives two
        /// arguments. Example: -120 gives "-" and 120, while 0 and 350 give "+".
        /// </summary>
        static private string GetCurrentText(string format, int value)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, format,
                value >= 0 ? "+" : "-",
                Math.Abs(value));
        }
        /// <summary>
        /// Yields an optional rack row, with a blank slot and the rack name in both name columns,
        /// then one row per module, then a total row. Because this is an iterator, currentSum grows
        /// while the table enumerates the rows and is read only when the last row is produced.
        /// Example: a rack at 500 with modules at -200 and -150 ends with a total of +150.
        /// </summary>
        static private IEnumerable<String[]> ToProductsData(Rack rack, IEnumerable<Module> products)
        {
            var currentSum = 0;
            if (rack != null)
            {
                yield return new String[]
                {
                    string.Empty,
                    rack.Name,
                    rack.Name,
                    rack.Description,
                    GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, rack.Consumption)
                };

                currentSum += rack.Consumption;
            }

            foreach (Module product in products)
            {
                // The project object's name is preferred; the module's own name is used when it
                // has no meta object.
                var deviceName = product.MetaObject != null ? product.MetaObject.Name : product.Name;

                yield return new String[]
                {
                    product.SlotText,
                    product.Name,
                    deviceName,
                    product.Description,
                    GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, product.Consumption)
                };

                currentSum += product.Consumption;
            }

            yield return new String[]
            {
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    Strings.ConfigAndConsumptionPrintPainter_TotalCurrent,
                    GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, currentSum)
            };
        }
        /// <summary>
        /// Each table takes the edited object's name as its title; the rack's own name appears in
        /// the table's first row.
        /// </summary>
        private Utilities.Print.PrintTable ToPrintTable(Rack rack, IEnumerable<Module> products)
        {
            Utilities.Print.PrintTable bmp = new Utilities.Print.PrintTable(((IEditorView)this).Editor.GetObjectToRead().Name, HeaderColumnsNames, HeaderColumnsSizes);
            bmp.SetupData(ToProductsData(rack, products));
            return bmp;
        }
        #endregion
    }
}
