using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Printer helpers shared by the project settings.
    /// </summary>
    public static class ProjectSettingsCommon
    {
        /// <summary>
        /// Verifies if the default windows printer is not on the needed printers list
        /// </summary>
        /// <returns>true if the default windows printer if not on the required printers, false otherwise</returns>
        public static bool HasInvalidDefaultPrinter()
        {
            // Marks the result true when no installed printer is the default one, and also when no
            // printer is installed at all.
            bool existingDefaultPrinter = false;
            foreach (string compatiblePrinter in PrinterSettings.InstalledPrinters)
            {
                // Each PrinterSettings instance is pointed at one installed printer to read
                // IsDefaultPrinter.
                PrinterSettings compatiblePrinterSetting = new PrinterSettings();
                compatiblePrinterSetting.PrinterName = compatiblePrinter;
                if (compatiblePrinterSetting.IsDefaultPrinter)
                {
                    existingDefaultPrinter = true;
                    break;
                }
            }

            if (!existingDefaultPrinter)
                return true;

            return false;
        }
    }
}
