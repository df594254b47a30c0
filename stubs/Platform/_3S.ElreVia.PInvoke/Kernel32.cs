// Stand-in for the host platform: the Windows console calls; off Windows there is no console to attach to, so the handles are invalid and nothing changes.
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace _3S.ElreVia.PInvoke
{
    /// <summary>
    /// On Windows each call reaches the kernel32 function of its name; elsewhere GetStdHandle
    /// returns a zero, unowned handle and the others return false.
    /// </summary>
    public static class Kernel32
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static SafeFileHandle GetStdHandle(StdHandleType handleType)
        {
            return IsWindows ? NativeGetStdHandle(handleType) : new SafeFileHandle(IntPtr.Zero, false);
        }

        public static bool SetStdHandle(StdHandleType handleType, SafeFileHandle handle)
        {
            return IsWindows && NativeSetStdHandle(handleType, handle);
        }

        public static bool AttachConsole(int processId)
        {
            return IsWindows && NativeAttachConsole(processId);
        }

        [DllImport("kernel32.dll", EntryPoint = "GetStdHandle", SetLastError = true)]
        private static extern SafeFileHandle NativeGetStdHandle(StdHandleType handleType);

        [DllImport("kernel32.dll", EntryPoint = "SetStdHandle", SetLastError = true)]
        private static extern bool NativeSetStdHandle(StdHandleType handleType, SafeFileHandle handle);

        [DllImport("kernel32.dll", EntryPoint = "AttachConsole", SetLastError = true)]
        private static extern bool NativeAttachConsole(int processId);
    }
}
