/*
 * Declares the log command codes and log status values, plus SystimeDate. Its nine 16-bit fields
 * must keep this exact order, because LogFileHelper reads them in sequence from the log header.
 */
using System;

namespace Veltebex.PIDControl.Plugin.Logs {
    enum ELogCommand {
        None = 0,
        Enable = 1,
        Disable = 2,
        Create = 3,
        Stop = 4,
        Start = 5,
        Delete = 6,
        ReadToScreen = 7,
        ReadToCsv = 8
    }

    enum ELogStatus {
        Disabled = 0,
        Stopped,
        Recording,
        Uploading,
        Absent,
        Old,
        Offline,
        Starting
    };
}

namespace Veltebex.PIDControl.Plugin.Logs {
  public struct SystimeDate
  {
    public UInt16 Year;
    public UInt16 Month;
    public UInt16 Day;
    public UInt16 Hour;
    public UInt16 Minute;
    public UInt16 Second;
    public UInt16 Millisecond;
    public UInt16 DayOfWeek;
    public UInt16 YDay;
  }
}
