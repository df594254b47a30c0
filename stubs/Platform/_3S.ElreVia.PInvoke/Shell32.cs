// Stand-in for the host platform: the shell32 call 048's home page customization makes. It goes to shell32.dll;
// where that library is not there (Mono on Linux) the call fails as Windows would without the library.
using System;
using System.Runtime.InteropServices;

namespace _3S.ElreVia.PInvoke
{
    public static class Shell32
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);
    }
}
