/*
 * Commands for a PID log; None = 0 is the default value.
 */
namespace Veltebex.PIDControl.Logs
{
    internal enum ELogCommand
    {
        None = 0,
        Enable,
        Disable,
        Create,
        Stop,
        Start,
        Delete,
        ReadToScreen,
        ReadToCsv
    }
}
