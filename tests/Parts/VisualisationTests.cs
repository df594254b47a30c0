using System;
using System.IO;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.SQLite3;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated;
using Xunit;

namespace Tests.Parts
{
    public class VisualisationTests
    {
        /// <summary>
        /// The array table's element call, created by its type GUID as the visualisation runtime
        /// finds it, hands the table's index range and array variable to the IEC element.
        /// </summary>
        [Fact]
        public void ArrayTableCallPassesIndexRangeAndArrayToTheIecElement()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var call = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IComplexElementCall>(new Guid("{13E6DA2F-EB3C-43b0-9C84-D75D02C68711}"));
            var iec = new IecElement();
            var table = new TableElem
            {
                ["m_DataArrayType.iStartIndex"] = 1,
                ["m_DataArrayType.iEndIndex"] = 10,
                ["m_DataArrayVarName"] = "PLC_PRG.aValues",
            };
            ((IComplexElementCallInitialized)call).Initialize(new InitParams { VisualizationData = new VisuData(iec, table) });

            Assert.True(call.ElementCall(iec, null, 0L, null));

            Assert.Equal(1, iec.Values[3474540816L]);
            Assert.Equal(10, iec.Values[48782508L]);
            Assert.Equal("PLC_PRG.aValues", iec.Values[2700714660L]);
        }

        /// <summary>
        /// The XY chart's string measuring, as the runtime calls it: the text up to its NUL is
        /// measured and handed back NUL-terminated with its size and line count.
        /// </summary>
        [Fact]
        public void XYChartMeasuringGivesTheSizeOfATerminatedText()
        {
            var measure = new PELTELOR.ElreVia.VisuElementImplementationExtensions.XYChart.XYChartStringApproxMeasure();
            var length = new PELTELOR.ElreVia.ConvertedIECCode.ShortWrapper();
            var height = new PELTELOR.ElreVia.ConvertedIECCode.ShortWrapper();
            var lines = new PELTELOR.ElreVia.ConvertedIECCode.ShortWrapper();

            char[] result = measure.XYChartMeasureStringApproximately(null, "Pressure\0\0\0".ToCharArray(), false, 80, "Arial", 12, 0, 400, length, height, lines, null);

            Assert.Equal("Pressure\0", new string(result));
            Assert.Equal(1, lines.value);
            Assert.InRange(length.value, 1, 400);
            Assert.True(height.value > 0);
        }

        // The runtime's side of an element call: the generated IEC element, the visualisation's data
        // and the element of the editor behind it.
        private class IecElement : IVisualElementIECGenericAccess
        {
            public System.Collections.Hashtable Values;
            public void SetValuesGeneric(System.Collections.Hashtable values) => Values = values;
        }

        private class TableElem : TestVisualElem, IVisualElem5
        {
            public object this[string stMemberId] { set => GetVisualElemMember(stMemberId, true, value); }
            public IVisualElemMember GetVisualElemMember(string stMemberId) => GetVisualElemMember(stMemberId, false, null);
            public IVisualElem[] NestedElements { get; set; }
            public System.Guid Identification { get; set; }
            public string TypeName => "Table";
            public IVisualElemMemberList MemberList => null;
            public string ElementName => TypeName;
            public ITypeNodeTree DescriptionTree => null;
            public bool IsFrame => false;
            public string InstanceName { get; set; } = "GenElemInst_1";
            public System.Guid OwningObjectGuid { get; set; }
            public IInputConfiguration InputConfiguration => null;
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public IInputEvent[] InternalInputEvents => null;
        }

        private class Member : IVisualElemMember
        {
            public Member(object value) { Value = value; }
            public object Value { get; set; }
            public long Id => 0;
        }

        private class VisuData : IVisualizationData
        {
            private readonly IVisualElementIEC _iec;
            private readonly IVisualElem _elem;
            public VisuData(IVisualElementIEC iec, IVisualElem elem) { _iec = iec; _elem = elem; }
            public IVisualElem GetVisualElem(IVisualElementIEC visualElementIEC) => visualElementIEC == _iec ? _elem : null;
        }

        private class InitParams : IComplexElementCallInitializeParameters
        {
            public IVisualizationData VisualizationData { get; set; }
            public IVisuMessageManager VisuMessageManager { get; set; }
            public long SourcePosition { get; set; }
            public ITypeNodeCollector TypeNodeCollector => null;
            public int TopLevelPosition => 0;
            public IVisuOnlineManager VisuOnlineManager => null;
            public IVisualizationInstance VisualizationInstance => null;
        }

        /// <summary>
        /// The web-visu cache's own statements through the SQLite wrapper: tables made in a batch,
        /// the version row and a visualization's XML stored through prepared statements, read back.
        /// </summary>
        [Fact]
        public void WebVisuCacheTablesAreWrittenAndReadThroughTheSQLiteWrapper()
        {
            string stDbFile = Path.Combine(Path.GetTempPath(), "visu-" + Guid.NewGuid().ToString("N") + ".webvisu.dbf");
            byte[] xml = Encoding.UTF8.GetBytes("<visualization name=\"Main\"/>");
            using (var conn = new SQLiteConnection(stDbFile))
            {
                conn.ExecuteBatch("CREATE TABLE visualization (projectid VARCHAR NOT NULL, visualobjectguid VARCHAR NOT NULL, " +
                    "visumgrguid VARCHAR NOT NULL, xmlfile BLOB, timestamp BIGINT, PRIMARY KEY (projectid, visualobjectguid, visumgrguid));");
                conn.ExecuteBatch("CREATE TABLE version (id BIGINT NOT NULL);");
                conn.PrepareStatement(string.Format("INSERT INTO version VALUES ({0})", 3)).Execute();
                var stmt = conn.PrepareStatement(string.Format("INSERT INTO visualization VALUES ('{0}', '{1}', '{2}', ?, {3});", "", "v1", "m1", 42));
                stmt.BindBlob(1, xml, () => { });
                stmt.Execute();

                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version"))
                    Assert.Equal(3, FirstRow(rs).GetLongValue(0));
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT xmlfile, timestamp FROM visualization WHERE projectid = '' AND visualobjectguid = 'v1' AND visumgrguid = 'm1'"))
                {
                    SQLiteResultRow row = FirstRow(rs);
                    Assert.Equal(xml, row.GetBlobValue(0));
                    Assert.Equal(42, row.GetLongValue(1));
                }
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version WHERE id = 4"))
                    Assert.False(rs.HasRows);
            }
            File.Delete(stDbFile);
        }

        /// <summary>The first row, read while the result set stands on it (as the cache reads).</summary>
        private static SQLiteResultRow FirstRow(ISQLiteResultSet rs)
        {
            var rows = rs.GetEnumerator();
            Assert.True(rows.MoveNext());
            return rows.Current;
        }

        [Fact]
        public void ABatchWithAFailingStatementIsRolledBack()
        {
            string stDbFile = Path.Combine(Path.GetTempPath(), "visu-" + Guid.NewGuid().ToString("N") + ".webvisu.dbf");
            using (var conn = new SQLiteConnection(stDbFile))
            {
                conn.ExecuteBatch("CREATE TABLE version (id BIGINT NOT NULL);");
                Assert.ThrowsAny<Exception>(() => conn.ExecuteBatch("INSERT INTO version VALUES (1);INSERT INTO missing VALUES (2)"));
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version"))
                    Assert.False(rs.HasRows);
            }
            File.Delete(stDbFile);
        }

        /// <summary>
        /// The editor loads the visualisation assembly generated for a profile from the file its
        /// repository profile names.
        /// </summary>
        [Fact]
        public void GeneratedAssemblyOfAProfileIsLoadedFromItsContentFile()
        {
            string stFile = typeof(PELTELOR.ElreVia.Core.IEngine).Assembly.Location;
            var profile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Profile 1",
                new PELTELOR.ElreVia.VisualElemRepository.RepositoryProfile(new PELTELOR.ElreVia.VisualElemRepository.RepositoryContent(stFile)));

            System.Reflection.Assembly assembly = PELTELOR.ElreVia.VisualEditor.VisualizationGeneratedAssemblyLoader.Singleton.LoadGeneratedAssembly(profile);

            Assert.Equal(stFile, assembly.Location);
        }

        /// <summary>A profile whose repository names no generated assembly is reported as failed loading.</summary>
        [Fact]
        public void AProfileWithoutGeneratedAssemblyFailsToLoad()
        {
            var profile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Old profile",
                new PELTELOR.ElreVia.VisualElemRepository.RepositoryProfile(new PELTELOR.ElreVia.VisualElemRepository.RepositoryContent(null)));

            var ex = Assert.Throws<PELTELOR.ElreVia.VisualEditor.GeneratedAssemblyLoadingFailedException>(() => PELTELOR.ElreVia.VisualEditor.VisualizationGeneratedAssemblyLoader.Singleton.LoadGeneratedAssembly(profile));

            Assert.IsType<PELTELOR.ElreVia.VisualEditor.GeneratedAssemblyNotLoadedDueToOldProfileException>(ex.InnerException);
        }

        /// <summary>
        /// A compile message on a line of the visualisation's input definition names that line,
        /// counted from one, in the plug-in's text reached through its injected engine.
        /// </summary>
        [Fact]
        public void ACompilePositionOfAnInputLineNamesTheLineFromOne()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();

            var position = PELTELOR.ElreVia.VisualObject.VisualSourcePosition.GetCompilePositionForInputLine(4);

            Assert.Equal("Visualization input, line 5", position.ToString());
        }

        /// <summary>
        /// The category of the visualisations' conversion messages, created by its type GUID as the
        /// message list finds it, is named by the plug-in's text.
        /// </summary>
        [Fact]
        public void TheConversionMessageCategoryIsFoundByItsTypeGuidAndNamed()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();

            var category = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<PELTELOR.ElreVia.Core.Messages.IMessageCategory>(new Guid("{43B2A435-15ED-43D5-9569-9D75337E96EE}"));

            Assert.Equal("Visualization conversion", category.Text);
        }

        /// <summary>
        /// An element type that is not installed is reported once per name in the visualisation's
        /// message category, however often the editor meets it.
        /// </summary>
        [Fact]
        public void AMissingElementIsReportedOnceInTheVisualisationMessages()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var reporting = new PELTELOR.ElreVia.VisualEditor.NotInstalledElementsReporting();

            reporting.ReportMissing("Gauge42", 7, Guid.NewGuid(), PELTELOR.ElreVia.Core.Messages.Severity.Warning);
            reporting.ReportMissing("Gauge42", 7, Guid.NewGuid(), PELTELOR.ElreVia.Core.Messages.Severity.Warning);

            var messages = PELTELOR.ElreVia.VisualEditor.APEnvironment.MessageStorage.GetMessages(new PELTELOR.ElreVia.VisualEditor.VisualMessageCategory());
            Assert.Single(messages, m => m.Text == "Visualization element Gauge42 not installed" && m.Severity == PELTELOR.ElreVia.Core.Messages.Severity.Warning);
        }

        /// <summary>
        /// The web-visu cache beside the project hands a visualisation's stored XML back while the
        /// object is unchanged, and asks for an update once the object manager has stored it again.
        /// </summary>
        [Fact]
        public void TheWebVisuCacheKeepsAVisualisationsXmlUntilItsObjectIsStoredAgain()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            string stFolder = Path.Combine(Path.GetTempPath(), "visu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(stFolder);
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(950, Path.Combine(stFolder, "Plant.project"), false), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            // the object the visualisation stands for (the visualisation object is not in the build yet)
            var mo = om.AddObject(950, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM MainVisu", ""), "MainVisu");
            var visu = new PELTELOR.ElreVia.VisualObject.VisuRegistrationObject(mo, PELTELOR.ElreVia.VisualObject.VisualUsageType.Visu, Guid.NewGuid());
            Guid gdVisuMgr = Guid.NewGuid();
            byte[] xml = Encoding.UTF8.GetBytes("<visualization name=\"MainVisu\"/>");
            byte[] cached;
            long lTimestamp;

            using (var cache = new PELTELOR.ElreVia.VisualObject.WebVisualization.WebVisuXmlCache())
            {
                Assert.Equal(PELTELOR.ElreVia.VisualObject.WebVisualization.UpToDateResult.NotFound, cache.IsUpToDate(visu, gdVisuMgr, out cached, out lTimestamp));
                cache.InsertVisualization(visu, gdVisuMgr, xml, lTimestamp);
                Assert.Equal(PELTELOR.ElreVia.VisualObject.WebVisualization.UpToDateResult.UpToDate, cache.IsUpToDate(visu, gdVisuMgr, out cached, out lTimestamp));
                Assert.Equal(xml, cached);

                om.SetObject(om.GetObjectToModify(950, mo.ObjectGuid), true, null);
                Assert.Equal(PELTELOR.ElreVia.VisualObject.WebVisualization.UpToDateResult.UpdateRequired, cache.IsUpToDate(visu, gdVisuMgr, out cached, out lTimestamp));
            }
            Assert.True(File.Exists(Path.Combine(stFolder, "Plant.webvisu.dbf")));
            Directory.Delete(stFolder, true);
        }

        /// <summary>
        /// The code generated for a visualisation's frames: each frame gets its slot in the global
        /// array of maximal element counts, in the order they are added; another element counts as one.
        /// </summary>
        [Fact]
        public void EachFrameGetsItsSlotOfTheMaximalElementCounts()
        {
            var rectangle = new Elem("Rectangle", "GenElemInst_1", false);
            var frame1 = new Elem("Frame", "GenElemInst_2", true);
            var frame2 = new Elem("Frame", "GenElemInst_3", true);
            var lmHelp = new PELTELOR.ElreVia.VisualObject.CodeGeneration.LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 950);
            var counts = new PELTELOR.ElreVia.VisualObject.CodeGeneration.FramesMaximalElementCounterHelp("FrameMaxElems", lmHelp);
            foreach (IVisualElem elem in new[] { rectangle, frame1, frame2 })
                counts.AddElement(elem);

            Assert.True(counts.Necessary());
            Assert.Equal("ARRAY[0..1] OF INT", counts.GetDeclaration().type);
            Assert.Equal("FrameMaxElems[1]", counts.GetMaxElementCount(frame2).ToString());
            Assert.Equal("1", counts.GetMaxElementCount(rectangle).ToString());
        }

        private class Elem : TestVisualElem, IVisualElem
        {
            public Elem(string typeName, string instanceName, bool isFrame) { TypeName = typeName; InstanceName = instanceName; IsFrame = isFrame; }
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName { get; }
            public ITypeNodeTree DescriptionTree => null;
            public bool IsFrame { get; }
            public string InstanceName { get; set; }
            public IInputConfiguration InputConfiguration => null;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public string ElementName => TypeName;
        }

        /// <summary>
        /// The complex inputs of a visualisation's elements: the instances of one input function
        /// block stand in one array, each element in its own entry, declared as large as needed.
        /// </summary>
        [Fact]
        public void ComplexInputsOfOneFunctionBlockShareOneArray()
        {
            var context = new PELTELOR.ElreVia.VisualObject.CodeGeneration.CodeGenContext();
            context.LMHelp = new PELTELOR.ElreVia.VisualObject.CodeGeneration.LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 950);
            var instances = new PELTELOR.ElreVia.VisualObject.CodeGeneration.ComplexInputInstances(context);
            var tap = new ComplexInput { ImplementationName = "Visu_TapInput" };
            var button1 = new Elem("Button", "GenElemInst_1", false);
            var button2 = new Elem("Button", "GenElemInst_2", false);

            Assert.Equal("GEN_CI_VisuFbInputTap_0[0]", instances.AddInstance(button1, "VisuFbInputTap", tap).ToString());
            Assert.Equal("GEN_CI_VisuFbInputTap_0[1]", instances.AddInstance(button2, "VisuFbInputTap", tap).ToString());

            var declaration = instances.Declarations.Single();
            Assert.Equal("GEN_CI_VisuFbInputTap_0", declaration.name);
            Assert.Equal("ARRAY[0..1] OF Visu_TapInput", declaration.type);
            Assert.Equal("Inputs.GEN_CI_VisuFbInputTap_0[1]", instances.CreateInstanceAccess(context.LMHelp.CreateVarExpr("Inputs"), button2.Identification, "Visu_TapInput").ToString());
        }

        private class ComplexInput : IComplexInput
        {
            public string ImplementationName { get; set; }
            public string Name => ImplementationName;
            public ITypeNodeTree DescriptionTree => null;
        }

        /// <summary>
        /// The registration code of a visualisation: a function block that declares an instance of
        /// the visualisation's type, registers it with the dialog manager in FB_Init (and makes it the
        /// start visualisation) and unregisters it in FB_Exit, with the ids its description gives, and
        /// a global list holding the block's instance.
        /// </summary>
        [Fact]
        public void TheRegistrationCodeRegistersAndUnregistersTheVisualisation()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var mo = om.AddObject(951, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM Alarms", ""), "Alarms");
            var visu = new PELTELOR.ElreVia.VisualObject.VisuRegistrationObject(mo, PELTELOR.ElreVia.VisualObject.VisualUsageType.Dialog, Guid.NewGuid());
            var desc = new PELTELOR.ElreVia.VisualObject.CodeGeneration.GenericFbDescription { FbGuid = Guid.NewGuid() };
            Guid gdInit = Guid.NewGuid();
            desc.AddMethod("FB_Init", gdInit);
            desc.AddMethod("FB_Exit", Guid.NewGuid());
            Guid gdGvl = Guid.NewGuid();
            var generation = new PELTELOR.ElreVia.VisualObject.CodeGeneration.VisuRegistrationCodeGeneration(desc, gdGvl,
                new System.Collections.Generic.List<PELTELOR.ElreVia.VisualObject.VisuRegistrationObject> { visu }, "", true,
                null, null, null, false, Identifiers.Create(), -1);

            var lm = System.Xml.Linq.XElement.Parse("<language-model>" + generation.LanguageModelEntry + "</language-model>");

            var pou = lm.Element("pou");
            Assert.Equal(desc.FbGuid.ToString(), (string)pou.Attribute("id"));
            Assert.Contains("__VisuInstance_Alarms__vis : Alarms__vis;", (string)pou.Element("interface"));
            var init = pou.Elements("method").Single(m => (string)m.Attribute("name") == "FB_Init");
            Assert.Equal(gdInit.ToString(), (string)init.Attribute("id"));
            Assert.Contains("dialogManager.RegisterDialog(__VisuInstance_Alarms__vis);", (string)init.Element("body"));
            Assert.Contains("g_VisuManager.SetStartVisu(__VisuInstance_Alarms__vis);", (string)init.Element("body"));
            var exit = pou.Elements("method").Single(m => (string)m.Attribute("name") == "FB_Exit");
            Assert.Contains("dialogManager.UnregisterDialog(__VisuInstance_Alarms__vis);", (string)exit.Element("body"));
            var gvl = lm.Element("global-interface");
            Assert.Equal(gdGvl.ToString(), (string)gvl.Attribute("id"));
            Assert.Contains((string)pou.Attribute("name"), (string)gvl.Element("interface"));
        }

        /// <summary>
        /// The registration code's FB_Reinit replays the init code the manager hands over (its text lists' and
        /// images' registrations) inside an implicit block it opens and closes, as FB_Init does.
        /// </summary>
        [Fact]
        public void TheRegistrationCodesReinitRunsTheInitCodeInsideAnImplicitBlock()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var mo = om.AddObject(952, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM Main", ""), "Main");
            var visu = new PELTELOR.ElreVia.VisualObject.VisuRegistrationObject(mo, PELTELOR.ElreVia.VisualObject.VisualUsageType.Embedded, Guid.NewGuid());
            var desc = new PELTELOR.ElreVia.VisualObject.CodeGeneration.GenericFbDescription { FbGuid = Guid.NewGuid() };
            desc.AddMethod("FB_Init", Guid.NewGuid());
            desc.AddMethod("FB_Exit", Guid.NewGuid());
            var generation = new PELTELOR.ElreVia.VisualObject.CodeGeneration.VisuRegistrationCodeGeneration(desc, Guid.NewGuid(),
                new System.Collections.Generic.List<PELTELOR.ElreVia.VisualObject.VisuRegistrationObject> { visu }, "", false,
                null, new[] { "RegisterTextList();" }, null, true, Identifiers.Create(), -1);

            var lm = System.Xml.Linq.XElement.Parse("<language-model>" + generation.LanguageModelEntry + "</language-model>");

            var reinit = lm.Element("pou").Elements("method").Single(m => (string)m.Attribute("name") == "FB_Reinit");
            string[] lines = ((string)reinit.Element("body")).Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "{implicit on}", "RegisterTextList();", "{implicit off}" }, lines.Select(l => l.Trim()));
        }

        /// <summary>
        /// The visualisation settings block: one getter per kind of setting that has settings, each
        /// answering its keys and the caller's default for any other key; no getter for a kind
        /// without settings.
        /// </summary>
        [Fact]
        public void TheSettingsBlockAnswersEachKeyAndTheDefaultForOthers()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var settings = new PELTELOR.ElreVia.VisualObject.CodeGeneration.VisuSettingsHelper();
            settings.AddDintSetting("MaxClients", 4);
            settings.AddBooleanSetting("UseUnicode", true);
            var desc = new PELTELOR.ElreVia.VisualObject.CodeGeneration.GenericFbDescription { FbGuid = Guid.NewGuid() };
            Guid gdDint = Guid.NewGuid();
            desc.AddMethod("GetDintValue", gdDint);

            var lm = System.Xml.Linq.XElement.Parse("<language-model>" + settings.GenerateLanguageModelSnippet(desc, "VisuSettings", Identifiers.Create(), "") + "</language-model>");

            var pou = lm.Element("pou");
            Assert.StartsWith("{implicit on}", (string)pou.Element("interface"));
            Assert.Contains("FUNCTION_BLOCK VisuSettings EXTENDS Visu_FbSettingsMgr_Base", (string)pou.Element("interface"));
            Assert.Equal(new[] { "GetBoolValue", "GetDintValue", "FB_Init", "FB_Reinit" }, pou.Elements("method").Select(m => (string)m.Attribute("name")));
            var getDint = pou.Elements("method").Single(m => (string)m.Attribute("name") == "GetDintValue");
            Assert.Equal(gdDint.ToString(), (string)getDint.Attribute("id"));
            Assert.Contains("stKey : STRING;", (string)getDint.Element("interface"));
            string body = ((string)getDint.Element("body")).Replace("\r", "");
            Assert.Contains("IF stKey = 'MaxClients' THEN\n\tGetDintValue :=  4 ;\nELSE\n\tGetDintValue := diDefault;\nEND_IF", body);
        }

        /// <summary>
        /// The code of one method of a visualisation's inputs block: the code for all elements
        /// first, then one CASE over the element number with a branch per element, in ascending
        /// order whatever order the elements came in; the array its variables stand in is declared.
        /// </summary>
        [Fact]
        public void AnInputMethodRunsTheCommonCodeThenOneCaseBranchPerElement()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var lmHelp = new PELTELOR.ElreVia.VisualObject.CodeGeneration.LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 950);
            var builder = lmHelp.Builder;
            var method = new PELTELOR.ElreVia.VisualObject.CodeGeneration.Method("OnMouseDown", "BOOL");
            var input = new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingFBMethod(method);
            input.AddElementCode(3, builder, builder.CreateAssignmentStatement(null, lmHelp.CreateVarExpr("bPressed3"), lmHelp.Value_1_Literal));
            input.AddElementCode(1, builder, builder.CreateAssignmentStatement(null, lmHelp.CreateVarExpr("bPressed1"), lmHelp.Value_1_Literal));
            input.AddCodeForAllElements(builder.CreateAssignmentStatement(null, lmHelp.CreateVarExpr("xEvent"), lmHelp.Value_1_Literal));
            var variables = new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingMethodVariables();
            variables.AddArrayDecl(new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingArrayDeclaration("BOOL", "arrgenv", 0, 2));
            input.DeclareVariables(variables);

            input.FillUnderlyingMethod(lmHelp, false);

            Assert.Equal("xEvent := 1;\nCASE iElemNr OF\n1:\nbPressed1 := 1;\n3:\nbPressed3 := 1;\nEND_CASE", method.ImplementationText);
            Assert.Equal("METHOD OnMouseDown : BOOL\r\nVAR\r\n\tarrgenv : ARRAY[0..2] OF BOOL;\r\nEND_VAR\r\n", method.DeclarationText);
        }

        /// <summary>
        /// The check of a visualisation's interface before code is generated: a variable that is
        /// neither input, in-out nor external is left out and reported as a warning at its line;
        /// the input is kept as the visualisation's input.
        /// </summary>
        [Fact]
        public void ALocalVariableInTheInterfaceIsLeftOutAndReportedAtItsLine()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            string stInterface = "VAR_INPUT\n\txOn : BOOL;\nEND_VAR\nVAR\n\tiCount : INT;\nEND_VAR";

            var info = PELTELOR.ElreVia.VisualObject.VisualizationInterfaceInfo.CreateIfNeeded("Main", stInterface, false);

            var variable = info.Variables.Single();
            Assert.Equal("xOn", variable.name);
            Assert.Equal(PELTELOR.ElreVia.Core.LanguageModel.Operator.VISULIB_VAR_INPUT_INPUT, variable.vartype);
            var lmHelp = new PELTELOR.ElreVia.VisualObject.CodeGeneration.LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 950);
            long lLine5 = PELTELOR.ElreVia.VisualObject.VisualSourcePosition.GetCompilePositionForInputLine(4).Position;
            Assert.Equal("{p " + lLine5 + "}{warning 'Only input inout var supported' show_compile}", info.MessageStatements(lmHelp).Single().ToString());
        }

        /// <summary>
        /// The visualisation's interface service, created by its type GUID as the dependency bags
        /// inject it, gives a visualisation's interface only once it was handed the visualisation.
        /// </summary>
        [Fact]
        public void TheInterfaceServiceAnswersOnlyOnceItWasGivenItsVisualisation()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var service = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<PELTELOR.ElreVia.VisualObject.IVisualInterfaceService4>(new Guid("{45B724B3-D433-4D3D-BD0D-71042292ED0B}"));

            var e = Assert.Throws<Exception>(() => service.GetVariables(PELTELOR.ElreVia.VisualObject.GetVariablesRequest.All, false));
            Assert.Equal("The instance is not initialized correctly", e.Message);
        }

        /// <summary>
        /// The start visualisation's block: its FB_Init reports a start visualisation that does not
        /// exist or is not instantiated as compile errors, else makes the visualisation's instance in
        /// the common registration the visu manager's start visualisation.
        /// </summary>
        [Fact]
        public void TheStartVisuBlockSetsTheRegisteredInstanceOrReportsItsAbsence()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var desc = new PELTELOR.ElreVia.VisualObject.CodeGeneration.GenericFbDescription { FbGuid = Guid.NewGuid() };
            desc.AddMethod("FB_Init", Guid.NewGuid());

            string snippet = PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.VisuStartVisuHelper.GenerateLanguageModelSnippet(
                desc, "VisuStart", "Main", "{messageguid 'x'}", Identifiers.Create(), 1, Guid.NewGuid());

            var pou = System.Xml.Linq.XElement.Parse("<language-model>" + snippet + "</language-model>").Element("pou");
            var init = pou.Elements("method").Single(m => (string)m.Attribute("name") == "FB_Init");
            Assert.Contains("bInitRetains : BOOL;", (string)init.Element("interface"));
            string body = ((string)init.Element("body")).Replace("\r", "");
            Assert.Contains("{IF NOT defined(pou:Main__vis)}\n{messageguid 'x'}{p 2}{error 'The start visualization Main does not exist' show_compile}", body);
            Assert.Contains("{IF NOT defined(variable:__VisuInitInstantiation_Instance.__VisuInstance_Main__vis)}", body);
            Assert.Contains("g_VisuManager.SetStartVisu(__VisuInitInstantiation_Instance.__VisuInstance_Main__vis);", body);
        }

        /// <summary>
        /// Where a visualisation manager may be added: below an application that holds none yet,
        /// and nowhere else; once added, the application must hold exactly one.
        /// </summary>
        [Fact]
        public void AnApplicationTakesAVisualisationManagerOnlyWhileItHoldsNone()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var app = new PELTELOR.ElreVia.ApplicationObject.ApplicationObject();
            var appMo = om.AddObject(952, Guid.Empty, Guid.NewGuid(), app, "Application");
            var pou = new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM PLC_PRG", "");
            om.AddObject(952, appMo.ObjectGuid, Guid.NewGuid(), pou, "PLC_PRG");

            Assert.True(PELTELOR.ElreVia.VisualObject.ManagerCommon.AcceptsParentObject(app));
            Assert.False(PELTELOR.ElreVia.VisualObject.ManagerCommon.AcceptsParentObject(pou));
            Assert.Equal(-1, PELTELOR.ElreVia.VisualObject.ManagerCommon.CheckRelationships(app, new PELTELOR.ElreVia.Core.Objects.IObject[0]));
        }

        /// <summary>
        /// The variables the input actions of a visualisation's elements need in the inputs block: those
        /// without initial values of one method and type stand in one array, one with initial values gets a
        /// name of its own.
        /// </summary>
        [Fact]
        public void InputActionVariablesOfOneTypeShareAnArrayAndInitialisedOnesGetTheirOwnName()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(952, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM Visu", ""), "Visu");
            var context = new PELTELOR.ElreVia.VisualObject.CodeGeneration.CodeGenContext { VisualObject = new PELTELOR.ElreVia.VisualObject.VisualObject { MetaObject = mo } };
            var flags = new Variable("BOOL", 2, null);
            var counter = new Variable("INT", 1, new[] { "5" });
            var action = new DeclaringAction(flags, counter);
            var table = new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingVariableDeclarationTable(new PELTELOR.ElreVia.VisualObject.CodeGeneration.VarInfo[0]);

            table.Collect(new IVisualElem[] { new InputElem(new InputEvent("EXECUTEMOUSEDOWN", action)) }, context);

            Assert.Equal(new[] { "arrgenv[0]", "arrgenv[1]" }, flags.VariableNames);
            Assert.Equal(new[] { "genv" }, counter.VariableNames);
            Assert.Same(counter, table["EXECUTEMOUSEDOWN"].GetVariablesToDeclare(action)[1]);
            var array = table["EXECUTEMOUSEDOWN"].ArrayDeclarations.Single();
            Assert.Equal("arrgenv : ARRAY[0..1] OF BOOL", array.VariableName + " : ARRAY[" + array.LowerBound + ".." + array.UpperBound + "] OF " + array.BaseType);
        }

        /// <summary>
        /// The inputs block extends the input base block and keeps only the methods the elements use (found
        /// by name regardless of case); the template's other methods are dropped.
        /// </summary>
        [Fact]
        public void TheInputsBlockKeepsOnlyTheMethodsItsElementsUse()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var lmHelp = new PELTELOR.ElreVia.VisualObject.CodeGeneration.LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 950);
            var fb = new PELTELOR.ElreVia.VisualObject.CodeGeneration.FunctionBlock("Visu_VISU_INPUTS");
            fb.AddMethod(new PELTELOR.ElreVia.VisualObject.CodeGeneration.Method("EXECUTEMOUSEDOWN", "BOOL"));
            fb.AddMethod(new PELTELOR.ElreVia.VisualObject.CodeGeneration.Method("EXECUTEMOUSEUP", "BOOL"));
            var inputs = new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingFB(fb);
            inputs.GetMethod("ExecuteMouseDown").AddElementCode(1, lmHelp.Builder, lmHelp.Builder.CreateAssignmentStatement(null, lmHelp.CreateVarExpr("xPressed"), lmHelp.Value_1_Literal));

            var result = inputs.GetCode(953, lmHelp, new PELTELOR.ElreVia.VisualObject.CodeGeneration.InputHandlingVariableDeclarationTable(new PELTELOR.ElreVia.VisualObject.CodeGeneration.VarInfo[0]));

            Assert.Equal("EXECUTEMOUSEDOWN", result.Methods.Single().Name);
            Assert.Equal("VisuFbInputBase2", result.BaseExpression.ToString());
        }

        private class InputElem : Elem, IVisualElem, IInputConfiguration
        {
            public InputElem(params IInputEvent[] events) : base("Button", "GenElemInst_1", false) { InputEvents = events; }
            public IInputEvent[] InputEvents { get; }
            public IComplexInput[] ComplexInputs => new IComplexInput[0];
            public bool StandardInputhandling => false;
            public new IInputConfiguration InputConfiguration => this;
        }

        private class InputEvent : IInputEvent
        {
            public InputEvent(string method, params IInputAction[] actions) { MethodName = method; Actions = actions; }
            public string MethodName { get; }
            public string EventName => MethodName;
            public IInputAction[] Actions { get; }
        }

        private class DeclaringAction : IInputActionHasDeclaration2
        {
            private readonly IVariableToDeclare[] _vars;
            public DeclaringAction(params IVariableToDeclare[] vars) { _vars = vars; }
            public IVariableToDeclare[] GetVariablesToDeclare(IVisualElem elem) => _vars;
            public string GenerateSTCode(IInputCodeGenerationData data) => string.Empty;
        }

        private class Variable : IVariableToDeclare
        {
            public Variable(string type, int count, string[] initialValues) { Type = type; Count = count; InitialValues = initialValues; }
            public int Count { get; }
            public string Type { get; }
            public string[] VariableNames { get; set; }
            public string[] InitialValues { get; }
            public object ArrayDeclaration { get; set; }
        }

        // The library's identifiers as the code generation asks for them: each is its own name,
        // the visu manager's instance is g_VisuManager.
        private class Identifiers : System.Runtime.Remoting.Proxies.RealProxy
        {
            private Identifiers(Type type) : base(type) { }

            public static PELTELOR.ElreVia.VisualObject.CodeGeneration.ILibraryIdentifiers Create()
                => (PELTELOR.ElreVia.VisualObject.CodeGeneration.ILibraryIdentifiers)new Identifiers(typeof(PELTELOR.ElreVia.VisualObject.CodeGeneration.ILibraryIdentifiers)).GetTransparentProxy();

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                var method = (System.Reflection.MethodInfo)call.MethodBase;
                string name = method.Name.Substring("get_".Length);
                object value = method.ReturnType == typeof(string) ? (name == "VisuManagerInst" ? "g_VisuManager" : name)
                    : new Identifiers(method.ReturnType).GetTransparentProxy();
                return new System.Runtime.Remoting.Messaging.ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
