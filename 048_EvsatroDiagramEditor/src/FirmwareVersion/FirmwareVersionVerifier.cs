/*
 * Checks before login that the PLC's firmware is at least the minimum version from the device's
 * target settings. It finds the active application's PLC device, reads that setting, saves all
 * open editors, connects briefly to read the target identification, and compares both strings as
 * System.Version values. Each refusal is reported through the message service before returning
 * false, except the early lookup failures, which return false silently.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using CodeBase;
using CodeBase.Enuns;
using CodeObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
// using _3S.ElreVia.Core.ErrorManagement; no file declares this namespace and nothing below is taken from it.
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using Strings = Evsatro.Resources.Strings;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.FirmwareVersion {

  [TypeGuid("{EA0996EC-2BA6-449C-9FF4-C03F61D9811E}")]
  public class FirmwareVersionVerifier : IFirmwareVersionVerifier {
    /// <summary>
    /// Section and key under which the device's target settings hold the minimum firmware version
    /// string.
    /// </summary>
    private const string MasterToolTargetSectionName = "mastertool_configuration";

    private const string ParamNameMinimumRequiredFirmware = "minimum_required_firmware";

    /// <summary>
    /// Returns true when login may go on. Missing device, missing online device, missing setting
    /// or a too-old firmware all return false; a configured skip, a non-device or a simulation
    /// target returns true.
    /// </summary>
    public bool CheckFirmwareVersion() {
      // When the option is set, the check is skipped before any project or device lookup.
      if (ConfigurationOptions.NotCheckMinimumRequiredFirmware.Value)
        return true;
      IMetaObjectStub activeApplication = Finder.GetActiveApplication();
      IMetaObjectStub plcDeviceFrom = Finder.GetPlcDeviceFrom(activeApplication);
      if (!AP.NextoSystem.Looks.Target.IsDevice(plcDeviceFrom))
        return true;
      if (CoDeSysDeviceHelper.IsSimulationModeFrom(plcDeviceFrom))
        return true;
      IMetaObjectStub cpuDeviceFrom = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);
      if (cpuDeviceFrom == null)
        return false;
      if (plcDeviceFrom == null)
        return false;
      IDeviceObject deviceObject = plcDeviceFrom.To<IDeviceObject>(false);
       // The online device must support IOnlineDevice11; any other type casts to null and refuses
       // login.
       IOnlineDevice11 onlineDevice = AP.Deps.OnlineMgr.GetOnlineDevice(deviceObject.MetaObject.ObjectGuid) as IOnlineDevice11;
      if (onlineDevice == null)
        return false;
      object minimumRequiredFirmware = TargetDevice.GetTargetSetting(deviceObject.DeviceIdentification, MasterToolTargetSectionName, 
                                                                                           ParamNameMinimumRequiredFirmware);
      if (minimumRequiredFirmware == null)
        return false;
      if (!AP.NextoSystem.Looks.Target.IsDevice(plcDeviceFrom))
        return false;

      AP.Deps.Engine.EditorManager.SaveAllEditors(true);
      IDeviceIdentification deviceIdentification = null;
      // Read before connecting so both error messages below can show the running software's
      // version.
      var softwareVersion = Key.SoftwareInformation.CurrentVersion.StaggedLongVersion;
      try {
        onlineDevice.Connect();
        try {
          string name;
          string serverTag;
          string description;
          deviceIdentification = onlineDevice.GetTargetIdent(out name, out serverTag, out description);
        }
        finally {
          // Disconnect sits in an inner finally so the connection closes even when reading the
          // identification throws; the outer catch then handles that exception.
          onlineDevice.Disconnect();
        }

      }
      catch (OnlineManagerException ex) {
        // Only an invalid-result-package failure, recognised by its message text, is turned into a
        // firmware message; any other online error is rethrown with its stack.
        if (IsInvalidResultPackage(ex)) {
          var formattedInvalidFirmware = MasterToolOEMCustomization.IsFenratraTools
                                           ? Strings.CustomizedLoginActiveApplicationCommand_CheckFirmwareSP15VersionFENRATRATools
                                           : Strings.CustomizedLoginActiveApplicationCommand_CheckFirmwareSP15Version;

          var invalidFirmwareMessage = string.Format(CultureInfo.InvariantCulture, formattedInvalidFirmware, softwareVersion,
                                                     minimumRequiredFirmware.ToString());
          AP.MessageService.Error(invalidFirmwareMessage);
          return false;
        }

        throw;
      }
      // Version needs at least major.minor strings and throws otherwise; missing components
      // compare as lower, so a reported "1.5" counts below a minimum of "1.5.0".
      var actualFirmware = new Version(deviceIdentification.Version);
      var minimumFirmware = new Version(minimumRequiredFirmware.ToString());
      if (actualFirmware < minimumFirmware) {
         var  formattedMessage = MasterToolOEMCustomization.IsFenratraTools
                                             ? Strings.CustomizedLoginActiveApplicationCommand_CheckFirmwareVersionFENRATRATools
                                             : Strings.CustomizedLoginActiveApplicationCommand_CheckFirmwareVersion;

          // Placeholders get actual firmware, software version and minimum firmware in that order,
          // while the invalid-package message above gets only software version and minimum.
          var message = string.Format(CultureInfo.InvariantCulture, formattedMessage,
                                      actualFirmware, softwareVersion,
                                      minimumRequiredFirmware.ToString());
        AP.MessageService.Error(message);
        return false;
      }

      return true;
    }

    private static bool IsInvalidResultPackage(OnlineManagerException exception) {
      var assembly = AP.Deps.OnlineMgr.GetType().Assembly;
      var resourceManager = new ResourceManager("_3S.CoDeSys.OnlineManager.Strings", assembly);
      var localizableMessage = resourceManager.GetString("InvalidResultPackage", CultureInfo.CurrentUICulture);
      // Ordinal match against the online manager's resource string in the current UI culture, so a
      // message raised in another culture is not recognised.
      return string.Equals(exception.Message, localizableMessage, StringComparison.Ordinal);
    }
  }
}
