using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// Generates the code of a visualization's configured hotkeys: collects the variables their actions declare, has the
	/// derived class build each hotkey's snippet, groups the snippets by key (and within a key by modifiers) and hands
	/// the groups of each direction (key down, key up) to the derived class, which writes them into its method.
	/// Written from its callers (HotkeysCodeGeneration, CodeGenerationInputs).
	/// </summary>
	internal abstract class HotkeysCodeGeneration_Base
	{
		private readonly IHotkeysConfiguration _configuration;
		private readonly IMetaObject _moProviding;
		private readonly IEnumerable<VarInfo> _visuItfVariables;
		private readonly List<string> _lstUsedVariables;
		private readonly int _nLanguageModelVersion;
		private InputActionsCodeOncePerVisuTableBase _singletonCode;

		/// <summary>The variables the hotkeys' actions declare, per method.</summary>
		protected InputHandlingVariableDeclarationTable_Base _varDeclTable;

		protected readonly ILibraryIdentifiers _idents;

		protected HotkeysCodeGeneration_Base(IHotkeysConfiguration configuration, IMetaObject moProviding,
			InputActionsCodeOncePerVisuTableBase optSingletonCode, IEnumerable<VarInfo> optVisuItfVariables,
			List<string> lstUsedVariables, int nLanguageModelVersion, ILibraryIdentifiers idents)
		{
			if (configuration == null)
				throw new ArgumentNullException("configuration");
			_configuration = configuration;
			_moProviding = moProviding;
			_singletonCode = optSingletonCode;
			_visuItfVariables = optVisuItfVariables ?? new VarInfo[0];
			_lstUsedVariables = lstUsedVariables ?? new List<string>();
			_nLanguageModelVersion = nLanguageModelVersion;
			_idents = idents;
		}

		/// <summary>Generates the code of all configured hotkeys.</summary>
		internal void GenerateCode()
		{
			if (_singletonCode == null)
				_singletonCode = CreateSingletonTable();
			_varDeclTable = CreateInputVariableDeclarationTable(_visuItfVariables);
			_varDeclTable.CollectFromHotkeys(_configuration, _moProviding);

			var finder = new VisualElementForHotkeysFinder(_moProviding);
			var lstSnippets = new List<HotkeyCode_Base>();
			foreach (IHotkeyInput hotkey in _configuration.ConfiguredHotkeys)
				GenerateCodeForHotkey(hotkey, lstSnippets, finder);

			GenerateHotkeyMethodCode(GroupByKey(lstSnippets, true), true);
			GenerateHotkeyMethodCode(GroupByKey(lstSnippets, false), false);
		}

		/// <summary>The snippets of one direction, grouped by key in the order their keys first appear.</summary>
		private static ICollection<SameKeyGroup> GroupByKey(IEnumerable<HotkeyCode_Base> lstSnippets, bool bReactToKeyDown)
		{
			var groups = new List<SameKeyGroup>();
			var byKey = new Dictionary<string, SameKeyGroup>(StringComparer.OrdinalIgnoreCase);
			foreach (HotkeyCode_Base code in lstSnippets)
			{
				if (code.Hotkey.ReactToKeyDown != bReactToKeyDown || code.Hotkey.CanonicalKeyName == null)
					continue;
				SameKeyGroup group;
				if (!byKey.TryGetValue(code.Hotkey.CanonicalKeyName, out group))
				{
					group = new SameKeyGroup(code.Hotkey.CanonicalKeyName, code.Id);
					byKey.Add(code.Hotkey.CanonicalKeyName, group);
					groups.Add(group);
				}
				group.Add(code);
			}
			return groups;
		}

		/// <summary>
		/// The element the hotkey acts on. Mouse inputs always need it, input actions where they say so (actions of the
		/// old kind are taken to need it). Where a needed element is missing, the message says so.
		/// </summary>
		protected IVisualElem DetermineElementInstanceOrAddError(IHotkeyInput hotkey, VisualElementForHotkeysFinder finder,
			out bool bRequiresElement, out string sMessage)
		{
			Debug.Assert(hotkey != null, "hotkey != null");
			sMessage = null;
			IExecuteStandardAction standardAction = hotkey.InputAction as IExecuteStandardAction;
			if (standardAction != null && standardAction.InputAction != null)
			{
				bRequiresElement = !(standardAction.InputAction is IInputAction2) ||
					((IInputAction2)standardAction.InputAction).RequiresElementInstance;
			}
			else
			{
				bRequiresElement = hotkey.InputAction is IExecuteMouseAction;
			}

			IVisualElem element = finder.GetOptionalVisualElement(hotkey.ElementId);
			if (bRequiresElement && element == null)
				sMessage = Strings.Hotkey_NoElementInputAction;
			return element;
		}

		/// <summary>
		/// The structured text of the hotkey's input action (with the hotkey's position before it); empty where the
		/// action needs an element that is missing. The variables the text uses are recorded as used.
		/// </summary>
		protected string GenerateStandardActionCodeSnippet(IHotkeyInput hotkey, VisualElementForHotkeysFinder finder,
			IInputAction action, long lBasePosition)
		{
			bool bRequiresElement;
			string sMessage;
			IVisualElem element = DetermineElementInstanceOrAddError(hotkey, finder, out bRequiresElement, out sMessage);
			if (bRequiresElement && element == null)
				return string.Empty;

			_singletonCode.InsertCodeIfNeeded(action);
			InputActionCodeGenerationDataBase data = CreateInputActionData(
				_moProviding != null ? _moProviding.ProjectHandle : -1,
				_moProviding != null ? _moProviding.ObjectGuid : Guid.Empty,
				lBasePosition, element, hotkey.Hotkey, action, _nLanguageModelVersion);
			string st = action.GenerateSTCode(data);
			if (string.IsNullOrEmpty(st))
				return string.Empty;

			var collector = new VariableExpressionCollector(st, false);
			collector.Collect();
			_lstUsedVariables.AddRange(collector.CollectedExpressions);
			return new VisualSourcePosition(lBasePosition).PositionPragma + st;
		}

		/// <summary>Writes the groups of one direction into the method handling that direction.</summary>
		protected abstract void GenerateHotkeyMethodCode(ICollection<SameKeyGroup> lstKeyInputs, bool bReactToKeyDown);

		protected abstract InputHandlingVariableDeclarationTable_Base CreateInputVariableDeclarationTable(IEnumerable<VarInfo> optVisuItfVariables);

		protected abstract InputActionsCodeOncePerVisuTableBase CreateSingletonTable();

		protected abstract InputActionCodeGenerationDataBase CreateInputActionData(int projectHandle, Guid objectGuid, long basePos,
			IVisualElem elem, IHotkey hotkey, IInputAction inputAction, int lmVersion);

		/// <summary>Builds the hotkey's snippet and adds it to the list.</summary>
		protected abstract void GenerateCodeForHotkey(IHotkeyInput hotkey, List<HotkeyCode_Base> lstSnippets, VisualElementForHotkeysFinder finder);
	}
}
