using System.Drawing;

namespace MasterTool
{
    /// <summary>
    /// The splash a product's user interface shows at start: its factory, icon and title.
    /// </summary>
    public class SplashSetup
    {
        public ISplashFactory Factory { get; set; }

        public Icon Icon { get; set; }

        public string Title { get; set; }
    }
}
