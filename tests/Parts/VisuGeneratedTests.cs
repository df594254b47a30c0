using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.Visualisation;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The runtime model built from a visualisation (026): screens, dialogs, update assignments, element counts.</summary>
    public class VisuGeneratedTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The factory, created by its type GUID as the visualisation's dependency bags inject it,
        /// builds a screen on its arguments; a dialog without a visual object has no parameters.
        /// </summary>
        [Fact]
        public void TheFactoryBuildsAScreenAndADialogOnTheirArguments()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // another program's tests (the styles editor) may have made their own PELTELOR component
            // manager, whose profile lacks this plug-in
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(VisualisationIec).Assembly);
            var factory = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualisationFactory>(new Guid("{2D9B075C-3559-46f3-A808-85B34D288459}"));
            var args = new Arguments();

            var screen = Assert.IsType<VisualisationIec>(factory.CreateVisualization(args));
            var dialog = Assert.IsType<VisualizationDialogIec>(factory.CreateVisualizationDialog(args));

            Assert.Same(args, screen.CreateArguments);
            Assert.Null(screen.VisualObjectWrapper.VisualObject);
            Assert.Null(dialog.FrameParameters);
        }

        /// <summary>
        /// An update assignment watches its expression in the online application: while it is logged
        /// in, the element gets the value under the assignment's id; logged out, the element's error
        /// code tells that the watch has no value.
        /// </summary>
        [Fact]
        public void AnUpdateAssignmentGivesTheWatchedValueOrTheMonitoringError()
        {
            // the application of a project, which the login's checks read
            Guid gdApplication = CorePlatform.CreateProject().ActiveApplication;
            // the online manager the visualisation's environment is handed
            var onlineMgr = (_3S.ElreVia.Core.Online.OnlineManager)PELTELOR.ElreVia.VisualObject.APEnvironment.OnlineMgr;
            var app = (_3S.ElreVia.Core.Online.OnlineApplication)onlineMgr.GetApplication(gdApplication);
            var assignment = new UpdateAssignment();
            assignment.Initialize(gdApplication, 7, "PLC_PRG.iSpeed", "iSpeed", null, null, new VisualizationData(), 0,
                PELTELOR.ElreVia.Core.LanguageModel.TypeClass.Int, false, true, "INT");

            UpdateAssignments.GetAssignments(new IUpdateAssignment[] { assignment }, null, null, out long lErrorCode);
            Assert.Equal(ElementErrorCodes.GetMonitoringErrorCode(PELTELOR.ElreVia.Core.Online.VarRefState.NotLoggedIn), lErrorCode);

            app.Login();
            app.SetValue("PLC_PRG.iSpeed", (short)42);
            var values = UpdateAssignments.GetAssignments(new IUpdateAssignment[] { assignment }, null, null, out lErrorCode);
            Assert.Equal(0, lErrorCode);
            Assert.Equal((short)42, values[7L]);
            app.Logout();
        }

        /// <summary>
        /// The element counter, created by its type GUID as the host creates it, counts a group with
        /// its nested elements, and a frame as one more than the largest screen it shows (none found here).
        /// </summary>
        [Fact]
        public void TheElementCounterCountsNestedElementsAndFrames()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var counter = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IElementCounter>(new Guid("{E4CFE700-B8C8-4436-8E84-4B2681441747}"));
            counter.Initialize(_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}")));
            var group = new Elem { NestedElements = new IVisualElem[] { new Elem(), new Elem { IsFrame = true, FrameInformation = new Frame() } } };

            Assert.Equal(3, counter.CalculateMaximalElementCountInElement(group, 1, Guid.Empty));
        }

        /// <summary>
        /// A frame counts one more than the screen it shows; that screen's group counts itself and its two elements once.
        /// </summary>
        [Fact]
        public void TheElementCounterCountsTheNestedElementsOfAShownScreenOnce()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var counter = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IElementCounter>(new Guid("{E4CFE700-B8C8-4436-8E84-4B2681441747}"));
            counter.Initialize(_3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IVisualObjectSearchAlgorithms2>(new Guid("{BDF35711-9D78-4929-A9B3-FBEA729D6915}")));
            var project = CorePlatform.CreateProject();
            ((PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            var visu = new VisualObject();
            ((PELTELOR.ElreVia.VisualElem.VisualElemList)visu.VisualElemList).Add(new Elem { NestedElements = new IVisualElem[] { new Elem(), new Elem() } });
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(project.Handle, Guid.Empty, Guid.NewGuid(), visu, "Faceplate");
            try
            {
                Assert.Equal(4, counter.CalculateMaximalElementCountInElement(new Elem { IsFrame = true, FrameInformation = new Frame { ContainedVisualizations = new[] { "Faceplate" } } }, project.Handle, Guid.Empty));
            }
            finally
            {
                project.Close();
            }
        }

        /// <summary>
        /// The initialize assignments collector, as 036's dependency bag hands it out, takes the values an element's
        /// nodes hold as they stand and leaves out those that are expressions watched online.
        /// </summary>
        [Fact]
        public void TheInitializeAssignmentsCollectorLeavesOutWatchedExpressions()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var elem = new Elem { Nodes = new[] { new Node("m_iRadius", 5), new Node("m_iAngle", "PLC_PRG.iAngle") { AcceptsExpression = true } } };

            var collector = new PELTELOR.ElreVia.VisualEditor.DependencyBag().InitializeAssignmentsCollectorProvider.Create();
            collector.Initialize(new Arguments(), elem);

            IAssignment assignment = Assert.Single(collector.InitializeAssignments);
            Assert.Equal("m_iRadius", assignment.CompletePath);
            Assert.Equal(5, assignment.Value);
        }

        // A type node of an element's description, of the kinds below.
        private abstract class TypeNode : ITypeNode
        {
            private readonly TypeNode[] _children;
            protected TypeNode(string stName, object value, TypeNode[] children) { Name = stName; Value = value; _children = children; foreach (TypeNode child in children) child.Parent = this; }
            public object Value { get; set; }
            public ITypeNode Parent { get; private set; }
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public string Name { get; }
            public string CompletePath => Name;
            public short IdNumber => 1;
            public long CRCIdNumber => Name.GetHashCode();
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type { get; } = new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder().ParseType("INT");
            public int ChildCount => _children.Length;
            public ITypeNode GetChild(int iIndex) => _children[iIndex];
            public abstract void Accept(ITypeNodeVisitor visitor);
            public System.Collections.Generic.IEnumerator<ITypeNode> GetEnumerator() => ((System.Collections.Generic.IEnumerable<ITypeNode>)_children).GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private class Node : TypeNode, IBasicTypeNode2
        {
            public Node(string stName, object value) : base(stName, value, new TypeNode[0]) { }
            public bool AcceptsExpression { get; set; }
            public string[] EnumValues => new string[0];
            public BasicTypeNodeFlags Flags { get; set; }
            public bool HasFlag(BasicTypeNodeFlags flag) => (Flags & flag) != 0;
            public override void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
        }

        private class Arguments : IVisualisationFactoryCreateArguments
        {
            public int VisuContainingProjectHandle => 1;
            public IVisualObject VisualObject => null;
            public Guid VisuSearchApplication => Guid.Empty;
            public IVisualizationInstance VisualizationInstance => null;
            public IVisuMessageManager VisuMessageManager => null;
            public Guid OnlineApplication => Guid.Empty;
            public IVisuOnlineManager VisuOnlineManager => null;
        }

        private class Frame : IVisualFrameInfo
        {
            public string[] ContainedVisualizations { get; set; } = new[] { "Missing" };
        }

        private class Elem : TestVisualElem, IVisualElem6, ITypeNodeTree
        {
            public TypeNode[] Nodes = new TypeNode[0];
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public ITypeNode[] TypeNodes => Nodes;
            public string Name => TypeName;
            public void Accept(ITypeNodeVisitor visitor) { foreach (TypeNode node in Nodes) node.Accept(visitor); }
            public IVisualElem[] NestedElements { get; set; }
            public bool IsFrame { get; set; }
            public IVisualFrameInfo FrameInformation { get; set; }
            public Guid Identification { get; set; }
            public string TypeName => "Rectangle";
            public ITypeNodeTree DescriptionTree => null;
            public string InstanceName { get; set; } = "GenElemInst_1";
            public IInputConfiguration InputConfiguration => null;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public int Id { get; set; }
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public IVisualElemMemberList MemberList => null;
            public string ElementName => TypeName;
            public IInputEvent[] InternalInputEvents => null;
        }
    }
}
