using System;
using System.IO;
using System.Xml;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Written from its caller (the visualisation manager's standard language model): the function
	/// block of the manager's global instance g_InitializationCallback, which runs the manager's
	/// visualisation initialisation code (its setting) when the application is initialised.
	/// </summary>
	internal class VisualizationStartupCallbackGenerator
	{
		internal const string CallbackTypeName = "Visu__VisualManager__VisualizationInitialization_Callback";

		private readonly VisualManagerObject _vmo;
		private readonly ILibraryIdentifiers _idents;

		/// <summary>The plug-in's GUID, the name space of the block's ids.</summary>
		private static Guid PlugInGuid
		{
			get { return PlugInGuidAttribute.FromAssembly(typeof(VisualManagerObject).Assembly).Guid; }
		}

		internal VisualizationStartupCallbackGenerator(VisualManagerObject vmo, ILibraryIdentifiers idents)
		{
			if (vmo == null)
				throw new ArgumentNullException("vmo");
			_vmo = vmo;
			_idents = idents;
		}

		/// <summary>
		/// The block as language model XML: its FB_Init runs the initialisation code, though not
		/// when the instance is only copied by an online change. Its ids are made from the
		/// plug-in's and the manager's, so they stay the same from build to build.
		/// </summary>
		internal string GenerateCode()
		{
			FbHelper fb = new FbHelper(CallbackTypeName);
			fb.Guid = GuidHelper.CreateNameBasedGuid(PlugInGuid, _vmo.MetaObject.ObjectGuid, CallbackTypeName);

			MethodHelper fbInit = new MethodHelper("FB_Init", "BOOL", true);
			fbInit.Guid = GuidHelper.CreateNameBasedGuid(PlugInGuid, _vmo.MetaObject.ObjectGuid, CallbackTypeName + ".FB_Init");
			fbInit.Declaration.AddVariable(PELTELOR.ElreVia.Core.LanguageModel.Operator.VarInConst, "BOOL", "bInitRetains");
			fbInit.Declaration.AddVariable(PELTELOR.ElreVia.Core.LanguageModel.Operator.VarInConst, "BOOL", "bInCopyCode");
			fbInit.Statements = new Statement(string.Format("IF NOT bInCopyCode THEN\r\n{0}\r\nEND_IF", _vmo.VisuInitializationCode));
			fb.AddMethod(fbInit);

			StringWriter sw = new StringWriter();
			XmlWriter writer = null;
			try
			{
				writer = new XmlTextWriter(sw);
				fb.Generate(new LanguageModelGenerator(writer) { MessageGuidPragma = _vmo.MessageGuidPragma });
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
			return sw.ToString();
		}
	}
}
