namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// This class provides functions to determine whether parts of the Ethercat Editor should be visible or not.
	/// </summary>
	public class  EtherCATAdaption
	{
		/// <summary>
		/// All keys below are read from this one section of the OEM customization.
		/// </summary>
		private const string ETHERCATSECTION = "ETHERCAT";

		private const string MESSAGESPERTASKVISIBLE = "MessagePerTaskVisible";
		/// <summary>
		/// States if the 'Messages per Task' section should be visible or not
		/// </summary>
		public static bool MessagePerTaskVisible
		{
			get
			{
				// Any value that is not a bool, or a missing value, falls back to the default of
				// visible.
				object obVisible = GetCustomizationValue(MESSAGESPERTASKVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string AUTORESTARTSLAVESVISIBLE = "AutoRestartSlavesVisible";
		/// <summary>
		/// States if the 'Auto. Restart mode for Slaves' functionality should be visible or not
		/// </summary>
		public static bool AutoRestartSlavesVisible
		{
			get
			{
				object obVisible = GetCustomizationValue(AUTORESTARTSLAVESVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string SLAVEOPTIONALVISIBLE = "SlaveOptionalVisible";
		/// <summary>
		/// States if the 'Optional' functionality of EtherCat Slaves should be visible or not
		/// </summary>
		public static bool SlaveOptionalVisible
		{
			get
			{
				object obVisible = GetCustomizationValue(SLAVEOPTIONALVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string SLAVESTARTUPCHECKINGVISIBLE = "SlaveStartupCheckingVisible";
		/// <summary>
		/// States if the 'Startup Checking' parameters of an EtherCat Slave should be visible or not
		/// </summary>
		public static bool SlaveStartupCheckingVisible
		{
			get
			{
				object obVisible = GetCustomizationValue(SLAVESTARTUPCHECKINGVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string SLAVEDCCYCLICCONTROLVISIBLE = "SlaveDCCyclicControlVisible";
		/// <summary>
		/// States if the 'DC Cyclic Control' should be visible for the slave or not
		/// </summary>
		public static bool SlaveDCCyclicControlVisible
		{
			get
			{
				object obVisible = GetCustomizationValue(SLAVEDCCYCLICCONTROLVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string SLAVESHOWONLINEMODE = "SlaveShowOnlineMode"; 
		/// <summary>
		/// States if the GUI mode of an EtherCat Slave should be visible or not
		/// </summary>
		public static bool SlaveShowOnlineMode
		{
			get
			{
				object obVisible = GetCustomizationValue(SLAVESHOWONLINEMODE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string SLAVESTARTUPPARAMETERSLOGICVISIBLE = "SlaveStartupParametersLogicVisible";
		/// <summary>
		/// States if the 'Startup Parameter' 'Logic' should be visible or not
		/// </summary>
		public static bool SlaveStartupParametersLogicVisible
		{
			get
			{
				object obVisible = GetCustomizationValue(SLAVESTARTUPPARAMETERSLOGICVISIBLE);
				if (obVisible is bool)
					return (bool)obVisible;
				return true;
			}
		}

		private const string INCLUDEFILLBITSINENI = "IncludeFillBitsInENI";
		/// <summary>
		/// States if the fill bits should be present in the offsets or not for the ENI file GenGeneration
		/// </summary>
		public static bool IncludeFillBitsInENI
		{
			get
			{
				// Unlike the visibility settings, this defaults to false, so fill bits are left
				// out unless the setting is a bool true.
				object obVisible = GetCustomizationValue(INCLUDEFILLBITSINENI);
				if (obVisible is bool)
					return (bool)obVisible;
				return false;
			}
		}

		/// <summary>
		/// Returns the OEM customization value stored for the given key in the EtherCAT section, or null if there is none
		/// </summary>
		/// <param name="stKey">the customization key</param>
		internal static object GetCustomizationValue(string stKey)
		{
         // Without an engine of type IEngine3 there is no customization, and every setting falls
         // back to its default.
         _3S.ElreVia.Core.IEngine3 iEngine = Evsatro.CYTATRO.AP.Deps.Engine as _3S.ElreVia.Core.IEngine3;
         _3S.ElreVia.Core.IOEMCustomization oeMCustomization = iEngine == null ? null : iEngine.OEMCustomization;
         if (oeMCustomization != null && oeMCustomization.HasValue(ETHERCATSECTION, stKey))
			{
				// A failing read is swallowed and treated the same as a missing key.
				try
				{
					return oeMCustomization.GetValue(ETHERCATSECTION, stKey);
				}
				catch
				{
				}
			}
			return null;
      }
	}
}
