using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  /// <summary>
  /// Implements the NJ1001 module GUI side of the logic including shape managing
  /// and configuration.
  /// </summary>
  public class NJ1001 : ModuleBase, IHasDeviceDescription
  {
    /// <summary>
    /// Page name appended to the base help path to build the help file.
    /// </summary>
    [SuppressMessage(
      "Microsoft.StyleCop.CSharp.NamingRules",
      "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter",
      Justification = "TODO: Fix and remove this when possible.")]
    private const string installationGuide = "Installation_Guide_NJ1001.htm";
    /// <summary>
    /// Vendor id plus product code, used to look up the device description.
    /// </summary>
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ1001";

    /// <summary>
    /// Initializes a new instance of the <see cref="NJ1001" /> class.
    /// </summary>
    public NJ1001()
      : base(new int[] { 41110 }, "NJ1001", "24 Vdc 16 DI Module", 1, DeviceCategories.JetFamilyId)
    {
    }

    /// <summary>
    /// Gets or sets a value for the NJ1001 parameter.
    /// </summary>
    public sealed override string DeviceId
    {
      // Always returns the vendor-based id regardless of any value set.
      get
      {
        return DeviceIdentificationId;
      }

      set
      {
        base.DeviceId = value;
      }
    }

    /// <summary>
    /// Gets a value as the type of data bound property DeviceData.
    /// </summary>
    public override System.Type DeviceDataType
    {
      get
      {
        return typeof(NJ1001Data);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the device has assosiated help.
    /// </summary>
    public override bool HasHelp
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets a value for the Device help file.
    /// </summary>
    public override string HelpFile
    {
      get
      {
        // The base path and the page name are joined with no separator added.
        return InstallationGuideHelpPath + installationGuide;
      }
    }
  }
}
