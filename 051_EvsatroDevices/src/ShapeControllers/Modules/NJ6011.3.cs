/*
 * Describes the NJ6011 module for the diagram. It passes fixed categories, name, description, a
 * constant 1 and the Jet family id to ModuleBase, and reports a device id built from the vendor
 * id, its data type and an installation help page.
 */
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  public class NJ6011 : ModuleBase, IHasDeviceDescription
  {
    [SuppressMessage(
      "Microsoft.StyleCop.CSharp.NamingRules",
      "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter",
      Justification = "TODO: Fix and remove this when possible.")]
    private const string installationGuide = "Installation_Guide_NJ6010_NJ6011.htm";
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6011";

    public NJ6011()
      : base(new int[] { 41210 }, "NJ6011", "4 AI Thermocouple Module", 1, DeviceCategories.JetFamilyId)
    {
    }
    
    /// <summary>
    /// The getter always returns the static id. A value that is set goes to the base but never
    /// changes what this getter reports.
    /// </summary>
    public sealed override string DeviceId
    {
      get
      {
        return DeviceIdentificationId;
      }

      set
      {
        base.DeviceId = value;
      }
    }

    public override System.Type DeviceDataType
    {
      get
      {
        return typeof(NJ6011Data);
      }
    }

    public override bool HasHelp
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Joins the base installation-guide path with the page named for both NJ6010 and NJ6011.
    /// </summary>
    public override string HelpFile
    {
      get
      {
        return InstallationGuideHelpPath + installationGuide;
      }
    }
  }
}
