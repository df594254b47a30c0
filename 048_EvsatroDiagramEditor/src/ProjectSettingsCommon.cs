/*
 * Reports whether the system lacks a default printer, checking each installed printer until one is
 * the default.
 */
using System.Drawing.Printing;

namespace Evsatro.DiagramEditor
{
    public static class ProjectSettingsCommon
    {
        public static bool HasInvalidDefaultPrinter()
        {
            bool anyPrinterIsDefault = false;

            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                var printerSetting = new PrinterSettings() { PrinterName = printerName };

                if (printerSetting.IsDefaultPrinter)
                {
                    anyPrinterIsDefault = true;
                    break;
                }
            }

            // No installed printers also lands here, so an empty printer list counts as an invalid
            // default.
            if (!anyPrinterIsDefault)
            {
                return true;
            }

            return false;
        }
    }
}
