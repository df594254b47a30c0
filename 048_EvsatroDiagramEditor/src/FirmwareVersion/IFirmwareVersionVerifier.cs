namespace Evsatro.DiagramEditor.FirmwareVersion
{
  using System;
  using Evsatro.DiagramEditor.Customizations.Messages;

  /// <summary>
  /// Interface for an implentation that checks if the firmware version in the targetsettings und the firmware version loaded on the Device at login time
  /// are compatible.
  /// </summary>
  public interface IFirmwareVersionVerifier
  {
    /// <summary>
    /// Checks the Firmware version in the targetsetting and in the loaded plugin and matches it for compatibility.
    /// If the Firmware Version in the targetsettings and the one on the device aren't compatible, the user gets a
    /// message telling him that he can either download the device in order to override the plc firmware with the targetsettings firmware
    /// or manually change the firmware version in the targetsettings.
    /// </summary>
    bool CheckFirmwareVersion();
  }
}
