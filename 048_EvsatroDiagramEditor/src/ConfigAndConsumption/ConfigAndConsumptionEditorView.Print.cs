/*
 * Builds the printout for the configuration and consumption view as one print job. For each rack
 * that holds modules it adds a title, a table of slot, device, name, description and consumption
 * rows ending in a total, and a gap. It then adds a similar table for each Profibus slave with a
 * rack configuration under any Profibus master found in that rack. Table rows come lazily from
 * ToProductsData, and every table is titled with the edited object's name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Views;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Products;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities.Print;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	public partial class ConfigAndConsumptionEditorView
	{
		#region Constants

		private static readonly Brush BlackBrush = new SolidBrush(Color.Black);
		private static readonly Font RackFont = new Font(FontFamily.GenericSansSerif, 15f);
		private static readonly Font CurrentSumFont = new Font(FontFamily.GenericSansSerif, 8f);
		private static readonly string[] HeaderColumnsNames = new string[] { Strings.ConfigAndConsumption_ColumnSlot, Strings.ConfigAndConsumption_ColumnDevice, Strings.ConfigAndConsumption_ColumnDeviceName, Strings.ConfigAndConsumption_ColumnDescription, Strings.ConfigAndConsumption_ColumnConsumption };
		/// <summary>
		/// One size entry per header name, in the same order; each data row also carries five
		/// cells.
		/// </summary>
		private static readonly int[] HeaderColumnsSizes = new int[] { -1, -1, -1, 0, -1 };

		#endregion Constants

		#region Public Methods		

		/// <summary>
		/// Creates Print Painter
		/// </summary>
		/// <param name="nPosition">Starting Position</param>
		/// <param name="nLength">Starting Length</param>
		/// <returns>Print Painter</returns>
		public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
		{
			PrintJob pj = new PrintJob(Editor.GetObjectToRead().Name);
			var profibusList = new List<ModuleDataBase>();

			foreach (var product in _editor.RacksProducts)
			{
				var modules = product.Modules;

				if (modules.Count > 0)
				{
					string rackTitle = string.Format(CultureInfo.InvariantCulture, Strings.CurrentInformationPage_Rack, product.RackNumberText);
					pj.Add(new PrintText(rackTitle, RackFont, BlackBrush));
					pj.Add(ToPrintTable(product, modules));
					pj.Add(new PrintSpace(30));

					foreach (var productModule in modules)
					{
						// A module joins the list only when its data is a ModuleDataBase, the
						// device built for it is a ModuleBase, and that device's categories mark a
						// Profibus master.
						if (Configuration.FindDevice(productModule.MetaObject) is ModuleDataBase profibus
							&& DeviceBuilder.FindDevice(profibus) is ModuleBase profibusModule
							&& profibusModule.Categories.IsProfibusMaster())
							profibusList.Add(profibus);
					}
				}

				// Runs once per rack, right after its modules are scanned, so slave tables follow
				// their master's rack table.
				foreach (var profibusMaster in profibusList)
				{
					var i = 0;

					foreach (var profibusMasterSlave in profibusMaster.MetaObject.SubObjectGuids)
					{
						var profibusSlave = profibusMaster.MetaObject.ProjectHandle.GetDevice(profibusMasterSlave);
						if (profibusSlave is not null)
						{
							// Counts every sub-object that resolves to a device, so a slave
							// without a rack configuration still takes a number: with three slaves
							// where the second has no rack, the titles printed carry 1 and 3.
							i++;
							var textSurpaTio = string.Format(CultureInfo.InvariantCulture, Strings.CurrentInformationPage_NX5001, profibusMaster.DeviceName, i);
							var rack = profibusSlave.ProfibusSlaveRackConfiguration();
							if (rack is not null)
							{
								pj.Add(new PrintText(textSurpaTio, RackFont, BlackBrush));
								pj.Add(ToPrintTable(rack, rack.Modules));
								pj.Add(new PrintSpace(30));
							}
						}
					}
				}

				// Cleared per rack so masters found in one rack are not printed again under the
				// next.
				profibusList.Clear();
			}

			return pj;
		}

		/// <summary>
		/// Splits the value into sign and magnitude for the format: -120 passes "-" and 120, and 0
		/// counts as "+".
		/// </summary>
		static string GetCurrentText(string format, int value) => string.Format(CultureInfo.InvariantCulture, format, value >= 0 ? "+" : "-", System.Math.Abs(value));

		static IEnumerable<string[]> ToProductsData(Rack rack, IEnumerable<Module> products)
		{
			// Running total for the last row; it only grows as the rows are enumerated.
			var currentSum = 0;

			if (rack != null)
			{
				// Rack row: no slot, and the rack name in both the device and device name columns.
				yield return new string[] { string.Empty, rack.Name, rack.Name, rack.Description, GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, rack.Consumption) };
				currentSum += rack.Consumption;
			}

			foreach (var product in products)
			{
				// Falls back to the module's own name when it has no meta object.
				var name = product.MetaObject != null ? product.MetaObject.Name : product.Name;
				yield return new string[] { product.SlotText, product.Name, name, product.Description, GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, product.Consumption) };
				currentSum += product.Consumption;
			}

			// Total row, e.g. a rack of 100 with modules of 50 and -20 gives +130; with a null
			// rack only the modules are summed.
			yield return new string[] { string.Empty, string.Empty, string.Empty, Strings.ConfigAndConsumptionPrintPainter_TotalCurrent, GetCurrentText(Strings.ConfigAndConsumptionPrintPainter_Current, currentSum) };
		}

		PrintTable ToPrintTable(Rack rack, IEnumerable<Module> products)
		{
			var table = new PrintTable(Editor.GetObjectToRead().Name, HeaderColumnsNames, HeaderColumnsSizes);
			table.SetupData(ToProductsData(rack, products));
			return table;
		}

		#endregion Public Methods
	}
}
