using System;

namespace MasterTool
{
    /// <summary>
    /// The program's entry: as a launcher does, it sets the product's user interface and hands its
    /// product code to <see cref="Program.Main(string)"/>.
    /// </summary>
    internal static class Launcher
    {
        private const string ProductCode = "MT8500";

        [STAThread]
        private static void Main()
        {
            Program.SetUserInterfaceForMT8500();
            Program.Main(ProductCode);
        }
    }
}
