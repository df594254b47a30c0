using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  /// <summary>
  /// Implements the NJ6001 module GUI side of the logic including shape managing
  /// and configuration.
  /// </summary>
  public class NJ6001 : ModuleBase, IHasDeviceDescription
  {
    /// <summary>
    /// Page name appended to the base help path to build the help file.
    /// </summary>
    [SuppressMessage(
      "Microsoft.StyleCop.CSharp.NamingRules",
      "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter",
      Justification = "TODO: Fix and remove this when possible.")]
    private const string installationGuide = "Installation_Guide_NJ6001.htm";

    /// <summary>
    /// Module identification used for searching device descriptions.
    /// </summary>
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6001";

    /// <summary>
    /// Initializes a new instance of the <see cref="NJ6001" /> class.
    /// </summary>
    public NJ6001()
      : base(new int[] { 41210 }, "NJ6001", "6 AI Voltage/Current Module 12 Bits", 1, DeviceCategories.JetFamilyId)
    {
    }

    /// <summary>
    /// Gets or sets a value for the NJ6001 parameter.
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
        return typeof(NJ6001Data);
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
