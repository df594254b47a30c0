using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
using Utilities = PELTELOR.ElreVia.VisualObject.Utilities;
using Xunit;

namespace Tests.Parts
{
    /// <summary>032's VisualizationChecker {B384ACD6}, as the platform's compile runs it on the application's visualisations.</summary>
    public class VisualizationCheckerTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// The checks before compile: a button's input action switches to the visualisation a variable names that the
        /// program does not declare; the compile of the application reports the expression as the checker words it.
        /// </summary>
        [Fact]
        public void TheCompileReportsAnInputNamingAnUndeclaredVariable()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var visu = new VisualObject();
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "PLC_PRG.stNext")));
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "PLC_PRG.stMissing")));

            var error = Assert.Single(Compile("stNext : STRING;", visu));
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.VisuCheck_TypeErrorInExprement, "PLC_PRG.stMissing"), error.Text);
            Assert.Equal(_3S.ElreVia.Core.Messages.Severity.Error, error.Severity);
        }

        /// <summary>
        /// The runtime model the checker builds: the screen of the visualisation with the parameters its frame hands the
        /// visualisation it shows; a parameter given a variable the program does not declare is a compile error.
        /// </summary>
        [Fact]
        public void TheFrameParametersOfTheScreenAreChecked()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var visu = new VisualObject();
            visu.VisualElemList.Add(new Frame(new FrameArray("aRefs", "ARRAY[0..0] OF VisuStructRef", new VisuNode("Tank", new Param("nLevel", "PLC_PRG.nLevel"), new Param("nLimit", "PLC_PRG.nLimit")))));

            var error = Assert.Single(Compile("nLevel : INT;", visu, new VisualObject()));
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.VisuCheck_TypeErrorInExprement, "PLC_PRG.nLimit"), error.Text);
        }

        /// <summary>
        /// The placeholders: an input naming a variable of the visualisation's own interface is typed as the variable's
        /// declared type, and one of a table naming the table's index INDEX as the index; neither is reported. Outside a
        /// table INDEX names nothing declared and is reported.
        /// </summary>
        [Fact]
        public void AnInputNamingTheVisualisationsInterfaceVariableOrATablesIndexIsNotReported()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var visu = new VisualObject();
            visu.Interface.Text = "VAR_INPUT\n\tstNext : STRING;\nEND_VAR";
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "stNext")));
            visu.VisualElemList.Add(new Table(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "INDEX")));
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "INDEX")));

            var error = Assert.Single(Compile("nLevel : INT;", visu, stNamed: "INDEX"), m => m.Severity == _3S.ElreVia.Core.Messages.Severity.Error);
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.VisuCheck_TypeErrorInExprement, "INDEX"), error.Text);
        }

        /// <summary>
        /// Compiles the application of a new project (the primary one, in the platform's second namespace too) with the
        /// program PLC_PRG declaring the variable and the visualisations MainVisu and Tank; gives the compile's messages
        /// that name PLC_PRG (or the name given, all for an empty one).
        /// </summary>
        private static System.Collections.Generic.List<_3S.ElreVia.Core.Messages.IMessage> Compile(string stVariable, VisualObject visu, VisualObject tank = null, string stNamed = "PLC_PRG")
        {
            var project = CorePlatform.CreateProject();
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            om.AddObject(project.Handle, Guid.Empty, project.ActiveApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM PLC_PRG\nVAR\n\t" + stVariable + "\nEND_VAR", ""), "PLC_PRG");
            if (tank != null)
                om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), tank, "Tank");
            om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), visu, "MainVisu");
            // the visualisation manager added with the visualisations has its client
            Utilities.IsApplicationWithVisuManager(project.Handle, project.ActiveApplication, out VisualManagerObject manager);
            om.AddObject(project.Handle, manager.MetaObject.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");

            ((_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>()).Compile(project.ActiveApplication);

            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();
            return storage.GetMessages(new _3S.ElreVia.Core.Messages.CompileMessageCategory()).Where(m => m.Text.Contains(stNamed)).ToList();
        }

        // A frame: its description is the array of the visualisations it shows.
        private class Frame : Button
        {
            private readonly ITypeNode _root;
            public Frame(ITypeNode root) : base() { _root = root; }
            public override ITypeNode[] TypeNodes => new ITypeNode[] { _root };
            public override void Accept(ITypeNodeVisitor visitor) => _root.Accept(visitor);
        }

        // A node of an element's description: a member with its type, value and children.
        private abstract class Node : ITypeNode
        {
            private readonly ITypeNode[] _children;
            private static short s_nId;
            protected Node(string stName, string stType, params ITypeNode[] children) { Name = stName; Type = new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder().ParseType(stType); _children = children; IdNumber = ++s_nId; }
            public object Value { get; set; }
            public ITypeNode Parent => null;
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public string Name { get; }
            public string CompletePath => Name;
            public short IdNumber { get; }
            public long CRCIdNumber => IdNumber;
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type { get; }
            public int ChildCount => _children.Length;
            public ITypeNode GetChild(int iIndex) => _children[iIndex];
            public abstract void Accept(ITypeNodeVisitor visitor);
            public System.Collections.Generic.IEnumerator<ITypeNode> GetEnumerator() => ((System.Collections.Generic.IEnumerable<ITypeNode>)_children).GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private class FrameArray : Node, IDynamicArrayNode
        {
            public FrameArray(string stName, string stType, params ITypeNode[] children) : base(stName, stType, children) { }
            public override void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
        }

        private class VisuNode : Node, IVisualizationNode
        {
            public VisuNode(string stVisualization, params ITypeNode[] parameters) : base("aRefs[0]", "VisuStructRef", parameters) { ReferencedVisualization = stVisualization; }
            public string ReferencedVisualization { get; set; }
            public override void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
        }

        // A parameter the frame gives the visualisation it shows.
        private class Param : Node, IBasicTypeNode2
        {
            public Param(string stName, string stValue) : base(stName, "INT") { Value = stValue; }
            public bool AcceptsExpression => true;
            public string[] EnumValues => new string[0];
            public BasicTypeNodeFlags Flags => BasicTypeNodeFlags.InputProperty;
            public bool HasFlag(BasicTypeNodeFlags flag) => (Flags & flag) != 0;
            public override void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
        }

        // A table: the element the checker knows by its name.
        private class Table : Button, IVisualElem
        {
            public Table(params IInputAction[] actions) : base(actions) { }
            public new string TypeName => "VisuFbElemTable";
            public new string ElementName => "Table";
        }

        // An element as the editor adds it, with one input event that runs the action.
        private class Button : TestVisualElem, IVisualElem, IInputConfiguration, IInputEvent, ITypeNodeTree
        {
            public Button(params IInputAction[] actions) { Actions = actions; }
            public IInputAction[] Actions { get; }
            public string MethodName => "EXECUTEMOUSEDOWN";
            public string EventName => "MOUSEDOWN";
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemButton";
            public string ElementName => "Button";
            public ITypeNodeTree DescriptionTree => this;
            public bool IsFrame => false;
            // each with its own instance name, as the editor gives it
            public string InstanceName { get; set; } = "GenElemInst_" + ++s_nInstances;
            private static int s_nInstances;
            public IInputConfiguration InputConfiguration => this;
            public IInputEvent[] InputEvents => new IInputEvent[] { this };
            public IComplexInput[] ComplexInputs => new IComplexInput[0];
            public bool StandardInputhandling => false;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public virtual ITypeNode[] TypeNodes => new ITypeNode[0];
            public string Name => TypeName;
            public virtual void Accept(ITypeNodeVisitor visitor) { }
        }
    }
}
