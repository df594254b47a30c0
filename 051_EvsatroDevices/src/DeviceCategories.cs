using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;
using Evsatro.Resources;
using Evsatro.DiagramEditor;

#pragma warning disable 1591 // disables warnings about missing XML documentation

namespace Evsatro.Devices
{
  /// <summary>
  /// Defines predefined categories.
  /// </summary>
  /// <remarks>
  /// This CoDeSys element could be defined in a newly defined COM DLL that is referenced both from CoDeSys and Eclipse.
  /// </remarks>
  public static class DeviceCategories
  {
    #region Devices categories constants
    public const int None = 0;
    public const int ModulesCategory = 0x00009C40;
    public const int IOModulesCategory = 0x0000A028;
    public const int DigitalIOCategory = 0x0000A08C;
    public const int DigitalIOInputCategory = 0x0000A096;
    public const int DigitalIOOutputCategory = 0x0000A0A0;
    public const int DigitalIOMiscCategory = 0x0000A0AA;
    public const int AnalogIOCategory = 0x0000A0F0;
    public const int AnalogIOInputCategory = 0x0000A0FA;
    public const int AnalogIOOutputCategory = 0x0000A104;
    public const int AnalogIOMiscCategory = 0x0000A10E;
    public const int MiscIOCategory = 0x0000A154;
    public const int FieldbusDevicesCategory = -0x00000001;
    public const int ExtensionChannelCategory = 0x0000AFC8;
    public const int ProfibusCategory = -0x00000002;
    public const int DPMasterCategory = 0x00000020;
    public const int DPModuleCategory = 0x00000024;
    public const int DPSlaveCategory = 0x00000021;
    public const int DPSlaveDeviceCategory = 0x00000022;
    public const int EthernetIPInterfaceCategory = 0x0000A9F6;
    public const int EthernetIpModuleType = 0x0000A9F7;
    public const int PowerSupplyModuleType = 0x00009C81;

    /// <summary>
    /// EtherNet/IP scanner category. EtherNetIPScannerDevice Category. Can be added to the tree.
    /// </summary>
    public const int EthernetIPScannerCategory = 100;
    /// <summary>
    /// ScannerAdapter category. Only these type devices can be added to the tree. Meaning that if we haven't got a scanner we cannot add an Ethernet adapter.
    /// </summary>
    public const int EthernetIPScannerAdapterCategory = 101;
    /// <summary>
    /// Category to EthernetIP Adapters
    /// </summary>
    public const int EthernetIPAdapterCategory = 120;
    /// <summary>
    /// Category Ethernet/IP Adapters slave.
    /// </summary>
    public const int EthernetAdapterCategory = 111;
    /// <summary>
    /// Type Ethernet/IP Adapters slave.
    /// </summary>
    public const int EthernetAdapterType = 110;
    /// <summary>
    /// Type Ethernet/IP Adapters Module.
    /// </summary>
    public const int EthernetIPModuleCategory = 102;
    /// <summary>
    /// Category has to be used to recognize an Profinet Interface in order to assign Imgaes etc (like Ethernet/IP)
    /// </summary>
    public const int ProfinetInterfaceCategory = 0x0000AA5A;
    /// <summary>
    /// Used in AddChildDevice method of the Nexto DeviceAdministration
    /// </summary>
    public const int ProfinetModuleType = 111;
    /// <summary>
    /// Used in AddChildDevice method of the Nexto DeviceAdministration
    /// </summary>
    public const int PioRackType = 45411;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetController.
    /// </summary>
    public const int ProfinetControllerCategory = 80;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetDevices.
    /// </summary>
    public const int ProfinetDevice = 83;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetModules.
    /// </summary>
    public const int ProfinetDeviceModule = 87;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetDevices.
    /// </summary>
    public const int ProfinetEthernetAdapter = 85;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetModules.
    /// </summary>
    public const int ProfinetModule = 82;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetDevices.
    /// </summary>
    public const int ProfinetSlave = 81;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetDevices.
    /// </summary>
    public const int ProfinetMaster = 80;
    /// <summary>
    /// Category to specify we are dealing with a ProfinetSubmodules.
    /// </summary>
    public const int ProfinetSubModule = 84;
    public const int OpcUACategory = 0x0000AAB4;

    #region Modbus general, TCP and Serial device categories
    public const int ModbusCategory = 0x0000A85C;
    public const int ModbusEthernetCategory = 0x0000A866;
    public const int ModbusEthernetServerCategory = 0x0000A867;
    public const int ModbusEthernetClientCategory = 0x0000A868;
    public const int ModbusSerialCategory = 0x0000A870;
    public const int ModbusSerialSlaveCategory = 0x0000A871;
    public const int ModbusSerialMasterCategory = 0x0000A872;
    public const int ModbusInterfaceCategory = 0x0000AA5B;
    #endregion

    public const int CytatroMaster = 0x9C80;
    public const int CytatroSlave = 0x9C81;
    [Obsolete("MULTI-TARGET. Use Evsatro.Devices.DeviceCategories.CytatroMaster.")]
    public const int EthercatMaster = CytatroMaster;
    public const int EthercatMasterType = 0x00000040;
    public const int SlaveEthercatMasterId = 0x00000041;
    public const int EthercatModuleId = 0x00000044;
    public const int PlcCategory = 0x00001000;
    public const int SafetyPlcCategory = 0x00001002;
    public const int FModuleCategory = 0x00018AAC;
    [Obsolete("MULTI-TARGET. Use Evsatro.Devices.DeviceCategories.CytatroMaster.")]
    public const int MasterEthercatDeviceType = CytatroMaster;
    [Obsolete("MULTI-TARGET. Use Evsatro.Devices.DeviceCategories.CytatroSlave.")]
    public const int SlaveEthercatDeviceType = CytatroSlave;
    public static readonly int[] PlcCategories = { PlcCategory, 0x1006 };
    public const int PowerSupplyModulesCategory = 0x0000BB80;
    public const int SpecialModulesCategory = 0x0000ABE0;
    public const int CpuModulesCategory = 0x0000A7F8;
    public const int CablesCategory = 0x0000C030;
    public const int AccessoriesCategory = 0x0000BFCC;
    public const int RacksCategory = 0x0000BF68;
    public const int CANopenRemoteDevice = 18;
    public const int CANOpenManager = 16;
    #endregion



    #region Devices categories identification constants
    public static readonly Guid NextoDataloggerFamilyId = DeviceFamilies.NextoDataloggerFamilyId;
    public static readonly Guid NextoSoftMotionFamilyId = DeviceFamilies.NextoSoftMotionFamilyId;
    public static readonly Guid NextoFamilyId = DeviceFamilies.NextoFamilyId;
    public static readonly Guid JetFamilyId = DeviceFamilies.JetFamilyId;
    public static readonly Guid HadronFamilyId = DeviceFamilies.HadronFamilyId;
    /// <summary>
    /// Component type Guids. The static constructor creates one category object from each of these
    /// through ComponentManager.
    /// </summary>
    public static readonly Guid ProfibusCategoryId = new Guid("{18d3c2db-0c47-4058-95f3-463b4b813259}");
    static readonly Guid FieldbusDeviceCategoryId = new Guid("{8c798324-0957-4afd-8dd6-8d2d0752322d}");
    static readonly Guid DPMasterCategoryId = new Guid("{2d99e4ad-d0bf-453d-9a33-11b845daccf1}");
    static readonly Guid DPModuleCategoryId = new Guid("{6014210f-7813-4674-9b89-f077c2348657}");
    static readonly Guid DPSlaveCategoryId = new Guid("{666926e3-c11c-460e-8e0a-69cd3c5b5db8}");
    static readonly Guid DPSlaveDeviceCategoryId = new Guid("{4d6d4453-37cf-46a2-8de7-ac7048ac2215}");
    static readonly Guid SafetyPlcCategoryId = new Guid("{2b37f7fb-81de-482f-aa59-01d60f8a179e}");
    #endregion

    #region Devices categories imageskey types

    /// <summary>
    /// Lookup key for device images. Equals and GetHashCode both cover all three fields, so a key
    /// built at lookup time finds an image stored under an equal key. A key must not be changed
    /// through its setters once it is stored in the dictionary, because its hash would then no
    /// longer match where it was stored.
    /// </summary>
    private class ImageKey : IEquatable<ImageKey>
    {
      public ImageKey(Guid family, int slot, int categoryDevice)
      {
        Family = family;
        Slot = slot;
        CategoryDevice = categoryDevice;
      }

      public Guid Family { get; set; }

      public int Slot { get; set; }

      public int CategoryDevice { get; set; }

      /// <summary>
      /// Must agree with GetHashCode: any two keys equal here must hash equally.
      /// </summary>
      public bool Equals(ImageKey other)
      {
        return ((other.Family == Family) &&
                other.Slot == Slot &&
                other.CategoryDevice == CategoryDevice);
      }

      public override bool Equals(object obj)
      {
        ImageKey tmp = obj as ImageKey;
        if (tmp == null)
        {
          return false;
        }
        return Equals(tmp);
      }

      /// <summary>
      /// 17/23 hash combination. int arithmetic is unchecked by default, so overflow wraps instead
      /// of throwing. With a Family hash h, Slot 2 and CategoryDevice c the result is ((391 + h) *
      /// 23 + 2) * 23 + c.
      /// </summary>
      public override int GetHashCode()
      {
        int hash = 17;
        hash = hash * 23 + Family.GetHashCode();
        hash = hash * 23 + Slot.GetHashCode();
        hash = hash * 23 + CategoryDevice.GetHashCode();
        return hash;
      }
    }

    /// <summary>
    /// Images keyed by family, slot count and category. ToBitmap looks here first and uses its
    /// fixed fallbacks only on a miss.
    /// </summary>
    static Dictionary<ImageKey, Bitmap> _devicesCategoriesImages = new Dictionary<ImageKey, Bitmap>();

    #endregion

    #region Members

    /// <summary>
    /// Maps a category id to its category object. Ids stored with a null object (racks, cables, OPC
    /// UA) appear in All but have no ancestors, because the ancestor walk returns an empty array
    /// when it meets a null object.
    /// </summary>
    static Dictionary<int, IDeviceCategory> _knownCategories = new Dictionary<int, IDeviceCategory>();
    static List<int> _listCategoriesWithoutDDs = null;

    /// <summary>
    /// Per-id result caches that stay filled until RegisterCategory clears them. Callers receive
    /// these cached arrays themselves, so they must not modify them.
    /// </summary>
    static Dictionary<int, int[]> _ancestorsCache = new Dictionary<int, int[]>();
    static Dictionary<int, int[]> _descendentsCache = new Dictionary<int, int[]>();
    static Dictionary<int, int[]> _descendentsCacheWithParent = new Dictionary<int, int[]>();

    /// <summary>
    /// Loaded on first use by OEMOptions.
    /// </summary>
    static OEMCustomization oemConfig;
    #endregion

    #region Constructors

    /// <summary>
    /// Runs on first use of the class, so ComponentManager.Singleton and the OEM configuration must
    /// be available by then. An exception here surfaces as TypeInitializationException and leaves
    /// the class unusable.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to explicitly add static items at initialization")]
    static DeviceCategories()
    {
      // Placeholders for ids that are known but have no category object. RegisterCategory skips
      // ids that already exist, so a downloaded category with one of these ids is never stored.
      _knownCategories.Add(RacksCategory, null);
      _knownCategories.Add(CablesCategory, null);
      _knownCategories.Add(OpcUACategory, null);
      _knownCategories.Add(FieldbusDevicesCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(FieldbusDeviceCategoryId));
      _knownCategories.Add(ProfibusCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(ProfibusCategoryId));
      _knownCategories.Add(DPMasterCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPMasterCategoryId));
      _knownCategories.Add(DPModuleCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPModuleCategoryId));
      _knownCategories.Add(DPSlaveCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPSlaveCategoryId));
      _knownCategories.Add(DPSlaveDeviceCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPSlaveDeviceCategoryId));
      _knownCategories.Add(SafetyPlcCategory, ComponentManager.Singleton.CreateInstance<IDeviceCategory>(SafetyPlcCategoryId));

      // The categories IsCategoryWithoutDDs checks for.
      _listCategoriesWithoutDDs = new List<int>();
      _listCategoriesWithoutDDs.Add(AccessoriesCategory);
      _listCategoriesWithoutDDs.Add(CablesCategory);
      _listCategoriesWithoutDDs.Add(RacksCategory);

      //Add Rack images

      AddDeviceImage(NextoFamilyId, 12, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots12Weldera : ImagesCache.RackSlots12);
      AddDeviceImage(NextoFamilyId, CANOpenManager, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots16Weldera : ImagesCache.RackSlots16);
      AddDeviceImage(NextoFamilyId, 24, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots24Weldera : ImagesCache.RackSlots24);
      AddDeviceImage(NextoFamilyId, DPMasterCategory, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots32Weldera : ImagesCache.RackSlots32);

      //Add IO modules images

      AddDeviceImage(NextoFamilyId, 1, DigitalIOInputCategory, ImagesCache.IoModuleSingle);
      AddDeviceImage(NextoFamilyId, 2, DigitalIOInputCategory, ImagesCache.IoModuleDouble);
      AddDeviceImage(NextoFamilyId, 1, DigitalIOOutputCategory, ImagesCache.IoModuleSingle);
      AddDeviceImage(NextoFamilyId, 2, DigitalIOOutputCategory, ImagesCache.IoModuleDouble);

      AddDeviceImage(NextoFamilyId, 2, PowerSupplyModulesCategory, (OEMOptions.IsWelderaElectronics) ? ImagesCache.PsuModuleWeldera : ImagesCache.PsuModule);
      AddDeviceImage(NextoFamilyId, 2, CpuModulesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.CpuModuleWeldera : ImagesCache.CpuModule);
      // FieldbusDevicesCategory is -1, so this entry is the image for a two-slot Nexto fieldbus
      // device.
      AddDeviceImage(NextoFamilyId, 2, -1, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
      AddDeviceImage(NextoFamilyId, 2, ExtensionChannelCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
      AddDeviceImage(NextoFamilyId, 2, DPMasterCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
      AddDeviceImage(NextoFamilyId, 2, SafetyPlcCategory, ImagesCache.SafetyModuleDouble);

      AddDeviceImage(NextoFamilyId, 1, SpecialModulesCategory, ImagesCache.IoModuleSingle);
      AddDeviceImage(NextoFamilyId, 2, SpecialModulesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);

      // Same bitmap that the slot-1 fallback in ToBitmap returns for any non-Nexto family.
      AddDeviceImage(JetFamilyId, 1, AnalogIOInputCategory, ImagesCache.IoModuleJet);
      AddDeviceImage(JetFamilyId, 1, AnalogIOOutputCategory, ImagesCache.IoModuleJet);
      AddDeviceImage(JetFamilyId, 1, DigitalIOInputCategory, ImagesCache.IoModuleJet);
      AddDeviceImage(JetFamilyId, 1, DigitalIOOutputCategory, ImagesCache.IoModuleJet);
    }

    #endregion

    #region Publics

    /// <summary>
    /// Returns all the Ids of all the device categories available.
    /// </summary>
    /// <value>
    /// All the Ids of all the device categories available.
    /// </value>
    public static IEnumerable<int> All
    {
      // Live key collection. Enumerating it while RegisterCategory adds a category throws
      // InvalidOperationException.
      get { return _knownCategories.Keys; }
    }

    /// <summary>
    /// Returns the Nexto OEM configuration.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Because I said so!", Scope = "Evsatro.Devices", Target = "DeviceCategories.OEMOptions")]
    public static OEMCustomization OEMOptions
    {
      get
      {
        // If LoadFromDefaultPath returns null, loading is tried again on every access.
        if (oemConfig == null)
        {
          oemConfig = OEMCustomization.LoadFromDefaultPath();
        }
        return oemConfig;
      }
    }

    /// <summary>
    /// Registers a downloaded device category.
    /// </summary>
    /// <remarks>
    /// This method should not be used outside Evsatro.Devices.DevicesPlugIn.
    /// </remarks>
    /// <param name="category">Device category to register</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void RegisterCategory(IDeviceCategory category)
    {
      // Only the first registration of an id counts. Later ones with the same id are ignored and
      // leave the caches untouched.
      if (!_knownCategories.ContainsKey(category.Category))
      {
        _knownCategories.Add(category.Category, category);
        // A new category can become an ancestor or descendant of ids that are already cached, so
        // all three caches are dropped together.
        _ancestorsCache.Clear();
        _descendentsCache.Clear();
        _descendentsCacheWithParent.Clear();
      }
    }

    /// <summary>
    /// Selects the "best" category among categories present in the given range.
    /// </summary>
    /// <param name="categories">Range with the categories to select the best</param>
    /// <returns>The best category available</returns>
    public static int SelectBestCategory(int[] categories)
    {
      // The first element wins, so the order of the array decides both image and color. An empty
      // array throws IndexOutOfRangeException.
      return categories[0];
    }

    /// <summary>
    /// Returns <c>true</c> if the category is present in the item, <c>false</c> otherwise.
    /// </summary>
    /// <param name="categories">Item's categories</param>
    /// <param name="category">Category to look for</param>
    /// <returns>True if the Item has the given category among its categories</returns>
    public static bool HasCategory(int[] categories, int category)
    {
      // A null array throws ArgumentNullException.
      return categories.Contains(category);
    }

    /// <summary>
    /// Returns <c>true</c> if any of the categories looked for is present in the item.
    /// </summary>
    public static bool HasCategory(int[] categories, int[] lookedFor)
    {
      return lookedFor.Any(category => HasCategory(categories, category));
    }

    /// <summary>
    /// Returns <c>true</c> if the category list has <paramref name="category"/> or any of his desdendent categories.
    /// </summary>
    /// <param name="categories">List to validate</param>
    /// <param name="category">Category to validate</param>
    public static bool IsDescendetCategory(int[] categories, int category)
    {
      // The list also includes the category itself, so a list holding just that category returns
      // true.
      int[] descendentCategories = GetCategoryDescendentsWithParent(category);

      foreach (int categoryToSearch in categories)
        if (Array.IndexOf(descendentCategories, categoryToSearch) >= 0)
          return true;
      return false;
    }

    /// <summary>
    /// Gets the ancestor categories of the given category.
    /// </summary>
    /// <param name="category">Category identifier</param>
    /// <returns>The ancestors of the requested category</returns>
    public static int[] GetCategoryAncestors(int category)
    {
      // Ids that are not registered are cached too, as empty arrays, until the next
      // RegisterCategory.
      if (!_ancestorsCache.ContainsKey(category))
      {
        _ancestorsCache[category] = GetCategoryAncestorsInternal(category);
      }

      return _ancestorsCache[category];
    }

    /// <summary>
    /// Gets the given category followed by its descendent categories.
    /// </summary>
    /// <param name="category">Category identifier</param>
    /// <returns>The requested category and its descendents</returns>
    public static int[] GetCategoryDescendentsWithParent(int category)
    {
      // The category goes at index 0, followed by its sorted descendants. For example, category 9
      // with descendants {5, 7} gives {9, 5, 7}. The whole array is therefore not always sorted,
      // and IsDescendetCategory searches it with IndexOf.
      if (!_descendentsCacheWithParent.ContainsKey(category))
      {
        int[] desdendents = GetCategoryDescendents(category);
        int[] desdendentsWithParent = new int[desdendents.Length + 1];

        Array.Copy(desdendents, 0, desdendentsWithParent, 1, desdendents.Length);
        desdendentsWithParent[0] = category;

        _descendentsCacheWithParent[category] = desdendentsWithParent;
      }
      return _descendentsCacheWithParent[category];
    }

    /// <summary>
    /// Gets the descendent categories of the given category.
    /// </summary>
    /// <param name="category">Category identifier</param>
    /// <returns>The dsecendents of the requested category</returns>
    public static int[] GetCategoryDescendents(int category)
    {
      if (!_descendentsCache.ContainsKey(category))
      {
        _descendentsCache[category] = GetCategoryDescendentsInner(category);
      }

      return _descendentsCache[category];
    }

    /// <summary>
    /// Translates the category to its string form.
    /// </summary>
    /// <param name="category">Category identifier to convert</param>
    /// <returns>A string representation of the category</returns>
    public static string ToString(int category)
    {
      switch(category)
      {
        case None:
          return Strings.DeviceCategories_None;
        case ModulesCategory:
          return Strings.DeviceCategories_Modules;
        case IOModulesCategory:
          return Strings.DeviceCategories_IOModules;
        case DigitalIOCategory:
          return Strings.DeviceCategories_DigitalIO;
        case DigitalIOInputCategory:
          return Strings.DeviceCategories_DigitalIOInputModules;
        case DigitalIOOutputCategory:
          return Strings.DeviceCategories_DigitalIOOutputModules;
        case DigitalIOMiscCategory:
          return Strings.DeviceCategories_DigitalIOMisc;
        case AnalogIOCategory:
          return Strings.DeviceCategories_AnalogIO;
        case AnalogIOInputCategory:
          return Strings.DeviceCategories_AnalogIOInput;
        case AnalogIOOutputCategory:
          return Strings.DeviceCategories_AnalogIOOutput;
        case AnalogIOMiscCategory:
          return Strings.DeviceCategories_AnalogIOMisc;
        case MiscIOCategory:
          return Strings.DeviceCategories_MiscIO;
        case FieldbusDevicesCategory:
          return Strings.DeviceCategories_FieldbusInterfaces;
        case ExtensionChannelCategory:
          return Strings.DeviceCategories_ExtensionChannel;
        case ProfibusCategory:
          return Strings.DeviceCategories_Profibus;
        case DPMasterCategory:
          return Strings.DeviceCategories_DPMaster;
        case DPModuleCategory:
          return Strings.DeviceCategories_DPModule;
        case DPSlaveCategory:
          return Strings.DeviceCategories_DPSlave;
        case DPSlaveDeviceCategory:
          return Strings.DeviceCategories_DPSlaveDevice;
        case SafetyPlcCategory:
          return Strings.DeviceCategories_SafetyCpu;
        case ModbusCategory:
          return Strings.DeviceCategories_Modbus;
        case ModbusEthernetCategory:
          return Strings.DeviceCategories_ModbusEthernet;
        case ModbusEthernetClientCategory:
          return Strings.DeviceCategories_ModbusEthernetClient;
        case ModbusEthernetServerCategory:
          return Strings.DeviceCategories_ModbusEthernetServer;
        case ModbusSerialCategory:
          return Strings.DeviceCategories_ModbusSerial;
        case ModbusSerialMasterCategory:
          return Strings.DeviceCategories_ModbusSerialMaster;
        case ModbusInterfaceCategory:
          return Strings.DeviceCategories_ModbusInterface;
        case ModbusSerialSlaveCategory:
          return Strings.DeviceCategories_ModbusSerialSlave;
        case PowerSupplyModulesCategory:
          return Strings.DeviceCategories_PowerSupplies;
        case SpecialModulesCategory:
          return Strings.DeviceCategories_SpecialModules;
        case CpuModulesCategory:
          return Strings.DeviceCategories_CentralProcessingUnits;
        case RacksCategory:
          return Strings.DeviceCategories_Racks;
        case CablesCategory:
          return Strings.DeviceCategories_Cables;
        case AccessoriesCategory:
          return Strings.DeviceCategories_Accessories;
      }
      // Reached for every id without a case above, including PlcCategory, the Profinet and
      // EtherNet/IP ids, and any downloaded category.
      throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "No resource defined for category {0}", category));
    }

    /// <summary>
    /// Add a device bitmap image association relative to given family, slot and device category.
    /// </summary>
    /// <param name="family">Devices family (Nexto, Jet, ...)</param>
    /// <param name="slots">Number of slots held by the device</param>
    /// <param name="category">Device category (I/O, ...)</param>
    /// <param name="bitMapValue">Bitmap object to represent the device</param>
    public static void AddDeviceImage(Guid family, int slots, int category, Bitmap bitMapValue)
    {
      // Dictionary.Add throws ArgumentException if the same family, slot count and category are
      // added twice.
      _devicesCategoriesImages.Add(new ImageKey(family, slots, category), bitMapValue);
    }
    
    /// <summary>
    /// Gets the most appropriate image for the given set of categories and family.
    /// </summary>
    /// <param name="categories">Set of categories to evaluate</param>
    /// <returns>An image corresponding to the categories</returns>
    public static Bitmap ToBitmap(int[] categories, Guid family)
    {
      return ToBitmap(SelectBestCategory(categories), family);
    }

    public static Bitmap ToBitmap(int[] categories, int slots, Guid family)
    {
      return ToBitmap(SelectBestCategory(categories), slots, family);
    }

    /// <summary>
    /// Gets the most appropriate image for the given category and family.
    /// </summary>
    /// <param name="category">Category to evaluate</param>
    /// <returns>An image corresponding to the category</returns>
    public static Bitmap ToBitmap(int category, Guid family)
    {
      // None of the static constructor's entries use slot count 0. For those, this returns null
      // for None, cables and accessories, and GenericModuleDouble for everything else.
      return ToBitmap(category, 0, family);
    }

    /// <summary>
    /// Gets the most appropriate image for the given category, slots and family.
    /// </summary>
    /// <param name="category">Category to evaluate</param>
    /// <param name="slots">number of slots held by the device</param>
    /// <returns>An image corresponding to the category</returns>
    public static Bitmap ToBitmap(int category, int slots, Guid family)
    {
      ImageKey tmpImageKey = new ImageKey(family, slots, category);
      // A registered image takes priority over every rule below, including the null result for
      // cables and accessories.
      if (_devicesCategoriesImages.ContainsKey(tmpImageKey))
      {
        return _devicesCategoriesImages[tmpImageKey];
      }

      // Callers must handle a null image for these categories.
      if ((category == CablesCategory) || (category == AccessoriesCategory) || (category == None))
      {
        return null;
      }
      // Any one-slot device without a registered image: Nexto gets the single I/O image, every
      // other family gets the Jet image.
      if (slots == 1)
      {
        return (family == NextoFamilyId) ? ImagesCache.IoModuleSingle : ImagesCache.IoModuleJet;
      }
      if ((slots == 4) && (category == CpuModulesCategory))
      {
        return (OEMOptions.IsWelderaElectronics) ? ImagesCache.CpuModule4SlotsFENRATRA : ImagesCache.CpuModule4Slots;
      }

      // Final fallback for every other case, including unknown families and categories.
      return ImagesCache.GenericModuleDouble;
    }

    /// <summary>
    /// Gets the most appropriate color for the given set of categories.
    /// </summary>
    /// <param name="categories">Set of categories to evaluate</param>
    /// <returns>A color corresponding to the categories</returns>
    public static Color ToColor(int[] categories)
    {
      return ToColor(SelectBestCategory(categories));
    }

    /// <summary>
    /// Gets the most appropriate color for the given category.
    /// </summary>
    /// <param name="category">Category to evaluate</param>
    /// <returns>A color corresponding to the category</returns>
    public static Color ToColor(int category)
    {
      // FromArgb(alpha, color) keeps the named color's RGB and sets alpha to 230 or 200.
      // Categories not listed here, such as AnalogIOOutputCategory, fall through to translucent
      // black.
      switch (category)
      {
        case FieldbusDevicesCategory:
        case DPMasterCategory:
        case ExtensionChannelCategory:
          {
            return Color.FromArgb(230, Color.Orange);
          }
        case DigitalIOInputCategory:
          {
            return Color.FromArgb(200, Color.DeepSkyBlue);
          }
        case DigitalIOOutputCategory:
          {
            return Color.FromArgb(200, Color.Red);
          }
        case AnalogIOInputCategory:
          {
            return Color.FromArgb(200, Color.DarkGoldenrod);
          }
        case SafetyPlcCategory:
          {
            return Color.FromArgb(200, Color.Yellow);
          }
        case CpuModulesCategory:
          {
            return Color.FromArgb(230, Color.RoyalBlue);
          }
        case PowerSupplyModulesCategory:
          {
            return Color.FromArgb(230, Color.Gray);
          }
        case SpecialModulesCategory:
          {
            return Color.FromArgb(200, Color.Green);
          }
        case None:
        case CablesCategory:
        case AccessoriesCategory:
          {
            // ToBitmap returns null for these categories, but ToColor throws.
            throw new ArgumentException("No color is defined for the given category", "category");
          }
      }
      return Color.FromArgb(200, Color.Black);
    }

    /// <summary>
    /// Gets a value indicating whether a device with the given categories should be treated as a module
    /// without DD or DM files.
    /// </summary>
    /// <param name="categories">Set of categories to evaluate</param>
    /// <returns>True if the given categories describe a module without DM files</returns>
    public static bool IsCategoryWithoutDDs(int[] categories)
    {
      // True when the item has any one of the categories in _listCategoriesWithoutDDs.
      foreach (int category in _listCategoriesWithoutDDs)
      {
        if (HasCategory(categories, category))
        {
          return true;
        }
      }
      return false;
    }



    #endregion
    #region Privates

    /// <summary>
    /// Walks up the parent chain through ParentDeviceCategory Guids until it reaches a root
    /// (Guid.Empty) or a parent that is not registered. The result is sorted ascending because
    /// GetCategoryDescendentsInner runs BinarySearch over it.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
    private static int[] GetCategoryAncestorsInternal(int category)
    {
      if (!_knownCategories.ContainsKey(category))
      {
        return new int[0];
      }
      List<int> listAncestors = new List<int>();
      // A Dictionary enumerates Keys and Values in the same order, so index i in these two lists
      // refers to the same entry.
      List<int> categories = new List<int>(_knownCategories.Keys);
      List<IDeviceCategory> categoriesObjets = new List<IDeviceCategory>(_knownCategories.Values);
      Guid parentGuid = Guid.Empty;
      int currentCategory;
      int currentCategoryIndex;
      currentCategory = category;

      do
      {
        currentCategoryIndex = categories.IndexOf(currentCategory);
        IDeviceCategory tmpDeviceCategory = categoriesObjets[currentCategoryIndex];
        if (tmpDeviceCategory == null)
        {
          // Unknown category - should not happen.
          return new int[0];
        }
        parentGuid = tmpDeviceCategory.ParentDeviceCategory;
        if (!parentGuid.Equals(Guid.Empty))
        {
          // The parent is matched by the component type Guid of each registered object, not by its
          // int id. The first match is taken.
          tmpDeviceCategory = categoriesObjets.Find(delegate(IDeviceCategory dc) { return (dc != null && TypeGuidAttribute.FromObject(dc).Guid.Equals(parentGuid)); });
          if (tmpDeviceCategory == null)
          {
            // A parent that is not registered ends the walk. The ancestors found so far are kept
            // and still get the Modules step and the sort.
            break;
          }

          currentCategory = tmpDeviceCategory.Category;
          listAncestors.Add(currentCategory);
        }

      } while (!parentGuid.Equals(System.Guid.Empty));

      // Add the "Modules" category for modules belonging to: "IOModules", "Fieldbus devices", "PLC", "Power Supplies", "Special Modules" and "CPUs" categories
      foreach (var tmpCategory in new int[] { IOModulesCategory, FieldbusDevicesCategory, PlcCategory, PowerSupplyModulesCategory, SpecialModulesCategory, CpuModulesCategory })
        if (listAncestors.Contains(tmpCategory) || tmpCategory.Equals(category))
        {
          listAncestors.Add(ModulesCategory);
          break;
        }
      // ModulesCategory is appended last, so this sort is what keeps the ascending order that
      // BinarySearch needs.
      listAncestors.Sort();
      return listAncestors.ToArray();
    }

    [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
    private static int[] GetCategoryDescendentsInner(int category)
    {
      List<int> ldescendents = new List<int>();
      // Ids that are not registered have no descendants. ModulesCategory, which is added as an
      // ancestor above, only gets descendants if it is itself registered.
      if (!_knownCategories.ContainsKey(category))
      {
        return new int[0];
      }
      // Along the way, each key's ancestors are computed and cached. This writes only to the
      // caches, not to _knownCategories, so enumerating its keys here stays valid.
      foreach (int k in _knownCategories.Keys)
      {
        if (Array.BinarySearch(GetCategoryAncestors(k), category) >= 0)
        {
          ldescendents.Add(k);
        }
      }
      ldescendents.Sort();
      return ldescendents.ToArray();
    }
    #endregion

    /// <summary>
    /// The module type of a CPU's connector of integrated digital I/O: the integrated I/O connector's
    /// (IoConnectorHelper's 60005), as no file numbers this name.
    /// </summary>
    public const int DigitalCategoryId = 60005;

    /// <summary>
    /// The parameter of that connector giving its digital inputs. No file gives its number: it was
    /// chosen here, next to the CPU's limit of I/O modules (2147675040, CoDeSysDeviceHelper).
    /// </summary>
    public const long NumberOfInputs = 2147675041L;

    /// <summary>The parameter of that connector giving its digital outputs (number chosen here, see NumberOfInputs).</summary>
    public const long NumberOfOutputs = 2147675042L;
  }
}

#pragma warning restore 1591 // restores warnings about missing XML documentation
