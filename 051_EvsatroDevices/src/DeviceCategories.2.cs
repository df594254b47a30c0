/*
 * Keeps a static registry of integer device category ids and works out each id's ancestors and
 * descendants by following the parent links of the registered category objects. It also maps ids
 * to display text, colors and bitmaps. The static constructor registers the built-in categories
 * and the image entries. RegisterCategory adds more categories and empties the three hierarchy
 * caches so that later queries are recomputed. Ancestor arrays are built by walking parent GUIDs
 * and are then sorted. Descendant lookup binary-searches every registered category's ancestor
 * array, so it relies on that sort order. Bitmap lookup falls back to generic images when no exact
 * family, slot and category entry exists.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities.OEM;
using Evsatro.Devices.Properties;
using Resources = Evsatro.Devices.Properties.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Strings = Evsatro.Resources.Strings;
using System.Globalization;
using Evsatro.Utilities;

namespace Evsatro.Devices
{
    public static class DeviceCategories
    {
        public const int None = 0;

        public const int ModulesCategory = 40000; // IO modules, Communication modules, Special modules and Power supply modules
        public const int IOModulesCategory = 41000;
        public const int DigitalIOCategory = 41100;
        public const int DigitalIOInputCategory = 41110;
        public const int DigitalIOOutputCategory = 41120;
        public const int DigitalIOMiscCategory = 41130;
        public const int AnalogIOCategory = 41200;
        public const int AnalogIOInputCategory = 41210;
        public const int AnalogIOOutputCategory = 41220;
        public const int AnalogIOMiscCategory = 41230;
        public const int MiscIOCategory = 41300;

        /// <summary>
        /// Fieldbus and Profibus use negative ids, so they sort before every positive id in
        /// ancestor and descendant arrays.
        /// </summary>
        public const int FieldbusDevicesCategory = -1;
        public const int ExtensionChannelCategory = 45000;
        public const int ProfibusCategory = -2;
        /// <summary>
        /// The DP, EtherNet/IP, EtherCAT id and CANopen values are small numbers outside the
        /// 40000-style module ranges used by the module categories.
        /// </summary>
        public const int DPMasterCategory = 32;
        public const int DPModuleCategory = 36;
        public const int DPSlaveCategory = 33;
        public const int DPSlaveDeviceCategory = 34;      

        public const int EthernetIPInterfaceCategory = 43510;
        public const int EthernetIPScannerCategory = 100;
        public const int EthernetIPScannerAdapterCategory = 101;
        public const int EthernetIPAdapterCategory = 120;
        public const int EthernetIPModuleCategory = 102;

        public const int ModbusCategory = 43100;
        public const int ModbusEthernetCategory = 43110;
        public const int ModbusEthernetServerCategory = 43111;
        public const int ModbusEthernetClientCategory = 43112;
        public const int ModbusSerialCategory = 43120;
        public const int ModbusSerialSlaveCategory = 43121;
        public const int ModbusSerialMasterCategory = 43122;

        /// <summary>
        /// EthercatMaster and MasterEthercatDeviceType share the value 40064, so either name
        /// matches the same id.
        /// </summary>
        public const int EthercatMaster = 40064;
        public const int EthercatMasterId = 64;
        public const int SlaveEthercatMasterId = 65;

        /// <summary>
        /// PlcCategory appears in the module list used by the ancestor calculation, but it is not
        /// registered in the static constructor, and ToString throws for it.
        /// </summary>
        public const int PlcCategory = 4096;
        public const int SafetyPlcCategory = 4098;

        public const int FModuleCategory = 101036;

        public const int MasterEthercatDeviceType = 40064;
        public const int SlaveEthercatDeviceType = 40065;

        public const int PowerSupplyModulesCategory = 48000; // PSU
        public const int SpecialModulesCategory = 44000;
        public const int CpuModulesCategory = 43000;// CPU
        public const int CablesCategory = 49200; // Termination kits
        public const int AccessoriesCategory = 49100;
        public const int RacksCategory = 49000; // Racks
        public const int CANopenRemoteDevice = 18;

        /// <summary>
        /// These family ids are the first part of each image key; the static constructor registers
        /// images only for the Nexto and Jet families.
        /// </summary>
        public static readonly Guid NextoExpressFamilyId = new Guid("{8cc68720-7732-45a9-bd62-cfff89649048}");
        public static readonly Guid NextoFamilyId = new Guid("{c4273332-f5e3-4665-9771-265fd0cd912e}");
        public static readonly Guid JetFamilyId = new Guid("{fd32f39a-3b1a-45d8-972f-2585dbcff00e}");
        public static readonly Guid HadronFamilyId = new Guid("{98ccee5d-cf06-44b7-8ebc-5e2d71bcc3e2}");

        /// <summary>
        /// These private GUIDs identify the component instances that ComponentManager creates for
        /// the fieldbus, DP and safety categories.
        /// </summary>
        private static readonly Guid FieldbusDeviceCategoryId = new Guid("{8c798324-0957-4afd-8dd6-8d2d0752322d}");
        private static readonly Guid ProfibusCategoryId = new Guid("{18d3c2db-0c47-4058-95f3-463b4b813259}");
        private static readonly Guid DPMasterCategoryId = new Guid("{2d99e4ad-d0bf-453d-9a33-11b845daccf1}");
        private static readonly Guid DPModuleCategoryId = new Guid("{6014210f-7813-4674-9b89-f077c2348657}");
        private static readonly Guid DPSlaveCategoryId = new Guid("{666926e3-c11c-460e-8e0a-69cd3c5b5db8}");
        private static readonly Guid DPSlaveDeviceCategoryId = new Guid("{4d6d4453-37cf-46a2-8de7-ac7048ac2215}");
        private static readonly Guid SafetyPlcCategoryId = new Guid("{2b37f7fb-81de-482f-aa59-01d60f8a179e}");

        /// <summary>
        /// Images are keyed by family, slot count and category, compared by value through ImageKey.
        /// </summary>
        private static Dictionary<ImageKey, Bitmap> _devicesCategoriesImages = new Dictionary<ImageKey, Bitmap>();
        /// <summary>
        /// A null value (racks, cables) marks a category with no parent information, and the
        /// ancestor walk returns an empty array for it.
        /// </summary>
        private static Dictionary<int, IDeviceCategory> _knownCategories = new Dictionary<int, IDeviceCategory>();
        private static List<int> _listCategoriesWithoutDDs;
        /// <summary>
        /// The three caches hand the same array instance to every caller, so changing a returned
        /// array changes later results for that id.
        /// </summary>
        private static Dictionary<int, int[]> _ancestorsCache = new Dictionary<int, int[]>();
        private static Dictionary<int, int[]> _descendentsCache = new Dictionary<int, int[]>();
        private static Dictionary<int, int[]> _descendentsCacheWithParent = new Dictionary<int, int[]>();
        /// <summary>
        /// This field is filled on the first read of OEMOptions and reused after that.
        /// </summary>
        private static Evsatro.Utilities.OEMCustomization oemConfig;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to explicitly add static items at initialization")]
        static DeviceCategories()
        {
            //All categories should appear here, otherwise 'All' will not have all categories
            _knownCategories.Add(RacksCategory, null);
            _knownCategories.Add(CablesCategory, null);
            // The ParentDeviceCategory GUID of each created instance is what links it to its
            // parent during the ancestor walk.
            _knownCategories.Add(FieldbusDevicesCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(FieldbusDeviceCategoryId));
            _knownCategories.Add(ProfibusCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(ProfibusCategoryId));
            _knownCategories.Add(DPMasterCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPMasterCategoryId));
            _knownCategories.Add(DPModuleCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPModuleCategoryId));
            _knownCategories.Add(DPSlaveCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPSlaveCategoryId));
            _knownCategories.Add(DPSlaveDeviceCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(DPSlaveDeviceCategoryId));
            _knownCategories.Add(SafetyPlcCategory, (IDeviceCategory)ComponentManager.Singleton.CreateInstance<IDeviceCategory>(SafetyPlcCategoryId));

            // These categories are matched by exact id in IsCategoryWithoutDDs; their descendants
            // are not included.
            _listCategoriesWithoutDDs = new List<int>();
            _listCategoriesWithoutDDs.Add(AccessoriesCategory);
            _listCategoriesWithoutDDs.Add(CablesCategory);
            _listCategoriesWithoutDDs.Add(RacksCategory);

            // Reading OEMOptions here means the OEM configuration is loaded the first time
            // DeviceCategories is used. Rack images are keyed by the rack's slot count: 12, 16 or
            // 24.
            AddDeviceImage(NextoFamilyId, 12, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots12Weldera : ImagesCache.RackSlots12);
            AddDeviceImage(NextoFamilyId, 16, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots16Weldera : ImagesCache.RackSlots16);
            AddDeviceImage(NextoFamilyId, 24, RacksCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.RackSlots24Weldera : ImagesCache.RackSlots24);
            // For modules, the slot value is the number of rack slots the module occupies, 1 or 2,
            // and each count has its own image.
            AddDeviceImage(NextoFamilyId, 1, DigitalIOInputCategory, ImagesCache.IoModuleSingle);
            AddDeviceImage(NextoFamilyId, 2, DigitalIOInputCategory, ImagesCache.IoModuleDouble);
            AddDeviceImage(NextoFamilyId, 1, DigitalIOOutputCategory, ImagesCache.IoModuleSingle);
            AddDeviceImage(NextoFamilyId, 2, DigitalIOOutputCategory, ImagesCache.IoModuleDouble);
            AddDeviceImage(NextoFamilyId, 2, PowerSupplyModulesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.PsuModuleWeldera : ImagesCache.PsuModule);
            AddDeviceImage(NextoFamilyId, 2, CpuModulesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.CpuModuleWeldera : ImagesCache.CpuModule);
            AddDeviceImage(NextoFamilyId, 2, FieldbusDevicesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
            AddDeviceImage(NextoFamilyId, 2, ExtensionChannelCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
            AddDeviceImage(NextoFamilyId, 2, DPMasterCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
            AddDeviceImage(NextoFamilyId, 2, SafetyPlcCategory, ImagesCache.SafetyModuleDouble);
            AddDeviceImage(NextoFamilyId, 1, SpecialModulesCategory, ImagesCache.IoModuleSingle);
            AddDeviceImage(NextoFamilyId, 2, SpecialModulesCategory, OEMOptions.IsWelderaElectronics ? ImagesCache.GenericModuleDoubleWeldera : ImagesCache.GenericModuleDouble);
        
            // Jet entries exist only for a one-slot size, all using the same Jet image.
            AddDeviceImage(JetFamilyId, 1, AnalogIOInputCategory, ImagesCache.IoModuleJet);
            AddDeviceImage(JetFamilyId, 1, AnalogIOOutputCategory, ImagesCache.IoModuleJet);
            AddDeviceImage(JetFamilyId, 1, DigitalIOInputCategory, ImagesCache.IoModuleJet);
            AddDeviceImage(JetFamilyId, 1, DigitalIOOutputCategory, ImagesCache.IoModuleJet);
        }

        public static IEnumerable<int> All
        {
            // This is a live view of the dictionary keys, so categories added later through
            // RegisterCategory also show up here.
            get { return _knownCategories.Keys; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Because I said so!", Scope = "Evsatro.Devices", Target = "DeviceCategories.OEMOptions")]
        public static Evsatro.Utilities.OEMCustomization OEMOptions
        {
            get
            {
                // The OEM configuration is loaded on demand, once, and kept for the process
                // lifetime.
                if (oemConfig == null)
                {
                    oemConfig = Evsatro.Utilities.OEMCustomization.LoadFromDefaultPath();
                }
                return oemConfig;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RegisterCategory(IDeviceCategory category)
        {
            // An id that is already registered is ignored, and the first registration is kept. The
            // caches are cleared only when something is added, because a new category can change
            // the ancestor and descendant sets of existing ids.
            if (!_knownCategories.ContainsKey(category.Category))
            {
                _knownCategories.Add(category.Category, category);
                _ancestorsCache.Clear();
                _descendentsCache.Clear();
                _descendentsCacheWithParent.Clear();
            }
        }

        //Select Best Category SW-116648
        public static int SelectBestCategory(int[] categories)
        {
            // The result is the first element; an empty array raises IndexOutOfRangeException.
            // Every ToBitmap and ToColor overload that takes an array goes through here.
            return categories[0];
        }

        public static bool HasCategory(int[] categories, int category)
        {
            // This checks for an exact id only; a descendant of category does not count.
            return Array.IndexOf(categories, category) > -1;
        }

        public static bool IsDescendetCategory(int[] categories, int category)
        {
            // The set includes category itself. For example, if 41110 has 41000 among its
            // ancestors, then IsDescendetCategory([41110], 41000) is true, and so is
            // IsDescendetCategory([41000], 41000).
            int[] categoriesDescendents = DeviceCategories.GetCategoryDescendentsWithParent(category);
            foreach (int currentCategory in categories)
            {
                if (Array.IndexOf(categoriesDescendents, currentCategory) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static int[] GetCategoryAncestors(int category)
        {
            // Results are computed once per id until RegisterCategory clears the cache.
            if (_ancestorsCache.ContainsKey(category) == false)
            {
                _ancestorsCache[category] = GetCategoryAncestorsInternal(category);
            }

            return _ancestorsCache[category];
        }

        public static int[] GetCategoryDescendentsWithParent(int category)
        {
            if (_descendentsCacheWithParent.ContainsKey(category) == false)
            {
                int[] descendentCategories = GetCategoryDescendents(category);
                // The array is one longer than the descendants, with the parent in slot 0. Because
                // of this, the result is not sorted when the parent's id is larger than a
                // descendant's.
                int[] descendentCategoriesWithParent = new int[descendentCategories.Length + 1];
                Array.Copy(descendentCategories, 0, descendentCategoriesWithParent, 1, descendentCategories.Length);
                descendentCategoriesWithParent[0] = category;

                _descendentsCacheWithParent[category] = descendentCategoriesWithParent;
            }

            return _descendentsCacheWithParent[category];
        }

        public static int[] GetCategoryDescendents(int category)
        {
            if (_descendentsCache.ContainsKey(category) == false)
            {
                // The result comes back sorted ascending and does not include category itself.
                _descendentsCache[category] = GetCategoryDescendentsInner(category);
            }

            return _descendentsCache[category];
        }

        public static string ToString(int category)
        {
            // Each case returns a localized resource string. Ids without a case, such as
            // PlcCategory, the EtherNet/IP and EtherCAT values and CANopenRemoteDevice, reach the
            // default branch.
            switch (category)
            {
                case 0:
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
                case ModbusEthernetServerCategory:
                    return Strings.DeviceCategories_ModbusEthernetServer;
                case ModbusEthernetClientCategory:
                    return Strings.DeviceCategories_ModbusEthernetClient;
                case ModbusSerialCategory:
                    return Strings.DeviceCategories_ModbusSerial;
                case ModbusSerialSlaveCategory:
                    return Strings.DeviceCategories_ModbusSerialSlave;
                case ModbusSerialMasterCategory:
                    return Strings.DeviceCategories_ModbusSerialMaster;
                case CpuModulesCategory:
                    return Strings.DeviceCategories_CentralProcessingUnits;
                case ExtensionChannelCategory:
                    return Strings.DeviceCategories_ExtensionChannel;
                case PowerSupplyModulesCategory:
                    return Strings.DeviceCategories_PowerSupplies;
                case SpecialModulesCategory:
                    return Strings.DeviceCategories_SpecialModules;
                case RacksCategory:
                    return Strings.DeviceCategories_Racks;
                case CablesCategory:
                    return Strings.DeviceCategories_Cables;
                case AccessoriesCategory:
                    return Strings.DeviceCategories_Accessories;
                default:
                    throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "No resource defined for category {0}", category));
            }
        }

        /// <summary>
        /// This Method is used to add a Device Image
        /// </summary>
        /// <param name="family">Technology used, since Nexto != Nexto Express</param>
        /// <param name="slots">Slots which specific device occupies on the rack (1,2)</param>
        /// <param name="category">The category of the device</param>
        /// <param name="bitMapValue">The Image to assign to the specified device</param>
        public static void AddDeviceImage(Guid family, int slots, int category, Bitmap bitMapValue)
        {
            // Dictionary.Add throws ArgumentException when the same family, slot count and
            // category are added twice.
            _devicesCategoriesImages.Add(new ImageKey(family, slots, category), bitMapValue);            
        }

        public static Bitmap ToBitmap(int[] categories, Guid family)
        {
            return ToBitmap(SelectBestCategory(categories), family);
        }

        public static Bitmap ToBitmap(int[] categories, int slots, Guid family)
        {
            return ToBitmap(SelectBestCategory(categories), slots, family);
        }

        public static Bitmap ToBitmap(int category, Guid family)
        {
            // No entry is registered with slot count 0, so this overload always gets its result
            // from the fallback rules below.
            return ToBitmap(category, 0, family);
        }

        public static Bitmap ToBitmap(int category, int slots, Guid family)
        {
            ImageKey key = new ImageKey(family, slots, category);
            // An exact family, slot and category match wins over every fallback.
            if (_devicesCategoriesImages.ContainsKey(key))
            {
                return _devicesCategoriesImages[key];
            }

            // Cables, accessories and None have no fallback image, so the caller gets null.
            if (category == CablesCategory || category == AccessoriesCategory || category == DeviceCategories.None)
            {
                return null;
            }
            
            if (slots == 1)
            {
                // Any family other than NextoFamilyId gets the Jet image for one-slot modules. For
                // example, AnalogIOInputCategory with 1 slot and the Nexto family has no entry, so
                // it returns IoModuleSingle.
                return  (family == NextoFamilyId) ? ImagesCache.IoModuleSingle : ImagesCache.IoModuleJet;
            }

            // Everything else, including racks with an unregistered slot count such as 8, gets the
            // generic two-slot image; the IsWelderaElectronics option is not consulted here.
            return ImagesCache.GenericModuleDouble;
        }

        public static Color ToColor(int[] categories)
        {
            return ToColor(SelectBestCategory(categories));
        }
        public static Color ToColor(int category)
        {
            // The alpha is 200 or 230, so module colors are slightly translucent over whatever is
            // drawn behind them.
            switch (category)
            {
                case DigitalIOInputCategory:
                    return Color.FromArgb(200, Color.DeepSkyBlue);
                case DigitalIOOutputCategory:
                    return Color.FromArgb(200, Color.Red);
                case FieldbusDevicesCategory:
                case ExtensionChannelCategory:
                case DPMasterCategory:
                    return Color.FromArgb(230, Color.Orange);
                case PowerSupplyModulesCategory:
                    return Color.FromArgb(230, Color.Gray);
                case SpecialModulesCategory:
                    return Color.FromArgb(200, Color.Green);
                case CpuModulesCategory:
                    return Color.FromArgb(230, Color.RoyalBlue);
                case None:
                case AccessoriesCategory:
                case CablesCategory:
                    // These ids have no color and throw ArgumentException. ToBitmap, by contrast,
                    // returns null for them.
                    throw new ArgumentException("No color is defined for the given category", "category");
                case AnalogIOInputCategory:
                    return Color.FromArgb(200, Color.DarkGoldenrod);
                case SafetyPlcCategory:
                    return Color.FromArgb(200, Color.Yellow);
                default:
                    // Unlisted ids, such as racks, analog outputs and the Modbus ids, fall back to
                    // semi-transparent black.
                    return Color.FromArgb(200, Color.Black);
            }
        }

        public static bool IsCategoryWithoutDDs(int[] categories)
        {
            // The result is true when the array holds any of the three registered ids
            // (accessories, cables or racks) as an exact value.
            foreach (int category in _listCategoriesWithoutDDs)
            {
                if (DeviceCategories.HasCategory(categories, category))
                    return true;
            }
            return false;
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Collections.Generic.List`1.Add(!0)", Justification = "The code is OK")]
        private static int[] GetCategoryAncestorsInternal(int category)
        {
            // Unregistered ids, such as AccessoriesCategory or ModulesCategory itself, have no
            // ancestors.
            if (_knownCategories.ContainsKey(category) == false)
            {
                return new int[] { };
            }

            List<int> categories = new List<int>();
            // Dictionary Keys and Values enumerate in the same order, so an index found in the key
            // list selects the matching category object in the value list.
            List<int> _knownCategoriesKeys = new List<int>(_knownCategories.Keys);
            List<IDeviceCategory> _knownCategoriesValues = new List<IDeviceCategory>(_knownCategories.Values);
            Guid parentGuid = Guid.Empty;
            int currentCategory = category;

            do
            {
                int index = _knownCategoriesKeys.IndexOf(currentCategory);
                IDeviceCategory deviceCategory = _knownCategoriesValues[index];
                // A category registered without an object stops the walk with an empty result,
                // even if parents were already collected.
                if (deviceCategory == null)
                {
                    return new int[] { };
                }

                parentGuid = (deviceCategory ).ParentDeviceCategory;
                if (!parentGuid.Equals(Guid.Empty))
                {
                    // The parent is found by comparing each registered object's TypeGuidAttribute
                    // GUID with the wanted parent GUID; null entries are skipped.
                    deviceCategory = _knownCategoriesValues.Find(dc => (dc != null && TypeGuidAttribute.FromObject(dc).Guid.Equals(parentGuid)));

                    if (deviceCategory == null)
                    {
                        // If the parent GUID belongs to no registered object, the walk stops and
                        // keeps the ancestors found so far.
                        break;
                    }
                    else
                    {
                        currentCategory = (deviceCategory).Category;
                        // Only the parents are collected; the starting category is never added to
                        // its own ancestor list.
                        categories.Add(currentCategory);
                    }
                }

            } while (!parentGuid.Equals(Guid.Empty));

            // Add ModulesCategory
            int[] moduleCategories = new int[] {IOModulesCategory, FieldbusDevicesCategory, PlcCategory, PowerSupplyModulesCategory, SpecialModulesCategory, CpuModulesCategory};
            foreach (int moduleCategory in moduleCategories)
            {
                // ModulesCategory is added when the category itself, or any ancestor, is one of
                // these top-level module groups. For example, a chain yielding [41100, 41000]
                // contains 41000, so 40000 is added and the sorted result is [40000, 41000,
                // 41100].
                if (categories.Contains(moduleCategory) || (moduleCategory.Equals(category)))
                {
                    categories.Add(ModulesCategory);
                    break;
                }
            }

            // The ascending order is required, because GetCategoryDescendentsInner uses
            // Array.BinarySearch on these arrays.
            categories.Sort();
            return categories.ToArray();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Collections.Generic.List`1.Add(!0)", Justification = "The code is OK")]
        private static int[] GetCategoryDescendentsInner(int category)
        {
            List<int> list = new List<int>();
            // The queried id must itself be registered. ModulesCategory can appear among other
            // ids' ancestors without being registered, and in that case it has no descendants
            // here.
            if (_knownCategories.ContainsKey(category) == false)
            {
                return new int[] { };
            }

            foreach (int currentCategory in _knownCategories.Keys)
            {
                // A registered id is a descendant exactly when the queried category appears in its
                // sorted ancestor array. This call fills the ancestor cache for every registered
                // id.
                if (Array.BinarySearch<int>(GetCategoryAncestors(currentCategory), category) >= 0)
                {
                    list.Add(currentCategory);
                }
            }

            list.Sort();
            return list.ToArray();
        }

        /// <summary>
        /// ImageKey gives value equality over family, slot count and category so it can be used as
        /// a dictionary key. Its properties are settable, but a key must not change after it is
        /// stored, because its hash depends on all three values.
        /// </summary>
        private class ImageKey : IEquatable<ImageKey>
        {
            public ImageKey(Guid family, int  slot, int categoryDevice)
            {
                this.Family = family;
                this.Slot = slot;
                this.CategoryDevice = categoryDevice;
            }

            public Guid Family
            {
                get;
                set;
            }

            public int Slot
            {
                get;
                set;
            }

            public int CategoryDevice
            {
                get;
                set;
            }

            public bool Equals(ImageKey other)
            {
                return other.Family == this.Family && other.Slot == this.Slot && other.CategoryDevice == this.CategoryDevice;
            }

            public override bool Equals(Object obj)
            {
                ImageKey objToCompare = obj as ImageKey;
                if (objToCompare == null)
                {
                    return false;
                }

                return this.Equals(objToCompare);
            }

            public override int GetHashCode()
            {
                // The seed 17 and multiplier 23 mix the three field hashes, so keys that differ
                // only in slot count or category still tend to get different hashes.
                int hash = 17;
                hash = hash * 23 + this.Family.GetHashCode();
                hash = hash * 23 + this.Slot.GetHashCode();
                hash = hash * 23 + this.CategoryDevice.GetHashCode();
                return hash;
            }
        }
    }
}
