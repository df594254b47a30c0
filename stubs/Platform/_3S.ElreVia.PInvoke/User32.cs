// Stand-in for the host platform: calls into user32.dll. Where there is no user32 (Mono off
// Windows), WaitMessage waits a moment for the message loop instead.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace _3S.ElreVia.PInvoke
{
    public static class User32
    {
        [DllImport("user32.dll", EntryPoint = "WaitMessage")]
        private static extern bool NativeWaitMessage();

        public static bool WaitMessage()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return NativeWaitMessage();
            Thread.Sleep(10);
            return true;
        }
    }
}
