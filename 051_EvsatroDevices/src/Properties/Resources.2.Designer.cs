namespace Evsatro.Devices.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Evsatro.Devices.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Info
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Info", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap IOModule_1_Slot
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("IOModule_1_Slot", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap IOModule_1_Slot_Jet
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("IOModule_1_Slot_Jet", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap IOModule_2_Slots
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("IOModule_2_Slots", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_CPU
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_CPU", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_CPU_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_CPU_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_Display
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_Display", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_Display_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_Display_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_PSU
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_PSU", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_2_Slots_PSU_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_2_Slots_PSU_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Module_Safety_2_Slots
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Module_Safety_2_Slots", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_12_Slots
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_12_Slots", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_12_Slots_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_12_Slots_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_16_Slots
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_16_Slots", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_16_Slots_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_16_Slots_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_24_Slots
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_24_Slots", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_24_Slots_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_24_Slots_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9000
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9000", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9000_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9000_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9010
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9010", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9010_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9010_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9020
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9020", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Rack_NX9020_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Rack_NX9020_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Redundancy_Panel
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("Redundancy_Panel", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP300
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP300", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP300_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP300_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP315
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP315", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP315_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP315_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP325
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP325", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP325_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP325_FENRATRA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP340
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP340", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap XP340_FENRATRA
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("XP340_FENRATRA", resourceCulture);
            }
        }
    }
}
