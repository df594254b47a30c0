/*
 * Checks that a rectangle element marked static is written into a visualisation's generated code
 * as a ready-made shape rather than an element instance. The test registers its own project,
 * builds the application, manager, web visualisation and visualisation, then sets the compiler
 * version and the active profile to 3.5.8 around one engine update of the visualisation's language
 * model, restoring both afterwards, and reads the code back by the visualisation's guid.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using APEnvironment = PELTELOR.ElreVia.VisualObject.APEnvironment;
using Xunit;

namespace Tests.Parts
{
    public class VisuStaticElementsTests
    {
        /// <summary>
        /// Project handle used only by this class.
        /// </summary>
        private const int Handle = 991;

        /// <summary>
        /// The code the platform has a visualisation generate, with a compiler and a visualisation profile from 3.5.8 on: a static rectangle
        /// element is painted in advance (the element painter writes its frame, the command reader reads it back),
        /// so the code declares its rectangle as a static shape, in the array of the static shapes.
        /// </summary>
        [Fact]
        public void AStaticElementBecomesAStaticShapeOfTheCode()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var projects = (PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects;
            projects.Add(new PELTELOR.ElreVia.Core.Project.Project(Handle, "Plant" + Handle), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(Handle, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var manager = om.AddObject(Handle, gdApp, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager");
            om.AddObject(Handle, manager.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
            var visu = new VisualObject();
            // The rectangle starts at x 10, y 20 and is 30 wide and 40 high.
            var rectangle = new Elem(new System.Drawing.Rectangle(10, 20, 30, 40));
            // Setting the static member path to true is what marks the element as static for the
            // optimizer.
            rectangle.GetVisualElemMember(StaticElementOptimizer.StaticElementMemberPath, true, true);
            rectangle.GetVisualElemMember("m_FillColor", true, 0xFFFF0000u);
            visu.VisualElemList.Add(rectangle);
            var mo = om.AddObject(Handle, gdApp, Guid.NewGuid(), visu, "MainVisu");

            // The compiler's version is shared platform state, so it is saved here and restored in
            // the finally block along with the profile.
            var compiler = (PELTELOR.ElreVia.Core.LanguageModel.CompilerVersionManager)APEnvironment.CompilerVersionMgr;
            Version version = compiler.Version;
            var profiles = (PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfileManager)APEnvironment.VisualizationProfileMgr;
            compiler.Version = new Version(3, 5, 8, 0);
            // The profile takes the compiler's new version, so both read 3.5.8.
            profiles.ActiveProfile = new PELTELOR.ElreVia.VisualElemRepository.Profiles.VisualizationProfile("Profile", null) { Version = compiler.Version };
            try
            {
                ((PELTELOR.ElreVia.Core.IEngine9)APEnvironment.Engine).UpdateLanguageModel(Handle, mo.ObjectGuid);
            }
            finally
            {
                profiles.ActiveProfile = null;
                compiler.Version = version;
            }

            string lm = PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager.ProvidedLanguageModels[mo.ObjectGuid];
            // The bottom-right corner is the top-left plus the size: 10 + 30 = 40 and 20 + 40 =
            // 60.
            Assert.Contains("s_rect1 : VisuElems.VisuFbRectangleShape := (m_ptTopLeft := (iX := 10, iY := 20), m_ptBottomRight := (iX := 40, iY := 60));", lm);
            // The shape's declaration ends in exactly one semicolon.
            Assert.DoesNotContain("60));;", lm);
            // One static shape gives a 0..0 array holding only s_rect1.
            Assert.Contains("s_aStaticShapes : ARRAY [0..0] OF VisuElems.IShape := [s_rect1];", lm);
        }

        // A rectangle element as the editor adds it: its type, its place, its members by their paths.
        private class Elem : TestVisualElem, IVisualElem5, IInputConfiguration, ITypeNodeTree
        {
            /// <summary>
            /// Fixed place returned by GetRect.
            /// </summary>
            private readonly System.Drawing.Rectangle _rect;
            public Elem(System.Drawing.Rectangle rect) { _rect = rect; }
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemSimple";
            public ITypeNodeTree DescriptionTree => this;
            public bool IsFrame => false;
            public string InstanceName { get; set; } = "GenElemInst_1";
            public IInputConfiguration InputConfiguration => this;
            public IInputEvent[] InputEvents => new IInputEvent[0];
            public IComplexInput[] ComplexInputs => new IComplexInput[0];
            public bool StandardInputhandling => false;
            /// <summary>
            /// The one-argument lookup forwards to the three-argument overload used during setup,
            /// with false and null instead of values.
            /// </summary>
            public IVisualElemMember GetVisualElemMember(string stMemberId) => GetVisualElemMember(stMemberId, false, null);
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            /// <summary>
            /// GetRect ignores both flags and always returns the stored rectangle.
            /// </summary>
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { rect = _rect; }
            public string ElementName => "Rectangle";
            public IVisualElem[] NestedElements { get; set; }
            public IVisualElemMemberList MemberList => null;
            public IInputEvent[] InternalInputEvents => new IInputEvent[0];
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            /// <summary>
            /// No type nodes and an empty Accept: the element describes itself only through its
            /// members.
            /// </summary>
            public ITypeNode[] TypeNodes => new ITypeNode[0];
            public string Name => TypeName;
            public void Accept(ITypeNodeVisitor visitor) { }
        }
    }
}
