/*
 * Reads three wizard settings for a target device from the OEM settings manager, each by its key
 * path: whether bus expansion is needed, the default profile name, and whether power supply
 * redundancy is available. The manager is fetched from AP.Deps on every call rather than cached.
 */
using System;
using _3S.ElreVia.Core.Device;

namespace Evsatro.Forms.Wizard
{
  internal static class OemWizard
  {
    private static OEMSettings.IOEMSettingsManager OemMgr
    {
      get
      {
        return AP.Deps.OEMSettingsMgr;
      }
    }

    public static bool GetNeedBusExpansion(IDeviceIdentification targetIdentification)
    {
      return OemMgr.GetTargetValue<bool>(targetIdentification, "Wizard/NeedBusExpansion");
    }

    public static String GetDefaultProfile(IDeviceIdentification targetIdentification)
    {
      return OemMgr.GetTargetValue<String>(targetIdentification, "Wizard/DefaultProfile");
    }

    public static bool GetHasPowerSupplyRedundancy(IDeviceIdentification targetIdentification)
    {
      return OemMgr.GetTargetValue<bool>(targetIdentification, "Wizard/HasPowerSupplyRedundancy");
    }
  }
}
