using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;

namespace Evsatro.Devices.FunctionBlocks
{
	/// <summary>
	/// Strongly typed resource class holding the code snippets used for function block initialization.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	internal class Files
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Files()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("Evsatro.Devices.FunctionBlocks.Files", typeof(Files).Assembly);
				}

				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_EventCallback_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_FbExit_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_FbInit_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_RegisterEvent_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFB_UnregisterEvent_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_EventCallback_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbExit_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_FbInit_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_RegisterEvent_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Body
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Body", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitFBV1_UnregisterEvent_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitGVL_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitGVL_Interface", resourceCulture); }
		}

		internal static string FunctionBlockMethodsInitializations_CallbackVfInitGVLV1_Interface
		{
			get { return ResourceManager.GetString("FunctionBlockMethodsInitializations_CallbackVfInitGVLV1_Interface", resourceCulture); }
		}
	}
}
