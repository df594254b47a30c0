using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
  /// <summary>
  /// Implements the CPU NX3003 module GUI side of the logic including shape managing
  /// and configuration.
  /// </summary>
  [SuppressMessage(
    "StyleCop.CSharp.OrderingRules",
    "SA1203:ConstantsMustAppearBeforeFields",
    Justification = "TODO: Fix and remove this when possible.")]
  public class NX3003 : CpuModule, IHasDeviceDescription
  {
    /// <summary>
    /// Page name appended to the base help path to build the help file.
    /// </summary>
    [SuppressMessage(
      "Microsoft.StyleCop.CSharp.NamingRules",
      "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter",
      Justification = "TODO: Fix and remove this when possible.")]
    private const string installationGuide = "Installation_Guide_NX3003.htm";

    /// <summary>
    /// The device id carries the vendor prefix, while the target id is a fixed constant that does
    /// not depend on the vendor.
    /// </summary>
    public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3003";
    public const string TargetIdentificationId = "160E A003";
    /// <summary>
    /// Initializes a new instance of the <see cref="NX3003" /> class.
    /// </summary>
    public NX3003()
      : base(new int[] { 43000, 48000 }, "NX3003", "412Mhz CPU, 256 Mb FLASH, 64 Mb RAM, 1 Ethernet, 1 Serial Channel, PSU 15W", DeviceCategories.NextoFamilyId)
    {
    }

    /// <summary>
    /// Always returns the vendor-based id regardless of any value set.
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

    /// <summary>
    /// Sealed, so derived types cannot change the fixed target id.
    /// </summary>
    public sealed override string TargetId
    {
      get
      {
        return TargetIdentificationId;
      }
    }

    /// <summary>
    /// Gets a value as the type of data bound property DeviceData.
    /// </summary>
    public override System.Type DeviceDataType
    {
      get
      {
        return typeof(NX3003Data);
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
