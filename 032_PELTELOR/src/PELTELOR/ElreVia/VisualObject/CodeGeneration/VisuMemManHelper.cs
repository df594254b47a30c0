using System;
using System.IO;
using System.Xml;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Written from its caller (the visualisation manager's standard language model): the function
	/// block whose global instance (g_LinMemManInit) holds the visualisations' memory and hands it
	/// to the linear memory manager when the application is initialised, and again after an
	/// online change.
	/// </summary>
	internal static class VisuMemManHelper
	{
		internal const string MemoryVariable = "abyMemory";

		/// <summary>
		/// The block as language model XML: named stName, its memory an array of nMemorySize bytes,
		/// its FB_Init (run again by FB_Reinit) giving the memory to the memory manager (the manager's own
		/// instance g_LinearMemMan before visualisation profile 3.5.12, the library's after).
		/// </summary>
		internal static string GenerateLanguageModelSnippet(GenericFbDescription fbDesc, string stName, int nMemorySize, ILibraryIdentifiers idents)
		{
			if (fbDesc == null)
				throw new ArgumentNullException("fbDesc");
			if (nMemorySize <= 0)
				throw new ArgumentOutOfRangeException("nMemorySize");

			fbDesc.FbName = stName;
			FbHelper fb = new FbHelper(stName, " ", true);
			fb.Declaration.AddVariable(string.Format("ARRAY[0..{0}] OF BYTE", nMemorySize - 1), MemoryVariable);

			string stMemoryManager = VisualizationProfileVersions.GE_V35_12 ? idents.MemoryManagerInst : "g_LinearMemMan";
			string stHandOver = string.Format("{0}.Init(ADR({1}), SIZEOF({1}));", stMemoryManager, MemoryVariable);

			MethodHelper metInit = new MethodHelper("FB_Init", "BOOL");
			metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInitRetains");
			metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInCopyCode");
			metInit.Statements = new Statement(stHandOver);
			fb.AddMethod(metInit);

			MethodHelper metReinit = new MethodHelper("FB_Reinit", "BOOL");
			metReinit.Statements = new Statement("FB_Init(FALSE, FALSE);");
			fb.AddMethod(metReinit);

			GenericFbGenerator.AdaptFbToDescription(fb, fbDesc);

			StringWriter sw = new StringWriter();
			XmlWriter writer = null;
			try
			{
				writer = new XmlTextWriter(sw);
				fb.Generate(new LanguageModelGenerator(writer));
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
