/*
 * Tests of visualisation code generation: a hotkey's code in the inputs function block, and
 * enumeration and REAL values assigned to an element instance's member. Each test fetches the
 * engine, builds a LanguageModelHelper over a new language model builder under its own project
 * handle, and wraps it with a new VisualObject in a CodeGenContext. The private classes implement
 * the host's interfaces with fixed values: Key, Input and Action make one hotkey, EnumNode one
 * basic type node named eColor, and Elem an element whose instance is GenElemInst_1. Each result
 * is read back as Structured Text and compared with expected strings.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.Hotkeys;
using Xunit;

namespace Tests.Parts
{
    public class VisuAssignmentsAndHotkeysTests
    {
        /// <summary>
        /// A visualisation's hotkey runs its input action in the inputs block's key-down method, under the test of
        /// its key (the key mapping list's variable) and of its modifiers; the key-up method, which no hotkey uses,
        /// is dropped.
        /// </summary>
        [Fact]
        public void AHotkeysActionRunsInTheKeyDownMethodUnderItsKeyAndModifiers()
        {
            // The returned engine is discarded; the call is made before any host object is built.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // the object the hotkeys stand in; the hotkey names no element, so no visualisation's elements are looked up
            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(981, Guid.Empty, Guid.NewGuid(), new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            // The helper is tied to the application object's guid and to handle 981, the same
            // handle the object was added under.
            var lmHelp = new LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), mo.ObjectGuid, Guid.NewGuid(), 981);
            var context = new CodeGenContext { VisualObject = new VisualObject(), LMHelp = lmHelp };
            var hotkeys = new PELTELOR.ElreVia.VisualObject.VisualEditor.Hotkeys.HotkeyConfiguration();
            // One hotkey, F1 with Alt, reacting on key down; its action yields this fixed
            // statement.
            hotkeys.ConfiguredHotkeys.Add(new Input(new Key("F1", HotkeyModifiers.Alt), new Action("xPressed := TRUE;")));
            // The block starts with both key methods, so the test can show that the unused key-up
            // method is removed.
            var fb = new FunctionBlock("Visu_VISU_INPUTS");
            fb.AddMethod(new Method("EXECUTEKEYDOWN", "BOOL"));
            fb.AddMethod(new Method("EXECUTEKEYUP", "BOOL"));
            var inputs = new InputHandlingFB(fb);

            // The generator writes its code into the inputs block; the empty variable infos, the
            // empty list and the false flag are passed as they stand.
            new HotkeysCodeGeneration(hotkeys, mo, inputs, new InputActionsCodeOncePerVisuTable(lmHelp.Builder), new VarInfo[0], new List<string>(), context, false).GenerateCode();
            // Collecting the block's code uses the same handle and helper as the generation above.
            var result = inputs.GetCode(981, lmHelp, new InputHandlingVariableDeclarationTable(new VarInfo[0]));

            // Assert.Single proves exactly one method is left, and the next line proves it is the
            // key-down one.
            Method method = Assert.Single(result.Methods);
            Assert.Equal("EXECUTEKEYDOWN", method.Name);
            string stCode = method.ImplementationText;
            // The checks search for substrings, so the layout of the generated condition around
            // them does not matter.
            Assert.Contains("KEYMAP52CCF8F172854.F1", stCode);
            Assert.Contains("((dwModifiers) AND (7)) = (2)", stCode);
            Assert.Contains("xPressed := TRUE;", stCode);
        }

        /// <summary>
        /// An enumeration value that already names its type (in any case) is assigned as it is, not qualified again.
        /// </summary>
        [Fact]
        public void AnEnumerationValueNamingItsTypeIsNotQualifiedAgain()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var lmHelp = new LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 982);
            var context = new CodeGenContext { VisualObject = new VisualObject(), LMHelp = lmHelp };
            // The value already carries the type name in lower case, while the type is parsed as
            // COLOR; RED and GREEN are the enumeration's values.
            var node = new EnumNode(lmHelp.Builder.ParseType("COLOR"), "color.GREEN", "RED", "GREEN");

            var value = TypeNodeValueAssignmentHelper.GetBasicNodeAssignmentValue(node, context, LazySourcePosition.EmptyPosition, lmHelp, false);

            // The value comes back with its original casing, so no second COLOR prefix is added.
            Assert.Equal("color.GREEN", value.ToString());
        }

        /// <summary>
        /// The initialisation of an element assigns each configured value of its type nodes to the element instance's
        /// member: an enumeration value qualified by its type.
        /// </summary>
        [Fact]
        public void TheElementsInitialisationAssignsItsNodesValueToTheInstancesMember()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var lmHelp = new LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 983);
            var context = new CodeGenContext { VisualObject = new VisualObject(), LMHelp = lmHelp };
            var fb = new FunctionBlock("Visu_VISU_FB");
            var method = new Method("Initialize", "BOOL");
            var elem = new Elem();
            // The visitor assigns into the variable expression GenElemInst_1, matching Elem's
            // InstanceName, from the Initialize method of Visu_VISU_FB; the remaining arguments
            // are null, false or new empty helpers.
            var visitor = new VarAssignGeneratorVisitor(lmHelp.CreateVarExpr("GenElemInst_1"), null, true, new CallerLocation(fb, method, new UniqueVarNameHelper()),
                false, null, context, null, null, new GeneratedVisuFbVariables(), null, elem, false);

            // Here the value is a bare RED, so the expected text adds the type name; the member
            // name eColor comes from EnumNode.Name.
            visitor.visit(new EnumNode(lmHelp.Builder.ParseType("COLOR"), "RED", "RED", "GREEN"));

            Assert.Equal("GenElemInst_1.eColor := COLOR.RED;", visitor.GetAssignments().ToString().Trim());
        }

        /// <summary>A REAL value other than zero is assigned, whatever the compiler version.</summary>
        [Fact]
        public void ARealValueOtherThanZeroIsAssigned()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var lmHelp = new LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), Guid.NewGuid(), 984);
            var context = new CodeGenContext { VisualObject = new VisualObject(), LMHelp = lmHelp };
            var visitor = new VarAssignGeneratorVisitor(lmHelp.CreateVarExpr("GenElemInst_1"), null, true, new CallerLocation(new FunctionBlock("Visu_VISU_FB"), new Method("Initialize", "BOOL"), new UniqueVarNameHelper()),
                false, null, context, null, null, new GeneratedVisuFbVariables(), null, new Elem(), false);

            // This node has a REAL type, a parsed expression as its value and no enumeration
            // values; it is still named eColor, hence the member in the expected assignment.
            visitor.visit(new EnumNode(new Real(), lmHelp.Builder.ParseExpression("2.5")));

            Assert.Equal("GenElemInst_1.eColor := 2.5;", visitor.GetAssignments().ToString().Trim());
        }

        /// <summary>A REAL type under the host's own class name.</summary>
        private class Real : PELTELOR.ElreVia.Core.LanguageModel.IType
        {
            /// <summary>
            /// Only a name and a type class are given, so code generation sees a plain REAL.
            /// </summary>
            public string Name => "REAL";
            public PELTELOR.ElreVia.Core.LanguageModel.TypeClass Class => PELTELOR.ElreVia.Core.LanguageModel.TypeClass.T_REAL;
        }

        /// <summary>
        /// Rectangle, selection, offset and the empty editing members come from TestVisualElem;
        /// this class adds the fixed element identity.
        /// </summary>
        private class Elem : TestVisualElem, IVisualElem
        {
            public Guid Identification { get; set; }
            public string TypeName => "VisuFbElemSimple";
            public string ElementName => "Rectangle";
            public ITypeNodeTree DescriptionTree => null;
            public bool IsFrame => false;
            public string InstanceName { get; set; } = "GenElemInst_1";
            public Guid OwningObjectGuid { get; set; }
            public IInputConfiguration InputConfiguration => null;
            public IVisualElemMember GetVisualElemMember(string stMemberId) => null;
            public IVisualFrameInfo FrameInformation => null;
            public bool Repaint { get; set; }
            public void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder) { }
        }

        private class EnumNode : IBasicTypeNode
        {
            /// <summary>
            /// The value is kept as an object, so it can be a string or a parsed expression, as the
            /// tests above use.
            /// </summary>
            public EnumNode(PELTELOR.ElreVia.Core.LanguageModel.IType type, object value, params string[] enumValues) { Type = type; Value = value; EnumValues = enumValues; }
            public object Value { get; set; }
            public bool AcceptsExpression => false;
            public string[] EnumValues { get; }
            public ITypeNode Parent => null;
            public ITypeNode[] FindTypeNodesByAttribute(string stAttribute) => new ITypeNode[0];
            public string Name => "eColor";
            public string CompletePath => Name;
            public short IdNumber => 1;
            public long CRCIdNumber => 1;
            public AttributeCollection Attributes { get; } = new AttributeCollection();
            public PELTELOR.ElreVia.Core.LanguageModel.IType Type { get; }
            public int ChildCount => 0;
            public ITypeNode GetChild(int iIndex) => null;
            /// <summary>
            /// Accept calls the visitor's visit with this node, which is how visitor.visit above
            /// reaches the basic-node handling.
            /// </summary>
            public void Accept(ITypeNodeVisitor visitor) => visitor.visit(this);
            /// <summary>
            /// The node has no children: ChildCount is 0, GetChild gives null and the enumerator is
            /// empty.
            /// </summary>
            public IEnumerator<ITypeNode> GetEnumerator() => ((IEnumerable<ITypeNode>)new ITypeNode[0]).GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private class Key : IHotkey
        {
            public Key(string stKey, HotkeyModifiers modifiers) { CanonicalKeyName = stKey; Modifiers = modifiers; }
            /// <summary>
            /// The hotkey reacts only on key down, which is why the generated code lands in
            /// EXECUTEKEYDOWN.
            /// </summary>
            public bool ReactToKeyDown => true;
            public string CanonicalKeyName { get; set; }
            public HotkeyModifiers Modifiers { get; set; }
        }

        /// <summary>
        /// One object serves as input, standard action and hotkey action: the explicit
        /// IHotkeyInput.InputAction returns the object itself, while the public InputAction gives
        /// the wrapped Action.
        /// </summary>
        private class Input : IHotkeyInput, IExecuteStandardAction, IHotkeyAction
        {
            public Input(IHotkey hotkey, IInputAction action) { Hotkey = hotkey; InputAction = action; }
            public long Id => 1;
            public IHotkey Hotkey { get; }
            IHotkeyAction IHotkeyInput.InputAction => this;
            /// <summary>
            /// MemberwiseClone makes a shallow copy, so a clone shares the same hotkey and action
            /// objects.
            /// </summary>
            public object Clone() => MemberwiseClone();
            public IInputAction InputAction { get; }
            public int ElementId => -1;
        }

        private class Action : IInputAction2
        {
            private readonly string _stCode;
            public Action(string stCode) { _stCode = stCode; }
            public bool RequiresElementInstance => false;
            public string LocalizedName => nameof(Action);
            /// <summary>
            /// The generation data is ignored and the fixed text is returned, so the first test can
            /// find it verbatim in the generated method.
            /// </summary>
            public string GenerateSTCode(IInputCodeGenerationData data) => _stCode;
            public void Load(System.Windows.Forms.Control control, int nProjectHandle, Guid gdOwningObject, IVisualElem elem) { }
            public void Save(System.Windows.Forms.Control control) { }
        }
    }
}
