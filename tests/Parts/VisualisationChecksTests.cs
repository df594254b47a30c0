using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    public class VisualisationChecksTests
    {
        /// <summary>
        /// The constraint checks of a visualisation manager, run as the manager runs them before it
        /// generates code: on a device without gradients and button image positions, a rectangle's
        /// gradient is an error at its type node and a button's right-aligned image a warning; the
        /// button's left-aligned image passes.
        /// </summary>
        [Fact]
        public void ConstraintChecksReportWhatTheDeviceDoesNotSupport()
        {
            // Resolves the engine before anything else, because the object manager and the checker
            // below reach platform services through it.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // Node ids are chosen per test so that each report can be matched to its node: here 3
            // is the gradient, 5 the horizontal alignment and 6 the vertical one.
            var gradient = new Node("m_bUseGradient", 3) { Value = true };
            var right = new Node("m_BitmapInfo.m_eHorizontalAlignment", 5) { Value = "RIGHT" };
            var left = new Node("m_BitmapInfo.m_eVerticalAlignment", 6) { Value = "TOP" };
            // The second element nests both alignment nodes as children of a single m_BitmapInfo
            // node, so the checker must walk below the roots to reach ids 5 and 6.
            var visu = Visu(new Elem(gradient), new Elem(new Node("m_BitmapInfo", 4) { Children = { right, left } }));
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApplication = Guid.NewGuid(), gdVisuManager = Guid.NewGuid();
            // Project handle 9531 is used only by this test; each test takes its own handle so
            // that objects added by one test do not show up in another.
            om.AddObject(9531, Guid.Empty, gdVisuManager, new Manager(), "Visualization Manager");
            // The visualisation's parent is the manager, so its meta object is what the checker
            // passes through when it looks up the manager's settings via gdVisuManager.
            var mo = om.AddObject(9531, gdVisuManager, Guid.NewGuid(), visu, "Main");

            // ApplicationGuid is set both here and in the Check call, with the same value.
            var cache = new VisualConstraintCheckerCache { ProjectHandle = 9531, ApplicationGuid = gdApplication };
            // StartChecks comes first, then one Check per visualisation, then UpdateAfterCheck;
            // Errors is read only once this sequence has run.
            cache.StartChecks();
            cache.Check(mo, new IAvailableTargetProvider[] { new Device() }, 9531, gdApplication, gdVisuManager);
            cache.UpdateAfterCheck();

            var errors = cache.Errors.ToList();
            // The Device leaves TargetFonts and TargetColors null, and the test still expects
            // exactly two reports, so with null lists no font or color reports are produced here.
            Assert.Equal(2, errors.Count);
            // Reports are expected in node order: the gradient error on node 3 first, then the
            // alignment warning on node 5. Node 6, with its TOP value, adds nothing.
            Assert.Equal(new[] { VisualErrorSeverity.Error, VisualErrorSeverity.Warning }, errors.Select(e => e.Severity).ToArray());
            Assert.Equal(new[] { PELTELOR.ElreVia.VisualObject.Strings.UnsupportetGradientFill_Error, PELTELOR.ElreVia.VisualObject.Strings.UnsupportetButtonImagePosition_Warning }, errors.Select(e => e.Message).ToArray());
            Assert.Equal(3, new VisualSourcePosition(errors[0].Position).TypeNodeId);
            Assert.Equal(5, new VisualSourcePosition(errors[1].Position).TypeNodeId);
            Assert.All(errors, e => Assert.Equal("{nobp}{messageguid '" + mo.ObjectGuid + "'}", e.MessageGuidPragma));
        }

        /// <summary>
        /// From compiler 3.5.8 on, an image id that no image pool of the project holds is warned
        /// about at its node; so is an id whose pool name is not the pool that holds the image.
        /// </summary>
        [Fact]
        public void ImageIdsNoPoolHoldsAreWarnedAbout()
        {
            // The compiler version is a shared engine setting: it is saved here, changed inside
            // try, and put back in finally.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var compiler = (PELTELOR.ElreVia.Core.LanguageModel.CompilerVersionManager)PELTELOR.ElreVia.VisualObject.APEnvironment.CompilerVersionMgr;
            Version version = compiler.Version;
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdVisuManager = Guid.NewGuid();
            om.AddObject(9532, Guid.Empty, gdVisuManager, new Manager(), "Visualization Manager");
            var pool = new PELTELOR.ElreVia.ImagePool.ImagePoolObject();
            // The pool object registered below is named Images and holds a single image, Logo. Ids
            // take the form pool.image, so "Images.Logo" names an image that exists.
            pool.Add("Logo", "logo.png", new System.Drawing.Bitmap(4, 4));
            om.AddObject(9532, Guid.Empty, Guid.NewGuid(), pool, "Images");
            // Three ids in one element: id 1 resolves; id 2 names an image that no pool holds; id
            // 3 names a pool, Other, that does not hold Logo.
            var visu = Visu(new Elem(Image("Images.Logo", 1), Image("Images.Missing", 2), Image("Other.Logo", 3)));
            var mo = om.AddObject(9532, gdVisuManager, Guid.NewGuid(), visu, "Main");
            // The pool lookup runs through the primary project, so handle 9532 is made primary
            // before the check runs.
            var primary = new PrimaryProject(9532);
            try
            {
                compiler.Version = new Version(3, 5, 8, 0);
                var cache = new VisualConstraintCheckerCache { ProjectHandle = 9532 };
                cache.StartChecks();
                cache.Check(mo, new IAvailableTargetProvider[] { new Device() }, 9532, Guid.NewGuid(), gdVisuManager);

                var warnings = cache.Errors.ToList();
                Assert.All(warnings, w => Assert.Equal(PELTELOR.ElreVia.VisualObject.Strings.Warning_ConstraintChecker_UnresolvedStaticImageId, w.Message));
                // Only nodes 2 and 3 are warned about, in that order; the resolvable id on node 1
                // passes.
                Assert.Equal(new[] { 2, 3 }, warnings.Select(w => (int)new VisualSourcePosition(w.Position).TypeNodeId).ToArray());
            }
            finally
            {
                compiler.Version = version;
                primary.Dispose();
            }
        }

        /// <summary>
        /// With semi-transparent drawing switched on in the manager, a semi-transparent color on a
        /// device that cannot draw it is warned about in a visualisation the target visualisation
        /// reaches from its start visualisation (here through a frame), not in one it never shows; a color node
        /// without an editor type is warned about as well.
        /// </summary>
        [Fact]
        public void SemiTransparencyIsWarnedAboutWhereTheTargetVisualisationShowsIt()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The cache is created outside the using block because its Errors are read after the
            // primary project has been restored.
            var cache = new VisualConstraintCheckerCache { ProjectHandle = 9533 };
            // Declared outside the block so the assertions can still use the visualisation's guid
            // after the block has closed.
            PELTELOR.ElreVia.Core.Objects.IMetaObject inner;
            using (new PrimaryProject(9533))
            {
                var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
                Guid gdApplication = Guid.NewGuid(), gdVisuManager = Guid.NewGuid();
                om.AddObject(9533, Guid.Empty, gdApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
                // SemiTransparentDrawingActive on the manager is what enables this check at all;
                // with the default view settings no semi-transparency report is expected.
                om.AddObject(9533, gdApplication, gdVisuManager, new Manager { ViewSettings = new VisualManagerViewSettings { SemiTransparentDrawingActive = true } }, "Visualization Manager");
                // The target visualisation sits below the manager, and its StartVisu names the
                // visualisation called "Start".
                om.AddObject(9533, gdVisuManager, Guid.NewGuid(), new TargetVisu(), "TargetVisu");
                // Start shows Inner only through its frame element, so Inner is reached from the
                // start visualisation by following frames.
                om.AddObject(9533, gdApplication, Guid.NewGuid(), Visu(new Elem { FrameInformation = new Frame("Inner") }), "Start");
                // Node 7 carries the Color editor type. Node 9 is built with no editor type, and
                // the test expects it to be warned about as well.
                inner = om.AddObject(9533, gdApplication, Guid.NewGuid(), Visu(new Elem(SemiTransparent(7), SemiTransparent(9, null))), "Inner");
                // Unused is not reached from Start, so its node 8 must not show up in the reports
                // even though it is checked too.
                var unused = om.AddObject(9533, gdApplication, Guid.NewGuid(), Visu(new Elem(SemiTransparent(8))), "Unused");

                cache.ApplicationGuid = gdApplication;
                cache.StartChecks();
                // Both visualisations are checked inside the block while 9533 is still the primary
                // project.
                foreach (var mo in new[] { inner, unused })
                    cache.Check(mo, new IAvailableTargetProvider[] { new Device() }, 9533, gdApplication, gdVisuManager);
            }

            var warnings = cache.Errors.ToList();
            Assert.All(warnings, w => Assert.Equal(VisualErrorSeverity.Warning, w.Severity));
            Assert.All(warnings, w => Assert.Equal(PELTELOR.ElreVia.VisualObject.Strings.UnsupportetSemiTransparentDrawing_Error, w.Message));
            Assert.All(warnings, w => Assert.Equal("{nobp}{messageguid '" + inner.ObjectGuid + "'}", w.MessageGuidPragma));
            Assert.Equal(new[] { 7, 9 }, warnings.Select(w => (int)new VisualSourcePosition(w.Position).TypeNodeId).ToArray());
        }

        /// <summary>
        /// A color the device cannot show is an error naming it in IEC notation; its transparency
        /// does not count (a half-transparent red is the device's red).
        /// </summary>
        [Fact]
        public void ColorsTheDeviceLacksAreErrors()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdVisuManager = Guid.NewGuid();
            om.AddObject(9534, Guid.Empty, gdVisuManager, new Manager(), "Visualization Manager");
            // Fill 0x80FF0000 has a lower alpha than the device's 0xFFFF0000 but the same lower 24
            // bits, so it passes. Frame 0xFF00FF00 appears nowhere in the device's list, so it
            // fails.
            var visu = Visu(new Elem(new Node("m_FillColor", 1) { Value = 0x80FF0000u }, new Node("m_FrameColor", 2) { Value = 0xFF00FF00u }));
            var mo = om.AddObject(9534, gdVisuManager, Guid.NewGuid(), visu, "Main");
            // The device knows two colors; transparency is ignored when a node's color is compared
            // with them.
            var device = new Device { TargetColors = new Colors(0xFFFF0000u, 0xFF0000FFu) };

            var cache = new VisualConstraintCheckerCache { ProjectHandle = 9534 };
            cache.StartChecks();
            cache.Check(mo, new IAvailableTargetProvider[] { device }, 9534, Guid.NewGuid(), gdVisuManager);

            VisualError error = cache.Errors.Single();
            Assert.Equal(VisualErrorSeverity.Error, error.Severity);
            // The rejected color is written in IEC hex notation with all eight digits, alpha
            // included, as 16#FF00FF00.
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.UnsupportedTargetColor_Error, "16#FF00FF00"), error.Message);
            Assert.Equal(2, new VisualSourcePosition(error.Position).TypeNodeId);
        }

        /// <summary>
        /// A device color list built from ARGB values; only TargetColors is filled, while the
        /// Colors view stays null.
        /// </summary>
        private class Colors : IVisualTargetColors
        {
            /// <summary>
            /// Each value is wrapped in a TargetColor, and the list keeps the order given.
            /// </summary>
            public Colors(params uint[] colors) { TargetColors = colors.Select(c => (IVisualTargetColor)new TargetColor { ColorValue = c }).ToArray(); }
            public IVisualTargetColor[] TargetColors { get; }
            System.Drawing.Color[] IVisualTargetColors.Colors => null;
        }

        /// <summary>
        /// One device color, held as a raw 32-bit ARGB value.
        /// </summary>
        private class TargetColor : IVisualTargetColor
        {
            public uint ColorValue { get; set; }
        }

        /// <summary>
        /// The text list an integer combo box shows only existing texts of (from compiler 3.5.5 on) is
        /// recorded for the manager, found by its name (given as a literal) below the application.
        /// </summary>
        [Fact]
        public void TheTextListOfAnIntegerComboBoxIsRecorded()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // The same shared compiler setting as in the image test, saved here and restored in
            // finally.
            var compiler = (PELTELOR.ElreVia.Core.LanguageModel.CompilerVersionManager)PELTELOR.ElreVia.VisualObject.APEnvironment.CompilerVersionMgr;
            Version version = compiler.Version;
            var primary = new PrimaryProject(9535);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApplication = Guid.NewGuid(), gdVisuManager = Guid.NewGuid();
            om.AddObject(9535, Guid.Empty, gdApplication, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            om.AddObject(9535, gdApplication, gdVisuManager, new Manager(), "Visualization Manager");
            // A text list named Colors below the application; its guid is what the recorded info
            // should carry.
            var colors = om.AddObject(9535, gdApplication, Guid.NewGuid(), new PELTELOR.ElreVia.TextList.TextListObject(), "Colors");
            // The list name is given as an ST string literal with its quotes, while the recorded
            // name is expected without them. The ElementName ComboBoxInteger is what marks this
            // element as an integer combo box.
            var combo = new Elem(new Node("m_pDynamicText..stTextList", 1) { Value = "'Colors'" }, new Node("m_SubRange.bShowOnlyExistingTexts", 2) { Value = true }) { ElementName = "ComboBoxInteger" };
            var mo = om.AddObject(9535, gdApplication, Guid.NewGuid(), Visu(combo), "Main");
            try
            {
                compiler.Version = new Version(3, 5, 5, 0);
                var cache = new VisualConstraintCheckerCache { ProjectHandle = 9535, ApplicationGuid = gdApplication };
                cache.StartChecks();
                cache.Check(mo, new IAvailableTargetProvider[] { new Device() }, 9535, gdApplication, gdVisuManager);

                IComboboxTextlistInfo info = cache.GetTextlistInfos.Single();
                // Exactly one info is recorded, and it pairs the name with the guid of the object
                // found under the application.
                Assert.Equal(("Colors", colors.ObjectGuid), (info.TextlistName, info.TextlistGuid));
            }
            finally
            {
                compiler.Version = version;
                primary.Dispose();
            }
        }

        /// <summary>
        /// The font check warns of a font the device lacks in that size (its points, 3/4 of the pixels) and style,
        /// at the font's node, with the size it looked for; a font the device has passes.
        /// </summary>
        [Fact]
        public void FontsTheDeviceLacksAreWarnedAbout()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdVisuManager = Guid.NewGuid();
            om.AddObject(9536, Guid.Empty, gdVisuManager, new Manager(), "Visualization Manager");
            // Both font nodes are 16-pixel Arial and differ only in their style flags: 0 on node
            // 1, 1 on node 2.
            var mo = om.AddObject(9536, gdVisuManager, Guid.NewGuid(), Visu(new Elem(Font(1, 0u), Font(2, 1u))), "Main");
            // The device offers Arial only at size 12 and only in the regular style.
            var device = new Device { TargetFonts = new Fonts() };

            var cache = new VisualConstraintCheckerCache { ProjectHandle = 9536 };
            cache.StartChecks();
            cache.Check(mo, new IAvailableTargetProvider[] { device }, 9536, Guid.NewGuid(), gdVisuManager);

            VisualError warning = cache.Errors.Single();
            Assert.Equal(VisualErrorSeverity.Warning, warning.Severity);
            // 16 pixels times 3/4 gives 12 points, which the device has, so the size passes. The
            // style flag 1 is reported as italic, which the device lacks, so only node 2 is warned
            // about.
            Assert.Equal(string.Format(PELTELOR.ElreVia.VisualObject.Strings.UnsupportedTargetFont_Error, "Arial", "12", "italic"), warning.Message);
            Assert.Equal(2, new VisualSourcePosition(warning.Position).TypeNodeId);
        }

        /// <summary>A font node as an element stores it: name, size in pixels, style flags, color, and one more part.</summary>
        private static Node Font(short id, uint uiStyle)
        {
            // The children are read by position, not by name: name, size in pixels, style flags,
            // color, and a fifth part. Only the first three carry values.
            return new Node("m_Font", id) { Children = { new Node("n", 0) { Value = "Arial" }, new Node("s", 0) { Value = 16 }, new Node("f", 0) { Value = uiStyle }, new Node("c", 0), new Node("x", 0) } };
        }

        /// <summary>
        /// A single-font device list that returns itself as its only font.
        /// </summary>
        private class Fonts : IVisualTargetFonts, IVisualTargetFont
        {
            public IVisualTargetFont[] TargetFonts => new IVisualTargetFont[] { this };
            public string FontName => "Arial";
            public ICollection<string> Sizes => new[] { "12" };
            public ICollection<string> Styles => new[] { "regular" };
            /// <summary>
            /// The Windows font matching the device font is taken to be the same name, Arial.
            /// </summary>
            public string WindowsMatchingFontName => FontName;
        }

        /// <summary>The visualisations' project is the primary one while a test runs (as where the program checks them).</summary>
        private sealed class PrimaryProject : IDisposable
        {
            /// <summary>
            /// Private instance fields of ProjectManager, reached by reflection, because the
            /// primary project is saved and restored through them.
            /// </summary>
            private const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            /// <summary>
            /// The engine's one project manager, shared by every test that resolves the engine.
            /// </summary>
            private readonly PELTELOR.ElreVia.Core.ProjectManager _projects = (PELTELOR.ElreVia.Core.ProjectManager)PELTELOR.ElreVia.VisualObject.APEnvironment.Engine.Projects;
            private readonly PELTELOR.ElreVia.Core.IProject _project;
            /// <summary>
            /// Whatever project was primary before this one was added, possibly null; Dispose puts
            /// it back.
            /// </summary>
            private readonly object _before;

            public PrimaryProject(int nHandle)
            {
                // Read before Add, since Add with true makes the new project the primary one.
                _before = typeof(PELTELOR.ElreVia.Core.ProjectManager).GetField("_primaryProject", Own).GetValue(_projects);
                _project = new PELTELOR.ElreVia.Core.Project.Project(nHandle, "Plant");
                _projects.Add(_project, true);
            }

            public void Dispose()
            {
                // The old primary project is restored first, then the added project is removed
                // from the private list, so that neither is left pointing at a project from this
                // test.
                typeof(PELTELOR.ElreVia.Core.ProjectManager).GetField("_primaryProject", Own).SetValue(_projects, _before);
                ((List<PELTELOR.ElreVia.Core.IProject>)typeof(PELTELOR.ElreVia.Core.ProjectManager).GetField("_projects", Own).GetValue(_projects)).Remove(_project);
            }
        }

        /// <summary>
        /// A fill-color node with a transparency node attribute. The editor type defaults to Color;
        /// passing null leaves the attribute out.
        /// </summary>
        private static Node SemiTransparent(short id, string stEditorType = "Color")
        {
            var node = new Node("m_FillColor", id) { Value = 0x80FF0000u };
            // The attribute is added with an empty value.
            node.Attributes.Add("ShowTransparencyNode", "");
            if (stEditorType != null)
                node.Attributes.Add("EditorType", stEditorType);
            return node;
        }

        /// <summary>
        /// Stands in for the target visualisation and returns itself as its own view settings. Only
        /// StartVisu matters to the checks; the other values are fixed.
        /// </summary>
        private class TargetVisu : ITargetVisualizationObject, ITargetVisualizationViewSettings
        {
            public PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }
            public ITargetVisualizationViewSettings ViewSettings => this;
            /// <summary>
            /// Defaults to "Start", the name of the visualisation the semi-transparency test uses
            /// as its entry point.
            /// </summary>
            public string StartVisu { get; set; } = "Start";
            public System.Drawing.Size ClientSize => new System.Drawing.Size(800, 600);
            public bool BestFit => false;
            public VisualClientSizeMode ClientSizeMode => VisualClientSizeMode.Specific;
            public int UpdateRate => 200;
        }

        /// <summary>
        /// The visualisations a frame element shows, given by name.
        /// </summary>
        private class Frame : IVisualFrameInfo
        {
            public Frame(params string[] visus) { ContainedVisualizations = visus; }
            public string[] ContainedVisualizations { get; set; }
        }

        /// <summary>
        /// A static image id node. Its Image editor type is what the image check looks for.
        /// </summary>
        private static Node Image(string stImageId, short id)
        {
            var node = new Node("m_stStaticID", id) { Value = stImageId };
            node.Attributes.Add("EditorType", "Image");
            return node;
        }

        // What the device description tells of the target's visualisation.
        private class Device : IAvailableTargetConstraintsProvider8
        {
            /// <summary>
            /// Left null unless a test sets it.
            /// </summary>
            public IVisualTargetFonts TargetFonts { get; set; }
            public IVisualTargetColors TargetColors { get; set; }
            public string AvailableTargetVisualElements => "";
            public string InteriorRotationElements => "";
            public string NotAvailableTargetVisualElements => "";
            public int MaxNumOfVisualizations => 0;
            public int MaxNumOfElementsPerVisualization => 0;
            public string InverseAvailableTargetVisualElements => "";
            /// <summary>
            /// All three features are reported unsupported, which is what produces the gradient,
            /// image position and semi-transparency reports.
            /// </summary>
            public bool SupportGradientFill => false;
            public bool SupportButtonImagePosition => false;
            public bool SupportSemiTransparentDrawing => false;
            public string AdditionalAvailableTargetVisualElements => "";
            public bool SupportRealPaintCommands => false;
        }

        /// <summary>
        /// A minimal visualisation manager. Its view settings default to a fresh
        /// VisualManagerViewSettings, and it has no hotkeys or language model.
        /// </summary>
        private class Manager : IVisualManagerObject2
        {
            public PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; set; }
            public IVisualManagerViewSettings ViewSettings { get; set; } = new VisualManagerViewSettings();
            public IHotkeysConfiguration Hotkeys => null;
            public string GetLanguageModel() => null;
        }

        /// <summary>A visualisation holding the elements.</summary>
        private static VisualObject Visu(params IVisualElem[] elems)
        {
            // Elements are added in the order given.
            var visu = new VisualObject();
            foreach (IVisualElem elem in elems)
                visu.VisualElemList.Add(elem);
            return visu;
        }

        /// <summary>
        /// An element whose description tree is the element itself, with the given nodes as its
        /// roots.
        /// </summary>
        private class Elem : TestVisualElem, IVisualElem, ITypeNodeTree
        {
            private readonly Node[] _roots;
            public Elem(params Node[] roots) { _roots = roots; }
            /// <summary>
            /// Each element gets a new guid of its own unless a test sets one.
            /// </summary>
            public Guid Identification { get; set; } = Guid.NewGuid();
            public string TypeName => "VisuFbElemSimple";
            public ITypeNodeTree DescriptionTree => this;
            /// <summary>
            /// An element counts as a frame only once FrameInformation has been set.
            /// </summary>
            public bool IsFrame => FrameInformation != null;
            public string InstanceName { get; set; }
            public IInputConfiguration InputConfiguration => null;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public Guid OwningObjectGuid { get; set; }
            public IVisualFrameInfo FrameInformation { get; set; }
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
            /// <summary>
            /// Always returns an empty array, whatever attribute is asked for.
            /// </summary>
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public ITypeNode[] TypeNodes => _roots;
            public string Name => TypeName;
            public void Accept(ITypeNodeVisitor visitor) { }
            /// <summary>
            /// Defaults to the type name; the combo box test overrides it.
            /// </summary>
            public string ElementName { get; set; } = "VisuFbElemSimple";
        }

        /// <summary>
        /// A type node with a fixed path and id. Its children come from the Children list, and its
        /// attributes start out empty.
        /// </summary>
        private class Node : IBasicTypeNode
        {
            public Node(string stPath, short id) { CompletePath = stPath; IdNumber = id; }
            public List<Node> Children { get; } = new List<Node>();
            public object Value { get; set; }
            public bool AcceptsExpression => false;
            public string[] EnumValues => new string[0];
            public ITypeNode Parent => null;
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            /// <summary>
            /// The last segment of the dotted path, so "m_BitmapInfo.m_eHorizontalAlignment" is
            /// named m_eHorizontalAlignment.
            /// </summary>
            public string Name => CompletePath.Split('.').Last();
            public string CompletePath { get; }
            public short IdNumber { get; }
            /// <summary>
            /// Returns the short id as its CRC id, so a reported position's TypeNodeId can be
            /// compared directly with the id given to the node.
            /// </summary>
            public long CRCIdNumber => IdNumber;
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type => null;
            public int ChildCount => Children.Count;
            public ITypeNode GetChild(int iIndex) => Children[iIndex];
            /// <summary>
            /// Hands only this node to the visitor; children are reached through the enumerator and
            /// GetChild.
            /// </summary>
            public void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
            public IEnumerator<ITypeNode> GetEnumerator() => Children.Cast<ITypeNode>().GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
