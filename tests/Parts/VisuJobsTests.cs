/*
 * Tests of the jobs a visualisation has in a project: being added through the frame's factories,
 * generating its language model code, and the checks run when the application is compiled. Each
 * test registers its own project through the Application helper and adds a visualisation manager,
 * its web visualisation and a visualisation built from the Elem and Node types below. Code
 * generation is driven by asking the engine to update an object's language model and reading back
 * the text provided for that object's guid. The active visualisation profile is shared state, so
 * every test that sets it clears it in a finally block.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
using Utilities = PELTELOR.ElreVia.VisualObject.Utilities;
using Xunit;

namespace Tests.Parts
{
    public class VisuJobsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Base project handle; the code test uses Handle + 1 so its project does not collide with
        /// the one the frame test registers.
        /// </summary>
        private const int Handle = 981;

        /// <summary>
        /// The frame's "add object" puts a visualisation manager and a visualisation below an application:
        /// the application is then one with a visualisation manager, and the visualisation belongs to it.
        /// </summary>
        [Fact]
        public void TheFrameAddsAManagerAndAVisualisationBelowAnApplication()
        {
            Guid gdApp = Application(Handle);
            // The frame is taken through the system instances after Application has started the
            // platform; the factories come from the concrete frame of the same engine.
            var frame = (PELTELOR.ElreVia.Core.Views.Frame)PELTELOR.ElreVia.Core.SystemInstances.Engine.Frame;
            var factories = ((_3S.ElreVia.Frame.Frame)CorePlatform.Get<_3S.ElreVia.Core.IEngine>().Frame).ObjectFactories;
            // Single() fails the test if the manager or visualisation factory is registered zero
            // times or more than once.
            var managerFactory = factories.OfType<VisualManagerObjectFactory>().Single();
            var visuFactory = factories.OfType<VisualObjectFactory>().Single();
            var page = (VisualWizardPage)visuFactory.CreateWizardPage();
            page.ObjectNameControl.Text = "MainVisu";

            // The manager is added before the visualisation, both directly below the application;
            // each call reports problems through its out message.
            var manager = frame.AddObject(managerFactory, Handle, gdApp, managerFactory.CreateWizardPage(), out string stManagerMessage);
            var visu = frame.AddObject(visuFactory, Handle, gdApp, page, out string stVisuMessage);

            // Null-coalescing checks both messages in one assert: if the manager message is null
            // the visualisation message is checked, and if it is not null the assert fails on it.
            Assert.Null(stManagerMessage ?? stVisuMessage);
            Assert.True(Utilities.IsApplicationWithVisuManager(Handle, gdApp, out VisualManagerObject found));
            // Same, not Equal: the manager found through the application must be the very object
            // the frame added.
            Assert.Same(manager.Object, found);
            Assert.Equal(gdApp, ((VisualObject)visu.Object).ApplicationGuid);
        }

        /// <summary>
        /// The code the platform has the visualisation generate (its language model, taken again as the
        /// engine updates it, under the project's visualisation profile): a visualisation with a rectangle
        /// and a table gets a block with an instance of each element's type, both in its element array,
        /// and the initialisation of the table's data array from its configured value.
        /// </summary>
        [Fact]
        public void TheVisualisationsCodeDeclaresItsElements()
        {
            Guid gdApp = Application(Handle + 1);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var manager = om.AddObject(Handle + 1, gdApp, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager");
            // The web visualisation sits below the manager, not the application, as a client of
            // it.
            om.AddObject(Handle + 1, manager.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
            var visu = new VisualObject();
            // The rectangle's only node is its fill colour with id 1 and type DWORD; the table's
            // is the name of its data array variable with id 2 and type STRING.
            visu.VisualElemList.Add(new Elem("VisuFbElemSimple", "Rectangle", "GenElemInst_1", new Node("m_FillColor", 1, "DWORD", 0xFFFF0000u)));
            visu.VisualElemList.Add(new Elem("VisuFbElemTable", "Table", "GenElemInst_2", new Node("m_DataArrayVarName", 2, "STRING", "PLC_PRG.aValues")));
            // The visualisation is added only after its elements, so their list is complete when
            // the object enters the project.
            var mo = om.AddObject(Handle + 1, gdApp, Guid.NewGuid(), visu, "MainVisu");

            var profiles = (PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfileManager)APEnvironment.VisualizationProfileMgr;
            // A profile with no libraries given is enough for this code; the finally below puts
            // the manager back to having no active profile.
            profiles.ActiveProfile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Profile", null);
            try
            {
                ((PELTELOR.ElreVia.Core.IEngine9)APEnvironment.Engine).UpdateLanguageModel(Handle + 1, mo.ObjectGuid);
            }
            finally
            {
                profiles.ActiveProfile = null;
            }

            // The generated code is read back by the visualisation's object guid, the key the
            // update above was run for.
            string lm = PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager.ProvidedLanguageModels[mo.ObjectGuid];
            // Each element type gets an instance array sized by its count; with one rectangle and
            // one table both arrays run 0..0.
            Assert.Contains("VisuFbElemSimple_Instances : ARRAY[0..0] OF VisuFbElemSimple;", lm);
            Assert.Contains("VisuFbElemTable_Instances : ARRAY[0..0] OF VisuFbElemTable;", lm);
            // The table was added second, so its instance fills slot 1 of the element array.
            Assert.Contains("IElemArray[1] := VisuFbElemTable_Instances[0];", lm);
            // The STRING node's value comes out as a quoted literal assigned to the instance
            // member named by the node's path.
            Assert.Contains("VisuFbElemTable_Instances[0].m_DataArrayVarName := 'PLC_PRG.aValues';", lm);
        }

        /// <summary>
        /// The checks before compile, as the platform's compile of the application runs them through the project's
        /// visualisation manager: a visualisation profile whose VisuElems library is for compilers from 3.5.1 on, with a
        /// 3.5.0 compiler, is an error of the compile naming both, and the manager generates no compile's code for it.
        /// </summary>
        [Fact]
        public void TheCompileReportsAProfileThatDoesNotFitTheCompiler()
        {
            // The compile runs over the project's active application, so this test uses the
            // project the platform creates.
            var project = CorePlatform.CreateProject();
            Guid gdApp = Application(project.Handle, project.ActiveApplication);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            var manager = om.AddObject(project.Handle, gdApp, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager");
            var webVisu = new WebVisualizationObject();
            // The web visualisation's start page names the visualisation added below.
            webVisu.ViewSettings.StartVisu = "MainVisu";
            om.AddObject(project.Handle, manager.ObjectGuid, Guid.NewGuid(), webVisu, "WebVisualization");
            var visu = new VisualObject();
            visu.VisualElemList.Add(new Elem("VisuFbElemSimple", "Rectangle", "GenElemInst_1", new Node("m_FillColor", 1, "DWORD", 0xFFFF0000u)));
            om.AddObject(project.Handle, gdApp, Guid.NewGuid(), visu, "MainVisu");
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            string lm;
            var profiles = (PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfileManager)APEnvironment.VisualizationProfileMgr;
            // The profile's single library is VisuElems in version 3.5.4, which the compile is
            // expected to reject against the compiler version in use.
            profiles.ActiveProfile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Profile 3.5.4", null)
            {
                Libraries = new[] { new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationLibrary("System", "VisuElems", new Version(3, 5, 4, 0)) },
            };
            try
            {
                ((_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>()).Compile(gdApp);
                // The manager's code is captured right after the compile, then regenerated outside
                // it by the engine update, so the final assert compares the two.
                lm = PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager.ProvidedLanguageModels[manager.ObjectGuid];
                ((PELTELOR.ElreVia.Core.IEngine9)APEnvironment.Engine).UpdateLanguageModel(project.Handle, manager.ObjectGuid);
            }
            finally
            {
                profiles.ActiveProfile = null;
            }

            // Single with a predicate fails if the profile message appears zero times or more than
            // once among the compile messages.
            var message = Assert.Single(storage.GetMessages(new _3S.ElreVia.Core.Messages.CompileMessageCategory()), m => m.Text.StartsWith("The visualization profile "));
            // The expected text is the resource string filled with the profile's name and the
            // compiler version the platform uses.
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.InconsistencyVisuProfileCompilerVersion, "Profile 3.5.4", APEnvironment.CompilerVersionMgr.CompilerVersionToUse()), message.Text);
            Assert.Equal(_3S.ElreVia.Core.Messages.Severity.Error, message.Severity);
            // the build took the manager's model as it gives it outside a compile
            Assert.Equal(PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager.ProvidedLanguageModels[manager.ObjectGuid], lm);
        }

        // An element as the editor adds it: its type, its instance name, no inputs, and the type nodes of its
        // description with their values.
        internal class Elem : TestVisualElem, IVisualElem, IInputConfiguration, ITypeNodeTree
        {
            /// <summary>
            /// Nodes handed in by the constructor; they are both the tree's top-level nodes and the
            /// ones Accept visits.
            /// </summary>
            private readonly Node[] _nodes;
            public Elem(string typeName, string elementName, string instanceName, params Node[] nodes) { TypeName = typeName; ElementName = elementName; InstanceName = instanceName; _nodes = nodes; }
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName { get; }
            /// <summary>
            /// The element is its own description tree and, below, its own input configuration, so
            /// one object answers both.
            /// </summary>
            public ITypeNodeTree DescriptionTree => this;
            public bool IsFrame => false;
            public string InstanceName { get; set; }
            public IInputConfiguration InputConfiguration => this;
            /// <summary>
            /// A fresh empty array on each call: no input events, no complex inputs and no standard
            /// input handling.
            /// </summary>
            public IInputEvent[] InputEvents => new IInputEvent[0];
            public IComplexInput[] ComplexInputs => new IComplexInput[0];
            public bool StandardInputhandling => false;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public string ElementName { get; }
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public ITypeNode[] TypeNodes => _nodes;
            public string Name => TypeName;
            /// <summary>
            /// Accept walks the nodes in constructor order, so the visitor sees them in the order
            /// given.
            /// </summary>
            public void Accept(ITypeNodeVisitor visitor) { foreach (Node node in _nodes) node.Accept(visitor); }
        }

        internal class Node : IBasicTypeNode
        {
            /// <summary>
            /// The type string is parsed into a language-model type by a fresh builder, so each
            /// node carries a parsed type.
            /// </summary>
            public Node(string stPath, short id, string stType, object value) { CompletePath = stPath; IdNumber = id; Type = new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder().ParseType(stType); Value = value; }
            public object Value { get; set; }
            public bool AcceptsExpression => false;
            public string[] EnumValues => new string[0];
            public ITypeNode Parent => null;
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public string Name => CompletePath;
            public string CompletePath { get; }
            public short IdNumber { get; }
            /// <summary>
            /// The CRC id is just the plain id widened to long.
            /// </summary>
            public long CRCIdNumber => IdNumber;
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type { get; }
            public int ChildCount => 0;
            public ITypeNode GetChild(int iIndex) => null;
            /// <summary>
            /// A leaf node: Accept hands itself to the visitor, and it has no children to
            /// enumerate.
            /// </summary>
            public void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
            public System.Collections.Generic.IEnumerator<ITypeNode> GetEnumerator() => Enumerable.Empty<ITypeNode>().GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private static Guid Application(int nHandle) => Application(nHandle, Guid.NewGuid());

        /// <summary>The application in the platform's second namespace, in a project that is the primary one there.</summary>
        private static Guid Application(int nHandle, Guid gdApp)
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(nHandle, "Plant" + nHandle), true);
            // The application is a top-level object of the project, with Guid.Empty as its parent.
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(nHandle, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            return gdApp;
        }
    }
}
