/*
 * Serves device and rack pictures as shared Bitmap objects, loading each one from the assembly
 * resources only on its first request. Every static property getter calls GetImageFromCache with
 * no argument, so the CallerMemberName attribute fills in the property's own name. That name is
 * both the dictionary key and the switch label in GetImageFromResources that picks the resource.
 * Later reads of the same property return the same stored Bitmap instance. A new image therefore
 * needs a new property and a matching case, always as a pair.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using Evsatro.Devices.Properties;

    /// <summary>
    /// Only static members are declared here, so callers read the properties on the class itself.
    /// </summary>
    internal class ImagesCache
    {
        /// <summary>
        /// Keys are property names, and the values are the loaded Bitmaps. The dictionary is static
        /// and is never cleared, so every image stays loaded for the life of the process. All
        /// callers share one instance per key, so a caller that disposes a returned Bitmap breaks
        /// it for every later reader.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> Cache = new Dictionary<string, Bitmap>();

        public static Bitmap RedundancyPanel
        {
            get
            {
                // The compiler turns this call into GetImageFromCache("RedundancyPanel"), so the
                // property name doubles as the cache key.
                return GetImageFromCache();
            }
        }

        public static Bitmap IoModuleSingle
        {
            // The remaining getters repeat this pattern. Renaming a property changes its key, and
            // the matching case in GetImageFromResources follows along because that case uses
            // nameof.
            get { return GetImageFromCache(); }
        }

        public static Bitmap IoModuleDouble
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap IoModuleJet
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap PsuModule
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap CpuModule
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap CpuModule4Slots
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap CpuModule4SlotsFENRATRA
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap GenericModuleDouble
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap SafetyModuleDouble
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots12
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots16
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots24
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots32
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNX9000
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNX9010
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNx9020
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP300
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP315
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP325
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP340
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP350
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP351
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap NL717
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap PsuModuleWeldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap CpuModuleWeldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap GenericModuleDoubleWeldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots12Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots16Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots24Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackSlots32Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNx9000Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNx9010Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap RackNx9020Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP300Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP315Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP325Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP340Weldera
        {
            get { return GetImageFromCache(); }
        }

        public static Bitmap XP350Weldera
        {
            get { return GetImageFromCache(); }
        }

        /// <summary>
        /// A lookup miss loads the image and stores it before returning. A hit returns the stored
        /// instance without touching the resources again.
        /// </summary>
        private static Bitmap GetImageFromCache([CallerMemberName] string propertyName = "")
        {
            if (!Cache.TryGetValue(propertyName, out Bitmap cachedImage))
            {
                // The chained assignment stores the loaded image and sets the local in one step.
                // For example, the first read of RackSlots12 misses, loads Rack_12_Slots and
                // stores it, and the second read returns that same object. If the load throws,
                // nothing is stored, so the next read tries again.
                Cache[propertyName] = cachedImage = GetImageFromResources(propertyName);
            }

            return cachedImage;
        }

        private static Bitmap GetImageFromResources(string propertyName)
        {
            // Each case pairs one property name with one resource. Most properties ending in
            // Weldera map to resources ending in FENRATRA.
            switch (propertyName)
            {
                // The nameof labels are compile-time constants tied to the property names, so a
                // typo here fails to compile instead of failing at run time.
                case nameof(RedundancyPanel):
                    return Resources.Redundancy_Panel;
                case nameof(IoModuleSingle):
                    return Resources.IOModule_1_Slot;
                case nameof(IoModuleDouble):
                    return Resources.IOModule_2_Slots;
                case nameof(IoModuleJet):
                    return Resources.IOModule_1_Slot_Jet;
                case nameof(PsuModule):
                    return Resources.Module_2_Slots_PSU;
                case nameof(CpuModule):
                    return Resources.Module_2_Slots_CPU;
                case nameof(CpuModule4Slots):
                    return Resources.NX3035__4_slots;
                case nameof(CpuModule4SlotsFENRATRA):
                    return Resources.Module_4_Slots_CPU_FENRATRA;
                case nameof(GenericModuleDouble):
                    return Resources.Module_2_Slots_Display;
                case nameof(SafetyModuleDouble):
                    return Resources.Module_Safety_2_Slots;
                case nameof(RackSlots12):
                    return Resources.Rack_12_Slots;
                case nameof(RackSlots16):
                    return Resources.Rack_16_Slots;
                case nameof(RackSlots24):
                    return Resources.Rack_24_Slots;
                case nameof(RackSlots32):
                    return Resources.Rack_32_Slots;
                case nameof(RackNX9000):
                    return Resources.Rack_NX9000;
                case nameof(RackNX9010):
                    return Resources.Rack_NX9010;
                case nameof(RackNx9020):
                    return Resources.Rack_NX9020;
                case nameof(XP300):
                    return Resources.XP300;
                case nameof(XP315):
                    return Resources.XP315;
                case nameof(XP325):
                    return Resources.XP325;
                case nameof(XP340):
                    return Resources.XP340;
                // The order of the cases does not affect matching, so NL717 can sit between XP340
                // and XP350.
                case nameof(NL717):
                    return Resources.NL717;
                case nameof(XP350):
                    return Resources.XP350;
                case nameof(XP351):
                    return Resources.XP351;
                case nameof(PsuModuleWeldera):
                    return Resources.Module_2_Slots_PSU_FENRATRA;
                case nameof(CpuModuleWeldera):
                    return Resources.Module_2_Slots_CPU_FENRATRA;
                case nameof(GenericModuleDoubleWeldera):
                    return Resources.Module_2_Slots_Display_FENRATRA;
                case nameof(RackSlots16Weldera):
                    return Resources.Rack_16_Slots_FENRATRA;
                case nameof(RackSlots12Weldera):
                    return Resources.Rack_12_Slots_FENRATRA;
                case nameof(RackSlots24Weldera):
                    return Resources.Rack_24_Slots_FENRATRA;
                case nameof(RackSlots32Weldera):
                    return Resources.Rack_32_Slots;
                case nameof(RackNx9000Weldera):
                    return Resources.Rack_NX9000_FENRATRA;
                case nameof(RackNx9010Weldera):
                    return Resources.Rack_NX9010_FENRATRA;
                case nameof(RackNx9020Weldera):
                    return Resources.Rack_NX9020_FENRATRA;
                case nameof(XP300Weldera):
                    return Resources.XP300_FENRATRA;
                case nameof(XP315Weldera):
                    return Resources.XP315_FENRATRA;
                case nameof(XP325Weldera):
                    return Resources.XP325_FENRATRA;
                case nameof(XP340Weldera):
                    return Resources.XP340_FENRATRA;
                case nameof(XP350Weldera):
                    return Resources.XP350_FENRATRA;

                default:
                    // This is reached when a property exists without a matching case. Because the
                    // throw happens before anything is cached, every read of that property throws,
                    // not just the first.
                    throw new ArgumentException($"Unknown property name '{propertyName}'", nameof(propertyName));
            }
        }
    }
}
