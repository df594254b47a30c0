using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.Hotkeys;
using Xunit;

namespace Tests.Parts
{
    public class VisuHotkeysTests
    {
        /// <summary>
        /// A visualisation's hotkey runs its input action in the inputs block's key-down method, under the test of
        /// its key (the key mapping list's variable) and of its modifiers; the key-up method, which no hotkey uses,
        /// is dropped.
        /// </summary>
        [Fact]
        public void AHotkeysActionRunsInTheKeyDownMethodUnderItsKeyAndModifiers()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var mo = new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(961, Guid.Empty, Guid.NewGuid(), new VisualObject(), "Visu");
            var lmHelp = new LanguageModelHelper(new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder(), Guid.NewGuid(), mo.ObjectGuid, 961);
            var context = new CodeGenContext { VisualObject = (VisualObject)mo.Object, LMHelp = lmHelp };
            var hotkeys = new PELTELOR.ElreVia.VisualObject.VisualEditor.Hotkeys.HotkeyConfiguration();
            hotkeys.ConfiguredHotkeys.Add(new Input(new Key("F1", HotkeyModifiers.Alt), new Action("xPressed := TRUE;")));
            var fb = new FunctionBlock("Visu_VISU_INPUTS");
            fb.AddMethod(new Method("EXECUTEKEYDOWN", "BOOL"));
            fb.AddMethod(new Method("EXECUTEKEYUP", "BOOL"));
            var inputs = new InputHandlingFB(fb);

            new HotkeysCodeGeneration(hotkeys, mo, inputs, new InputActionsCodeOncePerVisuTable(lmHelp.Builder), new VarInfo[0], new List<string>(), context, false).GenerateCode();
            var result = inputs.GetCode(961, lmHelp, new InputHandlingVariableDeclarationTable(new VarInfo[0]));

            Method method = Assert.Single(result.Methods);
            Assert.Equal("EXECUTEKEYDOWN", method.Name);
            string stCode = method.ImplementationText;
            Assert.Contains("KEYMAP52CCF8F172854.F1", stCode);
            Assert.Contains("((dwModifiers) AND (7)) = (2)", stCode);
            Assert.Contains("xPressed := TRUE;", stCode);
        }

        private class Key : IHotkey
        {
            public Key(string stKey, HotkeyModifiers modifiers) { CanonicalKeyName = stKey; Modifiers = modifiers; }
            public bool ReactToKeyDown => true;
            public string CanonicalKeyName { get; }
            public HotkeyModifiers Modifiers { get; }
        }

        private class Input : IHotkeyInput, IExecuteStandardAction
        {
            public Input(IHotkey hotkey, IInputAction action) { Hotkey = hotkey; InputAction = action; }
            public long Id => 1;
            public IHotkey Hotkey { get; }
            object IHotkeyInput.InputAction => this;
            public IInputAction InputAction { get; }
            public int ElementId => -1;
        }

        private class Action : IInputAction2
        {
            private readonly string _stCode;
            public Action(string stCode) { _stCode = stCode; }
            public bool RequiresElementInstance => false;
            public string GenerateSTCode(IInputCodeGenerationData data) => _stCode;
        }
    }
}
