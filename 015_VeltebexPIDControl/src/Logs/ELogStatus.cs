/*
 * States a PID log can be in; Disabled = 0 is the default.
 */
namespace Veltebex.PIDControl.Logs
{
    internal enum ELogStatus
    {
        Disabled = 0,
        Stopped,
        Recording,
        Uploading,
        Absent,
        Old,
        Offline,
        Starting
    }
}
