using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys.Obsolete
{
	/// <summary>
	/// Written from its caller (the visualisation manager's default hotkeys block): the code of the
	/// configured hotkeys as structured text, written into the key down and key up methods of an
	/// InputsFbUtil block. Per key: where its key variable is defined, an IF on the key code, in
	/// it an IF per modifier combination holding the hotkeys' action code, then RETURN; where the
	/// key's hotkeys are allowed only for some user groups, the key's IF runs only for them.
	/// </summary>
	internal class STHotkeysCodeGeneration : HotkeysCodeGeneration_Base
	{
		/// <summary>The key methods' parameter: the code of the key.</summary>
		internal const string KeyCodeParameterVariable = "dwKeyCode";

		/// <summary>The key methods' parameter: the modifier keys held (bits 0 to 2).</summary>
		internal const string KeyModifiersParameterVariable = "dwModifiers";

		private const string UserGroupVariable = "_dwUserGroup";
		private const string ParentVisuVariable = "_pParentVisu";
		private const string GVL_3 = "Visu__VisualManager__GVL__3";
		private const string USERMGMT_EXIST = "__VisuUserMgmt_Exist";

		private readonly InputsFbUtil _inputsUtil;

		/// <summary>The hotkeys' actions with the variables each declares, in the order of the hotkeys.</summary>
		private readonly List<KeyValuePair<IInputAction, IVariableToDeclare[]>> _actionVariables = new List<KeyValuePair<IInputAction, IVariableToDeclare[]>>();

		internal STHotkeysCodeGeneration(IHotkeysConfiguration configuration, IMetaObject moProviding, InputsFbUtil inputsUtil,
			InputActionsCodeOncePerVisuTableBase optSingletonCode, IEnumerable<VarInfo> optVisuItfVariables,
			List<string> lstUsedVariables, int nLanguageModelVersion, ILibraryIdentifiers idents)
			: base(configuration, moProviding, optSingletonCode, optVisuItfVariables, lstUsedVariables, nLanguageModelVersion, idents)
		{
			if (inputsUtil == null)
				throw new ArgumentNullException("inputsUtil");
			_inputsUtil = inputsUtil;
		}

		/// <summary>
		/// The variables (name and type) the hotkeys' actions of that kind declare, by the kind's
		/// name as the action gives it (its localized name).
		/// </summary>
		internal List<VariableNameTypeTuple> GetListOfVariablesToDefine(string stActionName)
		{
			var result = new List<VariableNameTypeTuple>();
			foreach (KeyValuePair<IInputAction, IVariableToDeclare[]> entry in _actionVariables)
			{
				var nameProperty = entry.Key.GetType().GetProperty("LocalizedName");
				string stName = nameProperty != null ? nameProperty.GetValue(entry.Key, null) as string : null;
				if (!string.Equals(stName, stActionName, StringComparison.OrdinalIgnoreCase) || entry.Value == null)
					continue;
				foreach (IVariableToDeclare variable in entry.Value)
				{
					if (variable.VariableNames == null)
						continue;
					foreach (string stVariable in variable.VariableNames)
						result.Add(new VariableNameTypeTuple(stVariable, variable.Type));
				}
			}
			return result;
		}

		protected override void GenerateHotkeyMethodCode(ICollection<SameKeyGroup> lstKeyInputs, bool bReactToKeyDown)
		{
			if (lstKeyInputs.Count == 0)
				return;

			string stMethod = FunctionBlockTemplates.InputHandlingTemplate.MethodByHotkeyDirection(bReactToKeyDown);
			InputsFbMethodCode method = _inputsUtil[stMethod];
			method.Declaration.AddVariable(Operator.VarInput, "DWORD", KeyCodeParameterVariable);
			method.Declaration.AddVariable(Operator.VarInput, "DWORD", KeyModifiersParameterVariable);
			StringBuilder sb = new StringBuilder();
			bool bUserGroupUsed = false;
			foreach (SameKeyGroup group in lstKeyInputs)
			{
				string stKeyVariable = HotkeysMappingTable.GvlName + "." + group.CanonicalKeyName;
				StringBuilder sbKey = new StringBuilder();
				sbKey.AppendFormat("IF {0} = {1} THEN\r\n", KeyCodeParameterVariable, stKeyVariable);
				foreach (SameKeyModifiersGroup modifiersGroup in group.SameModifierHotkeyInputs)
				{
					// Only the three modifier bits take part in the comparison.
					sbKey.AppendFormat("IF ({0} AND 7) = {1} THEN\r\n", KeyModifiersParameterVariable, (int)modifiersGroup.Modifier);
					foreach (HotkeyCode_Base code in modifiersGroup.CodeSnippets)
						sbKey.Append(((STHotkeyCode)code).Code).Append("\r\n");
					sbKey.Append("RETURN;\r\nEND_IF\r\n");
				}
				sbKey.Append("END_IF\r\n");

				string stChecked = sbKey.ToString();
				if (_inputsUtil.HasAccessRights && group.OperableGroupIds.Count > 0)
				{
					bUserGroupUsed = true;
					// The first term matches the reset value of the user group, so the key still
					// acts where no user management is there.
					var conditions = new List<string> { string.Format("{0} = {1}", UserGroupVariable, CompilerVersions.GE_V35_5 ? uint.MaxValue.ToString() : "-1") };
					int nNextGroupIndex = 0;
					foreach (int nGroupId in group.OperableGroupIds)
					{
						int nId = nGroupId;
						if (CompilerVersions.GE_V35_5 && nId == -1)
							nId = nNextGroupIndex++;
						conditions.Add(string.Format("{0} = {1}", UserGroupVariable, nId));
					}
					stChecked = string.Format("IF {0} THEN\r\n{1}END_IF\r\n", string.Join(" OR ", conditions), stChecked);
				}

				VisualSourcePosition posKey = new VisualSourcePosition(group.FirstKeyId);
				posKey.IsHotkeyKeyPosition = true;
				sb.AppendFormat("{{IF defined(variable:{0})}}\r\n{1}{{ELSE}}\r\n{2}{{warning '{3}'}}\r\n{{END_IF}}\r\n",
					stKeyVariable, stChecked, posKey.PositionPragma,
					Utilities.MaskIecEscapeCharacters(string.Format(Strings.Hotkey_KeyNotDefined_Message, group.CanonicalKeyName)));
			}

			if (bUserGroupUsed)
			{
				method.Declaration.AddVariable(Operator.Var, "DWORD", UserGroupVariable);
				method.AddMethodCode(-1, string.Format("{0} := {1};", UserGroupVariable, CompilerVersions.GE_V35_5 ? uint.MaxValue.ToString() : "-1"));
				method.AddMethodCode(-1, string.Format("{{IF defined(variable:{0}.{1})}}\r\n{2} := {3}^._dwLocalUserGroup;\r\n{{END_IF}}",
					GVL_3, USERMGMT_EXIST, UserGroupVariable, ParentVisuVariable));
			}
			method.AddMethodCode(-1, sb.ToString());

			// The variables the actions of this direction declare are the method's own.
			foreach (IVariableToDeclare variable in _varDeclTable[stMethod].AllVariablesToDeclare)
			{
				if (variable.VariableNames == null)
					continue;
				for (int i = 0; i < variable.VariableNames.Length; i++)
				{
					string stInit = variable.InitialValues != null && i < variable.InitialValues.Length ? variable.InitialValues[i] : null;
					method.Declaration.AddVariable(Operator.Var, variable.Type, variable.VariableNames[i], stInit, false);
				}
			}
		}

		protected override InputHandlingVariableDeclarationTable_Base CreateInputVariableDeclarationTable(IEnumerable<VarInfo> optVisuItfVariables)
		{
			return new InputHandlingVariableDeclarationTable(optVisuItfVariables);
		}

		protected override InputActionsCodeOncePerVisuTableBase CreateSingletonTable()
		{
			// The table records the kinds of actions only; the text needs no language model builder.
			return new InputActionsCodeOncePerVisuTable(null);
		}

		protected override InputActionCodeGenerationDataBase CreateInputActionData(int projectHandle, Guid objectGuid, long basePos,
			IVisualElem elem, IHotkey hotkey, IInputAction inputAction, int lmVersion)
		{
			InputHandlingMethodVariables method = _varDeclTable[FunctionBlockTemplates.InputHandlingTemplate.MethodByHotkey(hotkey)];
			Debug.Assert(method != null);
			IVariableToDeclare[] itfVars = method.GetVariablesToDeclare(inputAction);
			IVariableToDeclare[] singletonvars = _varDeclTable.GetVariablesToDeclare(inputAction);
			_actionVariables.Add(new KeyValuePair<IInputAction, IVariableToDeclare[]>(inputAction, itfVars));
			return new InputActionCodeGenerationData(projectHandle, objectGuid, basePos, elem, itfVars, singletonvars, lmVersion);
		}

		protected override void GenerateCodeForHotkey(IHotkeyInput hotkey, List<HotkeyCode_Base> lstSnippets, VisualElementForHotkeysFinder finder)
		{
			Debug.Assert(hotkey != null);
			VisualSourcePosition hotkeyPosition = new VisualSourcePosition(hotkey.Id);
			hotkeyPosition.IsHotkeyActionPosition = true;

			IExecuteStandardAction standardAction = hotkey.InputAction as IExecuteStandardAction;
			string stCode;
			if (standardAction != null && standardAction.InputAction != null)
			{
				stCode = GenerateStandardActionCodeSnippet(hotkey, finder, standardAction.InputAction, hotkeyPosition.Position);
			}
			else if (hotkey.InputAction is IExecuteMouseAction)
			{
				// A mouse input acts on an element; the text form has none to act on, so it says
				// so where the element is missing.
				bool bRequiresElement;
				string sMessage;
				DetermineElementInstanceOrAddError(hotkey, finder, out bRequiresElement, out sMessage);
				stCode = string.Format("{0}{{info '{1}'}}", hotkeyPosition.PositionPragma, Utilities.MaskIecEscapeCharacters(sMessage ?? Strings.Hotkey_NoElementInputAction));
			}
			else
			{
				hotkeyPosition.IsHotkeyKeyPosition = true;
				stCode = string.Format("{0}{{warning '{1}'}}", hotkeyPosition.PositionPragma,
					Utilities.MaskIecEscapeCharacters(string.Format(Strings.Hotkey_NoInputActionConfigured, hotkey.Hotkey.CanonicalKeyName)));
			}

			IHotkeyInput2 hotkey2 = hotkey as IHotkeyInput2;
			lstSnippets.Add(new STHotkeyCode(hotkey.Hotkey, hotkey.Id, stCode, hotkey2 != null ? hotkey2.AccessRights : null));
		}

		/// <summary>The structured text of one hotkey.</summary>
		private class STHotkeyCode : HotkeyCode_Base
		{
			internal STHotkeyCode(IHotkey hotkey, long lId, string stCode, List<IVisuAccessRightHotkeyInfo> accessRights)
				: base(hotkey, lId, accessRights)
			{
				Code = stCode;
			}

			internal string Code { get; }
		}
	}
}
