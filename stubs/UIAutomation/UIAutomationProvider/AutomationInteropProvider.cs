// Stand-in for the framework's UI Automation provider library: the hand-over of a window's provider to the UI
// Automation core. No UI Automation core runs on this machine, so no window is asked for its provider and none is
// handed over.
namespace System.Windows.Automation.Provider
{
    public static class AutomationInteropProvider
    {
        /// <summary>The answer to the window message that asks for the provider: none without a UI Automation core.</summary>
        public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el)
        {
            return IntPtr.Zero;
        }

        /// <summary>The provider the UI Automation core has for a window: none without a UI Automation core.</summary>
        public static IRawElementProviderSimple HostProviderFromHandle(IntPtr hwnd)
        {
            return null;
        }
    }
}
