using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
using Xunit;

namespace Tests.Parts
{
    /// <summary>032's VisualizationChecker {B384ACD6}, as the platform's compile runs it on the application's visualisations.</summary>
    public class VisualizationCheckerTests
    {
        /// <summary>
        /// The checks before compile: a button's input action switches to the visualisation a variable names that the
        /// program does not declare; the compile of the application reports the expression as the checker words it.
        /// </summary>
        [Fact]
        public void TheCompileReportsAnInputNamingAnUndeclaredVariable()
        {
            var project = CorePlatform.CreateProject();
            // the project and its application in the platform's second namespace, the project the primary one there
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(project.Handle, "Plant" + project.Handle), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            om.AddObject(project.Handle, Guid.Empty, project.ActiveApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new PELTELOR.ElreVia.POUObject.POUObject("PROGRAM PLC_PRG\nVAR\n\tstNext : STRING;\nEND_VAR", ""), "PLC_PRG");
            var visu = new VisualObject();
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "PLC_PRG.stNext")));
            visu.VisualElemList.Add(new Button(new ChangeVisuInputAction(ChangeType.AssignExpression, "", "PLC_PRG.stMissing")));
            om.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), visu, "MainVisu");
            var storage = CorePlatform.Get<_3S.ElreVia.Core.Messages.IMessageStorage>();

            ((_3S.ElreVia.Core.LanguageModel.LanguageModelManager)CorePlatform.Get<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager>()).Compile(project.ActiveApplication);

            var errors = storage.GetMessages(new _3S.ElreVia.Core.Messages.CompileMessageCategory()).Where(m => m.Text.Contains("PLC_PRG")).ToList();
            var error = Assert.Single(errors);
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.VisuCheck_TypeErrorInExprement, "PLC_PRG.stMissing"), error.Text);
            Assert.Equal(_3S.ElreVia.Core.Messages.Severity.Error, error.Severity);
        }

        // An element as the editor adds it, with one input event that runs the action.
        private class Button : TestVisualElem, IVisualElem, IInputConfiguration, IInputEvent, ITypeNodeTree
        {
            public Button(IInputAction action) { Actions = new[] { action }; }
            public IInputAction[] Actions { get; }
            public string MethodName => "OnMouseClick";
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemButton";
            public string ElementName => "Button";
            public ITypeNodeTree DescriptionTree => this;
            public bool IsFrame => false;
            public string InstanceName { get; set; }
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
            public ITypeNode[] TypeNodes => new ITypeNode[0];
            public string Name => TypeName;
            public void Accept(ITypeNodeVisitor visitor) { }
        }
    }
}
