using PELTELOR.ElreVia.Compression.Checksums;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem.Repository;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGenerationAlarmTableDefinition;
using PELTELOR.ElreVia.VisualObject.StateEnums;
using PELTELOR.ElreVia.VisualObject.Trace;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Trace;

using System;
using System.IO;
using System.Xml;
using System.Text;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    internal class VisuStartVisuHelper
    {
        public static string GenerateLanguageModelForErrorMessages(string startVisu, string msgGuid, ILibraryIdentifiers idents,
            int projectHandle, Guid gdApplication)
        {
            // Passes true, so the snippet contains only the error checks and no SetStartVisu call.
            return GenerateLanguageModelSnippet(startVisu, msgGuid, idents, projectHandle, gdApplication, true);
        }
        
        public static string GenerateLanguageModelSnippet(GenericFbDescription fbDesc, string stPouName, string stStartVisu, string stMessageGuid,
            ILibraryIdentifiers idents, int nProjectHandle, Guid gdApplication)
        {
            // Mutates the caller's description: its FbName is overwritten with stPouName.
            fbDesc.FbName = stPouName;
            FbHelper fb = new FbHelper(stPouName, " ", true);

            MethodHelper metInit = new MethodHelper("FB_Init", "BOOL");
            metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInitRetains");
            metInit.Declaration.AddVariable(Operator.VarInConst, "BOOL", "bInCopyCode");

            if (CompilerVersions.GE_V35_6)
            {
                metInit.Attributes.Add(CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG,
                    256L.ToString());
            }

            StatementList st = new StatementList();
            string s = GenerateLanguageModelSnippet(stStartVisu, stMessageGuid, idents, nProjectHandle, gdApplication, false);
            // The snippet is null when the start visualization name ends empty and GE_V35 is not
            // set; FB_Init then gets no statements.
            if (s != null)
            {
                st.AddStatement(s);
            }
            metInit.Statements = st;
            fb.AddMethod(metInit);

            // Runs after FB_Init is attached, so it is given the complete FB.
            GenericFbGenerator.AdaptFbToDescription(fb, fbDesc);

            StringWriter sw = new StringWriter();
            XmlWriter writer = null;
            try
            {
                writer = new XmlTextWriter(sw);
                LanguageModelGenerator gen = new LanguageModelGenerator(writer);
                fb.Generate(gen);
            }
            finally
            {
                // Closing flushes the XML into sw before it is read, and runs even when Generate
                // throws.
                if (writer != null)
                    writer.Close();
            }
            return sw.ToString();

        }

        /// <summary>
        /// Generate code for FB_Init in implicit context.
        /// Code for errors inserted at beginning. Parameters are: msgGuid, severity level (0,1,2)
        /// </summary>
        private static string GenerateLanguageModelSnippet(string stStartVisu, string stMessageGuid, ILibraryIdentifiers idents,
            int projectHandle, Guid gdApplication, bool onlyCompileMessages)
        {
            // Only the text after the last dot is checked: "App.MainVisu" gives "MainVisu", while
            // "App." or an empty string gives an empty name and falls to the else branch.
            string[] stNameParts = stStartVisu.Split('.');
            string stName = stNameParts[stNameParts.Length - 1];
            if (stName.Length > 0)
            {
                StringBuilder sb = new StringBuilder(300);
                
                string stInst;
                if (CompilerVersions.GE_V34)
                {
                    sb.AppendLine("{implicit on}");
                    stInst = VisuInstanceNameBuilder.BuildInstanceNameWithPrefix(projectHandle, gdApplication, stStartVisu);
                }
                else
                {
                    stInst = "__VisuInitInstance" + stName + Common.VISU_FB_EXTENSION + ".inst" + stNameParts[stNameParts.Length - 1] + Common.VISU_FB_EXTENSION;
                }
				
                if (CompilerVersions.GE_V34)
                {
                    string sMessage = string.Format(Strings.StartVisuNotExistingPattern, stStartVisu);
                    // When GE_V34 is set, the outer IF reports a missing visualization type and
                    // its ELSE encloses the instance check below, which is why a second END_IF is
                    // appended later.
                    sb.AppendFormat("{{IF NOT defined(pou:{0})}}\r\n{1}{{p {2}}}{{error '{3}' show_compile}}\r\n{{ELSE}}",
                        Common.GetVisuTypename(stStartVisu), stMessageGuid, (int)VisuPluginLoaderSeverityLevel.Error, sMessage);
                }

                string sMessage2 = string.Format(Strings.StartVisuNotInstantiated, stStartVisu);
                sb.AppendFormat("{{IF NOT defined(variable:{0})}}\r\n{1}{{p {2}}}{{error '{3}' show_compile}}\r\n",
                    stInst, stMessageGuid, (int)VisuPluginLoaderSeverityLevel.Error, sMessage2);

                // The ELSE branch with the SetStartVisu call on the visualization manager instance
                // is emitted only for the FB variant.
                if (!onlyCompileMessages)
                {
                    sb.AppendFormat("{{ELSE}}\r\n{{implicit on}}{1}.SetStartVisu({0});\r\n{{implicit off}}", stInst, idents.VisuManagerInst);
                }

                sb.Append("{END_IF}\r\n");
                if (CompilerVersions.GE_V34)
                {
                    sb.Append("{END_IF}");
                }
                if (CompilerVersions.GE_V34)
                {
                    sb.AppendLine("{implicit off}");
                }

                return sb.ToString();
            }
            else
            {
                if (CompilerVersions.GE_V35)
                {
                    return string.Format("\r\n{0}\r\n{{p {1}}}{{warning '{2}' show_compile}}\r\n",
                        stMessageGuid, (int)VisuPluginLoaderSeverityLevel.Error, Utilities.NoStartVisuDisplayArbitrary);
                }
                return null;
            }
        }
    }
}
